/*
 * Tests the LookUpData control on a page bound to a three-row Code/Name table. Each post fills the
 * key box LU$ctl00 and the value box LU$ctl01. A known key fills in the value. An unknown key
 * opens a positioned pick list whose rows and mouse-leave use WebForm_DoCallback, together with
 * hidden LU$ctl04 set to true. A callback with a row parameter answers with that row's data.
 * Posting ctl04 as false with a valid pair keeps the list closed.
 */
using Xunit;

namespace WebControls.Tests
{
    public class LookUpDataTests
    {
        /// <summary>
        /// The DataSource is set only on the first load. The later lookups depend on the control
        /// keeping the data across postbacks.
        /// </summary>
        private const string Script = @"
void Page_Load(object s, EventArgs e) {
  if (!IsPostBack) {
    System.Data.DataTable t = new System.Data.DataTable(); t.Columns.Add(""Code""); t.Columns.Add(""Name"");
    t.Rows.Add(""A1"", ""Apple""); t.Rows.Add(""B2"", ""Banana""); t.Rows.Add(""C3"", ""Cherry"");
    LU.DataSource = t;
  }
}";

        [Fact]
        public void LookUpFillsTheValueOrShowsThePickListAndAnswersTheRowCallback()
        {
            string page = Browser.Page("LookUpData",
                "<wc:LookUpData id=\"LU\" runat=\"server\"><Columns>" +
                "<wc:Column HeaderText=\"Code\" DataField=\"Code\" ColumnType=\"Key\" /><wc:Column HeaderText=\"Name\" DataField=\"Name\" ColumnType=\"Value\" />" +
                "</Columns></wc:LookUpData>", Script);
            Browser b = new Browser();
            b.Get(page);
            // A1 is in the Code column, so the value box gets Apple and no pick list is rendered.
            b.Post("LU$ctl00", "A1", "LU$ctl01", "", "LU$ctl02", "...");
            Assert.Contains("value=\"Apple\" name=\"LU$ctl01\"", b.Html);
            Assert.DoesNotContain("id=\"divLU\"", b.Html);

            // ZZ matches no code, so the list is shown and the unknown key is not echoed back.
            b.Post("LU$ctl00", "ZZ", "LU$ctl01", "Apple", "LU$ctl02", "...");
            Assert.Matches("<td><div id=\"divLU\" onmouseleave=\"[^\"]*\" style=\"[^\"]*position: absolute;[^\"]*\">\\s*<div>\\s*<table", b.Html);
            Assert.DoesNotContain("value=\"ZZ\"", b.Html);
            Assert.Contains("onclick=\"window.WebForm_DoCallback(&#39;LU&#39;,1,function ReceiveServerData(arg, context){", b.Html);
            Assert.Contains("document.getElementById(&#39;LU_ctl04&#39;).value = &#39;false&#39;; }", b.Html);
            Assert.Equal("true", Browser.HiddenFields(b.Html)["LU$ctl04"]);
            Assert.Contains("onmouseleave=\"window.WebForm_DoCallback(&#39;LU&#39;,&#39;&#39;,function ReceiveServerData(", b.Html);

            // A callback with parameter 1 picks the second row, Banana, B2.
            b.Post("LU$ctl00", "", "LU$ctl01", "", "__CALLBACKID", "LU", "__CALLBACKPARAM", "1");
            Assert.EndsWith("B20$0Banana", b.Html);
            // A fresh GET resets state, and ZZ opens the list again before the final post.
            b.Get(page);
            b.Post("LU$ctl00", "ZZ", "LU$ctl01", "", "LU$ctl02", "...");
            b.Post("LU$ctl00", "B2", "LU$ctl01", "Banana", "LU$ctl04", "false");
            Assert.DoesNotContain("id=\"divLU\"", b.Html);
        }
    }
}
