/*
 * Three drop-down control styles with explicit values 0, 1 and 2.
 */
namespace Kingdee.ERP.Web.UI.WebControls
{
	public enum DropDownCtlType
	{
		DropDownCombo=0, 
		SimpleCombo=1, 
		DropDownList=2
	}
}
