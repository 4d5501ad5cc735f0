/*
 * Renders a paging navigation bar for ASP.NET Web Forms. Page number, page size, record count,
 * link texts, layout and CSS settings are kept in ViewState, and each falls back to a default when
 * unset. On render, it builds a URL template from the request path and query string with the page
 * parameter moved to the end. It derives first, previous, next and last targets from CurrentPage
 * and PageCount, then writes a one-row table holding a record count, four anchors, a page
 * drop-down and a "page x / y" label. RecordCount has to be set before rendering for any links or
 * options to appear.
 */
using System;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Web;

namespace WebControls
{
	[ToolboxData("<{0}:PagerBar runat=\"server\"></{0}:PagerBar>")]
	public class PagerBar : Control, INamingContainer
	{
		#region 分页属性
		/// <summary>
		/// 当前页码
		/// </summary>
		[Browsable(false), Category("Data")]
		public int CurrentPage
		{
			get
			{
				// On first read, the page number comes from the query-string parameter named by
				// PageParamName, so a request like ?CurrentPage=4 yields 4. A missing or
				// non-numeric value yields 1. The parsed value is stored as given, without
				// checking it against PageCount.
				if (ViewState["CurrentPage"] == null)
				{
					int _currentPage;
					if (int.TryParse(HttpContext.Current.Request.QueryString[PageParamName], out _currentPage))
					{
						ViewState["CurrentPage"] = _currentPage;
					}
					else
					{
						ViewState["CurrentPage"] = 1;
					}
				}
				return (int)ViewState["CurrentPage"];
			}
			set
			{
				ViewState["CurrentPage"] = value;
			}
		}
		/// <summary>
		/// 当前页面的大小 
		/// </summary>
		[DefaultValue(10), Category("Data")]
		public int PageSize
		{
			get
			{
				// An unset PageSize reads as 10.
				int pageSize = ViewState["PageSize"] == null ? 10 : (int)ViewState["PageSize"];
				// Negative sizes read as 0, which makes PageCount 0 and leaves the drop-down
				// empty.
				return pageSize > 0 ? pageSize : 0;
			}
			set
			{
				ViewState["PageSize"] = value;
			}
		}
		/// <summary>
		/// 总记录数
		/// </summary>
		[Browsable(false), Category("Data")]
		public int RecordCount
		{
			get
			{
				return ViewState["RecordCount"] == null ? 0 : (int)ViewState["RecordCount"];
			}
			set
			{
				ViewState["RecordCount"] = value;
			}
		}
		/// <summary>
		/// 总页数
		/// </summary>
		[Browsable(false)]
		public int PageCount
		{
			get
			{
				// PageCount rounds up, so 25 records at 10 per page gives 3 pages, and 0 records
				// gives 0 pages, as does a PageSize of 0.
				return PageSize > 0 ? (int)Math.Ceiling((double)RecordCount / PageSize) : 0;
			}
		}
		#endregion

		#region 分页导航样式
		/// <summary>
		/// 页码参数名称
		/// </summary>
		[DefaultValue("CurrentPage"), Category("Navigation")]
		public string PageParamName
		{
			get
			{
				// The same name is used both to read the current page and to build every
				// navigation URL, so changing it affects both.
				return ViewState["PageParamName"] == null ? "CurrentPage" : (string)ViewState["PageParamName"];
			}
			set
			{
				ViewState["PageParamName"] = value;
			}
		}
		/// <summary>
		/// 首页文字
		/// </summary>
		[DefaultValue("首页"), Category("Navigation")]
		public string FirstPageText
		{
			get
			{
				return ViewState["FirstPageText"] == null ? "首页" : (string)ViewState["FirstPageText"];
			}
			set
			{
				ViewState["FirstPageText"] = value;
			}
		}
		/// <summary>
		/// 上一页文字
		/// </summary>
		[DefaultValue("上一页"), Category("Navigation")]
		public string PrePageText
		{
			get
			{
				return ViewState["PrePageText"] == null ? "上一页" : (string)ViewState["PrePageText"];
			}
			set
			{
				ViewState["PrePageText"] = value;
			}
		}
		/// <summary>
		/// 下一页文字
		/// </summary>
		[DefaultValue("下一页"), Category("Navigation")]
		public string NextPageText
		{
			get
			{
				return ViewState["NextPageText"] == null ? "下一页" : (string)ViewState["NextPageText"];
			}
			set
			{
				ViewState["NextPageText"] = value;
			}
		}
		/// <summary>
		/// 末页文字
		/// </summary>
		[DefaultValue("末页"), Category("Navigation")]
		public string LastPageText
		{
			get
			{
				return ViewState["LastPageText"] == null ? "末页" : (string)ViewState["LastPageText"];
			}
			set
			{
				ViewState["LastPageText"] = value;
			}
		}
		#endregion

