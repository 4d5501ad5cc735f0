/*
 * Tests KDMultiLang, which holds one text per language in a MULTILANG XML. CheckIntegrality
 * reports how complete the texts are. A serialization round trip keeps the language, the text and
 * the DataXML. On postback the language, integrality flag and XML come back from hidden fields
 * named after the control, and the shown text follows them.
 */
using Kingdee.ERP.Web.UI.WebControls;
using System.Text.RegularExpressions;
using Xunit;

namespace WebControls.Tests
{
    public class MultiLangTests
    {
        [Fact]
        public void CheckIntegralityTellsCompleteEmptyAndIncomplete()
        {
            KDMultiLang lang = new KDMultiLang();
            lang.DataXML = "<MULTILANG><TEXT lang='zh-chs'>一</TEXT><TEXT lang='en'>One</TEXT><TEXT lang='jpn'>ichi</TEXT></MULTILANG>";
            // The return values traced here are 0 when all three texts are set and 1 when all are
            // empty. The result is 2 when some are empty, whether one or two of the three.
            Assert.Equal(0, lang.CheckIntegrality());
            lang.SetLangText("en", "");
            Assert.Equal(2, lang.CheckIntegrality());
            lang.SetLangText("zh-chs", "");
            lang.SetLangText("jpn", "");
            Assert.Equal(1, lang.CheckIntegrality());
            lang.SetLangText("jpn", "ichi");
            Assert.Equal(2, lang.CheckIntegrality());
        }

        [Fact]
        public void MultiLangSurvivesBinarySerializationWithItsLanguage()
        {
            // Plain has no Lang in markup, so its copy shows the default language and that
            // language's text.
            string page = Browser.Page("KDMultiLangCopy",
                "<kd:KDMultiLang id=\"Plain\" runat=\"server\" /><kd:KDMultiLang id=\"English\" runat=\"server\" Lang=\"en\" />",
                "void Page_Load(object s, EventArgs e) { English.Text = \"Hello\";" +
                " foreach (KDMultiLang l in new KDMultiLang[] { Plain, English }) { KDMultiLang c = WebControls.Tests.Serialization.RoundTrip(l);" +
                " Response.Write(\"[\" + c.Lang + \"|\" + c.Text + \"|\" + (c.DataXML == l.DataXML) + \"]\"); } }");
            string html = new Browser().Get(page);
            Assert.Contains("[zh-chs|简体中文|True][en|Hello|True]", html);
        }

        [Fact]
        public void MultiLangShowsTheTextOfItsLanguageAndRestoresThePostedFields()
        {
            string page = Browser.Page("KDMultiLang",
                "<kd:KDMultiLang id=\"ML\" runat=\"server\" Lang=\"en\" />",
                "void Page_Load(object s, EventArgs e) { if (!IsPostBack) ML.SetLangText(\"en\", \"Hello\");" +
                " else Response.Write(\"[\" + ML.Lang + \"|\" + ML.Text + \"|\" + ML.Integrality + \"|\" + ML.GetLangText(\"jpn\") + \"]\"); }");
            Browser b = new Browser();
            b.Get(page);
            Assert.Matches("<input[^>]*value=\"Hello\"", b.Html);
            // The language and the full XML are rendered into hidden fields, __HideInputLang__ and
            // __HideInputXml__ plus the ID.
            Assert.Equal("en", Browser.HiddenFields(b.Html)["__HideInputLang__ML"]);
            Assert.Contains("<TEXT lang=\"en\">Hello</TEXT>", Browser.HiddenFields(b.Html)["__HideInputXml__ML"]);

            // The post switches the language to jpn and replaces the whole XML, so en's Hello
            // becomes Hi.
            b.Post("__HideInputLang__ML", "jpn", "__HideInputIntegrality__ML", "2",
                "__HideInputXml__ML", "<MULTILANG><TEXT lang='en'>Hi</TEXT><TEXT lang='jpn'>Konnichiwa</TEXT></MULTILANG>");
            // Text and GetLangText("jpn") both read the posted XML, and Integrality takes the
            // posted 2 as sent.
            Assert.Contains("[jpn|Konnichiwa|2|Konnichiwa]", b.Html);
            Assert.Matches("<input[^>]*value=\"Konnichiwa\"", b.Html);
        }
    }
}
