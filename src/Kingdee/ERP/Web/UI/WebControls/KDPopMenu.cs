/*
 * A server control that renders a popup menu as a namespaced element whose attributes carry the
 * menu XML, paths and client handler names for the KDPopMenu.htc behavior script. Render writes
 * the element through the overridden RenderBeginTag and RenderEndTag, which must agree on the
 * prefix and tag name. In design mode all three methods switch to the base div, which shows only
 * the ClientID. Serialization in both directions is handed to KDAuxSerilizer with the control
 * itself.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Runtime.Serialization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Kingdee.ERP.Web.UI.WebControls
{
	/// <summary>
	/// KDPopMenu 的摘要说明。
	/// </summary>
	/// 
	
	[ 
	Serializable()
	]
	public class KDPopMenu: WebControl,ISerializable
	{
		#region 变量

		/// <summary>
		/// Used as both the XML namespace prefix and the element prefix, so the begin and end tags
		/// always match.
		/// </summary>
		private string __NameSpace="KD";
		private string __imagePath="Images/";
		private string __behaviorPath="Behaviors/";
		//事件处理
		private string __onpopup="";
		private string __onclick="";
		//XML
		private string __dataXml="<DATA/>";
		#endregion

		#region 构造函数

		/// <summary>
		/// Div is the tag that base.RenderBeginTag uses, which happens only on the design-time
		/// path. Width starts at 150 pixels.
		/// </summary>
		public KDPopMenu() : base( System.Web.UI.HtmlTextWriterTag.Div )
		{
			this.Width=Unit.Pixel(150);
		}

		public KDPopMenu(SerializationInfo info, StreamingContext c) : base(System.Web.UI.HtmlTextWriterTag.Div)
		{
			//默认值
			this.Width=Unit.Pixel(150);
			// Width is set before KDAuxSerilizer.Deserilize runs, so any width it applies replaces
			// the default.
			KDAuxSerilizer.Deserilize(this,info,c);
		}
		#endregion

		#region 属性


		/// <summary>
		/// 数据Xml
		/// </summary>
		[
		Category("Data"),
		]
		public string DataXML
		{
			get
			{
				return __dataXml;
			}
			set
			{
				__dataXml=value;
			}
		}

		
		/// <summary>
		/// 图标路径
		/// </summary>
		[
		DefaultValue("Images/"),
		Category("Path"),
		]
		public string ImagePath
		{
			get
			{
				

				// A string stored in Session["ImagePath"] overrides the field value. Without a
				// request or a session, the field value is used. A non-string value stored in the
				// session makes the cast throw InvalidCastException.
				if(HttpContext.Current!=null && HttpContext.Current.Session!=null)
				{
					object o=HttpContext.Current.Session["ImagePath"];
					if(o!=null)
					{
						return (string)o;
					}
				}
				
				return __imagePath;

				
			}
			set
			{
				__imagePath=value;
			}
		}

		
		/// <summary>
		/// 行为脚本所在路径
		/// </summary>
		[
		Category("Path"),
		DefaultValue("Behaviors/")
		]
		public string BehaviorPath
		{
			get
			{
				return __behaviorPath;
			}
			set
			{
				__behaviorPath=value;
			}
		}

		/// <summary>
		/// 控件高度
		/// </summary>
		[
		Browsable(false),
		]
		public override Unit Height
		{
			// The height is fixed at 20 pixels. Values passed to the setter are discarded, and the
			// property is hidden from the property browser.
			get
			{
				return Unit.Pixel(20);
			}
			set
			{
				//不进行高度设置
				
			}
		}

		public string OnPopup
		{
			get{return __onpopup;}
			set{__onpopup=value;}
		}

		public string OnClick
		{
			get{return __onclick;}
			set{__onclick=value;}

		}
		#endregion


		#region 序列化和反序列化

		

		/// <summary>
		/// 序列化对象
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			KDAuxSerilizer.Serilize(this,info,context);

		}


		#endregion

		
		#region 绘制

		
		protected override void  Render(HtmlTextWriter writer)
		{
			//设计时显示控件ID
//一旦设置了Site表明控件在设计器中
			if(Site!=null&&Site.DesignMode)
			{
//就把Style的text-align设置为center
				Style.Add("text-align","center");
				// Style and BorderStyle are changed on the control itself, not just for this
				// output.
				BorderStyle=BorderStyle.Solid;
//建立<div>标记
				base.RenderBeginTag(writer);
//写入ID
				writer.Write(this.ClientID);
//写入</div>
				base.RenderEndTag(writer);
//返回
				return;
			}

			// The overrides below are called rather than the base methods, so the runtime element
			// is written. Nothing is rendered between the two tags, so the menu content comes only
			// from the attributes.
			this.RenderBeginTag(writer);
			
			this.RenderEndTag(writer);
		}


		public override void RenderBeginTag(HtmlTextWriter writer)
		{

			if(Site!=null&&Site.DesignMode)
			{
				base.RenderBeginTag(writer);
				return;
			}

			{
				// These are Internet Explorer element-behavior declarations. With the defaults
				// they produce <?XML:NAMESPACE PREFIX=KD /><?IMPORT NAMESPACE=KD
				// IMPLEMENTATION="Behaviors/KDPopMenu.htc" />, which binds the KD:KDPopMenu tag to
				// the script under BehaviorPath.
				string str=
					"<?XML:NAMESPACE PREFIX="+
					__NameSpace+
					" />"+
					"<?IMPORT NAMESPACE="+
					__NameSpace+
					" IMPLEMENTATION=\""+this.BehaviorPath+"KDPopMenu.htc\""+
					" />";

				writer.Write(str);
			}

			// WriteBeginTag leaves the tag open so that the attributes can follow. The '>' written
			// afterwards closes it.
			writer.WriteBeginTag(__NameSpace+":KDPopMenu");
			writer.WriteAttribute("id",this.ClientID);
			writer.WriteAttribute("Enabled",this.Enabled.ToString());
			writer.WriteAttribute("Width",this.Width.ToString());
			// Only DataXML is HTML-encoded, because it holds markup such as the default <DATA/>.
			// The other attributes go out unencoded.
			writer.WriteAttribute("DataXML",this.DataXML,true);
			writer.WriteAttribute("ImagePath",this.ImagePath);
			writer.WriteAttribute("BehaviorPath",this.BehaviorPath);
			writer.WriteAttribute("OnPopup",this.OnPopup);
			writer.WriteAttribute("OnClick",this.OnClick);

			writer.Write('>');


		}


		public override void RenderEndTag(HtmlTextWriter writer)
		{
			if(Site!=null&&Site.DesignMode)
			{
				base.RenderEndTag(writer);
				return;
			}
			// This must use the same name that RenderBeginTag wrote.
			writer.WriteEndTag(__NameSpace+":KDPopMenu");
		}


		#endregion







	
	}
}
