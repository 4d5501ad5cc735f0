/*
 * Writes two date pickers, one default and one with Culture en and IsShort false. It checks their
 * weekday and month names in the hidden resource tables, then posts dates into D1's state field to
 * check clamping to the range set on first load.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace WebControls.Tests
{
    public class DateTimeTests
    {
        /// <summary>
        /// Takes the table with the given id up to its first &lt;/table&gt; and joins the text of
        /// its plain &lt;td&gt; cells with spaces. A td carrying attributes does not match the
        /// pattern and is left out.
        /// </summary>
        private static string Cells(string html, string tableId)
        {
            string table = Regex.Match(html, "<table id=\"" + tableId + "\".*?</table>", RegexOptions.Singleline).Value;
            return string.Join(" ", Regex.Matches(table, "<td>([^<]*)</td>").Cast<Match>().Select(m => m.Groups[1].Value));
        }

        [Fact]
        public void DatePickerNamesWeeksAndMonthsByCultureAndClampsThePostedDate()
        {
            string page = Browser.Page("KDDatePicker",
                "<kd:KDDatePicker id=\"D1\" runat=\"server\" /><kd:KDDatePicker id=\"D2\" runat=\"server\" Culture=\"en\" IsShort=\"false\" />",
                "void Page_Load(object s, EventArgs e) { if (!IsPostBack) { D1.MinDate = new DateTime(2020,1,1); D1.MaxDate = new DateTime(2030,12,31); }" +
                " Response.Write(\"[d1=\" + D1.DateValue.ToString(\"yyyy-MM-dd\") + \"]\"); }");
            Browser b = new Browser();
            b.Get(page);
            Assert.Equal("日 一 二 三 四 五 六", Cells(b.Html, "__WeekRes__D1"));
            Assert.Equal("一月 二月 三月 四月 五月 六月 七月 八月 九月 十月 十一月 十二月", Cells(b.Html, "__MonthRes__D1"));
            Assert.Equal("Sun Mon Tues Wed Thurs Fri Sat", Cells(b.Html, "__WeekRes__D2"));
            Assert.Equal("January February March April May June July August September October November December", Cells(b.Html, "__MonthRes__D2"));

            // MinDate and MaxDate are set only on the first GET, so these posts depend on D1
            // keeping them across requests.
            b.Post("__D1_State", "2025-06-15");
            Assert.Contains("[d1=2025-06-15]", b.Html);
            // 2031-03-01 lies past MaxDate 2030-12-31, so D1 reports 2030-12-31.
            b.Post("__D1_State", "2031-03-01");
            Assert.Contains("[d1=2030-12-31]", b.Html);
        }
    }
}
