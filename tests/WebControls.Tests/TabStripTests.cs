/*
 * Tests a KDTabStrip whose markup holds four tabs, each set between separators. The page's
 * PreRender writes the item layout, the selected index and the first shown tab. The tests check
 * the client markup, posted selection and state, closing a tab, adding and deleting a tab, and a
 * serialization copy. The "op" query value chooses which extra step PreRender takes.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace WebControls.Tests
{
    public class TabStripTests
    {
        /// <summary>
        /// There are five separators around four tabs, so item indexes count the separators: 0 is a
        /// separator, 1 is One, 3 is Two, 5 is Three and 7 is Four. Four has a red DefaultStyle,
        /// which the copy test reads back.
        /// </summary>
        private const string Tabs =
            "<kd:KDTabStrip id=\"TS\" runat=\"server\" TabStripModel=\"NormalTabStrip\" OnSelectedIndexChange=\"TS_Change\">" +
            "<ie:TabSeparator /><ie:Tab Text=\"One\" /><ie:TabSeparator /><ie:Tab Text=\"Two\" />" +
            "<ie:TabSeparator /><ie:Tab Text=\"Three\" /><ie:TabSeparator /><ie:Tab Text=\"Four\" DefaultStyle=\"color:red\" /><ie:TabSeparator />" +
            "</kd:KDTabStrip>";

        /// <summary>
        /// Layout writes a tab's text and writes "|" for any other item, so the markup above gives
        /// "|One|Two|Three|Four|". TS_Change writes only when the strip raises its change event.
        /// </summary>
        private const string Script = @"
void TS_Change(object s, EventArgs e) { Response.Write(""[changed=""+TS.SelectedIndex+""]""); }
string Layout() { string l = """"; foreach (Microsoft.Web.UI.WebControls.TabItem i in TS.Items) l += (i is Microsoft.Web.UI.WebControls.Tab ? i.Text : ""|""); return l; }
void Page_PreRender(object s, EventArgs e) {
  if (Request.QueryString[""op""] == ""adddel"") { TS.AddItem(1, ""New""); Response.Write(""[added=""+Layout()+""]""); TS.DeleteItem(1); }
  if (Request.QueryString[""op""] == ""copy"") { TS = WebControls.Tests.Serialization.RoundTrip(TS); Response.Write(""[copy=""+TS.Items[7].DefaultStyle.CssText+""]""); }
  Response.Write(""[layout=""+Layout()+""][selected=""+TS.SelectedIndex+""][first=""+TS.FirstShowTabIndex+""]"");
}";

        [Fact]
        public void TabStripRendersMarkupTabsAndFollowsPostedSelectionAndClose()
        {
            string page = Browser.Page("KDTabStrip", Tabs + "<kd:KDTabStrip id=\"Auto\" runat=\"server\" AutoPostBack=\"true\" />", Script);
            Browser b = new Browser();
            b.Get(page);
            Assert.Contains("[layout=|One|Two|Three|Four|]", b.Html);
            // Only the TabStrip element is taken, so the tab and separator checks do not match
            // other markup on the page.
            string strip = Regex.Match(b.Html, "<TSNS:TabStrip.*?</TSNS:TabStrip>", RegexOptions.Singleline).Value;
            Assert.Equal(new[] { "One", "Two", "Three", "Four" },
                Regex.Matches(strip, "<TSNS:Tab text=\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray());
            // NormalTabStrip restyles the two end separators as its caps.
            Assert.Matches("^<TSNS:TabSeparator[^>]*defaultStyle=\"width:5px;\"", strip.Substring(strip.IndexOf("<TSNS:TabSeparator")));
            // The last separator, the one just before the closing tag, takes the full-width cap
            // style with a background image.
            Assert.Matches("defaultStyle=\"width:100%;background-image:[^\"]*\"[^>]*>\\s*</TSNS:TabSeparator>\\s*</TSNS:TabStrip>", strip);
            // Setting AutoPostBack on the second strip makes it render a __doPostBack call naming
            // "Auto" with an empty argument.
            Assert.Contains("__doPostBack(&#39;Auto&#39;,&#39;&#39;)", b.Html);

            // Posting the hidden selected-index field as 2 raises the change event with the new
            // index.
            b.Post("__TS_SelectedIndex", "2");
            Assert.Contains("[changed=2]", b.Html);
            // Posting only the state field moves the first shown tab to 1. The selection stays at
            // 2, so no change event is written.
            b.Post("__TS_State", "1");
            Assert.Contains("[selected=2][first=1]", b.Html);
            Assert.DoesNotContain("[changed=", b.Html);

            // The closeBtn argument removes the selected tab, index 2, which is "Three", together
            // with one separator.
            b.Post("__EVENTTARGET", "TS", "__EVENTARGUMENT", "closeBtn");
            Assert.Contains("[layout=|One|Two|Four|]", b.Html);
            // A plain postback shows that the removal is kept across requests.
            b.Post();
            Assert.Contains("[layout=|One|Two|Four|]", b.Html);
        }

        [Fact]
        public void AddItemAndDeleteItemKeepTabSeparatorPairs()
        {
            string page = Browser.Page("KDTabStripAdd", Tabs, Script);
            Browser b = new Browser();
            b.Get(page, "op=adddel");
            // AddItem(1, "New") puts New after One, with a separator of its own. DeleteItem(1)
            // then removes it again before the layout is written.
            Assert.Contains("[added=|One|New|Two|Three|Four|]", b.Html);
            Assert.Contains("[layout=|One|Two|Three|Four|]", b.Html);
        }

        [Fact]
        public void TabStripSurvivesBinarySerializationWithItsItems()
        {
            string page = Browser.Page("KDTabStripCopy", Tabs, Script);
            Browser b = new Browser();
            b.Get(page, "op=copy");
            // Items[7] is the tab Four. Its DefaultStyle text surviving the copy shows that item
            // styles are serialized along with the items.
            Assert.Contains("[copy=color:red;]", b.Html);
            Assert.Contains("[layout=|One|Two|Three|Four|]", b.Html);
        }
    }
}
