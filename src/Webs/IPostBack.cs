using System.Web;

namespace Webs
{
	/// <summary>
	///提供　Post 功能
	/// </summary>
	public interface IPostBack
	{
		/// <summary>
		/// 设置或返回是否　Post
		/// </summary>
		bool IsPostBack
		{
			get;
			set;
		}
		/// <summary>
		/// 获取客户端的Post Back 脚本
		/// </summary>
		/// <returns>返回客户端的post script</returns>
		string GetPostScript();		
	}

}
