namespace Kingdee.ERP.Web.UI.WebControls
{
	/// <summary>
	/// 模块类型
	/// </summary>
	public enum  ModelType
	{
		/// <summary>
		/// 自定义类型
		/// </summary>
		DefineTabStrip,
		/// <summary>
		/// 主类型
		/// </summary>
		MainTabStrip,
		/// <summary>
		/// 普通类型
		/// </summary>
		NormalTabStrip
	}
}
