/*
 * Tells the parser that child tags of a Header ending in "headercolumn", in any letter case,
 * become HeaderColumn objects; other tags map to no type and all literal text is ignored.
 */
using System; 
using System.Collections; 
using System.Web; 
using System.Web.UI;
using Microsoft.Web.UI.WebControls;

namespace Kingdee.ERP.Web.UI.WebControls 
{ 
	public class HeaderControlBuilder : ControlBuilder 
	{ 
		public override Type GetChildControlType(string tagName, IDictionary attributes) 
		{  
			if (tagName.ToLower().EndsWith("headercolumn"))
			{
				return typeof(HeaderColumn);
			}

			return null;
		}

		public override void AppendLiteralString(string s)
		{
		}
	}      
}
