/*
 * Parser builder for the grid's markup: child tags ending in "header", compared in lower case,
 * become Header objects. Other tags map to no type, and literal text between them is dropped.
 */
using System;
using System.CodeDom; 
using System.Collections; 
using System.Web; 
using System.Web.UI;
using System.Web.UI.WebControls;
using Microsoft.Web.UI.WebControls;

namespace Kingdee.ERP.Web.UI.WebControls
{
	public class XGridControlBuilder : ControlBuilder
	{ 
		public override Type GetChildControlType(string tagName, IDictionary attributes) 
		{ 
			if (tagName.ToLower().EndsWith("header")) 
			{ 
   				return typeof(Header);
			} 

			return null; 
		}

		public override void AppendLiteralString(string s)
		{
		}
	}      
}
