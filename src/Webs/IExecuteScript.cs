using System.Web;

namespace Webs
{
	/// <summary>
	///包含客户端脚本或服务器端脚本 
	/// </summary>
	
	public interface IExecuteScript
	{
		/// <summary>
		/// 设置或返回客户端脚本
		/// </summary>
		string ClientScript
		{
			get;
			set;
		}
	}		
}
