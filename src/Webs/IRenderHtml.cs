using System.Web;
using System.Web.UI;

namespace Webs
{
	/// <summary>
	///创建自定义的　Html 
	/// </summary>
	public interface IRenderHtml
	{
		/// <summary>
		/// 创建自定义的　Html
		/// </summary>
		/// <param name="writer">期虚拟的写对像</param>
		void RenderHtml(HtmlTextWriter writer);
	}

}
