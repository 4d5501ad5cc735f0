/*
 * Renders one test page that holds a KD tree view, a virtual tree view, two toolbars, a main menu
 * and a pop-up menu, each fed a DataXML menu tree, then checks the HTML each control emits. Each
 * test slices its control's markup from the page by matching from its table id up to the next
 * control's tag, so the order of controls in the page matters. Two tests then post back and check
 * what the server writes or re-renders.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace WebControls.Tests
{
    /// <summary>The KD/ controls drawn from a DataXML menu tree: tree view, toolbar, main menu and pop-up menu.</summary>
    public class XmlMenuTests
    {
        /// <summary>
        /// Nesting is Root, then Child, then Leaf, plus Lazy, which claims HasChild but has no
        /// children; both tree views share this data.
        /// </summary>
        private const string Tree = "<ToolBarData><MenuItem Text='Root' ID='r'><MenuItem Text='Child' ID='c'><MenuItem Text='Leaf' ID='l' /></MenuItem></MenuItem>" +
            "<MenuItem Text='Lazy' ID='z' HasChild='true' /></ToolBarData>";

        /// <summary>
        /// On postback Page_Load echoes the posted selection, and TB_Click writes the clicked item
        /// ID, so the postback tests can find these values in the response.
        /// </summary>
        private static readonly string Page = Browser.Page("KDMenus", @"
<kd:KDTreeView id=""TV"" runat=""server"" ExpandLevel=""1"" DataXML=""" + Tree + @""" />
<kd:KDTreeView id=""VT"" runat=""server"" ExpandLevel=""1"" VirtualMode=""true"" DataXML=""" + Tree + @""" />
<kd:KDToolBar id=""TB"" runat=""server"" OnClick=""TB_Click""
  DataXML=""<ToolBarData><MenuItem Text='Save' ID='save' Src='save.gif' /><MenuItemGroup /><MenuItem Text='More' ID='more' Src='more.gif'><MenuItem Text='Print' ID='print' /><MenuItemGroup /><MenuItem Text='Mail' ID='mail' /></MenuItem></ToolBarData>"" />
<kd:KDToolBar id=""Broken"" runat=""server"" DataXML=""<ToolBarData>"" />
<kd:KDMainMenu id=""MM"" runat=""server"" ActiveIndex=""1""
  DataXML=""<ToolBarData><MenuItem Text='Sales'><MenuItem Text='Orders' ID='o' URL='orders.aspx' /></MenuItem><MenuItem Text='Stock'><MenuItem Text='Items' ID='i' URL='items.aspx' /></MenuItem></ToolBarData>"" />
<kd:KDPopMenu id=""PM"" runat=""server"" OnClick=""picked()"" OnPopup=""shown()"" DataXML='<ToolBarData><MenuItem Text=""Copy"" ID=""copy"" /></ToolBarData>' />", @"
void Page_Load(object s, EventArgs e) { if (IsPostBack) Response.Write(""[tv="" + Request.Form[""__HideSelectedID__TV""] + ""]""); }
void TB_Click(object s, ToolBarEventArgs e) { Response.Write(""[toolbar="" + e.ID + ""]""); }");

        [Fact]
        public void TreeViewNestsItsNodesCollapsedPastExpandLevelAndKeepsThePostedSelection()
        {
            Browser b = new Browser();
            b.Get(Page);
            // The match is lazy and Singleline, so it stops at the VT table and spans newlines.
            string tree = Regex.Match(b.Html, "<table id=\"TV\".*?(?=<table id=\"VT\")", RegexOptions.Singleline).Value;
            // Matches come in document order, so Root:1, Child:2, Leaf:3, Lazy:1 shows the
            // nesting, with Level counted from 1 in the markup.
            Assert.Equal(new[] { "Root:1", "Child:2", "Leaf:3", "Lazy:1" },
                Regex.Matches(tree, "CID=\"[^\"]*\" Class=\"KDTreeView_Item_Text\" Level=\"(\\d)\" title=\"([^\"]*)\"").Cast<Match>()
                    .Select(m => m.Groups[2].Value + ":" + m.Groups[1].Value).ToArray());
            // Level 0 is open; Child's children (level 1 = ExpandLevel) start hidden.
            Assert.Matches("<tr style=\"display:none;\">\\s*<td Class=\"KDTreeView_Item_Sub_Indent\"></td><td Class=\"KDTreeView_Item_Sub\">\\s*<table[^>]*>\\s*<tr>[\\s\\S]*?title=\"Leaf\"", tree);
            // Exactly one hidden row, Leaf's container, so no other subtree, Lazy's included, is
            // hidden.
            Assert.Single(Regex.Matches(tree, "display:none").Cast<Match>());

            // Posting the hidden field with "c" stands for the client selecting Child, which the
            // server must carry into OriginSelectedID and write back into the field.
            b.Post("__HideSelectedID__TV", "c");
            Assert.Contains("OriginSelectedID=\"c\"", Regex.Match(b.Html, "<table id=\"TV\"[^>]*>").Value);
            Assert.Equal("c", Browser.HiddenFields(b.Html)["__HideSelectedID__TV"]);
        }

        [Fact]
        public void VirtualTreeLeavesDeepLevelsToTheClient()
        {
            string html = new Browser().Get(Page);
            // The slice ends at TB because the toolbar follows VT in the page.
            string tree = Regex.Match(html, "<table id=\"VT\".*?(?=<table id=\"TB\")", RegexOptions.Singleline).Value;
            Assert.Contains("title=\"Child\"", tree);
            Assert.DoesNotContain("title=\"Leaf\"", tree);
            // Either form of an expandable node with its data present is accepted.
            Assert.Matches("<table HasChild=\"true\"|<tr HasChild=\"true\" HasData=\"true\"", tree);
            // Child sits at ExpandLevel: expandable, but its data is not in the page.
            Assert.Matches("<tr HasChild=\"true\">\\s*<td Class=\"KDTreeView_Item_Icon\">[^\\n]*\\n?[^<]*<td nowrap=\"true\">\\s*<label CID=\"c\"", tree);
        }

        [Fact]
        public void ToolBarRendersButtonsGroupsAndDropDownsAndRaisesClickWithTheItemID()
        {
            Browser b = new Browser();
            b.Get(Page);
            // The slice ends at Broken, the toolbar that follows TB.
            string bar = Regex.Match(b.Html, "<table id=\"TB\".*?(?=<table id=\"Broken\")", RegexOptions.Singleline).Value;
            // Apostrophes in the postback call are HTML-encoded as &#39;, and the argument is the
            // item ID.
            Assert.Contains("CID=\"save\" SEvent=\"__doPostBack(&#39;TB&#39;,&#39;save&#39;)\">Save</td>", bar);
            Assert.Contains("type=\"MenuItemGroup\"", bar);
            Assert.Contains("Class=\"KDToolBar_Button_Right\" type=\"SubMenu\"", bar);
            Assert.Contains("CID=\"print\" nowrap=\"true\" SEvent=\"__doPostBack(&#39;TB&#39;,&#39;print&#39;)\">Print</td>", bar);
            // A MenuItemGroup inside the drop-down becomes a separator row spanning two columns.
            Assert.Matches("<tr type=\"MenuItemGroup\">\\s*<td Class=\"KDToolBar_Button_Sub_Line\" colspan=\"2\">", bar);
            // DataXML "<ToolBarData>" is never closed, and the control renders this fixed text in
            // its table instead.
            Assert.Contains("没有菜单项目。", Regex.Match(b.Html, "<table id=\"Broken\".*?</table>", RegexOptions.Singleline).Value);

            // These two fields are the ones the rendered Print button's __doPostBack call sends,
            // so TB_Click receives ID "print".
            b.Post("__EVENTTARGET", "TB", "__EVENTARGUMENT", "print");
            Assert.Contains("[toolbar=print]", b.Html);
        }

        [Fact]
        public void MainMenuOpensOnlyTheActiveSection()
        {
            string html = new Browser().Get(Page);
            // The slice ends at the first "<?XML" after the menu table; the ? is escaped for the
            // regex.
            string menu = Regex.Match(html, "<table id=\"MM\".*?(?=<\\?XML)", RegexOptions.Singleline).Value;
            Assert.Equal(new[] { "Sales", "Stock" }, Regex.Matches(menu, "Type=\"A\" nowrap=\"true\">([^<]*)</td>").Cast<Match>().Select(m => m.Groups[1].Value).ToArray());
            Assert.Matches("<tr style=\"display:none;\">\\s*<td Class=\"KDMainMenu_Item_Back\">[\\s\\S]*?Orders", menu);
            // With ActiveIndex 1, Sales (index 0) stays hidden and only Stock's row is shown.
            Assert.Matches("</tr><tr>\\s*<td Class=\"KDMainMenu_Item_Back\">[\\s\\S]*?Items", menu);
        }

        [Fact]
        public void PopMenuRendersItsTagWithDataAndHandlers()
        {
            string html = new Browser().Get(Page);
            Assert.Contains("<KD:KDPopMenu id=\"PM\" Enabled=\"True\"", html);
            // The inner quotes become &quot; and < becomes &lt; while > stays, and ImagePath and
            // BehaviorPath appear although the page sets neither.
            Assert.Contains("DataXML=\"&lt;ToolBarData>&lt;MenuItem Text=&quot;Copy&quot; ID=&quot;copy&quot; />&lt;/ToolBarData>\" ImagePath=\"Images/\" BehaviorPath=\"Behaviors/\" OnPopup=\"shown()\" OnClick=\"picked()\"></KD:KDPopMenu>", html);
        }
    }
}
