namespace Kingdee.ERP.Web.UI.WebControls
{
	/// <summary>
	/// 缓存方式
	/// </summary>
	public enum  BufferModes
	{
		/// <summary>
		/// 真实模式. 全部准备、现向服务端浏览器回发
		/// </summary>
		RealMode=0,
		/// <summary>
		/// 虚拟模式:采用按需加载模式
		/// </summary>
		VirtualMode=1
	}
}
