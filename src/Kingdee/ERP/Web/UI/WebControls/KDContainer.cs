/*
 * Renders a collapsible panel as an HTML table bound to a kdcontainer.htc client behavior. The
 * table has a collapsed title row, an expanded title row whose right cell holds a toolbar, and a
 * work-area row holding the child controls. While the page is parsed, a child Panel with ID
 * "toolbar" is unpacked into the ToolBars collection and every other child goes into Controls, so
 * the two sets render in different places. KDAuxColor turns the back color into a "#RRGGBB" string
 * for the behavior, and ToolBarCollection is a plain list of controls with lenient add and remove.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Runtime.Serialization;


namespace Kingdee.ERP.Web.UI.WebControls
{
	[Serializable, ToolboxData("<{0}:KDContainer runat=server></{0}:KDContainer>")]
	[ParseChildren()]
	[Designer(typeof(TemplatedControlDesigner), typeof(ControlDesigner))]

	public class KDContainer : WebControl, ISerializable
	{
		private string m_BehaviorPath = "Behaviors/";
		private string m_ImagesPath = "Images/";
		private string m_ColTitle;
		private string m_ExpTitle;
		/// <summary>
		/// Backs an Enabled property that is declared without override, so it hides
		/// WebControl.Enabled and defaults to false. The render code reads this field, giving the
		/// disabled expand icon unless it is set.
		/// </summary>
		private bool m_Enabled;
		private Unit m_TitleWidth;
		private ToolBarCollection m_ToolBars;

		public KDContainer() : base(HtmlTextWriterTag.Table)
		{
			m_ToolBars = new ToolBarCollection();
		}

		/// <summary>
		/// Chains to the default constructor so ToolBars exists before KDAuxSerilizer fills in the
		/// stored state.
		/// </summary>
		public KDContainer(SerializationInfo info,StreamingContext c) : this()
		{
			KDAuxSerilizer.Deserilize(this,info,c);
		}

		public string ColTitle
		{
			get {return m_ColTitle;}
			set {m_ColTitle = value;}
		}

		public string ExpTitle
		{
			get {return m_ExpTitle;}
			set {m_ExpTitle = value;}
		}


		public bool Enabled
		{
			get {return m_Enabled;}
			set {m_Enabled = value;}
		}

		[DefaultValue("Behaviors/")]
		public string BehaviorPath
		{
			get{ return m_BehaviorPath;}
			set{ m_BehaviorPath=value;}
		}

		[DefaultValue("Images/")]
		public string ImagesPath
		{												  
			get
			{
				if(System.Web.HttpContext.Current!=null && System.Web.HttpContext.Current.Session!=null)
				{
					// A session "ImagePath" entry, when present, takes precedence over the
					// assigned value.
					object o=System.Web.HttpContext.Current.Session["ImagePath"];
					if(o!=null) return (string)o;
				}
				return m_ImagesPath;
			}
			set{ m_ImagesPath=value;}
		}

		public Unit TitleWidth
		{
			get {return m_TitleWidth;}
			set {m_TitleWidth = value;}
		}

		[Browsable(false)]
		public ToolBarCollection ToolBars
		{
			get{ return m_ToolBars;}
			set{ m_ToolBars=value;}
		}


		#region ISerializable Members

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			KDAuxSerilizer.Serilize(this,info,context);
		}
		#endregion

		protected override void AddParsedSubObject(object obj)
		{
			Control child = obj as Control;

			// Parsed objects that are not Controls are discarded.
			if (child != null)
			{
				Panel panel = child as Panel;

				// The ID test ignores case, so "ToolBar" also matches. The panel itself is dropped
				// and only its direct children are kept, in order, as toolbar items.
				if(panel!=null && panel.ID!=null && panel.ID.ToUpper()=="TOOLBAR" )
				{
					foreach(Control o in panel.Controls)
					{	
						this.ToolBars.Add(o);
					}
										
				}
				else
				{
					this.Controls.Add(child);
				}
			}
		}

		protected override void AddAttributesToRender(HtmlTextWriter output)
		{
			base.AddAttributesToRender(output);
			
			output.AddStyleAttribute("behavior","url(" + this.BehaviorPath + "kdcontainer.htc)");
			output.AddAttribute("Class","KDContainer");
			output.AddAttribute(HtmlTextWriterAttribute.Cellpadding,"0px");
			output.AddAttribute(HtmlTextWriterAttribute.Cellspacing,"0px");
			output.AddAttribute("ImagePath",this.ImagesPath);
			output.AddAttribute("InnerEnabled",this.Enabled.ToString());
			output.AddAttribute("InnerTitleWidth",this.TitleWidth.ToString());
			// The back color is sent as "#RRGGBB" text; an unset BackColor is Color.Empty, whose
			// ARGB value is 0, so it becomes "#000000".
			output.AddAttribute("InnerBackColor",KDAuxColor.ColorToRGBString(this.BackColor));
		}

		protected override void RenderContents(HtmlTextWriter output)
		{
			//标题--折叠
			output.AddAttribute("Class","KDContainer_Title_Col");
			// Each AddAttribute and AddStyleAttribute call attaches to the next RenderBeginTag, so
			// attributes must be queued immediately before the tag they belong to.
			output.RenderBeginTag(HtmlTextWriterTag.Tr);

			output.AddAttribute("Class","KDContainer_Title_Col_Left");
			output.AddAttribute("nowrap","true");
			// An unset TitleWidth is Unit.Empty, whose text is empty, so the width style is
			// written with no value.
			output.AddStyleAttribute("width",this.m_TitleWidth.ToString());
			output.RenderBeginTag(HtmlTextWriterTag.Td);
			output.AddAttribute(HtmlTextWriterAttribute.Class,"KDCONTAINERTITLE");
			// The icon's tag attribute is "hide" in the collapsed row and "show" or "disable" in
			// the expanded row, which tells the two icons apart in the markup.
			output.AddAttribute("tag","hide");
			output.AddAttribute("src",this.ImagesPath + "collapse_icon.gif");
			output.RenderBeginTag(HtmlTextWriterTag.Img);
			output.RenderEndTag();
			output.AddAttribute(HtmlTextWriterAttribute.Class,"KDCONTAINERTITLE");
			output.AddAttribute("nowrap","true");
			output.AddStyleAttribute("padding-left","5px");
			output.RenderBeginTag(HtmlTextWriterTag.Label);
			output.Write(this.ColTitle);
			output.RenderEndTag();
			output.RenderEndTag();

			output.AddAttribute("Class","KDContainer_Title_Col_Center");
			output.RenderBeginTag(HtmlTextWriterTag.Td);
			output.Write("");
			output.RenderEndTag();

			output.AddAttribute("Class","KDContainer_Title_Col_Right");
			output.RenderBeginTag(HtmlTextWriterTag.Td);
			output.Write("");
			output.RenderEndTag();
			output.RenderEndTag();

			//标题--展开
			output.AddAttribute("Class","KDContainer_Title_Exp");
			output.RenderBeginTag(HtmlTextWriterTag.Tr);

			output.AddAttribute("Class","KDContainer_Title_Exp_Left");
			output.AddAttribute("nowrap","true");
			output.AddStyleAttribute("width",this.m_TitleWidth.ToString());
			output.RenderBeginTag(HtmlTextWriterTag.Td);
			output.AddAttribute(HtmlTextWriterAttribute.Class,"KDCONTAINERTITLE");
			// Enabled picks both the icon file and the tag: true gives expand_icon.gif with
			// "show", and false gives icon_disexpand.gif with "disable".
			output.AddAttribute("tag",((this.Enabled==true)?"show":"disable"));
			output.AddAttribute("src",this.ImagesPath + ((this.Enabled==true)?"expand_icon.gif":"icon_disexpand.gif"));
			output.RenderBeginTag(HtmlTextWriterTag.Img);
			output.RenderEndTag();
			output.AddAttribute(HtmlTextWriterAttribute.Class,"KDCONTAINERTITLE");
			output.AddAttribute("nowrap","true");
			output.AddStyleAttribute("padding-left","5px");
			output.RenderBeginTag(HtmlTextWriterTag.Label);
			output.Write(this.ExpTitle);
			output.RenderEndTag();
			output.RenderEndTag();

			output.AddAttribute("Class","KDContainer_Title_Exp_Center");
			output.RenderBeginTag(HtmlTextWriterTag.Td);
			output.Write("");
			output.RenderEndTag();

			output.AddAttribute("Class","KDContainer_Title_Exp_Right");
			output.RenderBeginTag(HtmlTextWriterTag.Td);
			//tool bar
                       
			output.AddAttribute("Class","KDContainer_Title_Exp_ToolBar");
			output.AddAttribute(HtmlTextWriterAttribute.Cellpadding,"0px");
			output.AddAttribute(HtmlTextWriterAttribute.Cellspacing,"2px");
			// A nested one-row table holds one cell per toolbar control, in the order they were
			// added.
			output.RenderBeginTag(HtmlTextWriterTag.Table);
			output.RenderBeginTag(HtmlTextWriterTag.Tr);
			foreach(Control child in this.ToolBars)
			{
				output.RenderBeginTag(HtmlTextWriterTag.Td );

				// Toolbar controls were never added to Controls, so their Page is assigned by hand
				// before each one renders.
				child.Page=this.Page;
				child.RenderControl(output);
				output.RenderEndTag();
               
			}
			output.RenderEndTag();
			output.RenderEndTag();
			output.RenderEndTag();
			output.RenderEndTag();

			output.RenderBeginTag(HtmlTextWriterTag.Tr);
			output.AddAttribute("Class","KDContainer_Area");
			// The work-area cell spans all three columns of the title rows.
			output.AddAttribute("colspan","3");
			output.RenderBeginTag(HtmlTextWriterTag.Td);
			output.AddAttribute("Class","KDContainer_Area_Work");
			output.RenderBeginTag(HtmlTextWriterTag.Div);
			// Children render in Controls order, each directly inside the work-area div.
			foreach(Control child in this.Controls)
			{
				child.RenderControl(output);
			}
			output.RenderEndTag();
			output.RenderEndTag();         
			output.RenderEndTag();
           
          
		
		}
	}

	public class KDAuxColor
	{
		public KDAuxColor()
		{
		}


		/// <summary>
		/// Converts 0 to 255 into exactly two uppercase hex digits, taking the high digit from
		/// ii/16 and the low digit from ii%16. For example, 26 gives 1 and 10, so "1A", and 5 gives
		/// "05". Values above 255 return an empty string.
		/// </summary>
		public static string Dec2Hex(int ii)
		{
			string result="";

			
			string hex_string="";

			if(ii>255)
			{
				return result;
			}
		
			int n=ii/16;
			switch(n)
			{
				case 0:
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
				case 7:
				case 8:
				case 9:
					n=ii/16;
					hex_string=n.ToString();
					break;
				case 10:
					hex_string="A";
					break;
				case 11:
					hex_string="B";
					break;
				case 12:
					hex_string="C";
					break;
				case 13:
					hex_string="D";
					break;
				case 14:
					hex_string="E";
					break;
				case 15:
					hex_string="F";
					break;
			}
			result+=hex_string;
			n=ii%16;
			switch(n)
			{
				case 0:
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
				case 7:
				case 8:
				case 9:
					n=ii%16;
					hex_string=n.ToString();
					break;
				case 10:
					hex_string="A";
					break;
				case 11:
					hex_string="B";
					break;
				case 12:
					hex_string="C";
					break;
				case 13:
					hex_string="D";
					break;
				case 14:
					hex_string="E";
					break;
				case 15:
					hex_string="F";
					break;
			}
			result+=hex_string;
			return result;
		}

		public static string ColorToRGBString(Color cc)
		{
			// Each channel is masked and shifted out of the ARGB value, so alpha is ignored; ARGB
			// FF1A2B3C yields 26, 43 and 60, giving "#1A2B3C". The masks keep each argument within
			// 0 to 255 even when ToArgb is negative because of a high alpha.
			return "#" + Dec2Hex((cc.ToArgb() & 0xff0000)>>16) + Dec2Hex((cc.ToArgb() & 0xff00)>>8) + Dec2Hex(cc.ToArgb() & 0xff);
		}
	}




	[Serializable]
	public class ToolBarCollection:CollectionBase
	{
		public  ToolBarCollection()
		{
             
		}

		/// <summary>
		/// A null control is not stored but is still returned.
		/// </summary>
		public Control  Add(Control ctrl)
		{
			if (ctrl!=null)
				this.List.Add(ctrl);

			return ctrl;
		}

		public void Remove(Control ctrl)
		{
			if(ctrl!=null && this.List.Count>0)
				this.List.Remove(ctrl);
		}

		public void Remove(int Index)
		{
			// An out-of-range index is ignored rather than throwing.
			if(Index < 0 || Index > (this.List.Count-1)) 
				return;
			List.RemoveAt(Index);
		}

		/// <summary>
		/// Removes the last item, and does nothing when the list is empty.
		/// </summary>
		public void Remove()
		{
			if(this.List.Count>0) 
				this.List.RemoveAt(this.List.Count-1);
		}
    
	}
}
