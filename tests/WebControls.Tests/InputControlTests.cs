/*
 * Renders one page holding several KD input controls, then posts their fields by hand and checks
 * what comes back. The page is built once and shared by all tests; each test uses its own Browser,
 * so there is no state between tests. On postback the script writes each control's server value
 * into the response, and the tests compare that with the rendered markup. The controls covered are
 * float and integer masks, checkbox status, radio choice, hour/minute/second time boxes and
 * up/down limits.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace WebControls.Tests
{
    /// <summary>The KD/ input controls on one page: rendered, then posted as their behaviours post.</summary>
    public class InputControlTests
    {
        /// <summary>
        /// UC gets Max 50 only on the first load, while it is hidden, and is made visible on
        /// postback. A later [uc=50,…] therefore shows that the change to Max, made while hidden,
        /// was kept.
        /// </summary>
        private static readonly string Page = Browser.Page("KDInputs", @"
<kd:KDFloatMask id=""FM"" runat=""server"" TextFormat=""0000"" Text=""12"" />
<kd:KDFloatMask id=""Trim"" runat=""server"" Text=""1.2500"" />
<kd:KDFloatMask id=""Whole"" runat=""server"" Text=""3.000"" />
<kd:KDFloatMask id=""Int"" runat=""server"" Type=""IntegerControlInput"" TextFormat=""000"" Text=""7"" />
<kd:KDCheckBox id=""CB"" runat=""server"" Text=""Agree"" Type=""Standard"" />
<kd:KDSortedRadioButtonList id=""RB"" runat=""server""><asp:ListItem Value=""a"">Apple</asp:ListItem><asp:ListItem Value=""b"">Banana</asp:ListItem></kd:KDSortedRadioButtonList>
<kd:KDTime id=""TM"" runat=""server"" Value=""08:30:15"" />
<kd:KDTime id=""TS"" runat=""server"" ShowSecond=""true"" />
<kd:KDUpDown id=""UD"" runat=""server"" Max=""10"" Min=""0"" ChangedStep=""2"" />
<kd:KDUpDown id=""UC"" runat=""server"" Value=""4"" />", @"
void Page_Load(object s, EventArgs e) {
  if (!IsPostBack) { UC.Max = 50; UC.Visible = false; } else UC.Visible = true;
  if (IsPostBack) Response.Write(""[fm="" + FM.Text + ""][int="" + Int.Text + ""][cb="" + CB.Status + ""][radio="" + RB.SelectedValue + ""][time="" + TM.Value + ""][ud="" + UD.Value + ""][uc="" + UC.Max + "","" + UC.Value + ""]"");
}");

        [Fact]
        public void FloatMaskFormatsItsTextAndTakesThePostedValue()
        {
            Browser b = new Browser();
            b.Get(Page);
            // TextFormat 0000 pads Text 12 to 0012.
            Assert.Matches("<input MaskType=\"FloateControlInput\" value=\"0012\"[^>]*name=\"FM\"", b.Html);
            // With no TextFormat, trailing zeros go: 1.2500 becomes 1.25, and 3.000 becomes 3.0,
            // which keeps one decimal.
            Assert.Contains("name=\"Trim\" id=\"Trim\" Class=\"KDTextBox\" Text=\"1.25\"", b.Html);
            Assert.Contains("name=\"Whole\" id=\"Whole\" Class=\"KDTextBox\" Text=\"3.0\"", b.Html);
            Assert.Matches("<input MaskType=\"IntegerControlInput\" value=\"007\"", b.Html);
            // The posted 345 is formatted with TextFormat to 0345.
            b.Post("FM", "345");
            Assert.Contains("[fm=0345]", b.Html);
            // An empty post leaves FM empty, not 0000. Int keeps 1.5 as posted, although its
            // format is 000.
            b.Post("FM", "", "Int", "1.5");
            Assert.Contains("[fm=][int=1.5]", b.Html);
        }

        [Fact]
        public void CheckBoxRendersItsStatusAndTakesThePostedStatus()
        {
            Browser b = new Browser();
            b.Get(Page);
            Assert.Contains("<KD:KDCheckBox id=\"CB\" Status=\"UnChecked\" Type=\"Standard\" Text=\"Agree\"", b.Html);
            // The status comes back in a hidden field named __Status__ plus the control ID, not in
            // the checkbox itself.
            b.Post("__Status__CB", "Checked");
            Assert.Contains("[cb=Checked]", b.Html);
            Assert.Contains("<KD:KDCheckBox id=\"CB\" Status=\"Checked\"", b.Html);
        }

        [Fact]
        public void SortedRadioButtonListSelectsThePostedChoice()
        {
            Browser b = new Browser();
            b.Get(Page);
            Assert.Matches("<input id=\"RB_0\" type=\"radio\" name=\"RB\" value=\"a\" /><label for=\"RB_0\">Apple</label>", b.Html);
            b.Post("RB", "b");
            Assert.Contains("[radio=b]", b.Html);
            Assert.Contains("value=\"b\" checked=\"checked\"", b.Html);
        }

        [Fact]
        public void TimeRendersHourMinuteAndSecondAndTakesThePostedValue()
        {
            Browser b = new Browser();
            b.Get(Page);
            // The non-greedy match keeps only TM's table, so the missing second box below is
            // checked for TM alone.
            string time = Regex.Match(b.Html, "<table id=\"TM\".*?</table>", RegexOptions.Singleline).Value;
            Assert.Contains("id=\"TM_TextHourse\" value=\"08\"", time);
            Assert.Contains("id=\"TM_TextMinute\" value=\"30\"", time);
            // TM has no ShowSecond, so it has no second box. TS has ShowSecond but no Value, and
            // shows 00.
            Assert.DoesNotContain("TM_TextSecond", time);
            Assert.Contains("id=\"TS_TextSecond\" value=\"00\"", b.Html);
            // The whole time is posted as a single string in __TM_State.
            b.Post("__TM_State", "21:05:09");
            Assert.Contains("[time=21:05:09]", b.Html);
        }

        [Fact]
        public void UpDownRendersItsValueAndArrowsAndTakesThePostedValue()
        {
            Browser b = new Browser();
            b.Get(Page);
            Assert.Contains("id=\"UpDownText\" max=\"10\" min=\"0\" changedStep=\"2\" value=\"0\"", b.Html);
            Assert.Matches("id=\"Up\" /><img [^>]*id=\"Down\"", b.Html);
            b.Post("__UD_State", "6");
            // UD takes the posted 6. UC keeps its markup Value 4 and the Max 50 set on the first
            // load.
            Assert.Contains("[ud=6][uc=50,4]", b.Html);
        }
    }
}
