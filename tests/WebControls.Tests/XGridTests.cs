/*
 * Tests KDXGrid data binding. The grid writes its cells, row count and header format into hidden
 * fields. On postback it reads those fields back, and it binds from a DataTable, a named table in
 * a DataSet, a list of values, and function rows. One page with four grids serves every test.
 * Cells lists the text attributes of the CELL elements in a field's XML.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace WebControls.Tests
{
    public class XGridTests
    {
        /// <summary>
        /// G2's DataSet has the table Other first, so TextDataMember has to pick Fruit by name. G3
        /// binds bare strings into one column. G4 has two function rows and binds one entry with
        /// key "k". On postback the page writes G1's data, row count and second column caption.
        /// </summary>
        private static readonly string Page = Browser.Page("KDXGrid", @"
<kd:KDXGrid id=""G1"" runat=""server""><kd:Header><kd:HeaderColumn CID=""code"" Caption=""Code"" /><kd:HeaderColumn CID=""name"" Caption=""Name"" /></kd:Header></kd:KDXGrid>
<kd:KDXGrid id=""G2"" runat=""server""><kd:Header><kd:HeaderColumn CID=""code"" Caption=""Code"" /><kd:HeaderColumn CID=""name"" Caption=""Name"" /></kd:Header></kd:KDXGrid>
<kd:KDXGrid id=""G3"" runat=""server""><kd:Header><kd:HeaderColumn CID=""v"" Caption=""Value"" /></kd:Header></kd:KDXGrid>
<kd:KDXGrid id=""G4"" runat=""server"" FuncRows=""2"" />", @"
void Page_Load(object s, EventArgs e) {
  System.Data.DataTable t = new System.Data.DataTable(""Fruit""); t.Columns.Add(""Code""); t.Columns.Add(""Name"");
  t.Rows.Add(""A1"", ""Apple""); t.Rows.Add(""B2"", ""Banana"");
  if (!IsPostBack) {
    G1.DataSource = t; G1.DataBind();
    System.Data.DataSet ds = new System.Data.DataSet(); ds.Tables.Add(new System.Data.DataTable(""Other"")); ds.Tables[0].Columns.Add(""X""); ds.Tables[0].Rows.Add(""other"");
    ds.Tables.Add(t); G2.DataSource = ds; G2.TextDataMember = ""Fruit""; G2.DataBind();
    G3.DataSource = new string[] { ""x"", ""y"", ""z"" }; G3.DataBind();
    G4.DataSource = new System.Collections.DictionaryEntry[] { new System.Collections.DictionaryEntry(""k"", null) }; G4.DataBind();
  }
  else Response.Write(""[data="" + G1.DataXml + ""][rows="" + G1.DataRows + ""][head="" + G1.Headers[0].Columns[1].Caption + ""]"");
}");

        private static string Cells(string xml)
        {
            // Keeps each CELL text in order, for example "A1,Apple,B2,Banana" for the two fruit
            // rows.
            return string.Join(",", Regex.Matches(xml, "<CELL text='([^']*)'").Cast<Match>().Select(m => m.Groups[1].Value));
        }

        [Fact]
        public void XGridBindsATableIntoItsFieldsAndRestoresThePostedOnes()
        {
            Browser b = new Browser();
            var fields = Browser.HiddenFields(b.Get(Page));
            Assert.Equal("A1,Apple,B2,Banana", Cells(fields["__HideInputData__G1"]));
            Assert.Equal("2", fields["__HideInputDataRows__G1"]);
            // The format field lists each header column as a fixed cell with its caption and CID.
            Assert.Matches("<CELL caption='Code' id='code' type='fixed'[^>]*></CELL>\\s*<CELL caption='Name' id='name'", fields["__HideInputFormat__G1"]);

            string data = "<DATA><ROWGROUP><ROW><CELL text='C3' value='' tag=''></CELL><CELL text='Cherry' value='' tag=''></CELL></ROW></ROWGROUP><FUNCGROUP></FUNCGROUP></DATA>";
            // The post replaces G1's data with one Cherry row, sets the row count to 1 and renames
            // the Name column to Fruit.
            b.Post("__HideInputData__G1", data, "__HideInputDataRows__G1", "1",
                "__HideInputFormat__G1", fields["__HideInputFormat__G1"].Replace("caption='Name'", "caption='Fruit'"));
            // All three posted fields come back through DataXml, DataRows and the header caption.
            Assert.Contains("[data=" + data + "][rows=1][head=Fruit]", b.Html);
            // The next render writes the posted data back out unchanged.
            Assert.Equal(data, Browser.HiddenFields(b.Html)["__HideInputData__G1"]);
        }

        [Fact]
        public void XGridBindsTheNamedTableOfADataSetAndAListOfValues()
        {
            var fields = Browser.HiddenFields(new Browser().Get(Page));
            Assert.Equal("A1,Apple,B2,Banana", Cells(fields["__HideInputData__G2"]));
            // Each of the three strings becomes one row with one cell, so the row count is 3.
            Assert.Equal("x,y,z", Cells(fields["__HideInputData__G3"]));
            Assert.Equal("3", fields["__HideInputDataRows__G3"]);
            // G4's row group stays empty, and the entry with key "k" is written as a FUNC row.
            Assert.Matches("<ROWGROUP>\\s*</ROWGROUP>\\s*<FUNCGROUP>\\s*<FUNC>\\s*<CELL text='k'[^>]*></CELL>\\s*</FUNC>\\s*</FUNCGROUP>", fields["__HideInputData__G4"]);
        }
    }
}
