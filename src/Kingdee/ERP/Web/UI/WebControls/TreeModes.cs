/*
 * Tree modes: FIXED is 0, and GROW, with no explicit value, becomes 1.
 */
namespace Kingdee.ERP.Web.UI.WebControls
{
	public enum TreeModes
	{
		FIXED=0,
		GROW
	}

}
