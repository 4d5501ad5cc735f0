/*
 * Builds the design-time HTML for a KDLedger: the control's real rendering, followed by a fixed
 * sample table sized to the control. A hidden control is made visible only while it renders, and
 * its visibility is put back afterwards. A render error becomes the base class's error markup, and
 * an empty result becomes a placeholder message.
 */
using System;
using System.Web.UI;
using System.Web.UI.Design;
using System.ComponentModel;

namespace Kingdee.ERP.Web.UI.WebControls.Design
{
	/// <summary>
	/// 报表控件的设计器.
	/// </summary>
	public class LedgerDesigner : ControlDesigner
	{
        /// <summary>
        /// 构造函数.
        /// </summary>
        public LedgerDesigner()
        {
        }

        /// <summary>
        /// 重写方法，返回控件HTML
        /// </summary>
        /// <returns></returns>
        public override string GetDesignTimeHtml()
        {
            // 取得真实的HTML
            System.IO.StringWriter _stringWriter = new System.IO.StringWriter();
            // Everything RenderControl writes goes through this writer into _stringWriter, which
            // is read once rendering finishes.
            HtmlTextWriter _htmlWriter = new HtmlTextWriter(_stringWriter);

            string _designHTML = null;
            KDLedger ledger = (KDLedger)this.Component;

            // Records whether visibility was forced on, so the finally block can restore the value
            // the control had before.
            bool _VisibleChanged = false;
            bool _WasVisible = true;
            
            try
            {
                // A hidden control would render nothing, so it is shown for the duration of
                // rendering.
                _WasVisible = ledger.Visible;
                // Force the control to be visible
                if (!_WasVisible)
                {
                    ledger.Visible = true;
                    _VisibleChanged = true;
                }

                //进行渲染
                ledger.RenderControl(_htmlWriter);
                // A static five-row sample grid is appended after the real output, with the
                // control's Height and Width filled into its style; for example, Height 200px and
                // Width 300px give height:200px;width:300px.
                _designHTML = _stringWriter.ToString() + string.Format(@"
<table id=""Table1"" border=""0"" style=""border-style:None;height:{0};width:{1};POSITION: absolute; "">
	<tr style=""background-color:SlateBlue;"">
		<td>Column0</td><td>Column1</td><td>Column3</td>
	</tr><tr style=""background-color:SkyBlue;"">
		<td>kd</td><td>kd</td><td>kd</td>
	</tr><tr style=""background-color:WhiteSmoke;"">
		<td>kd</td><td>kd</td><td>kd</td>
	</tr><tr style=""background-color:SkyBlue;"">
		<td>kd</td><td>kd</td><td>kd</td>
	</tr><tr style=""background-color:WhiteSmoke;"">
		<td>kd</td><td>kd</td><td>kd</td>
	</tr>
</table>
        ", ledger.Height, ledger.Width);
            }
            catch ( Exception ex )
            {
                _designHTML = GetErrorDesignTimeHtml( ex );
            }
            finally
            {
                // Evaluates to false when visibility was forced on and to the saved _WasVisible
                // otherwise, so a control that started hidden ends hidden again.
                ledger.Visible = !_VisibleChanged && _WasVisible;
            }
            
            // Falls back to the placeholder when neither the render path nor the error path
            // produced any text.
            if( _designHTML == null || _designHTML.Length == 0 )
                _designHTML = GetEmptyDesignTimeHtml();

            return _designHTML;
        }
        /// <summary>
        /// 取得设计时 HTML 片段.
        /// </summary>
        /// <returns> </returns>
        protected override string GetEmptyDesignTimeHtml()
        {
            string _designHTML = "此控件设计时不可见.";

            // 返回 设计时HTML片段
            return CreatePlaceHolderDesignTimeHtml( _designHTML );
        }

	}
}
