/*
 * Opens ToolBarEditor as a modal design-time editor for a string property. It returns the edited
 * XML when the dialog closes with OK; otherwise it returns the DataXML of the KDToolBar being
 * edited. GetEditStyle reports Modal whenever an instance is present.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace Kingdee.ERP.Web.UI.WebControls
{

	public class ToolBarXmlDataEditor : UITypeEditor
	{
		private IWindowsFormsEditorService windowsService;//用于实现模态对话框

		public ToolBarXmlDataEditor()
		{
			windowsService = null;
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{ 
			// Without a context, an instance or a provider, the value is returned unchanged.
			if (context != null && context.Instance != null && provider != null) 
			{ 
				windowsService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService)); 

				ToolBarEditor f=new ToolBarEditor();
				
				f.DataXML=value as string;

				if(windowsService.ShowDialog(f) == DialogResult.OK)
				{
					value=f.DataXML; 
				}
				else
				{
					value=((KDToolBar)context.Instance).DataXML;
				}
				f.Dispose();
			} 
			return value;
		}

		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			if(context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.Modal;
			}
			return base.GetEditStyle(context);		
		}
	}
}
