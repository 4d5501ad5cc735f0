/*
 * Separator choices of line, dot or slash, implicitly numbered 0 to 2.
 */
namespace Kingdee.ERP.Web.UI.WebControls
{
	public enum SplitCharType
	{
		line,
		dot,
		slash
	}
}
