/*
 * Renders a masked text input as a custom client-side element bound to a script behavior. In the
 * designer the stock TextBox markup is used instead. At run time Render forces the height and then
 * calls base.Render, which in turn calls the overridden RenderBeginTag and RenderEndTag. Those
 * write an import instruction for the KDMaskInput.htc behavior and an element carrying the mask,
 * text, colors and script handlers as attributes. Colors become "#RRGGBB" strings through
 * ColorToRGBString and Dec2Hex. InputMask and Tag live in ViewState; the colors, paths and handler
 * strings are plain fields and start from their defaults on each new instance.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Kingdee.ERP.Web.UI.WebControls
{
	[Serializable]
	public class KDMaskInput :  System.Web.UI.WebControls.TextBox,ISerializable,IPostBackDataHandler
	{
		/// <summary>
		/// Default colors for the border and selection, written to the client element as "#RRGGBB"
		/// by ColorToRGBString.
		/// </summary>
		private Color __borderColor = Color.FromArgb(127,157,185);
        private Color __selectColor = Color.FromArgb(8,36,107);

		/// <summary>
		/// Prefix used both in the namespace import and in the element name, so the begin and end
		/// tags always share it; changing it changes both.
		/// </summary>
		private string __NameSpace = "KD";//脚本库
        private string __imagePath = "Images/";//脚本库
		private string __behaviorPath = "Behaviors/";//脚本库

		/// <summary>
		/// Client script handler strings, copied unchanged into the OnInput, OnChange and OnLeave
		/// attributes of the rendered element.
		/// </summary>
		private string __oninput = "";//控件属性,
		private string __onchange = "";//控件属性,
		private string __onleave = "";	//控件属性,

		public KDMaskInput()
		{
			this.Width = Unit.Pixel(100);//默认100
		}

		/// <summary>
		/// Applies the same 100-pixel default width as the parameterless constructor before the
		/// serialized state is applied.
		/// </summary>
		public KDMaskInput(SerializationInfo info, StreamingContext c):base()
		{
			this.Width = Unit.Pixel(100);//默认100
			KDAuxSerilizer.Deserilize(this,info,c);
		}

		/// <summary>
		/// 边框颜色
		/// </summary>
        public override Color BorderColor
		{
			// Backed by a field rather than the base class's storage, so a value set in code is
			// not carried across postbacks unless it is set again.
			get
			{
				return __borderColor;
			}
			set
			{
				__borderColor = value;
			}
		}
        /// <summary>
        /// 选中颜色
        /// </summary>
        [
        Category("Appearance")
        ]
        public Color SelectColor
        {
            get
            {
                return __selectColor;
            }
            set
            {
                __selectColor = value;
            }
        }

		/// <summary>
		/// 输入掩码
		/// </summary>
		[Category("Data")]
		public string InputMask
		{
			// Returns an empty string when no mask was ever stored, so the InputMask attribute is
			// still written, just empty.
			get
			{
				if( ViewState["InputMask"] != null ) return (String)ViewState["InputMask"];
				return String.Empty;
			}
			set
			{
				ViewState["InputMask"] = value;
			}
		}

		/// <summary>
		/// 可用于记录数据关键字
		/// </summary>
		[Category("Data")]
		public string Tag
		{
			get
			{
				if(ViewState["Tag"] != null) return (String)ViewState["Tag"];
				return String.Empty;
			}
			set
			{
				ViewState["Tag"] = value;
			}
		}

		/// <summary>
		/// 图片文件路径
		/// </summary>
		[System.ComponentModel.CategoryAttribute("Path")]
		public string ImagePath
		{
			get
			{
				// A session entry named "ImagePath", when present, takes precedence over the
				// field; the field is used only outside a request or session, or when that entry
				// is missing.
				if(HttpContext.Current!=null && HttpContext.Current.Session!=null)
				{
					object tmpValue = HttpContext.Current.Session["ImagePath"];
					if (tmpValue != null)
						return (string)tmpValue;
				}

				return __imagePath;
			}
			set
			{
				__imagePath = value;
			}
		}

		/// <summary>
		/// 脚本路径
		/// </summary>
		[System.ComponentModel.CategoryAttribute("Path")]
		public string BehaviorPath
		{
			get
			{
				return __behaviorPath;
			}
			set
			{
				__behaviorPath = value;
			}
		}

		/// <summary>
		/// 最大长度
		/// </summary>
		[Browsable(false)]
		public override int MaxLength
		{
			// Always reports 0 and ignores assignments, so a length limit cannot be set through
			// this property.
			get
			{
				return 0;
			}
			set
			{
			}
		}

		/// <summary>
		/// 输入模式
		/// </summary>
		[Browsable(false)]
		public override TextBoxMode TextMode
		{
			// Fixed to SingleLine; assignments are discarded.
			get
			{
				return System.Web.UI.WebControls.TextBoxMode.SingleLine;
			}
			set
			{
				
			}
		}

		/// <summary>
		/// 输入事件
		/// </summary>
		public string OnInput
		{
			get
			{
				return __oninput;
			}
			set
			{
				__oninput = value;
			}
		}

		/// <summary>
		/// 改变事件
		/// </summary>
		public string OnChange
		{
			get
			{
				return __onchange;
			}
			set
			{
				__onchange = value;
			}
		}
		/// <summary>
		/// 失去焦点事件
		/// </summary>
		public string OnLeave
		{
			get
			{
				return __onleave;
			}
			set
			{
				__onleave = value;
			}
		}
		#region ISerializable 成员

		/// <summary>
		/// 写入序列化对象
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			KDAuxSerilizer.Serilize(this,info,context);
		}
		#endregion

		#region 写入HTML相关方法

        /// <summary>
        /// The height is reset to 19 pixels on every render, overriding any height set in markup or
        /// code.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
		{
            this.Height = Unit.Pixel(19);
            // The designer's tag takes the border as a pending style; the page's tag is written
            // raw by RenderBeginTag and carries it itself, so nothing is left for the next tag.
            if (this.Site != null && this.Site.DesignMode)
                writer.AddStyleAttribute("border", "1px solid " + ColorToRGBString(this.BorderColor));
            base.Render(writer);
		}

		/// <summary>
		/// 写入开始标签
		/// </summary>
		/// <param name="writer"></param>
		public override void RenderBeginTag(HtmlTextWriter writer)
		{
			// In the designer the base TextBox tag is rendered, so the design surface does not
			// need the behavior script.
			if(this.Site!=null && this.Site.DesignMode)
			{
				base.RenderBeginTag(writer);
				return;
			}

			//脚本支持的引用
			string strInclude="<?XML:NAMESPACE PREFIX=" + __NameSpace + " /><?IMPORT NAMESPACE=" + __NameSpace +" IMPLEMENTATION=\"" + this.BehaviorPath + "KDMaskInput.htc\" />";
			writer.Write(strInclude);

			writer.WriteBeginTag(__NameSpace + ":KDMaskInput");
			// The id is the plain ClientID, so client code finds the element by the same id the
			// page assigns.
			writer.WriteAttribute("id",this.ClientID);//不再前＋_
			writer.WriteAttribute("InputMask",this.InputMask);
			// Only Text is written HTML-encoded (third argument true); the other attributes go out
			// as given.
			writer.WriteAttribute("Text",this.Text,true);
			writer.WriteAttribute("Tag",this.Tag);
			writer.WriteAttribute("ToolTip",this.ToolTip );
			writer.WriteAttribute("Enabled",this.Enabled.ToString());
			writer.WriteAttribute("Width",this.Width.ToString());
			// Position comes from the inline Style entries; if LEFT or TOP is not set, the lookup
			// yields null.
			writer.WriteAttribute("Left",this.Style["LEFT"]);
			writer.WriteAttribute("Top",this.Style["TOP"]);
			writer.WriteAttribute("tabIndex",this.TabIndex.ToString());
			writer.WriteAttribute("BorderColor",ColorToRGBString(BorderColor));
            writer.WriteAttribute("SelectColor", ColorToRGBString(SelectColor));
			writer.WriteAttribute("OnInput",this.OnInput);
			writer.WriteAttribute("OnChange",this.OnChange);
			writer.WriteAttribute("OnLeave",this.OnLeave);
			// The border is written inline from BorderColor, e.g. "border:1px solid #7F9DB9" with
			// the default color.
			writer.WriteAttribute("style","border:1px solid " + ColorToRGBString(this.BorderColor));
			writer.Write('>');
		}

		/// <summary>
		/// 写入结束标签
		/// </summary>
		/// <param name="writer"></param>
		public override void RenderEndTag(HtmlTextWriter writer)
		{
			if(this.Site!=null && this.Site.DesignMode)
			{
				base.RenderEndTag(writer);
				return;
			}

			// Closes the same prefixed element that RenderBeginTag opened.
			writer.WriteEndTag(__NameSpace + ":KDMaskInput");
		}
		/// <summary>
		/// Converts 0..255 to two upper-case hex digits: the first switch maps ii / 16 and the
		/// second maps ii % 16. For example, 185 gives 11 → "B" and 9 → "9", so the result is "B9".
		/// </summary>
		string Dec2Hex(int ii)
		{
            string strb = "";
			string strc = "";
			// Values above 255 return an empty string; ColorToRGBString only passes masked byte
			// values, so it never hits this case.
			if (ii > 255)
			{
				return strb;
			}
			int n = ii / 16;
			switch (n)
			{
				case 0 :
					strc = "0";
					break ;
				case 1 :
					strc = "1";
					break ;
				case 2 :
					strc = "2";
					break ;
				case 3 :
					strc = "3";
					break ;
				case 4 :
					strc = "4";
					break ;
				case 5 :
					strc = "5";
					break ;
				case 6 :
					strc = "6";
					break ;
				case 7 :
					strc = "7";
					break ;
				case 8 :
					strc = "8";
					break ;
				case 9 :
					strc = "9";
					break ;
			
				case 10 :
					strc = "A";
					break ;
				case 11 :
					strc = "B";
					break ;
				case 12 :
					strc = "C";
					break ;
				case 13 :
					strc = "D";
					break ;
				case 14 :
					strc = "E";
					break ;
				case 15 :
					strc = "F";
					break ;
			}
			strb = strb + strc;
			n = ii % 16;
			switch (n)
			{
				case 0 :
					strc = "0";
					break ;
				case 1 :
					strc = "1";
					break ;
				case 2 :
					strc = "2";
					break ;
				case 3 :
					strc = "3";
					break ;
				case 4 :
					strc = "4";
					break ;
				case 5 :
					strc = "5";
					break ;
				case 6 :
					strc = "6";
					break ;
				case 7 :
					strc = "7";
					break ;
				case 8 :
					strc = "8";
					break ;
				case 9 :
					strc = "9";
					break ;
			
				case 10 :
					strc = "A";
					break ;
				case 11 :
					strc = "B";
					break ;
				case 12 :
					strc = "C";
					break ;
				case 13 :
					strc = "D";
					break ;
				case 14 :
					strc = "E";
					break ;
				case 15 :
					strc = "F";
					break ;
			}
			strb = strb + strc;
			return strb;
		}

		/// <summary>
		/// Masks out the red, green and blue bytes and drops alpha. For example,
		/// FromArgb(127,157,185) gives 0x7F, 0x9D and 0xB9, so the result is "#7F9DB9"; Color.Empty
		/// gives "#000000".
		/// </summary>
		string ColorToRGBString(Color cc)
		{
			return "#" + Dec2Hex((cc.ToArgb() & 0xff0000) >> 16) + Dec2Hex((cc.ToArgb() & 0xff00) >> 8) + Dec2Hex(cc.ToArgb() & 0xff);
		}

		#endregion

	}
}
