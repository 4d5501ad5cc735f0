/*
 * A control, hidden from the toolbox, that renders an input of type text styled for the drop-down
 * list.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Resources;
using Microsoft.Web.UI.WebControls;
using System.Drawing.Design;

namespace Kingdee.ERP.Web.UI.WebControls
{
    [ToolboxItem(false)]
    public class KDInputTextBox : WebControl
    {
        public KDInputTextBox()
            : base(HtmlTextWriterTag.Input)
        {

        }


        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute("Class", "KDDropDownList_Input_TextBox");
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
            // Selects all existing text when the box gains focus, so typing replaces it.
            writer.AddAttribute("onfocus", "javascript:this.select();");
            base.AddAttributesToRender (writer);
        }
    }
}
