/*
 * Selection modes; each multi mode is its single mode plus 8, e.g. RowMode 2 gives MultiRowsMode
 * 10.
 */
namespace Kingdee.ERP.Web.UI.WebControls
{	
	/// <summary>
	///选择模式
	/// </summary>
	public enum SelectModes
	{
		UnSelectMode=0,
		CellMode=1,
		RowMode=2,
		ColMode=4,
		MultiCellsMode=9,
		MultiRowsMode=10,
		MultiColsMode=12
	}	
}
