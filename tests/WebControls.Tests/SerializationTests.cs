/*
 * Checks that a text box, a check box, a drop-down list and a container keep their settings after
 * a BinaryFormatter copy made inside a served page. Page_Load copies each control through
 * Serialization.RoundTrip and writes the copies' values in bracketed groups. The test then looks
 * for each group in the returned HTML.
 */
using Xunit;

namespace WebControls.Tests
{
    public class SerializationTests
    {
        [Fact]
        public void ControlsKeepTheirPropertiesStyleFontUnitsAndItemsThroughBinarySerialization()
        {
            // DD.SelectedIndex is set to 1 before the copy, so the copy has to carry the selection
            // and not just the two items. The icon sits inside the container's "toolbar" panel and
            // is read back through ToolBars.
            string page = Browser.Page("KDCopies",
                "<kd:KDTextBox id=\"T\" runat=\"server\" Text=\"kept\" Tag=\"t\" Width=\"50%\" Height=\"30px\" MaxLength=\"9\" Font-Name=\"Arial\" Font-Size=\"12pt\" style=\"color:red;margin:1px\" />" +
                "<kd:KDCheckBox id=\"CB\" runat=\"server\" Text=\"Agree\" Type=\"Standard\" Status=\"Checked\" />" +
                "<kd:KDDropDownList id=\"DD\" runat=\"server\"><kd:DropDownListItem Text=\"Red\" Value=\"r\" /><kd:DropDownListItem Text=\"Blue\" Value=\"b\" /></kd:KDDropDownList>" +
                "<kd:KDContainer id=\"C\" runat=\"server\" ColTitle=\"Closed\" ExpTitle=\"Open\"><asp:Panel ID=\"toolbar\" runat=\"server\"><kd:KDIcon id=\"I\" runat=\"server\" Text=\"Find\" /></asp:Panel></kd:KDContainer>",
                @"void Page_Load(object s, EventArgs e) {
  DD.SelectedIndex = 1;
  KDTextBox t = WebControls.Tests.Serialization.RoundTrip(T);
  KDCheckBox cb = WebControls.Tests.Serialization.RoundTrip(CB);
  KDDropDownList dd = WebControls.Tests.Serialization.RoundTrip(DD);
  KDContainer c = WebControls.Tests.Serialization.RoundTrip(C);
  Response.Write(""[text="" + t.Text + "","" + t.Tag + "","" + t.Width + "","" + t.Height + "","" + t.MaxLength + "","" + t.Font.Name + "","" + t.Font.Size + "","" + t.Style[""color""] + "","" + t.Style[""margin""] + ""]"");
  Response.Write(""[check="" + cb.Text + "","" + cb.Status + ""]"");
  Response.Write(""[list="" + dd.Items.Count + "","" + dd.Items[1].Text + "","" + dd.SelectedIndex + "","" + dd.Value + ""]"");
  Response.Write(""[box="" + c.ID + "","" + c.ColTitle + "","" + c.ExpTitle + "","" + c.ToolBars.Count + "","" + ((KDIcon)((System.Collections.IList)c.ToolBars)[0]).Text + ""]"");
}");
            string html = new Browser().Get(page);
            // Each value is written as the copy reports it: Width 50%, Height 30px, Font-Size
            // 12pt, and the color and margin entries taken from the inline style attribute.
            Assert.Contains("[text=kept,t,50%,30px,9,Arial,12pt,red,1px]", html);
            Assert.Contains("[check=Agree,Checked]", html);
            // Two items, the second one's text, and index 1 together with its value "b" show that
            // the selection survived the copy.
            Assert.Contains("[list=2,Blue,1,b]", html);
            // ToolBars counts one entry: the KDIcon from the toolbar panel, whose Text "Find" must
            // come through the copy.
            Assert.Contains("[box=C,Closed,Open,1,Find]", html);
        }
    }
}
