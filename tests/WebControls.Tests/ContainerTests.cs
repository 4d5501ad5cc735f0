/*
 * Writes a KDContainer page holding a toolbar panel, a label and a text box, then checks the one
 * rendered table section by section. The sections are the outer table's class, image path and
 * behavior, the collapsed title row, the expanded title row with the toolbar, and the work area. A
 * final postback shows that the box inside the container still loads its posted value.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace WebControls.Tests
{
    public class ContainerTests
    {
        [Fact]
        public void ContainerRendersTitlesToolbarAndWorkAreaInOneTable()
        {
            string page = Browser.Page("KDContainer",
                "<kd:KDContainer id=\"c\" runat=\"server\" ColTitle=\"Closed\" ExpTitle=\"Open\" Enabled=\"true\">" +
                "<asp:Panel ID=\"toolbar\" runat=\"server\"><kd:KDIcon id=\"Icon\" runat=\"server\" Text=\"Find\" /><asp:Button id=\"Go\" runat=\"server\" Text=\"Go\" /></asp:Panel>" +
                "<asp:Label id=\"Lbl\" runat=\"server\" Text=\"Name\" /><asp:TextBox id=\"Box\" runat=\"server\" Text=\"first\" />" +
                "</kd:KDContainer>",
                "void Page_Load(object s, EventArgs e) { if (IsPostBack) Response.Write(\"[box=\" + Box.Text + \"]\"); }");
            Browser b = new Browser();
            b.Get(page);
            // The greedy .* runs to the last </table> on the page, so the match spans the nested
            // tables of the toolbar and the icon.
            string table = Regex.Match(b.Html, "<table id=\"c\".*</table>", RegexOptions.Singleline).Value;
            Assert.Matches("^<table id=\"c\"[^>]*Class=\"KDContainer\"[^>]*ImagePath=\"Images/\"[^>]*behavior:url\\(Behaviors/kdcontainer.htc\\)", table);
            Assert.Contains("src=\"Images/collapse_icon.gif\"", table);
            Assert.Matches("<tr Class=\"KDContainer_Title_Col\">[\\s\\S]*?<label[^>]*>Closed</label>", table);
            // This slice runs from the expanded title row up to the area class, so the toolbar
            // checks cannot match markup in the work area.
            string expanded = Regex.Match(table, "<tr Class=\"KDContainer_Title_Exp\">.*?KDContainer_Area\"", RegexOptions.Singleline).Value;
            Assert.Contains(">Open</label>", expanded);
            Assert.Matches("<table Class=\"KDContainer_Title_Exp_ToolBar\"[\\s\\S]*id=\"Icon\"[\\s\\S]*value=\"Go\"", expanded);
            string work = table.Substring(table.IndexOf("KDContainer_Area_Work"));
            Assert.Matches("<span id=\"Lbl\">Name</span><input[^>]*name=\"Box\"", work);

            // The box renders with name "Box", so posting under that name reaches it.
            b.Post("Box", "second");
            Assert.Contains("[box=second]", b.Html);
        }
    }
}
