/*
 * Tests a Webs.ToolBar. The toolbar serves its scripts through a query value, renders a menu
 * item's postback call, and raises ItemClick with the posted tag. Page_Load adds the buttons and
 * menu only on the first request, so the later postbacks also show that the toolbar keeps them
 * between requests.
 */
using Xunit;

namespace WebControls.Tests
{
    public class WebsToolBarTests
    {
        /// <summary>
        /// Save and the Open menu item post back with the tags "save" and "open". The "-" item and
        /// Close have no tag. ItemClick writes the tag it receives.
        /// </summary>
        private const string Script = @"
void Page_Load(object s, EventArgs e) {
  if (!IsPostBack) {
    Webs.Button save = new Webs.Button(""Save""); save.IsPostBack = true; save.Tag = ""save""; Bar.Buttons.Add(save);
    Webs.Button file = new Webs.Button(""File""); Bar.Buttons.Add(file);
    Webs.MenuItem open = new Webs.MenuItem(""Open""); open.IsPostBack = true; open.Tag = ""open""; file.Menus.Add(open);
    file.Menus.Add(new Webs.MenuItem(""-"")); file.Menus.Add(new Webs.MenuItem(""Close""));
  }
}
void Bar_ItemClick(object s, Webs.ItemClickArgs e) { Response.Write(""[clicked="" + e.ItemTag + ""]""); }";

        [Fact]
        public void ToolBarServesItsScriptsAndRaisesItemClickWithTheTag()
        {
            string page = Browser.Page("WebsToolBar", "<webs:ToolBar id=\"Bar\" runat=\"server\" OnItemClick=\"Bar_ItemClick\" />", Script);
            Browser b = new Browser();
            // The __webcontrolgetscript value chooses which script is served: __barscript for the
            // toolbar script and __basescript for the shared one.
            string bar = b.Get(page, "__webcontrolgetscript=__barscript");
            foreach (string function in new[] { "__ToolBar_ButtonOver(td)", "__ToolBar_ButtonOut()", "__Toolbar_ShowMenu(td, div, width, height, styleHtml)",
                "__ToolBar_MenuOver(tr)", "__ToolBar_MenuClick()", "__ToolBar_ItemMove()" })
                Assert.Contains("function " + function, bar);
            Assert.Contains("function __WebControls_Offset(el)", b.Get(page, "__webcontrolgetscript=__basescript"));

            b.Get(page);
            // Open's onclick calls the parent page's __doPostBack with target Bar and argument
            // open, then closes the menu.
            Assert.Contains("onclick=\";parent.__doPostBack('Bar','open');parent.__ToolBar_MenuClick();\"", b.Html);
            // Posting Bar as the event target with a tag as the argument raises ItemClick with
            // that tag.
            b.Post("__EVENTTARGET", "Bar", "__EVENTARGUMENT", "open");
            Assert.Contains("[clicked=open]", b.Html);
            b.Post("__EVENTTARGET", "Bar", "__EVENTARGUMENT", "save");
            Assert.Contains("[clicked=save]", b.Html);
            // Both labels are still rendered after postbacks in which Page_Load added nothing.
            Assert.Contains(">Save</TD>", b.Html);
            Assert.Contains(">Open</TD>", b.Html);
        }
    }
}
