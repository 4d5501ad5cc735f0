namespace Kingdee.ERP.Web.UI.WebControls
{
	/// <summary>
	/// 工具栏及工具按钮事件类
	/// </summary>
	public delegate void ToolBarEventHandler(object sender,ToolBarEventArgs ce); 
}
