/*
 * Renders a time picker as a one-row table of hour and minute text boxes, an optional seconds box,
 * colon separators and up/down images, with client behaviour attached from KDTime.htc. Value is
 * kept in ViewState as a colon-separated string; OnPreRender copies it into a hidden field named
 * by HelperID, and on postback LoadPostData reads that field back into Value. RenderContents
 * parses Value only for display, clamping each part to its range. Serialization is handed to
 * KDAuxSerilizer in both directions.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Specialized;

namespace Kingdee.ERP.Web.UI.WebControls
{
	[ToolboxBitmap(typeof(KDTime), "KDTime.bmp")]
	[Serializable]
	public class KDTime : WebControl , IPostBackDataHandler,ISerializable
	{
		/// <summary>
		/// Border colour lives in this field rather than ViewState, so its default of
		/// RGB(127,157,185) applies on every request unless set again.
		/// </summary>
		private Color __borderColor = Color.FromArgb(127,157,185);
		public KDTime() : base(HtmlTextWriterTag.Table)
		{
			Font.Size = FontUnit.Parse("9pt");
		}
		/// <summary>
		/// Sets the 9pt default first so that a Font entry restored by KDAuxSerilizer can overwrite
		/// it.
		/// </summary>
		public KDTime(SerializationInfo info,StreamingContext c) : base(HtmlTextWriterTag.Table)
		{
			Font.Size = FontUnit.Parse("9pt");
			KDAuxSerilizer.Deserilize(this,info,c);
		}
		public override Color BorderColor 
		{
			get
			{
				return this.__borderColor;
			}
			set
			{
				this.__borderColor = value;
			}
		}
		#region Properties
		[Category("Data")]
		public bool ReadOnly
		{
			get
			{
				object reaOnly = this.ViewState["ReadOnly"];
				return reaOnly==null?false:(bool)reaOnly ;
			}
			set
			{
				this.ViewState["ReadOnly"]=value;
			}
		}
			
		[Category("Data")]
		public string Value
		{
			get 
			{
				if (this.ViewState["Value"] != null)
				{
					return (string)this.ViewState["Value"];
				}
				else
				{
					// An unset value reads as midnight with seconds; RenderContents pads or clamps
					// whatever string is stored here.
					return "00:00:00";
				}
			}
			set 
			{
				this.ViewState["Value"] = value;
			}
		}
		[Category("Data")]
		public string Tag
		{
			get 
			{
				if (this.ViewState["Tag"] != null)
				{
					return (string)this.ViewState["Tag"];
				}
				else
				{
					return string.Empty;
				}
			}
			set 
			{
				this.ViewState["Tag"] = value;
			}
		}
		[Category("Data")]
		public bool ShowSecond
		{
			get
			{
                object showSec = this.ViewState["ShowSecond"];
				return showSec==null?false:(bool)showSec ;
			}
			set
			{
				this.ViewState["ShowSecond"]=value;
			}
		}
		
		[
		DefaultValue("Behaviors/"),
		Description("控件的客户端脚本的路径")
		]
		public string BehaviorPath
		{
			get
			{
				string behaviorPath = (string)this.ViewState["BehaviorPath"];
				return behaviorPath==null?"Behaviors/":behaviorPath ;
			}
			set
			{
				this.ViewState["BehaviorPath"]=value;
			}
		}

		[
		Description("控件的客户端图片的路径"),
		DefaultValue("Images/")
		]
		public string ImagePath
		{
			get
			{
				string imgPath = (string)this.ViewState["ImagePath"];
				return imgPath==null?"Images/":imgPath ;
			}
			set
			{
				this.ViewState["ImagePath"]=value;
			}
		}
		protected string HelperID
		{
			get
			{
				// For a ClientID of Time1 this gives "__Time1_State", the hidden field that
				// carries the value to and from the browser.
				return "__" + this.ClientID +"_State";
			}
		}

		#endregion 
		void ISerializable.GetObjectData(SerializationInfo info,StreamingContext context)
		{
			// The matching deserialization constructor above reads this data back through
			// KDAuxSerilizer.
			KDAuxSerilizer.Serilize(this,info,context);
		}
		protected override void OnInit(EventArgs e)
		{
			base.OnInit (e);
			// The hidden field is not named with this control's UniqueID, so this registration is
			// what makes the page call LoadPostData on each postback.
			Page.RegisterRequiresPostBack(this);

		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender (e);
			// Writes the current Value into the hidden field; the HiddenName attribute in
			// AddAttributesToRender passes this field's name to the client behaviour.
			Page.RegisterHiddenField(this.HelperID , this.Value.ToString());

		}

		protected override void AddAttributesToRender(HtmlTextWriter output)
		{
			base.AddAttributesToRender(output);
			output.AddAttribute("Class", "KDTimeInput_TR");
			output.AddAttribute("ImagePath",this.ImagePath);
			output.AddAttribute("HiddenName",this.HelperID);
			// Enabled and ReadOnly are passed as True/False strings for the client script; the
			// inner inputs also get their own disabled and readonly attributes in RenderContents.
			output.AddAttribute("InnerEnabled", Enabled.ToString());
			output.AddAttribute("ShowSecond", ShowSecond.ToString());
			output.AddAttribute("InnerReadOnly", ReadOnly.ToString());
			// With the default BehaviorPath this resolves to "Behaviors/KDTime.htc".
			output.AddStyleAttribute("behavior", "url(" + BehaviorPath + "KDTime.htc)");
			if (!Enabled)
			{
				// Disabled controls are also greyed out by the gray CSS filter.
				output.AddStyleAttribute("filter", "gray");
			}
			output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0px");
			output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0px");
		
		}
		
		
		protected override void RenderContents(HtmlTextWriter output)
		{
			// Parts stay empty when Value has no colon or a part is negative; seconds stay empty
			// when only two parts exist.
			string[] dispStr ={"","",""};
			if (this.Value != String.Empty && this.Value.IndexOf(":") > -1)
			{
				string[] times = this.Value.Split(':');
				// Each part is clamped: "7:5" shows 07 and 05, "25:70:3" shows 23, 59 and 03, and
				// a non-numeric part shows 00.
				if(times.Length >=2)
				{
					try
					{
						int hour = int.Parse(times[0]);
						if(hour>=0)
						{
							if(hour<10)
								dispStr[0] = "0"+hour;
							else if(hour<24)
								dispStr[0] = hour.ToString();
							else
								dispStr[0] = "23";
						}
					}
					catch
					{
						dispStr[0] = "00";
					}
					try
					{
						int minute = int.Parse(times[1]);
						if(minute>=0)
						{
							if(minute<10)
								dispStr[1] = "0"+minute;
							else if(minute<60)
								dispStr[1] = minute.ToString();
							else
								dispStr[1] = "59";
						}
					}
					catch
					{
						dispStr[1] = "00";
					}
					if(times.Length >=3)
					{
						try
						{
							int second = int.Parse(times[2]);
							if(second>=0)
							{
								if(second<10)
									dispStr[2] = "0"+second;
								else if(second<60)
									dispStr[2] = second.ToString();
								else
									dispStr[2] = "59";
							}
						}
						catch
						{
							dispStr[2] = "00";
						}
					}
				}
			}

			output.AddAttribute("Class", "KDUpDown_Row");
			output.RenderBeginTag(HtmlTextWriterTag.Tr);

			//小时
			output.RenderBeginTag(HtmlTextWriterTag.Td);
			// HtmlTextWriter attaches queued attributes to the next RenderBeginTag, so these go on
			// the input inside the cell just opened, not on the cell.
			output.AddAttribute("Class", "KDTimeInput");
			output.AddAttribute(HtmlTextWriterAttribute.Style, "WIDTH: 18px;text-align:center;color:blue");
			output.AddAttribute(HtmlTextWriterAttribute.Maxlength, "2");
			output.AddAttribute(HtmlTextWriterAttribute.Type, "Text");
			output.AddAttribute(HtmlTextWriterAttribute.Id, this.ClientID+"_TextHourse");
			output.AddAttribute(HtmlTextWriterAttribute.Value,  Convert.ToString(dispStr[0]));
			if(this.ReadOnly)
				output.AddAttribute(HtmlTextWriterAttribute.ReadOnly, "true");
			if(!this.Enabled )
				output.AddAttribute("disabled", "true");
			output.RenderBeginTag(HtmlTextWriterTag.Input);
			output.RenderEndTag();
			output.RenderEndTag();

			//分隔符
			output.RenderBeginTag(HtmlTextWriterTag.Td);
			output.AddAttribute("Class", "KDTimeInput");
			// The colon cells are read-only, skipped by Tab and block text selection, so only the
			// number fields take input.
			output.AddAttribute("OnSelectStart","return false;");
			output.AddAttribute(HtmlTextWriterAttribute.Style, "WIDTH: 8px;text-align:center");
			output.AddAttribute(HtmlTextWriterAttribute.Tabindex, "-1");
			output.AddAttribute(HtmlTextWriterAttribute.Type, "Text");
			output.AddAttribute(HtmlTextWriterAttribute.Value, ":");
			output.AddAttribute(HtmlTextWriterAttribute.ReadOnly, "true");
			if(!Enabled)
				output.AddAttribute("disabled", "true");

			output.RenderBeginTag(HtmlTextWriterTag.Input);
			output.RenderEndTag();
			
			output.RenderEndTag();

			//分钟
			output.RenderBeginTag(HtmlTextWriterTag.Td);
			output.AddAttribute("Class", "KDTimeInput");
			output.AddAttribute(HtmlTextWriterAttribute.Style, "WIDTH: 18px;text-align:center;color:blue");
			output.AddAttribute(HtmlTextWriterAttribute.Maxlength, "2");
			output.AddAttribute(HtmlTextWriterAttribute.Type, "Text");
			output.AddAttribute(HtmlTextWriterAttribute.Id, this.ClientID+"_TextMinute");
			output.AddAttribute(HtmlTextWriterAttribute.Value,  Convert.ToString(dispStr[1]));
			if(this.ReadOnly)
				output.AddAttribute(HtmlTextWriterAttribute.ReadOnly, "true");

			if(!this.Enabled )
				output.AddAttribute("disabled", "true");
			output.RenderBeginTag(HtmlTextWriterTag.Input);
			output.RenderEndTag();
			output.RenderEndTag();
			
			
			// The second separator and field are rendered only when ShowSecond is true; dispStr[2]
			// is computed either way.
			if(this.ShowSecond)
			{
				//分隔符
				output.RenderBeginTag(HtmlTextWriterTag.Td);
				output.AddAttribute("Class", "KDTimeInput");
				output.AddAttribute("OnSelectStart","return false;");
				output.AddAttribute(HtmlTextWriterAttribute.Style, "WIDTH: 8px;text-align:center");
				output.AddAttribute(HtmlTextWriterAttribute.Tabindex, "-1");
				output.AddAttribute(HtmlTextWriterAttribute.Type, "Text");
				output.AddAttribute(HtmlTextWriterAttribute.Value, ":");
				output.AddAttribute(HtmlTextWriterAttribute.ReadOnly, "true");
				if(!Enabled)
					output.AddAttribute("disabled", "true");

				output.RenderBeginTag(HtmlTextWriterTag.Input);
				output.RenderEndTag();
				output.RenderEndTag();

				//秒
				output.RenderBeginTag(HtmlTextWriterTag.Td);
				output.AddAttribute("Class", "KDTimeInput");
				output.AddAttribute(HtmlTextWriterAttribute.Style, "WIDTH: 18px;text-align:center;color:blue");
				output.AddAttribute(HtmlTextWriterAttribute.Maxlength, "2");
				output.AddAttribute(HtmlTextWriterAttribute.Type, "Text");
				output.AddAttribute(HtmlTextWriterAttribute.Id, this.ClientID+"_TextSecond");
				output.AddAttribute(HtmlTextWriterAttribute.Value,  Convert.ToString(dispStr[2]));
				if(this.ReadOnly)
					output.AddAttribute(HtmlTextWriterAttribute.ReadOnly, "true");

				if(!this.Enabled )
					output.AddAttribute("disabled", "true");
				output.RenderBeginTag(HtmlTextWriterTag.Input);
				output.RenderEndTag();
				output.RenderEndTag();
			}

			//上下按钮
			output.AddAttribute("Class", "KDUpDown_Image");
			// The KDUpDown_Image class queued just before applies to this cell.
			output.RenderBeginTag(HtmlTextWriterTag.Td);

			//上按钮
			output.AddAttribute(HtmlTextWriterAttribute.Src, this.ImagePath+"btn_select_up_1.gif");
			output.AddAttribute(HtmlTextWriterAttribute.Id, "TimeUp");
			if(!Enabled)
				output.AddAttribute("disabled", "true");
			output.RenderBeginTag(HtmlTextWriterTag.Img);

			output.RenderEndTag();

			//下按钮
			output.AddAttribute(HtmlTextWriterAttribute.Src,this.ImagePath+"btn_select_down_1.gif");
			output.AddAttribute(HtmlTextWriterAttribute.Id, "TimeDown");
			if(!Enabled)
				output.AddAttribute("disabled", "true");
			output.RenderBeginTag(HtmlTextWriterTag.Img);

			output.RenderEndTag();
			
			output.RenderEndTag();

			//闭合t/r
			output.RenderEndTag();
			

		}



		bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			string current = this.Value;
			// Reads the hidden field named by HelperID, not postDataKey; if the field is missing
			// the result is null, Value is cleared and its getter falls back to "00:00:00".
			string comming = postCollection[HelperID];
			if (!current.Equals(comming))
			{
				this.Value = comming;
				// Returning true makes the page call RaisePostDataChangedEvent, which does
				// nothing, so no change event is raised.
				return true;
			}
			return false;
		}

		void IPostBackDataHandler.RaisePostDataChangedEvent()
		{

		}

		


	}
}
