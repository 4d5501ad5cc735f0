/*
 * Renders a horizontal rule inside a div whose overflow is hidden, optionally together with a
 * caption. Without Text the div holds just an hr. With Text it holds an inline table for the
 * caption, followed by an absolutely positioned full-size table whose middle cell carries the hr.
 * NormalStyle picks between a plain size-1 rule and a size-2 rule with an inset border.
 * Serialization in both directions is passed to KDAuxSerilizer.
 */
using System;
using System.Web;
using System.Runtime.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Drawing;

namespace Kingdee.ERP.Web.UI.WebControls
{
    /// <summary>
    /// 横线控件
    /// 如果不填写内容，渲染出来就是一条横线。
    /// 如果填写内容，则渲染出来内容和横线的结合。
    /// 这个控件可以用来分隔面板不同区域。
    /// </summary>
    [Serializable]
    public class KDLine : WebControl, ISerializable
    {
        //文本的默认值
        private string _text = "";

        //是否使用普通的样式，也就是凸起的立体装饰，默认为false,使用立体装饰
        private bool _normalStyle = false;

        /// <summary>
        /// 构造函数.定义横线控件
        /// </summary>
        public KDLine()
            : base( HtmlTextWriterTag.Div )
        {
        }

        /// <summary>
        /// 横线的反序列化
        /// </summary>
        /// <param name="info"></param>
        /// <param name="c"></param>
        public KDLine(SerializationInfo info, StreamingContext c)
            : base(HtmlTextWriterTag.Div)
        {
            // Builds the control as a div, as the parameterless constructor does, then passes the
            // serialized data to KDAuxSerilizer.Deserilize.
            KDAuxSerilizer.Deserilize(this, info, c);

            return;
        }

        #region 公共属性

        /// <summary>
        /// 横线的文本
        /// </summary>
        public string Text
        {
            get
            {
                return this._text;
            }
            set
            {
                this._text = value;
            }
        }

        /// <summary>
        /// 横线的风格，表明是否使用比较原生态的线条
        /// </summary>
        [DefaultValue( false )]
        public bool NormalStyle
        {
            get { return _normalStyle; }
            set { _normalStyle = value; }
        }
        #endregion 公共属性

        #region ISerializable 成员

        /// <summary>
        /// This is an explicit implementation, so it is reached only through the ISerializable
        /// interface; the work is delegated to KDAuxSerilizer.Serilize.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            KDAuxSerilizer.Serilize( this, info, context );
        }

        #endregion

        /// <summary>
        /// 添加控件属性，隐藏溢出部分
        /// </summary>
        /// <param name="writer"></param>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);

            // Hidden overflow clips the caption and rule tables to the div's own width and height.
            writer.AddStyleAttribute("overflow", "hidden");
        }

        /// <summary>
        /// 绘制控件外观.
        /// </summary>
        /// <param name="output"> 输出HTML流 </param>
        protected override void RenderContents(HtmlTextWriter output)
        {
            if ( this.Text.Length > 0 )
            {
                // Attributes queued before RenderBeginTag attach to the next tag opened. These two
                // styles go on the caption table, while the font styles and class below land on
                // its td, not on the tr.
                output.AddStyleAttribute("height", "100%");
                output.AddStyleAttribute("display", "inline");
                output.RenderBeginTag(HtmlTextWriterTag.Table);
                output.RenderBeginTag(HtmlTextWriterTag.Tr);
                if( this.Font.Name.Length > 0 )
                    output.AddStyleAttribute("font-family", this.Font.Name);
                if( this.Font.Size != FontUnit.Empty )
                    output.AddStyleAttribute("font-size", this.Font.Size.ToString());
                output.AddAttribute("Class", "KDLine");
                output.RenderBeginTag(HtmlTextWriterTag.Td);
                // Spaces become &nbsp;, so runs of spaces are kept and the caption does not wrap
                // at them; for example, "Total  Amount" is written with two non-breaking spaces.
                output.Write( this.Text.Replace( " ", "&nbsp;" ) );
                output.RenderEndTag();
                output.RenderEndTag();
                output.RenderEndTag();

                // The second table fills the div and is positioned absolutely. Its td is left
                // open, so the hr written below falls inside it, vertically middled.
                output.AddStyleAttribute("width", "100%");
                output.AddStyleAttribute("height", "100%");
                output.AddStyleAttribute("position", "absolute");
                output.RenderBeginTag(HtmlTextWriterTag.Table);
                output.RenderBeginTag(HtmlTextWriterTag.Tr);
                output.AddStyleAttribute("vertical-align", "middle");
                output.RenderBeginTag(HtmlTextWriterTag.Td);
            }
            //普通风格
            if (NormalStyle)
            {
                output.AddAttribute("size", "1");
            } 
            else
            {
                // The default style is a size-2 rule with a 1px inset border. As in the size-1
                // branch, these attributes go onto the hr opened next.
                output.AddAttribute("size", "2");
                output.AddStyleAttribute("border-style", "inset");
                output.AddStyleAttribute("border-width", "1px");
            }

            output.RenderBeginTag( HtmlTextWriterTag.Hr );
            output.RenderEndTag();
            // Closes the td, tr and table opened for the rule. This check must mirror the earlier
            // one so that begin and end tags stay paired.
            if( this.Text.Length > 0 )
            {
                output.RenderEndTag();
                output.RenderEndTag();
                output.RenderEndTag();
            }
            return;
        }
    }
}
