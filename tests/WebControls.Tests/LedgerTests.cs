/*
 * Tests KDLedger by rendering pages in the tests' host and reading back the XML islands that the
 * ledger writes, one for format and one for data. Island extracts an island by id. The tests check
 * the format built from columns, header rows, group rows, tree and print setup, and that header
 * format loads back into the same HeaderItems. They also check posted format and data, client IDs
 * in nested naming containers, rendering with no request, and a binary serialization round trip.
 * The Script switches its behaviour on query string keys, so one page serves several tests.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using Kingdee.ERP.Web.UI.WebControls;
using Xunit;

namespace WebControls.Tests
{
    public class LedgerTests
    {
        /// <summary>
        /// L1 uses column, head, group, tree and parameter elements. L2 defines two header rows of
        /// three items each. L3 is empty and filled by Script. L4 has one column and a print
        /// setting.
        /// </summary>
        private const string Ledgers = @"
<kd:KDLedger id=""L1"" runat=""server"">
  <kd:ColGroup_Col Width=""80"" TextAlign=""Left"" DataType=""string"" />
  <kd:ColGroup_Col Width=""60"" />
  <kd:THead_TR Height=""20""><kd:THead_TR_TD Text=""Name"" /><kd:THead_TR_TD Text=""Qty"" /></kd:THead_TR>
  <kd:Group_TR><kd:Group_TR_TD Text=""Sum"" /></kd:Group_TR>
  <kd:Tree TreeNesting=""2"" />
  <kd:LedgerParameter Name=""year"" Value=""2026"" />
</kd:KDLedger>
<kd:KDLedger id=""L2"" runat=""server"">
  <kd:LedgerHeader>
    <kd:HeaderItem Width=""80"" HeaderText=""Item"" RowSpan=""2"" DataAlign=""left"" />
    <kd:HeaderItem Width=""60"" HeaderText=""Amount"" ColumnSpan=""2"" MergeLevel=""1"" />
    <kd:HeaderItem Width=""70"" HeaderText=""(under Amount)"" Hide=""1"" />
  </kd:LedgerHeader>
  <kd:LedgerHeader>
    <kd:HeaderItem Width=""80"" HeaderText=""(under Item)"" DataAlign=""left"" />
    <kd:HeaderItem Width=""60"" HeaderText=""In &amp; out"" HeaderAlign=""right"" MergeLevel=""1"" />
    <kd:HeaderItem Width=""70"" HeaderText=""Out"" Hide=""1"" />
  </kd:LedgerHeader>
</kd:KDLedger>
<kd:KDLedger id=""L3"" runat=""server"" />
<kd:KDLedger id=""L4"" runat=""server"">
  <kd:ColGroup_Col Width=""50"" />
  <kd:KDPrintSetting Orientation=""landscape"" />
</kd:KDLedger>";

        /// <summary>
        /// print=1 sets L1's print setup, load=1 loads format and data into L3, and copy=1 writes a
        /// summary of serialized copies of L1 and L2. On postback, L3's data is written out instead
        /// of being set.
        /// </summary>
        private const string Script = @"
void Page_Load(object s, EventArgs e) {
  if (Request.QueryString[""print""] != null) {
    L1.PrintSetting = ""<KDPRINT><PRINTER orientation='landscape' marginLeft='100'/></KDPRINT>"";
    L1.GetFormatXml();
  }
  if (!IsPostBack) L3.DataXML = ""<TABLE><TBODY><TR><TD>a&amp;b</TD></TR></TBODY></TABLE>"";
  else Response.Write(""[data="" + L3.GetDataXml() + ""]"");
  if (Request.QueryString[""load""] != null) {
    L3.LoadFormatXml(""<TABLE><COLGROUP><COL/></COLGROUP></TABLE>"");
    L3.LoadDataXml(""<TABLE><TBODY/></TABLE>"");
  }
  if (Request.QueryString[""copy""] != null) {
    KDLedger c1 = WebControls.Tests.Serialization.RoundTrip(L1), c2 = WebControls.Tests.Serialization.RoundTrip(L2);
    Response.Write(""[copy="" + c1.COLGROUP.Count + "","" + c1.COLGROUP[0].Width + "","" + c1.THEAD[0].Cells[1].Text + "","" + c1.LedgerParameters[0].Value
      + "","" + c2.HeaderItems.Count + "","" + c2.HeaderItems[1].Columns[1].HeaderText + ""]"");
  }
}";

        /// <summary>
        /// Returns the inner XML of the island &lt;XML id='…'&gt; with the given id, stopping at
        /// the first &lt;/XML&gt;. If there is no such island the match fails and the result is an
        /// empty string.
        /// </summary>
        private static string Island(string html, string id)
        {
            return Regex.Match(html, "<XML id='" + id + "' encoding='UTF-8'>(.*?)</XML>", RegexOptions.Singleline).Groups[1].Value;
        }

        [Fact]
        public void LedgerRendersItsMarkupFormatWithDefaultOrGivenPrintSetup()
        {
            string page = Browser.Page("KDLedger", Ledgers, Script);
            Browser b = new Browser();
            string format = Island(b.Get(page), "L1_fmtLdg");
            // Column attributes become dt and inline WIDTH and TEXT-ALIGN styles, in column order.
            Assert.Matches("^<TABLE><COLGROUP><COL dt='string'[^>]*WIDTH:80;TEXT-ALIGN:Left;'></COL><COL [^>]*WIDTH:60;", format);
            Assert.Contains("<THEAD><TR style='HEIGHT:20;'><TD style='TEXT-ALIGN:Center;' rowSpan='1' colSpan='1'>Name</TD>", format);
            Assert.Contains("<GROUP><TR gp='0' style='TEXT-ALIGN:Center;'><TD style='TEXT-ALIGN:Center;'>Sum</TD></TR></GROUP>", format);
            Assert.Contains("<TREE tns='2' tm='FIXED'></TREE>", format);
            // With no print setting in markup, the default printer is portrait with marginLeft
            // 191.
            Assert.Contains("<PRINTER orientation=\"portrait\" marginLeft=\"191\"", format);
            Assert.Contains("Parameters=\"<LedgerParameters Name='year' Value='2026'></LedgerParameters>\"", b.Html);

            // L4's KDPrintSetting changes only the orientation; marginLeft stays 191.
            Assert.Contains("<PRINTER orientation=\"landscape\" marginLeft=\"191\"", Island(b.Html, "L4_fmtLdg"));

            format = Island(b.Get(page, "print=1"), "L1_fmtLdg");
            Assert.StartsWith("<TABLE><COLGROUP>", format);
            // The PrintSetting string set in Script replaces the default. It comes out rewritten
            // with double quotes and a self-closing PRINTER.
            Assert.Contains("<KDPRINT><PRINTER orientation=\"landscape\" marginLeft=\"100\" /></KDPRINT>", format);
        }

        [Fact]
        public void LedgerHeaderFormatReadsBackToTheSameHeaderItems()
        {
            string page = Browser.Page("KDLedger", Ledgers, Script);
            string format = Island(new Browser().Get(page), "L2_fmtLdg");
            // Hide="1" renders as DISPLAY:none. Both hidden items keep colSpan and rowSpan of 1.
            Assert.Contains("<TD style='TEXT-ALIGN:center;DISPLAY:none;' colSpan='1' rowSpan='1'>(under Amount)</TD>", format);
            Assert.Contains("<TD style='TEXT-ALIGN:center;DISPLAY:none;' colSpan='1' rowSpan='1'>(under Item)</TD>", format);
            Assert.Contains("<KDPRINT", format);
            Assert.EndsWith("<TBODY style='BACKGROUND-COLOR:#FAFAF9;' dt='' df=''></TBODY><TREE tns='1' tm='FIXED'></TREE></TABLE>", format);

            KDLedger ledger = new KDLedger();
            // The format is wrapped in an <XML id='x'> element, like the island it was cut from.
            ledger.LoadHeaderXml("<XML id='x'>" + format + "</XML>");
            Assert.Equal(2, ledger.HeadRows);
            // Joins each header row's items as HeaderText, Width, DataAlign, HeaderAlign,
            // ColumnSpan, RowSpan, Hide and MergeLevel, with items separated by " | ".
            string[] rows = Enumerable.Range(0, ledger.HeaderItems.Count).Select(i => string.Join(" | ",
                ledger.HeaderItems[i].Columns.Cast<HeaderItem>().Select(c => string.Join(",", c.HeaderText, c.Width, c.DataAlign,
                    c.HeaderAlign, c.ColumnSpan, c.RowSpan, c.Hide, c.MergeLevel)))).ToArray();
            // HeaderAlign reads back as center where the markup left it unset, and In &amp; out
            // comes back decoded. The Hide flags on the two hidden items read back as 1.
            Assert.Equal(new[] {
                "Item,80,left,center,1,2,0,0 | Amount,60,center,center,2,1,0,1 | (under Amount),70,center,center,1,1,1,0",
                "(under Item),80,left,center,1,1,0,0 | In & out,60,center,right,1,1,0,1 | Out,70,center,center,1,1,1,0" }, rows);
        }

        [Fact]
        public void LedgerDataComesBackFromThePostedIslands()
        {
            string page = Browser.Page("KDLedger", Ledgers, Script);
            Browser b = new Browser();
            // The first GET shows the DataXML set in Script, with its &amp; kept escaped.
            Assert.Equal("<TABLE><TBODY><TR><TD>a&amp;b</TD></TR></TBODY></TABLE>", Island(b.Get(page), "L3_dataLdg"));
            // FormatXML_ and DataXML_ plus the ID are the posted fields that feed L3's islands
            // back.
            b.Post("FormatXML_L3", "<TABLE><COLGROUP><COL style='WIDTH:5;'/></COLGROUP></TABLE>",
                "DataXML_L3", "<TABLE><TBODY><TR><TD>x</TD></TR></TBODY></TABLE>");
            Assert.Contains("[data=<TABLE><TBODY><TR><TD>x</TD></TR></TBODY></TABLE>]", b.Html);
            // The posted format returns rewritten: double-quoted style and a self-closing COL.
            Assert.Equal("<TABLE><COLGROUP><COL style=\"WIDTH:5;\" /></COLGROUP></TABLE>", Island(b.Html, "L3_fmtLdg"));
        }

        [Fact]
        public void LedgerLoadsFormatAndDataWithoutIdIntoItsOwnIslands()
        {
            string html = new Browser().Get(Browser.Page("KDLedger", Ledgers, Script), "load=1");
            // The strings loaded carry no id, yet they land in L3's own islands. The data island
            // holds <TBODY />, not the whole TABLE.
            Assert.Equal("<TABLE><COLGROUP><COL /></COLGROUP></TABLE>", Island(html, "L3_fmtLdg"));
            Assert.Equal("<TBODY />", Island(html, "L3_dataLdg"));
        }

        [Fact]
        public void LedgerInAUserControlUnderANestedFormUsesItsClientIdAndSizesTheForm()
        {
            // Writes its own page into the site folder. Page_Load puts a ledger with ID LG into a
            // UserControl with ID UC, under a form F that sits inside a PlaceHolder.
            File.WriteAllText(Path.Combine(PageHost.Site, "KDLedgerNested.aspx"), "<%@ Page Language=\"C#\" %>\n<script runat=\"server\">\n" +
                "void Page_Load(object s, EventArgs e) { UserControl uc = new UserControl(); uc.ID = \"UC\"; PH.Controls.Add(uc);" +
                " uc.Controls.Add(new Kingdee.ERP.Web.UI.WebControls.KDLedger { ID = \"LG\" }); }\n</script>\n" +
                "<html><body><asp:PlaceHolder runat=\"server\"><form id=\"F\" runat=\"server\"><asp:PlaceHolder id=\"PH\" runat=\"server\" /></form></asp:PlaceHolder></body></html>");
            string html = new Browser().Get("KDLedgerNested.aspx");
            // The client ID UC_LG, not LG, is used both for the tag and for the format island
            // name.
            Assert.Matches("<KD:KDLedger id=\"UC_LG\"[^>]* FormatXML=\"UC_LG_fmtLdg\"", html);
            Assert.Contains("PubPath=\"/Pub/\"", html);
            Assert.Contains("document.F.style.width=\"100%\"", html);
        }

        [Fact]
        public void LedgerRowsCloneWithTheirGroupAndCollectionsIgnoreAnAbsentItem()
        {
            // BackGroudColor is the property's name as it stands.
            Group_TR row = new Group_TR { GroupPriority = 2, TextAlign = AlignType.Right, BackGroudColor = "red" };
            Assert.StartsWith("<TR gp='2' style='TEXT-ALIGN:Right;BACKGROUND-COLOR:red;'>", row.Clone().ToString());
            LedgerParameterCollection parameters = new LedgerParameterCollection();
            parameters.Add("year", "2026");
            // Removing a parameter that was never added does not throw and leaves the single year
            // entry.
            parameters.Remove(new LedgerParameter("month", "1"));
            Assert.Single(parameters);
        }

        [Fact]
        public void LedgerRendersOnADesignSurfaceWithoutARequest()
        {
            KDLedger ledger = new KDLedger { ID = "L" };
            // A bare Page that is never run through a request, so no HttpContext exists while
            // rendering.
            new Page().Controls.Add(ledger);
            ledger.LoadFormatXml("<TABLE><COLGROUP><COL/></COLGROUP></TABLE>");
            StringWriter html = new StringWriter();
            ledger.RenderControl(new HtmlTextWriter(html));  // as LedgerDesigner.GetDesignTimeHtml renders it
            Assert.Null(HttpContext.Current);
            Assert.Contains("<XML id='L_fmtLdg' encoding='UTF-8'><TABLE><COLGROUP><COL /></COLGROUP>", html.ToString());
        }

        [Fact]
        public void LedgerSurvivesBinarySerializationWithColumnsHeadersAndParameters()
        {
            string page = Browser.Page("KDLedger", Ledgers, Script);
            // Expected: L1's copy has 2 columns, the first 80 wide, head cell 1 Qty and parameter
            // 2026. L2's copy has 2 header rows, and the second row's item 1 reads In & out.
            Assert.Contains("[copy=2,80,Qty,2026,2,In & out]", new Browser().Get(page, "copy=1"));
        }
    }
}
