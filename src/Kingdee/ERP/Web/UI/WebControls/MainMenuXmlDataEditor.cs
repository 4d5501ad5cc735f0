/*
 * Design-time property editor that offers a modal dialog for a menu's XML. It seeds a
 * MainMenuEditor with the current string value and returns the dialog's XML on OK; on any other
 * result it returns the DataXML of the component being edited.
 */
namespace Kingdee.ERP.Web.UI.WebControls
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;

    public class MainMenuXmlDataEditor : UITypeEditor
    {
        private System.Windows.Forms.Design.IWindowsFormsEditorService windowsService = null;

        public MainMenuXmlDataEditor()
        {
        }


        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {//返回编辑值	
            if (context != null && context.Instance != null && provider != null)
            {
                windowsService = (System.Windows.Forms.Design.IWindowsFormsEditorService)provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
                MainMenuEditor dlg = new MainMenuEditor();
                dlg.DataXML = value as string;
                if (windowsService.ShowDialog(dlg) == System.Windows.Forms.DialogResult.OK)
                {
                    value = dlg.DataXML;
                }
                else
                {
                    // context.Instance is cast to KDMainMenu here, so the editor assumes it is
                    // attached to that type's property.
                    value = ((KDMainMenu)context.Instance).DataXML;
                }
                dlg.Dispose();
            }
            return value;
        }

        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
            {
                // Modal style makes the property grid show a button that opens the dialog; without
                // an instance the base style is used.
                return System.Drawing.Design.UITypeEditorEditStyle.Modal;
            }
            else
            {
                return base.GetEditStyle(context);
            }
            
        }
    }
}
