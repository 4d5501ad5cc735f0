/*
 * Scroll bar choices with no explicit values, so Both is 0 and Auto is 4.
 */
namespace Kingdee.ERP.Web.UI.WebControls
{
	/// <summary>
	///滚动条类型
	/// </summary>
	public enum ScrollBarType
	{
		Both ,
		Vertical ,
		Horizonal ,
		None ,
		Auto 
	}
	
	
}