		#region 布局控件
		/// <summary>
		/// 导航表格区域宽度
		/// </summary>
		[Category("Layout")]
		public Unit Width
		{
			get
			{
				return ViewState["Width"] == null ? Unit.Percentage(100) : (Unit)ViewState["Width"];
			}
			set
			{
				ViewState["Width"] = value;
			}
		}
		/// <summary>
		/// 导航表格区域高度
		/// </summary>
		[Category("Layout")]
		public Unit Height
		{
			get
			{
				return ViewState["Height"] == null ? Unit.Pixel(20) : (Unit)ViewState["Height"];
			}
			set
			{
				ViewState["Height"] = value;
			}
		}
		/// <summary>
		/// 导航表格区域单元格边距
		/// </summary>
		[DefaultValue(0), Category("Layout")]
		public int CellPadding
		{
			get
			{
				return ViewState["CellPadding"] == null ? 0 : (int)ViewState["CellPadding"];
			}
			set
			{
				ViewState["CellPadding"] = value;
			}
		}
		/// <summary>
		/// 导航表格区域单元格间距
		/// </summary>
		[DefaultValue(0), Category("Layout")]
		public int CellSpacing
		{
			get
			{
				return ViewState["CellSpacing"] == null ? 0 : (int)ViewState["CellSpacing"];
			}
			set
			{
				ViewState["CellSpacing"] = value;
			}
		}
		#endregion

		#region 样式
		/// <summary>
		/// 导航表格区域样式名
		/// </summary>
		[Category("Appearance")]
		public string TableCssClass
		{
			get
			{
				return ViewState["TableCssClass"] == null ? string.Empty : (string)ViewState["TableCssClass"];
			}
			set
			{
				ViewState["TableCssClass"] = value;
			}
		}
		/// <summary>
		/// 导航表格区域单元格样式名
		/// </summary>
		[Category("Appearance")]
		public string TableCellCssClass
		{
			get
			{
				return ViewState["TableCellCssClass"] == null ? string.Empty : (string)ViewState["TableCellCssClass"];
			}
			set
			{
				ViewState["TableCellCssClass"] = value;
			}
		}
		/// <summary>
		/// 导航样式名
		/// </summary>
		[Category("Appearance")]
		public string PagerCssClass
		{
			get
			{
				return ViewState["PagerCssClass"] == null ? string.Empty : (string)ViewState["PagerCssClass"];
			}
			set
			{
				ViewState["PagerCssClass"] = value;
			}
		}
		#endregion

