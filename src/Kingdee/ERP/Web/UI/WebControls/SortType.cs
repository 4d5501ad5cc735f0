/*
 * Small enums for sorting, alignment, column statistics, numeric input masks and cell merging.
 */
namespace Kingdee.ERP.Web.UI.WebControls
{
	public enum SortTypes
	{
		/// <summary>
		/// Null is -1, kept apart from the 0 and 1 of Desc and Asc.
		/// </summary>
		Null=-1,
		Desc=0,
		Asc=1		
	}
	public enum AlignType
	{
		Left=0,
		Center=1,
		Right=2
	}
	public enum StatTypes
	{
		Null=0,
		Count=1,
		Sum=2,
		Average=3,
		MaxValue=4,
		MinValue=5
	}
	public enum FloatMaskType
	{
		[System.ComponentModel.Description("强制浮点数录入")]
		FloateControlInput = 0,
		[System.ComponentModel.Description("强制整型数录入")]
		IntegerControlInput = 1
	}

	public enum MergeModes
	{
		UnMerge=0,
		RowMerge=1,
		ColMerge=2,
		FreeMerge=3,
		GroupMerge=4
	}
}
