/*
 * Tests the WebControls namespace. These are the page that restores focus, the PagerBar, and the
 * text boxes that register checking scripts. Helpers pull the focused element id, the pager links,
 * and the JS regular expression literals out of the served HTML, and the tests compare them with
 * expected values. The pager tests build their page once, from a static field.
 */
using System.Linq;
using System.Web;
using System.Text.RegularExpressions;
using Xunit;

namespace WebControls.Tests
{
    /// <summary>The WebControls namespace: the focus-keeping page, PagerBar and the checked text boxes.</summary>
    public class WebControlsPageTests
    {
        /// <summary>
        /// Gives the id in the first getElementById(...).focus() call, or an empty string when the
        /// page has none.
        /// </summary>
        private static string FocusScript(string html)
        {
            return Regex.Match(html, "document.getElementById\\('([^']*)'\\).focus\\(\\)").Groups[1].Value;
        }

        [Fact]
        public void PageFocusesTheControlWhoseEventFiredOrTheOneGivenToSetFocus()
        {
            string page = Browser.Page("FocusPage",
                "<asp:TextBox id=\"Name\" runat=\"server\" /><asp:Button id=\"Go\" runat=\"server\" Text=\"Go\" /><asp:TextBox id=\"Other\" runat=\"server\" />",
                "void Page_Load(object s, EventArgs e) { if (Request.QueryString[\"to\"] != null) SetFocus(Other); }",
                "Inherits=\"WebControls.Page\"");
            Browser b = new Browser();
            // A first GET with no event and no SetFocus writes no focus script.
            Assert.Equal("", FocusScript(b.Get(page)));
            // Pressing Go focuses Go.
            b.Post("Name", "", "Go", "Go");
            Assert.Equal("Go", FocusScript(b.Html));
            // Changing Name's text without pressing the button focuses Name.
            b.Post("Name", "changed");
            Assert.Equal("Name", FocusScript(b.Html));
            // The "to" query value makes Page_Load call SetFocus(Other).
            b.Get(page, "to=1");
            Assert.Equal("Other", FocusScript(b.Html));
        }

        /// <summary>
        /// 95 records at 10 per page make 10 pages, with the last page holding 5 records.
        /// </summary>
        private static readonly string Pager = Browser.Page("PagerBar",
            "<wc:PagerBar id=\"P\" runat=\"server\" RecordCount=\"95\" PageSize=\"10\" />");

        private static string[] Links(string html)
        {
            // Each anchor with an empty class yields its text, followed by its decoded href with
            // the quotes kept. An anchor without href yields only its text, for example the
            // first-page link while on page 1.
            return Regex.Matches(html, "<a class=\"\"( href=\"[^\"]*\")?>([^<]*)</a>").Cast<Match>()
                .Select(m => m.Groups[2].Value + (m.Groups[1].Success ? HttpUtility.HtmlDecode(m.Groups[1].Value.Substring(m.Groups[1].Value.IndexOf('=') + 1)) : "")).ToArray();
        }

        [Fact]
        public void PagerBarLinksAroundTheCurrentPage()
        {
            // On page 3 with sort=name, the links go to pages 1, 2, 4 and 10. The other query
            // value is kept ahead of CurrentPage.
            string html = new Browser().Get(Pager, "CurrentPage=3&sort=name");
            Assert.Contains("&nbsp;共&nbsp;95&nbsp;条数据", html);
            Assert.Equal(new[] { "首页\"/PagerBar.aspx?sort=name&CurrentPage=1\"", "上一页\"/PagerBar.aspx?sort=name&CurrentPage=2\"",
                "下一页\"/PagerBar.aspx?sort=name&CurrentPage=4\"", "末页\"/PagerBar.aspx?sort=name&CurrentPage=10\"" }, Links(html));
            // The page list has one option for each of the 10 pages, and 3 is the selected one.
            Assert.Equal(10, Regex.Matches(html, "<option value=\"\\d+\"").Count);
            Assert.Contains("<option value=\"3\" selected=\"true\">3</option>", html);
            Assert.Contains("第&nbsp;3&nbsp;/&nbsp;10&nbsp;页", html);
            // A quote in the path info is HTML-encoded in the href. In the page-list script it is
            // also escaped with a backslash.
            html = new Browser().Get(Pager + "/a\"b");
            Assert.Contains("href=\"/PagerBar.aspx/a&quot;b?CurrentPage=2\"", html);
            Assert.Contains("window.location.href=&#39;/PagerBar.aspx/a\\&quot;b?CurrentPage=", html);
        }

