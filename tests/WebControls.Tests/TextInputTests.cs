using Xunit;

namespace WebControls.Tests
{
    public class TextInputTests
    {
        [Fact]
        public void KDTextBoxRendersItsValuesAndTakesPostedText()
        {
            string page = Browser.Page("KDTextBox",
                "<kd:KDTextBox id=\"T\" runat=\"server\" Text=\"hello\" Value=\"v1\" Tag=\"t1\" />",
                "void Page_Load(object s, EventArgs e) { if (IsPostBack) Response.Write(\"[text=\" + T.Text + \"]\"); }");
            Browser b = new Browser();
            string html = b.Get(page);
            Assert.Matches("<input[^>]*Class=\"KDTextBox\"", html);
            Assert.Contains("Text=\"hello\"", html);
            Assert.Contains("Value=\"v1\"", html);
            Assert.Contains("Tag=\"t1\"", html);
            b.Post("T", "changed");
            Assert.Contains("[text=changed]", b.Html);
        }
    }
}
