/*
 * Tests three ways a KDDropDownList gets its items: bound to a DataTable, declared in markup, or
 * added in code on the first load. The page writes the selection and the item counts into the
 * response, and ListCells reads back the rendered item texts. One Browser then makes a GET and
 * three posts. These show that items are kept across postbacks without being rebound, that the
 * posted hidden index and text set the selection, and that naming the list as event target raises
 * SelectedIndexChanged.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace WebControls.Tests
{
    public class DropDownListTests
    {
        /// <summary>
        /// Three lists: Bound posts back on change and is handled by Changed, Marked declares two
        /// items, and Coded starts empty.
        /// </summary>
        private const string Lists =
            "<kd:KDDropDownList id=\"Bound\" runat=\"server\" AutoPostBack=\"true\" OnSelectedIndexChanged=\"Changed\" />" +
            "<kd:KDDropDownList id=\"Marked\" runat=\"server\"><kd:DropDownListItem Text=\"Red\" Value=\"r\" /><kd:DropDownListItem Text=\"Blue\" Value=\"b\" /></kd:KDDropDownList>" +
            "<kd:KDDropDownList id=\"Coded\" runat=\"server\" />";

        /// <summary>
        /// Binding and adding Green happen only when IsPostBack is false, so later counts show
        /// items coming back from state. The response line has the form
        /// [bound=index:value][marked=n][coded=n].
        /// </summary>
        private const string Script = @"
void Page_Load(object s, EventArgs e) {
  if (!IsPostBack) {
    System.Data.DataTable t = new System.Data.DataTable(); t.Columns.Add(""Name""); t.Columns.Add(""Code"");
    t.Rows.Add(""Apple"", ""a""); t.Rows.Add(""Banana"", ""b""); t.Rows.Add(""Cherry"", ""c"");
    Bound.DataSource = t; Bound.DataTextField = ""Name""; Bound.DataValueField = ""Code""; Bound.DataBind();
    DropDownListItem green = new DropDownListItem(); green.Text = ""Green""; green.Value = ""g""; Coded.Items.Add(green);
  }
  Response.Write(""[bound="" + Bound.SelectedIndex + "":"" + Bound.Value + ""][marked="" + Marked.Items.Count + ""][coded="" + Coded.Items.Count + ""]"");
}
void Changed(object s, EventArgs e) { Response.Write(""[changed="" + ((DropDownEventArgs)e).SelectedIndex + ""]""); }";

        /// <summary>
        /// Returns the inner text of each list cell, in page order.
        /// </summary>
        private static string[] ListCells(string html)
        {
            // The capture is [^<]*, so a cell whose content holds a nested tag does not match and
            // is left out.
            return Regex.Matches(html, "class=\"KDDropDownList_List_Cell\"[^>]*>([^<]*)</td>").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        [Fact]
        public void DropDownListKeepsItemsBoundOnceAndSelectsThePostedItem()
        {
            string page = Browser.Page("KDDropDownList", Lists, Script);
            Browser b = new Browser();
            b.Get(page);
            // Apple, Banana and Cherry come from the DataTable, Red and Blue from the markup, and
            // Green from code.
            Assert.Equal(new[] { "Apple", "Banana", "Cherry", "Red", "Blue", "Green" }, ListCells(b.Html));

            // The hidden index 1 with text Banana selects the second bound row, so Value reads its
            // Code column, b.
            b.Post("__HideInputIndex__Bound", "1", "__HideInputText__Bound", "Banana");
            Assert.Contains("[bound=1:b][marked=2][coded=1]", b.Html);
            // This post carries no list fields, yet the selection stays 1:b and Coded still has
            // Green, which was added only on the first load.
            b.Post();
            Assert.Contains("[bound=1:b][marked=2][coded=1]", b.Html);
            Assert.Equal(new[] { "Apple", "Banana", "Cherry", "Red", "Blue", "Green" }, ListCells(b.Html));

            // Naming Bound in __EVENTTARGET, with a new index, raises SelectedIndexChanged, and
            // the handler writes the index from DropDownEventArgs.
            b.Post("__EVENTTARGET", "Bound", "__HideInputIndex__Bound", "2", "__HideInputText__Bound", "Cherry");
            Assert.Contains("[changed=2]", b.Html);
        }
    }
}
