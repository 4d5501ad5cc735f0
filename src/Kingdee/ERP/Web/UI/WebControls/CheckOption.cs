namespace Kingdee.ERP.Web.UI.WebControls
{
	/// <summary>
	/// 复选方式   标准方式（仅记录按下状态）   扩展方式（记录选中，未选中，按下状态如下）
	/// 未选中: __none__  选中:__yes_  按下__yes_down__   按下__none_down__ 
	/// </summary>
	public enum CheckType
	{
		/// <summary>
		/// 标准方式
		/// </summary>
		Standard,
		/// <summary>
		/// 扩展方式
		/// </summary>
		Extended
	}

	/// <summary>
	/// 状态  空（正常状态），选中，未选中
	/// </summary>
	public enum CheckStatus
	{
		/// <summary>
		/// 未选中
		/// </summary>
		UnChecked = 1,
		/// <summary>
		/// 默认状态
		/// </summary>
		Default = 2,
		/// <summary>
		/// 选中
		/// </summary>
		Checked = 3
	}
}
