using System.Security;
using System.Text;
using System.Web.UI;

namespace Kingdee.ERP.Web.UI.WebControls
{
	public partial class KDLedger
	{
		/// <summary>
		/// The whole format built from HeaderItems, the inverse of LoadHeaderXml: one COL per column
		/// (its width, data alignment, hide and merge level taken from the first header row), one TR
		/// per header row with one TD per column, then the group, print setup, body and tree.
		/// </summary>
		private string GetHeaderXml()
		{
			StringBuilder xml = new StringBuilder("<TABLE><COLGROUP>");
			foreach (HeaderItem col in __headerItems[0].Columns)
			{
				xml.Append("<COL hide='" + col.Hide + "' gp='" + col.MergeLevel + "' style='WIDTH:" + col.Width +
					";TEXT-ALIGN:" + col.DataAlign + ";'></COL>");
			}
			xml.Append("</COLGROUP><THEAD>");
			for (int i = 0; i < __headerItems.Count; i++)
			{
				xml.Append("<TR>");
				for (int j = 0; j < __headerItems[i].Columns.Count; j++)
				{
					HeaderItem cell = __headerItems[i].Columns[j];
					xml.Append("<TD style='TEXT-ALIGN:" + cell.HeaderAlign + ";" + (IsSpanned(i, j) ? "DISPLAY:none;" : "") +
						"' colSpan='" + cell.ColumnSpan + "' rowSpan='" + cell.RowSpan + "'>" + SecurityElement.Escape(cell.HeaderText) + "</TD>");
				}
				xml.Append("</TR>");
			}
			xml.Append("</THEAD>");
			if (__group != null)
			{
				xml.Append(__group.ToString());
			}
			TakePrintSettingChild();
			xml.Append(PrintSettingObject.OuterXml);
			xml.Append("<TBODY style='BACKGROUND-COLOR:#FAFAF9;' dt='' df=''></TBODY>");
			xml.Append(__trees == null ? "<TREE tns='1' tm='FIXED'></TREE>" : __trees.ToString());
			xml.Append("</TABLE>");
			return xml.ToString();
		}

		/// <summary>
		/// Takes the print setup of the first KDPrintSetting child into PrintSetting; false when there is none.
		/// </summary>
		private bool TakePrintSettingChild()
		{
			foreach (Control ctrl in Controls)
			{
				if (ctrl is KDPrintSetting)
				{
					PrintSetting = ((KDPrintSetting)ctrl).RenderPrint();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Whether header cell (row, col) lies under the row or column span of an earlier cell.
		/// </summary>
		private bool IsSpanned(int row, int col)
		{
			for (int i = 0; i <= row; i++)
			{
				for (int j = 0; j <= col && j < __headerItems[i].Columns.Count; j++)
				{
					HeaderItem cell = __headerItems[i].Columns[j];
					if ((i != row || j != col) && row < i + cell.RowSpan && col < j + cell.ColumnSpan)
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}