        [Fact]
        public void PagerBarDropsTheLinksThatWouldStayOnTheFirstOrLastPage()
        {
            // With no CurrentPage the pager is on page 1, so the first and previous links lose
            // their href.
            Assert.Equal(new[] { "首页", "上一页", "下一页\"/PagerBar.aspx?CurrentPage=2\"", "末页\"/PagerBar.aspx?CurrentPage=10\"" },
                Links(new Browser().Get(Pager)));
            // On page 10 the next and last links lose their href.
            Assert.Equal(new[] { "首页\"/PagerBar.aspx?CurrentPage=1\"", "上一页\"/PagerBar.aspx?CurrentPage=9\"", "下一页", "末页" },
                Links(new Browser().Get(Pager, "CurrentPage=10")));
        }

        /// <summary>The JS regular expression literals of a registered check function, as .NET patterns.</summary>
        private static Regex[] Checks(string html, string function)
        {
            // Takes the text from "function NAME(" to the first closing script tag. Each
            // /^...$/.test literal in it becomes a .NET Regex, in the order the literals appear.
            string script = Regex.Match(html, "function " + function + "\\(.*?</script>").Value;
            return Regex.Matches(script, "/(\\^[^/]*\\$)/\\.test").Cast<Match>().Select(m => new Regex(m.Groups[1].Value)).ToArray();
        }

        [Fact]
        public void TextBoxesRegisterChecksThatRejectBadInput()
        {
            string page = Browser.Page("CheckedBoxes",
                "<wc:TxtNumber id=\"N\" runat=\"server\" /><wc:TxtString id=\"S\" runat=\"server\" MessageText=\"letters only\" /><wc:TxtSelectAll id=\"A\" runat=\"server\" />");
            string html = new Browser().Get(page);
            // The number box checks on blur and turns Enter (keyCode 13) into Tab (9).
            Assert.Matches("<input OnBlur=\"CheckNumber\\(this,&#39;[^&]*&#39;\\);\" onkeydown=\"if\\(event.keyCode==13\\)\\{event.keyCode=9\\}\" type=\"text\" name=\"N\"", html);
            Assert.Matches("<input type=\"text\" name=\"S\" id=\"S\" OnBlur=\"CheckString\\(this\\)\"", html);
            Assert.Matches("<input onfocus=\"this.select\\(\\);\" type=\"text\" name=\"A\"", html);

            // A value passes when it matches the first pattern and not the second.
            Regex[] number = Checks(html, "CheckNumber");
            // "120" passes. "12a" fails the first pattern, and "012" fails because it matches the
            // second.
            Assert.Matches(number[0], "120");
            Assert.DoesNotMatch(number[1], "120");
            Assert.DoesNotMatch(number[0], "12a");
            Assert.Matches(number[1], "012");

            Regex[] text = Checks(html, "CheckString");
            // MessageText is the text the string check shows in its alert.
            Assert.Contains("alert('letters only')", html);
            Assert.Matches(text[0], "abc");
            Assert.DoesNotMatch(text[1], "abc");
            Assert.DoesNotMatch(text[0], "ab1");
            // "a b" matches the second pattern, so the string check rejects it.
            Assert.Matches(text[1], "a b");
        }
    }
}
