/*
 * Tests text inputs. KDTextBox must render its properties as attributes and take posted text.
 * KDMaskInput must keep its border and encode posted text, and a neighboring KDLine must stay free
 * of borders. For the decimal TxtNumber, the test pulls the RegExp sources out of the registered
 * client script and runs them as .NET patterns.
 */
using System.Text.RegularExpressions;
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
            // The text box renders as an input whose Class, Text, Value and Tag attributes come
            // from the markup.
            Assert.Matches("<input[^>]*Class=\"KDTextBox\"", html);
            Assert.Contains("Text=\"hello\"", html);
            Assert.Contains("Value=\"v1\"", html);
            Assert.Contains("Tag=\"t1\"", html);
            b.Post("T", "changed");
            Assert.Contains("[text=changed]", b.Html);
        }

        [Fact]
        public void MaskInputRendersItsTagTakesPostedTextAndKeepsItsBorderToItself()
        {
            string page = Browser.Page("KDMaskInput",
                "<kd:KDMaskInput id=\"M\" runat=\"server\" InputMask=\"999-999\" Text=\"123-456\" /><kd:KDLine id=\"L\" runat=\"server\" Text=\"Caption\" />",
                "void Page_Load(object s, EventArgs e) { if (IsPostBack) Response.Write(\"[text=\" + M.Text + \"]\"); }");
            Browser b = new Browser();
            b.Get(page);
            Assert.Matches("<KD:KDMaskInput id=\"M\" InputMask=\"999-999\" Text=\"123-456\"[^>]*style=\"border:1px solid #7F9DB9\"></KD:KDMaskInput>", b.Html);
            Assert.Contains("<div id=\"L\" style=\"overflow:hidden;\">", b.Html);
            Assert.DoesNotMatch("<div[^>]*border", b.Html);
            b.Post("M", "555-666");
            Assert.Contains("[text=555-666]", b.Html);
            // Posted text with a quote and angle brackets comes back encoded in the Text
            // attribute: the quote becomes &quot;, < becomes &lt;, and > is left as it is.
            b.Post("M", "5\"6<b>");
            Assert.Contains("Text=\"5&quot;6&lt;b>\"", b.Html);
        }

        /// <summary>The RegExp source that a JS string literal in the registered script gives.</summary>
        private static Regex JsPattern(string script, string variable, int digits)
        {
            // Takes the literal inside "new RegExp('...'+obj2+'}$')". At run time the script joins
            // obj2 and "}$" onto that literal.
            string literal = Regex.Match(script, "var " + variable + " = new RegExp\\('(.*?)'\\+obj2\\+'\\}\\$'\\)").Groups[1].Value;
            // Removing the JS string escapes gives the RegExp source. Appending the digit count
            // and "}$" stands in for obj2, so with 2 the pattern ends in "2}$".
            return new Regex(Regex.Replace(literal, @"\\(.)", "$1") + digits + "}$");
        }

        [Fact]
        public void DecimalTxtNumberAcceptsOnlyADotBeforeItsDigits()
        {
            string page = Browser.Page("TxtNumber", "<wc:TxtNumber id=\"N\" runat=\"server\" IsDecimal=\"true\" DecimalDigit=\"2\" />");
            string html = new Browser().Get(page);
            // The blur handler is given the DecimalDigit value 2.
            Assert.Contains("OnBlur=\"CheckDNumber(this,2,", html);
            // "re" checks a plain decimal and "res" checks one with a leading zero; both are built
            // for two decimal digits.
            Regex re = JsPattern(html, "re", 2), leadingZero = JsPattern(html, "res", 2);
            Assert.Matches(re, "12.34");
            Assert.DoesNotMatch(re, "12a34");
            // "1234" has no dot, so the decimal pattern rejects it.
            Assert.DoesNotMatch(re, "1234");
            Assert.Matches(leadingZero, "012.34");
            Assert.DoesNotMatch(leadingZero, "012a34");
        }
    }
}
