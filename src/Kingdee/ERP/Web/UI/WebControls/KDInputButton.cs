/*
 * An image control, hidden from the toolbox, that renders the drop-down list's picker button with
 * a fixed CSS class and a fallback image.
 */
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Resources;
using System.Drawing;


using Microsoft.Web.UI.WebControls;
using System.Drawing.Design;

namespace Kingdee.ERP.Web.UI.WebControls
{
    [ToolboxItem(false)]
    public class KDInputButton : System.Web.UI.WebControls.Image
    {
        /// <summary>
        /// Relative image path used whenever ImageUrl is empty.
        /// </summary>
        private string __defaultUrl;
        public KDInputButton()
        {
            __defaultUrl = "Images/btn_select_date_1.gif";
        }



        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {


            writer.AddAttribute("Class", "KDDropDownList_Input_Button");

            // The default is assigned to the property itself before base rendering, so it stays
            // set afterwards and is emitted as the image source.
            if (this.ImageUrl == null || this.ImageUrl.Length == 0)
                this.ImageUrl = __defaultUrl;
            base.AddAttributesToRender (writer);
        }
    }

}
