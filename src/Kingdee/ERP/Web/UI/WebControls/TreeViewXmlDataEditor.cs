/*
 * Design-time property editor that opens a modal TreeViewEditor dialog on an XML string and
 * returns the edited string when the user confirms. Without a context, an instance or a service
 * provider, the value passes through unchanged.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace Kingdee.ERP.Web.UI.WebControls
{
    #region TreeViewXmlDataEditor
    public class TreeViewXmlDataEditor : UITypeEditor
    {
        IWindowsFormsEditorService windowsService;

        public TreeViewXmlDataEditor()
        {
            windowsService = null;
        }

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && context.Instance != null && provider != null)
            {
                windowsService = (IWindowsFormsEditorService)
                    provider.GetService(typeof(IWindowsFormsEditorService));

                TreeViewEditor te = new TreeViewEditor();
                te.DataXML = value as string;

                // Cancel discards the dialog's text and returns the DataXML already on the
                // KDTreeView being edited, rather than the incoming value.
                if (windowsService.ShowDialog(te) == DialogResult.OK)
                {
                    value = te.DataXML;
                }
                else
                {
                    value = ((KDTreeView)context.Instance).DataXML;
                }
                te.Dispose();
            }
            return value;
        }

        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            // Modal gives the property grid an ellipsis button that calls EditValue.
            if (context != null && context.Instance != null)
            {
                return UITypeEditorEditStyle.Modal;
            }
            return base.GetEditStyle(context);

        }
    }
	#endregion
}
