/*
 * Renders a button as a one-row, three-cell table bound to a KDButton.htc client behavior, with
 * the caption in the middle cell and a border cell on either side. The behavior receives a script
 * string that runs client validation, when present, and then posts back. On the server,
 * RaisePostBackEvent turns that postback into the Click event.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;  
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;


namespace  Kingdee.ERP.Web.UI.WebControls
{
	[Serializable, ToolboxData("<{0}:KDErpButton runat=server></{0}:KDErpButton>")]
	[DefaultProperty("Text")]
	[DefaultEvent("Click")]
	public class KDErpButton : WebControl, IPostBackEventHandler, ISerializable
	{
		private string __Behavior="Behaviors/";
		private string __Images = "Images/";
		/// <summary>
		/// Static key for the Click handler in the control's Events list.
		/// </summary>
		static readonly object EventClick = new object();

 
			public KDErpButton()
				:base(HtmlTextWriterTag.Table)
			{
				this.Width=Unit.Pixel(77);
			}

			public KDErpButton(SerializationInfo info, StreamingContext c)
				: base(HtmlTextWriterTag.Table)
			{
				this.Width=Unit.Pixel(77);
				// Width is set first so any stored width replaces the 77-pixel default.
				KDAuxSerilizer.Deserilize(this,info,c);	
			}

			#region properties
			[DefaultValue("")]
			[Bindable(true)]
			[Category("Appearance")]
			public string Text
			{
				get
				{
					object s=ViewState["Text"];
					// When no text has been stored, the caption reads "KDErpButton" rather than an
					// empty string.
					return (s==null) ? "KDErpButton" : (string)s;
				}
				set
				{
					ViewState["Text"]=value;
				}
			}
    

			[Category("Path")]
			[DefaultValue("Images/")]
			public string ImagesPath
			{
				get 
				{
					if(HttpContext.Current!=null && HttpContext.Current.Session!=null)
					{
						// A session "ImagePath" entry, when present, takes precedence over the
						// assigned value.
						object o=System.Web.HttpContext.Current.Session["ImagePath"];
						if(o!=null) return (string)o;
	
					}
					return this.__Images;
				}
				set
				{
					this.__Images=value;
				}
			}
			[DefaultValue("Behaviors/")]
			[Category("Path")]
			public string BehaviorPath
			{
				get {return this.__Behavior;}
				set {this.__Behavior=value;}
			}


			#endregion

		#region events

		public event EventHandler Click
		{
			add { Events.AddHandler(EventClick, value); }
			remove { Events.RemoveHandler(EventClick, value); }
		}

		

		protected virtual void OnClick(EventArgs e)
		{
			EventHandler click = Events[EventClick] as EventHandler;
			if(click != null) click(this, e);
		}

		public void RaisePostBackEvent(string eventArgument)
		{
			// The event argument is ignored; every postback to this control raises Click with
			// empty EventArgs.
			this.OnClick(new EventArgs());
		}	
	
		#endregion	
	
		#region ISerializable Members

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			KDAuxSerilizer.Serilize(this,info,context);	
		}
		#endregion

		#region render
		protected override void AddAttributesToRender(HtmlTextWriter output)
		{
			base.AddAttributesToRender(output);
			
			output.AddStyleAttribute("behavior","url(" + this.BehaviorPath + "KDButton.htc)");
			output.AddAttribute("Class","KDErpButton");
			output.AddAttribute(HtmlTextWriterAttribute.Cellpadding,"0px");
			output.AddAttribute(HtmlTextWriterAttribute.Cellspacing,"0px");
			output.AddAttribute("ImagePath",this.ImagesPath);
			output.AddAttribute("InnerEnabled",this.Enabled.ToString());

			// The script posts back only if Page_ClientValidate is undefined or returns true, so
			// failing validators block the postback. Page must be set here, because
			// GetPostBackEventReference is called on it.
			string sEvent="if(typeof(Page_ClientValidate) == 'undefined' || (typeof(Page_ClientValidate) == 'function' && Page_ClientValidate()))" + this.Page.GetPostBackEventReference(this);
			
			output.AddAttribute("SEvent",sEvent);
		}
		protected override void RenderContents(HtmlTextWriter output)
		{
			output.RenderBeginTag(HtmlTextWriterTag.Tr);

			// When disabled, each of the three cells gets a second CSS class, for example
			// "KDErpButton_Border_Left KDErpButton_Border_Left_Disable".
			output.AddAttribute("Class","KDErpButton_Border_Left" + ((this.Enabled == true) ? "" : " KDErpButton_Border_Left_Disable"));
			output.RenderBeginTag(HtmlTextWriterTag.Td);
			output.RenderEndTag();

			output.AddAttribute("Class","KDErpButton_Body" + ((this.Enabled == true) ? "" : " KDErpButton_Body_Disable"));
			output.RenderBeginTag(HtmlTextWriterTag.Td);
			output.Write(this.Text);
			output.RenderEndTag();

			output.AddAttribute("Class","KDErpButton_Border_Right" + ((this.Enabled == true) ? "" : " KDErpButton_Border_Right_Disable"));
			output.RenderBeginTag(HtmlTextWriterTag.Td);
			output.RenderEndTag();

			output.RenderEndTag();				
		}


		#endregion

	}
}
