/*
 * Renders a clickable icon as a one-row table: left border cell, image cell, optional text cell
 * and right border cell. Each cell's class gains a stick variant when Stick and Sticked are both
 * true. The sticked flag and the text go to the browser in hidden fields registered during
 * RenderContents. They come back through LoadPostData, which the registration in OnInit makes the
 * page call on every postback. The inner_onclick attribute holds the client script, the postback
 * reference or both, and a postback raises Click.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Specialized;
using System.Runtime.Serialization;


namespace Kingdee.ERP.Web.UI.WebControls
{
	[Serializable,
     DefaultProperty("Text"),
     DefaultEvent("Click")]
	public class KDIcon : WebControl ,IPostBackDataHandler,IPostBackEventHandler, ISerializable
	{
		private static readonly object EventClick = new object();
		/// <summary>
		/// Kept in plain fields rather than ViewState, so EnableServerEvent and ClientEvent must be
		/// set again on each request.
		/// </summary>
		private bool serverEvent;
		private string clientClick = "";

		private string __imageName			= "btn_base_option.gif";
		private string __imagePath			= "Images/";
		private string __behaviorPath 		= "Behaviors/";
		
		public KDIcon() : base(HtmlTextWriterTag.Table) 
		{
			this.Font.Name = "宋体";
			this.Font.Size = FontUnit.Parse("9pt");
		}

		public KDIcon(SerializationInfo info,StreamingContext c) : base(HtmlTextWriterTag.Table)
		{
			this.Font.Name = "宋体";
			this.Font.Size = FontUnit.Parse("9pt");
            KDAuxSerilizer.Deserilize(this,info,c);
		}

		[Category("Appearance")]
		public string Text
		{
			set
			{
				ViewState["Text"] = value;
			}
			get
			{
				if (ViewState["Text"] != null)
					return (string) ViewState["Text"];
				else
					return string.Empty;
			}
		}

		/// <summary>
		/// Turns on the stick styling, which takes effect only while Sticked is also true. It reads
		/// false until set.
		/// </summary>
		[
		Category("Appearance"),
		DefaultValue(false),
		Description("设置是否具有粘滞特性")
		]
		public bool Stick
		{
			set
			{
				ViewState["Stick"] = value;
			}
			get
			{
				object o = ViewState["Stick"];
				return o == null ? false : (bool)o;
			}
		}
		
		/// <summary>
		/// Current stuck state. It is sent as 1 or 0 in the _sticked_ attribute and in the hidden
		/// field, and LoadPostData reads it back.
		/// </summary>
		[
		DefaultValue(false),
		Description("表示粘滞状态"),
		]
		public bool Sticked
		{
			set
			{
				ViewState["Sticked"] = value;
			}
			get
			{
				object o = ViewState["Sticked"];
				return o == null ? false : (bool)o;
			}
		}

        
		[
		DefaultValue(false)
		]
		public bool EnableServerEvent
		{
			set
			{
				this.serverEvent = value;
			}
			get
			{
				return this.serverEvent;
			}
		}

		[
		DefaultValue(false)
		]
		public bool ShowText
		{
			set
			{
				ViewState["ShowText"] = value;
			}
			get
			{
				
				object o = ViewState["ShowText"];
				return o == null ? false : (bool)o;
				                                  
			}
		}

		public string ClientEvent
		{
			set
			{
				this.clientClick = value;
			}
			get
			{
				return this.clientClick;
			}
		}

		[Category("Appearance")]
		public string ImageName
		{
			set
			{
				this.__imageName = value ;
			}
			get
			{
				return this.__imageName ;
			}
		}
		
		[Category("Path")]
		public string ImagePath
		{
			set
			{
				this.__imagePath = value ;
			}
			get
			{
				// A non-null Session["ImagePath"] takes precedence over the value set here.
				if(System.Web.HttpContext.Current != null && System.Web.HttpContext.Current.Session != null)
				{
					object o = System.Web.HttpContext.Current.Session["ImagePath"];
					if(o != null)
						return (string)o;
				}

				return __imagePath ;
			}
		}


		[Category("Path")]
		public string BehaviorPath
		{
			set
			{
				this.__behaviorPath = value ;
			}
			get
			{
				return this.__behaviorPath ;
			}
		}

		/// <summary>
		/// A non-empty __HideSticked__ value sets Sticked to true only when it parses to 1, and any
		/// other integer gives false. Text that is not an integer makes int.Parse throw
		/// FormatException. An empty or missing value leaves Sticked unchanged.
		/// </summary>
		public bool LoadPostData(string postDataKey, NameValueCollection  postCollection) 
		{
			bool postDataChanged = false;
			string result = postCollection ["__HideSticked__" + this.ClientID];
			if (result != null && result != "" )
			{
                this.Sticked =  (int.Parse(result) == 1 ? true : false);
                postDataChanged    = true;
			}

			result = postCollection ["__HideText__" + this.ClientID];
			if (result != null )
			{
				this.Text        = result;
				postDataChanged       = true;
			}
			return postDataChanged;
		}

		public void RaisePostDataChangedEvent() 
		{

		}

		public event EventHandler  Click
		{
			add
			{
				Events.AddHandler(EventClick,value);
			}
			remove
			{
				Events.RemoveHandler(EventClick,value);
			}
		}

		protected virtual void OnClick(EventArgs e) 
		{
			EventHandler handler = (EventHandler)Events[EventClick];
			if (handler!=null) handler(this,e);
		}
		
		/// <summary>
		/// The argument is ignored; every postback to this control raises Click.
		/// </summary>
		public void RaisePostBackEvent(string eventArgument) 
		{
			OnClick(new EventArgs());
		}

		protected override void OnInit(EventArgs e) 
		{
			base.OnInit(e);
			Page.RegisterRequiresPostBack(this);
		}
		
		void ISerializable.GetObjectData(SerializationInfo info,StreamingContext context)
		{
			KDAuxSerilizer.Serilize(this,info,context);
		}

		protected override void AddAttributesToRender(HtmlTextWriter output)
		{		   
			base.AddAttributesToRender(output);
			// Without visible text the icon is fixed at 24px wide.
			if(!this.ShowText)
				output.AddStyleAttribute(HtmlTextWriterStyle.Width , "24px") ;
            output.AddStyleAttribute("behavior" , "url(" + this.BehaviorPath + "KDIcon.htc)");

			output.AddAttribute(HtmlTextWriterAttribute.Class , "KDIcon") ;
			output.AddAttribute("_text_"     , this.Text);
			output.AddAttribute("_sticked_"  , (this.Sticked ? 1 : 0).ToString()) ;
			output.AddAttribute("ShowText"   , this.ShowText.ToString());
			output.AddAttribute("InnerEnabled" , this.Enabled.ToString());
			output.AddAttribute("Stick"      , this.Stick.ToString());
			output.AddAttribute("ImagePath"  , this.ImagePath);

			output.AddAttribute(HtmlTextWriterAttribute.Cellpadding , "0px") ;
			output.AddAttribute(HtmlTextWriterAttribute.Cellspacing , "0px") ;
			output.AddAttribute(HtmlTextWriterAttribute.Title , this.Text) ;
			// With server events on and a client script such as confirm('x'), the attribute
			// becomes if (confirm('x')) followed by the postback reference, so the postback runs
			// only when the script yields true. With server events off, only a non-blank client
			// script is written.
			if(this.serverEvent)
			{
				if(this.clientClick != null && this.clientClick.Trim().Length > 0)
					output.AddAttribute("inner_onclick" , "if ("+ this.clientClick +")" + Page.GetPostBackEventReference(this));
				else
					output.AddAttribute("inner_onclick" , Page.GetPostBackEventReference(this));
			}
			else if(this.clientClick != null && this.clientClick.Trim().Length > 0)
				output.AddAttribute("inner_onclick" , this.clientClick);
		}

		protected override void RenderContents(HtmlTextWriter output)
		{
			// These are registered during rendering, so they carry the values as they stand when
			// the control is written.
			Page.RegisterHiddenField("__HideSticked__" + this.ClientID, (this.Sticked ? 1 : 0).ToString());
			Page.RegisterHiddenField("__HideText__"  + this.ClientID, this.Text);

			//RenderBeginTag
			output.RenderBeginTag(HtmlTextWriterTag.Tr);
			//RenderBorderLeft
			if(this.Stick && this.Sticked)
				output.AddAttribute("Class" ,  "KDIcon_Border_Left KDIcon_Border_Left_Stick") ;
			else
				output.AddAttribute("Class" ,  "KDIcon_Border_Left") ;
			
			output.RenderBeginTag(HtmlTextWriterTag.Td);
			output.RenderEndTag();

			// RenderImage
			if(this.Stick && this.Sticked)
				output.AddAttribute("Class" ,  "KDIcon_Icon KDIcon_Icon_Stick") ;
			else
				output.AddAttribute("Class" ,  "KDIcon_Icon") ;

			output.RenderBeginTag(HtmlTextWriterTag.Td);
			// The image source joins ImagePath directly to ImageName, so ImagePath needs its
			// trailing slash, as in the default "Images/".
			output.Write("<img src=\"" + this.ImagePath + this.ImageName +"\"/>");
			output.RenderEndTag();
			//RenderString
			if(this.ShowText)
			{
				if(this.Stick && this.Sticked)
					output.AddAttribute("Class" ,  "KDIcon_Text KDIcon_Text_Stick") ;
				else
					output.AddAttribute("Class" ,  "KDIcon_Text") ;

				output.RenderBeginTag(HtmlTextWriterTag.Td);
				output.Write(HttpUtility.HtmlEncode(this.Text));
				output.RenderEndTag();
			}

			//RenderBorderRight
			if(this.Stick && this.Sticked)
				output.AddAttribute("Class" ,  "KDIcon_Border_Right KDIcon_Border_Right_Stick") ;
			else
				output.AddAttribute("Class" ,  "KDIcon_Border_Right") ;

			output.RenderBeginTag(HtmlTextWriterTag.Td);
			output.RenderEndTag();

			output.RenderEndTag();
		}
	}
}
