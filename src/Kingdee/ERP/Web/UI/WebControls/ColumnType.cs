/*
 * Names the kinds of data a column can hold, from fixed to multi-language.
 */
using System;

namespace Kingdee.ERP.Web.UI.WebControls
{
	/// <summary>
	///列类型
	/// </summary>
	public enum ColumnType
	{
		Fixed,
		String,
		Int,
		Float,
		Date,
		Bool,
		Enum,
		Reference,
        MultiLang
	}
	
}
