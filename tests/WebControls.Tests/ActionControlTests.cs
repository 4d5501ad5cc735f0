/*
 * Writes one test page with a button, an icon, an F7 selector, two lines and a note. Its server
 * script writes bracketed markers into the response. Each test GETs the page through a fresh
 * Browser and checks the rendered markup or hidden fields with regexes. It then posts chosen
 * fields back and looks for the markers, so no cookie or form state carries from one test to
 * another. One test writes its own page instead, with session state turned off.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace WebControls.Tests
{
    /// <summary>The KD/ controls that raise events or show fixed content, on one page.</summary>
    public class ActionControlTests
    {
        /// <summary>
        /// Page_Load runs before the postback event handlers. So on each postback it first echoes
        /// what the icon and the F7 selector loaded from posted data, and any click or select
        /// marker follows. The note is bound only when the query has "note", with zones -1, 0 and
        /// 1.
        /// </summary>
        private static readonly string Page = Browser.Page("KDActions", @"
<kd:KDErpButton id=""Btn"" runat=""server"" Text=""Go"" OnClick=""Btn_Click"" />
<kd:KDIcon id=""IC"" runat=""server"" Text=""Pin"" Stick=""true"" OnClick=""IC_Click"" />
<kd:KDF7Selector id=""F7"" runat=""server"" OnSelectReturn=""F7_Select"" />
<kd:KDLine id=""LN"" runat=""server"" Text=""Section"" />
<kd:KDLine id=""Bare"" runat=""server"" />
<kd:KDNote id=""NT"" runat=""server"" />", @"
void Page_Load(object s, EventArgs e) {
  if (IsPostBack) Response.Write(""[icon="" + IC.Sticked + "","" + IC.Text + ""][f7="" + F7.Text + "","" + F7.Value + "","" + F7.Tag + ""]"");
  if (Request.QueryString[""note""] != null) { NT.BindData(-1, ""<FIX>f</FIX>""); NT.BindData(0, ""<R>zero</R>""); NT.BindData(1, ""<R>one</R>""); }
}
void Btn_Click(object s, EventArgs e) { Response.Write(""[button clicked]""); }
void IC_Click(object s, EventArgs e) { Response.Write(""[icon clicked]""); }
void F7_Select(object s, EventArgs e) { Response.Write(""[selected]""); }");

        [Fact]
        public void ControlsRenderOnAPageWithoutSessionState()
        {
            // Every control sits on a page whose directive turns session state off. The test asks
            // only for a 200 status and the F7 table, so a control that needs the session would
            // fail the request.
            string page = Browser.Page("KDNoSession", @"
<kd:KDF7Selector id=""F7"" runat=""server"" /><kd:KDUpDown id=""UD"" runat=""server"" /><kd:KDPopMenu id=""PM"" runat=""server"" />
<kd:KDErpButton id=""EB"" runat=""server"" /><kd:KDDatePicker id=""DP"" runat=""server"" /><kd:KDDropDownList id=""DD"" runat=""server"" />
<kd:KDMainMenu id=""MM"" runat=""server"" /><kd:KDTreeView id=""TV"" runat=""server"" /><kd:KDCheckBox id=""CB"" runat=""server"" />
<kd:KDIcon id=""IC"" runat=""server"" /><kd:KDMaskInput id=""MI"" runat=""server"" /><kd:KDMultiLang id=""ML"" runat=""server"" />
<kd:KDToolBar id=""TB"" runat=""server"" /><kd:KDXGrid id=""XG"" runat=""server"" /><kd:KDContainer id=""CT"" runat=""server"" />
<kd:KDTabStrip id=""TS"" runat=""server"" /><kd:KDLedger id=""LG"" runat=""server"" />", "", "EnableSessionState=\"false\"");
            Browser b = new Browser();
            b.Get(page);
            Assert.Equal(200, b.Status);
            Assert.Contains("<table id=\"F7\"", b.Html);
        }

        [Fact]
        public void ErpButtonRendersItsCellsAndRaisesClick()
        {
            Browser b = new Browser();
            b.Get(Page);
            // The lazy .*? with Singleline stops at the first </table> after the button's opening
            // tag. Single quotes in the expected script appear as &#39; because the attribute
            // values are HTML-encoded.
            string button = Regex.Match(b.Html, "<table id=\"Btn\".*?</table>", RegexOptions.Singleline).Value;
            Assert.Contains("SEvent=\"if(typeof(Page_ClientValidate) == &#39;undefined&#39;", button);
            Assert.Contains("__doPostBack(&#39;Btn&#39;,&#39;&#39;)", button);
            Assert.Matches("<td Class=\"KDErpButton_Border_Left\"></td><td Class=\"KDErpButton_Body\">Go</td><td Class=\"KDErpButton_Border_Right\"></td>", button);
            // Posting __EVENTTARGET=Btn along with the page's hidden fields makes ASP.NET send the
            // postback event to the control with that ID, which raises Click.
            b.Post("__EVENTTARGET", "Btn");
            Assert.Contains("[button clicked]", b.Html);
        }

        [Fact]
        public void IconTakesPostedStickAndTextAndRaisesClick()
        {
            Browser b = new Browser();
            b.Get(Page);
            Assert.Matches("<table id=\"IC\" class=\"KDIcon\" _text_=\"Pin\" _sticked_=\"0\"", b.Html);
            Assert.Equal("0", Browser.HiddenFields(b.Html)["__HideSticked__IC"]);
            // The posted values override the hidden fields taken from the GET. The marker proves
            // the icon loaded them, and the re-rendered attributes show they were rendered back.
            b.Post("__HideSticked__IC", "1", "__HideText__IC", "Pinned");
            Assert.Contains("[icon=True,Pinned]", b.Html);
            Assert.Contains("_text_=\"Pinned\" _sticked_=\"1\"", b.Html);
            // This post starts from the previous postback's HTML, so its hidden fields already
            // carry 1 and "Pinned".
            b.Post("__EVENTTARGET", "IC");
            Assert.Contains("[icon clicked]", b.Html);
        }

        [Fact]
        public void F7SelectorTakesPostedTextValueTagAndRaisesSelectReturn()
        {
            Browser b = new Browser();
            b.Get(Page);
            Assert.Contains("<table id=\"InnerIcon__F7\" class=\"KDIcon\"", b.Html);
            Assert.Matches("<table id=\"F7\" Class=\"KDF7Selector\"[^>]*SEvent=\"__doPostBack\\(&#39;F7&#39;,&#39;&#39;\\)\"", b.Html);
            // All three hidden values and the event target go in one post. Page_Load writes the
            // loaded values first and the SelectReturn handler then appends [selected], which
            // gives the joined expectation.
            b.Post("__HideText__F7", "1001 - Cash", "__HideValue__F7", "1001", "__HideTag__F7", "acct", "__EVENTTARGET", "F7");
            Assert.Contains("[f7=1001 - Cash,1001,acct][selected]", b.Html);
            Assert.Contains("InnerText=\"1001 - Cash\" InnerValue=\"1001\" InnerTag=\"acct\"", b.Html);
        }

        [Fact]
        public void LineShowsItsCaptionOnlyWhenTextIsSet()
        {
            string html = new Browser().Get(Page);
            // With Text set, a caption cell comes before the rule. Without Text, the div holds
            // only the hr.
            Assert.Matches("<div id=\"LN\"[^>]*>\\s*<table[^>]*>\\s*<tr>\\s*<td Class=\"KDLine\">Section</td>[\\s\\S]*?<hr size=\"2\"", html);
            Assert.Matches("<div id=\"Bare\" style=\"overflow:hidden;\">\\s*<hr size=\"2\"[^>]*/>\\s*</div>", html);
        }

        [Fact]
        public void NoteRendersFormatAndDataFieldsForEachBoundZone()
        {
            // The query "note=1" triggers the three BindData calls. Each zone yields a data field
            // whose name has the zone number before the ID. The format field stays empty.
            var fields = Browser.HiddenFields(new Browser().Get(Page, "note=1"));
            Assert.Equal("<FIX>f</FIX>", fields["__HideInputDataXml__-1NT"]);
            Assert.Equal("<R>zero</R>", fields["__HideInputDataXml__0NT"]);
            Assert.Equal("<R>one</R>", fields["__HideInputDataXml__1NT"]);
            Assert.Equal("2", fields["__HideArrayCount__NT"]);
            Assert.Equal("", fields["__HideInputFmtXml__NT"]);
        }
    }
}
