/*
 * Renders a check box as a custom KD:KDCheckBox element driven by a client behavior file instead
 * of the standard input tag, except in the designer, where the base CheckBox output is used. The
 * check state lives in Status. It is written out as an attribute on render and read back from a
 * posted "__Status__" field on postback, while Checked and TextAlign are fixed. Serialization in
 * both directions goes through KDAuxSerilizer.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Runtime.Serialization;

namespace Kingdee.ERP.Web.UI.WebControls
{
	[Serializable]
	public class KDCheckBox : CheckBox, IPostBackDataHandler,ISerializable
	{
		#region Fields

		private string __NameSpace="KD";
		private string __imagePath="Images/";
		private string __behaviorPath="Behaviors/";

		private string __onstatuschanged="";
		/// <summary>
		/// Held in a plain field, not ViewState, so after a postback it keeps a value other than
		/// UnChecked only if LoadPostData finds a posted status.
		/// </summary>
		private CheckStatus __status = CheckStatus.UnChecked;

		#endregion

		public KDCheckBox()
		{
			this.Width = Unit.Pixel(100);		
		}

		#region constructor
		/// <summary>
		/// Width is set before deserializing so any stored width replaces the 100-pixel default.
		/// </summary>
		public KDCheckBox(SerializationInfo info,StreamingContext c)
		{
			this.Width = Unit.Pixel(100);

			KDAuxSerilizer.Deserilize(this,info,c);	
		}
		#endregion

		#region properties
		[Category("Data"),DefaultValue(CheckStatus.UnChecked)]
		public Kingdee.ERP.Web.UI.WebControls.CheckStatus Status 
		{ 
			get { return this.__status;} 
			set { this.__status = value; }
		}

		[Category("Data"),DefaultValue(CheckType.Standard)]
		public Kingdee.ERP.Web.UI.WebControls.CheckType Type 
		{ 
			get { return (ViewState["CheckType"] != null)?(CheckType)ViewState["CheckType"] : CheckType.Standard; } 
			set { ViewState["CheckType"] = value; }
		}

		[Category("Data")]
		public string Tag
		{
			get	{	return (ViewState["Tag"] != null)?(string)ViewState["Tag"]:string.Empty;			}
			set	{	ViewState["Tag"] = value;	}
		}

		/// <summary>
		/// Always reads false and ignores assignment; the check state is carried by Status instead.
		/// </summary>
		[Browsable(false)]
		public override bool Checked 
		{
			get { return false; }
			set {}
		}

		[Browsable(false)]
		public override TextAlign TextAlign
		{
			get { return TextAlign.Right; }
			set {}
		}

		[Category("Path")]
		[DefaultValue("Images/")]
		public string ImagePath
		{
			get	{ 
				if(HttpContext.Current!=null && HttpContext.Current.Session!=null)
				{
					// A session "ImagePath" entry, when a session exists, takes precedence over
					// the value assigned here.
					object o=System.Web.HttpContext.Current.Session["ImagePath"];
					if(o!=null) return (string)o;
	
				}
				return this.__imagePath; 
			}
			set	{	this.__imagePath=value;}
		}

		[Category("Path")]
		[DefaultValue("Behaviors/")]
		public string BehaviorPath
		{
			get	{ return this.__behaviorPath; }
			set	{ this.__behaviorPath = value; }
		}

		public string OnStatusChanged
		{
			get	{ return this.__onstatuschanged; }
			set	{ this.__onstatuschanged = value; }
		}
		#endregion
		#region ISerializable Members

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			KDAuxSerilizer.Serilize(this,info,context);	
		}
		#endregion

		#region render
		protected override void Render(HtmlTextWriter writer)
		{
			// In the designer the base CheckBox markup is drawn at a fixed 19-pixel height.
			if(base.Site!=null && base.Site.DesignMode)
			{
				this.Height = Unit.Pixel(19);
				base.Render(writer);
			}
			else
			{
				// At run time the element has no inner content; the label text travels in the Text
				// attribute.
				this.RenderBeginTag(writer);
				this.RenderEndTag(writer);
			}
		}
		public override void RenderBeginTag(HtmlTextWriter writer)
		{
			if(this.Site!=null && this.Site.DesignMode)
			{
				base.RenderBeginTag(writer);
			}
			else
			{

				// Writes the namespace declaration and behavior import ahead of the tag, pointing
				// at KDCheckBox.htc under BehaviorPath, for example "Behaviors/KDCheckBox.htc" by
				// default.
				string sxmlsettings = "<?XML:NAMESPACE PREFIX=" + __NameSpace +" /><?IMPORT NAMESPACE=" + __NameSpace +" IMPLEMENTATION=\"" + BehaviorPath + "KDCheckBox.htc\" />";
				writer.Write(sxmlsettings);	
				writer.WriteBeginTag(__NameSpace + ":KDCheckBox");
				writer.WriteAttribute("id",this.ClientID);
				// A Standard check box whose Status is Default is written as "unchecked"; every
				// other combination writes the enum name unchanged.
				writer.WriteAttribute("Status",(this.Type == CheckType.Standard && this.Status == CheckStatus.Default)?"unchecked":this.Status.ToString());
				writer.WriteAttribute("Type",this.Type.ToString());
				writer.WriteAttribute("Text",this.Text);
				writer.WriteAttribute("Tag",this.Tag);
				writer.WriteAttribute("ToolTip",this.ToolTip);
				writer.WriteAttribute("Enabled",this.Enabled.ToString());
				writer.WriteAttribute("Width",this.Width.ToString());
				// Left and Top are read from the inline style, so position is emitted only when it
				// was set through Style.
				writer.WriteAttribute("Left",this.Style["LEFT"]);
				writer.WriteAttribute("Top",this.Style["TOP"]);
				writer.WriteAttribute("tabIndex",this.TabIndex.ToString());
				writer.WriteAttribute("ImagePath",this.ImagePath);
				writer.WriteAttribute("OnStatusChanged",this.OnStatusChanged);
				writer.Write('>');
			}
		}
		public override void RenderEndTag(HtmlTextWriter writer)
		{		
			if(this.Site!=null && this.Site.DesignMode)
			{	
				base.RenderEndTag(writer);
			}
			else
			{
				writer.WriteEndTag(__NameSpace + ":KDCheckBox");
			}
		}
		#endregion

		#region IPostBackDataHandler Members

		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			// Reads the "__Status__" + ClientID field rather than postDataKey; the parse ignores
			// case, and a value matching no CheckStatus name makes Enum.Parse throw.
			string postData = postCollection["__Status__" + this.ClientID];
			if (postData != null && postData != "")
			{
				this.Status = (Kingdee.ERP.Web.UI.WebControls.CheckStatus) Enum.Parse(typeof(Kingdee.ERP.Web.UI.WebControls.CheckStatus), postData, true);
				// Returns true whenever a non-empty status was posted, even if it equals the
				// current one.
				return true;
			}
		
			return false;
		}

		public void RaisePostDataChangedEvent()
		{
		}

		#endregion
	}
}
