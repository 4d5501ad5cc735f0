/*
 * Maps child tags whose names end in "dropdownlistitem", compared in lower case, to
 * DropDownListItem and any other tag to no type; literal text between tags is dropped.
 */
using System;
using System.Collections;
using System.Web.UI;

namespace Kingdee.ERP.Web.UI.WebControls
{
	#region DropDownListControlBuilder
	public class DropDownListControlBuilder : ControlBuilder
	{
		public override System.Type GetChildControlType(string tagName, IDictionary attributes)
		{
			if(tagName.ToLower().EndsWith("dropdownlistitem")) 
			{
				return typeof(DropDownListItem);
			}

			return null;
		}

		public override void AppendLiteralString(string s) {
		}
	}
	#endregion
}