		#region Render控件
		/// <summary>
		/// 获得导航链接URL
		/// </summary>
		/// <returns>URL字符串</returns>
		private string GetPagerUrl()
		{
			// The result ends with the page parameter and '=' so callers only append a number. For
			// example, path /list.aspx with query type=a&CurrentPage=3 gives
			// /list.aspx?type=a&CurrentPage= with keys and values URL-encoded.
			StringBuilder pagerUrl = new StringBuilder(HttpContext.Current.Request.Path);
			pagerUrl.Append('?');
			NameValueCollection originalParams = HttpContext.Current.Request.QueryString;
			for (int i = 0; i < originalParams.Count; i++)
			{
				// The existing page parameter is dropped here so it appears only once, at the end
				// of the template.
				if (originalParams.GetKey(i) != PageParamName)
				{
					pagerUrl.Append(HttpContext.Current.Server.UrlEncode(originalParams.GetKey(i)));
					pagerUrl.Append('=');
					pagerUrl.Append(HttpContext.Current.Server.UrlEncode(originalParams.Get(i)));
					pagerUrl.Append('&');
				}
			}
			pagerUrl.Append(PageParamName);
			pagerUrl.Append('=');
			return pagerUrl.ToString();
		}
		/// <summary>
		/// 获得导航链接数组
		/// </summary>
		/// <returns>首页,上一页,下一页,末页链接[4]和URL模板[5]</returns>
		private string[] GetPagerLinks()
		{
			// Slots 0 to 3 hold the first, previous, next and last URLs, where null means that
			// link gets no href. Slot 4 holds the URL template used by the drop-down.
			string[] pagerLinks = new string[5];
			int pre = 1;
			int next = 1;

			// Links are only computed when there are records. Otherwise every slot stays null.
			if (RecordCount > 0)
			{
				string pagerUrl = GetPagerUrl();
				// preLink and nextLink
				pre = (CurrentPage > 1) ? CurrentPage - 1 : 1;
				// Next is capped at PageCount. With CurrentPage 3 and PageCount 3, next is 3,
				// equal to the current page, so slot 2 becomes null. Previous likewise stays 1 on
				// page 1.
				next = (CurrentPage + 1 > PageCount) ? PageCount : CurrentPage + 1;
				// firstLink
				pagerLinks[0] = (CurrentPage == 1) ? null : pagerUrl + "1";
				// preLink
				pagerLinks[1] = (CurrentPage == pre) ? null : pagerUrl + pre.ToString();
				// nextLink
				pagerLinks[2] = (CurrentPage == next) ? null : pagerUrl + next.ToString();
				// lastLink
				pagerLinks[3] = (CurrentPage == PageCount) ? null : pagerUrl + PageCount.ToString();
				// pageUrl
				pagerLinks[4] = pagerUrl;
				return pagerLinks;
			}
			else
			{
				// With no records, CurrentPage is stored as 0, so the label later reads "0 / 0"
				// and no option is marked selected.
				CurrentPage = 0;
				return pagerLinks;
			}
		}
		/// <summary>
		/// 写HTML代码
		/// </summary>
		/// <param name="writer"></param>
		private void GetHTML(HtmlTextWriter writer)
		{
			// Links are fetched before any output because GetPagerLinks may reset CurrentPage, and
			// the label and option selection below read that value.
			string[] pagerLinks = GetPagerLinks();
			// table
			writer.WriteBeginTag("table");
			// Width and Height render through Unit.ToString, for example "100%" and "20px" by
			// default.
			writer.WriteAttribute("width", Width.ToString());
			writer.WriteAttribute("height", Height.ToString());
			writer.WriteAttribute("cellpadding", CellPadding.ToString());
			writer.WriteAttribute("cellspacing", CellSpacing.ToString());
			// The table and anchors always write a class attribute, even when empty. The cells
			// only add one when TableCellCssClass is non-empty.
			writer.WriteAttribute("class", TableCssClass);
			writer.Write(HtmlTextWriter.TagRightChar);
			// tr.0
			writer.WriteFullBeginTag("tr");
			// td.0.0
			writer.WriteBeginTag("td");
			writer.WriteAttribute("align", "left");
			writer.WriteAttribute("width", "100");
			if (TableCellCssClass.Length != 0)
			{
				writer.WriteAttribute("class", TableCellCssClass);
			}
			writer.Write(HtmlTextWriter.TagRightChar);
			// span.0.0.0
			writer.WriteFullBeginTag("span");
			// Writes the total record count in the left cell.
			writer.Write("&nbsp;共&nbsp;{0}&nbsp;条数据", RecordCount);
			writer.WriteEndTag("span");
			// /td.0.0
			writer.WriteEndTag("td");
			// td.0.1
			writer.WriteBeginTag("td");
			writer.WriteAttribute("align", "center");
			if (TableCellCssClass.Length != 0)
			{
				writer.WriteAttribute("class", TableCellCssClass);
			}
			writer.Write(HtmlTextWriter.TagRightChar);
			// a.0.1.0
			writer.WriteBeginTag("a");
			writer.WriteAttribute("class", PagerCssClass);
			// An anchor without an href still shows its text, so unavailable first, previous, next
			// or last entries render as plain labels.
			if (pagerLinks[0] != null)
			{
				// The third argument HTML-encodes the URL inside the attribute.
				writer.WriteAttribute("href", pagerLinks[0], true);
			}
			writer.Write(HtmlTextWriter.TagRightChar);
			writer.Write(FirstPageText);
			writer.WriteEndTag("a");
			writer.Write("&nbsp;");
			// a.0.1.1
			writer.WriteBeginTag("a");
			writer.WriteAttribute("class", PagerCssClass);
			if (pagerLinks[1] != null)
			{
				writer.WriteAttribute("href", pagerLinks[1], true);
			}
			writer.Write(HtmlTextWriter.TagRightChar);
			writer.Write(PrePageText);
			writer.WriteEndTag("a");
			writer.Write("&nbsp;");
			// a.0.1.2
			writer.WriteBeginTag("a");
			writer.WriteAttribute("class", PagerCssClass);
			if (pagerLinks[2] != null)
			{
				writer.WriteAttribute("href", pagerLinks[2], true);
			}
			writer.Write(HtmlTextWriter.TagRightChar);
			writer.Write(NextPageText);
			writer.WriteEndTag("a");
			writer.Write("&nbsp;");
			// a.0.1.3
			writer.WriteBeginTag("a");
			writer.WriteAttribute("class", PagerCssClass);
			if (pagerLinks[3] != null)
			{
				writer.WriteAttribute("href", pagerLinks[3], true);
			}
			writer.Write(HtmlTextWriter.TagRightChar);
			writer.Write(LastPageText);
			writer.WriteEndTag("a");
			// Literal text placed between the last-page link and the drop-down.
			writer.Write("&nbsp;&nbsp;转到");
			// select.0.1.4
			writer.WriteBeginTag("select");
			// The drop-down navigates to the template plus the chosen option value.
			// JavaScriptStringEncode keeps quotes in the URL from ending the single-quoted script
			// literal, and the attribute is HTML-encoded like the links' hrefs.
			writer.WriteAttribute("onchange", string.Format("window.location.href='{0}'+this.options[this.selectedIndex].value;", HttpUtility.JavaScriptStringEncode(pagerLinks[4])), true);
			writer.Write(HtmlTextWriter.TagRightChar);
			// One option per page from 1 to PageCount. When PageCount is 0, the select is empty.
			for (int i = 1; i <= PageCount; i++)
			{
				// option.0.1.4.i
				writer.WriteBeginTag("option");
				writer.WriteAttribute("value", i.ToString());
				// Marks the current page so the drop-down opens on it. A CurrentPage outside
				// 1..PageCount selects nothing.
				if (i == CurrentPage)
				{
					writer.WriteAttribute("selected", "true");
				}
				writer.Write(HtmlTextWriter.TagRightChar);
				writer.Write(i);
				// /option.0.1.4.i
				writer.WriteEndTag("option");
			}
			// /select.0.1.4
			writer.WriteEndTag("select");
			// Literal text following the drop-down.
			writer.Write("页");
			// /td.0.1
			writer.WriteEndTag("td");
			// td.0.2
			writer.WriteBeginTag("td");
			writer.WriteAttribute("align", "right");
			if (TableCellCssClass.Length != 0)
			{
				writer.WriteAttribute("class", TableCellCssClass);
			}
			writer.Write(HtmlTextWriter.TagRightChar);
			// The right cell shows CurrentPage over PageCount, for example "3 / 5".
			writer.Write("第&nbsp;{0}&nbsp;/&nbsp;{1}&nbsp;页&nbsp;", CurrentPage, PageCount);
			// /td.0.2
			writer.WriteEndTag("td");
			// /tr.0
			writer.WriteEndTag("tr");
			// /table
			writer.WriteEndTag("table");
		}
		/// <summary>
		/// 渲染控件
		/// </summary>
		/// <param name="writer"></param>
		protected override void Render(HtmlTextWriter writer)
		{
			// The bar is written first, and base.Render then renders any child controls after it.
			GetHTML(writer);
			base.Render(writer);
		} 
		#endregion
	}
}
