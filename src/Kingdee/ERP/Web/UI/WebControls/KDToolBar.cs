/*
 * Renders an ASP.NET server control as an HTML table toolbar whose buttons and drop-down submenus
 * come from an XML string assigned to DataXML. Setting DataXML parses the string into a document
 * held in a field, and rendering walks that document; if parsing failed, the field is null, the
 * behavior style is dropped and a placeholder text is written instead of buttons. Each button's
 * text cell carries a postback reference built from its ID attribute. On postback,
 * RaisePostBackEvent wraps that ID in ToolBarEventArgs and raises Click. Serialization in both
 * directions is handed to KDAuxSerilizer.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Runtime.Serialization;
using System.Globalization;
using System.Xml;
using System.ComponentModel;
using System.Web.UI.Design;
using System.Security.Permissions;

namespace Kingdee.ERP.Web.UI.WebControls {
	/// <example><code>
	/// [C#]
	/// 
	/// private void Page_Load(object sender, System.EventArgs e)
	/// {
	///		// 在此处放置用户代码以初始化页面
	///	
	///	}
	/// public void Button1_OnClick(object sender, ToolBarEventArgs e)
	/// {
	///	//按钮的处理事件
	/// }
	/// 
	/// [Visual Basic]
	/// 
	/// Private Sub Page_Load(sender As object ,e As System.EventArgs)
	///	' 在此处放置用户代码以初始化页面
	/// End Sub
	/// 	
	/// Public Sub Button1_OnClick(sender As Object, e As ToolBarEventArgs)
	///	'按钮的处理事件
	/// End Sub
	/// 
	/// </code></example>

	[Serializable]
	[ToolboxData("<{0}:KDToolBar runat=server></{0}:KDToolBar>")]
	[DefaultProperty("DataXML"), DefaultEvent("Click")]
	public class KDToolBar : System.Web.UI.WebControls.WebControl, IPostBackEventHandler, ISerializable 
	{
		#region 私有变量
		/// <summary>
		/// Parsed form of dataxml. It is null when no XML has been set or the last assigned string
		/// failed to parse, and rendering checks it to choose between buttons and the placeholder.
		/// </summary>
		private	XmlDocument				xmldom;
		private string					dataxml;
		private	string					imagespath = "Images/" ;
		private	string					itemimagespath = "Images/" ;
		private	string					behaviorpath = "Behaviors/" ;
		/// <summary>
		/// When true, icon paths go into a src1 attribute instead of src, so those img tags are
		/// written without a src.
		/// </summary>
		private bool					requireChange = false;
		private bool					_floodControl = true;
		/// <summary>
		/// Interval rendered as the FloodTime attribute; the setter keeps it at zero or above.
		/// </summary>
		private int						_floodTime = 1000;
		/// <summary>
		/// Taken from the current culture when the control is created; only its Name is rendered.
		/// </summary>
		private CultureInfo				_culture = CultureInfo.CurrentCulture;
		#endregion

		

		#region 构造函数
		/// <summary>
		/// The control's outer tag is a table, and RenderContents writes a single row inside it.
		/// </summary>
		public KDToolBar() : base( HtmlTextWriterTag.Table)
		{}

		/// <summary>
		/// Deserialization constructor, paired with GetObjectData; restoring the fields is left
		/// entirely to KDAuxSerilizer.
		/// </summary>
		public KDToolBar( SerializationInfo info , StreamingContext c ) : base( HtmlTextWriterTag.Table)
		{
			KDAuxSerilizer.Deserilize( this , info , c );
		}
		#endregion

		#region 可公开访问的属性
		[EditorAttribute(typeof(ToolBarXmlDataEditor),typeof(System.Drawing.Design.UITypeEditor))]
		public String DataXML{
			get
			{
				return this.dataxml;
			}
			// The raw string is stored before parsing, so the getter returns exactly what was
			// assigned even when parsing fails. For example, an unclosed "<ToolBar>" keeps that
			// text in DataXML, sets xmldom to null through the swallowed exception, and the
			// toolbar renders the placeholder.
			set
			{
				this.dataxml = value;
				try
				{
					this.xmldom = new XmlDocument();
					// With no resolver, LoadXml does not fetch external resources that the XML
					// refers to.
					this.xmldom.XmlResolver = null;
					this.xmldom.LoadXml(this.dataxml);
				}	
				catch
				{
					this.xmldom	 = null;
				}
			}
		}

		[EditorAttribute(typeof(System.Web.UI.Design.UrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("Behaviors/")]
		[CategoryAttribute("Path")]
		[DescriptionAttribute(" HTC文件路径")]
		public string BehaviorPath 
		{
			get
			{ 
				return behaviorpath; 
			}
			set 
			{
				behaviorpath = value;
			}
		}

		[EditorAttribute(typeof(System.Web.UI.Design.ImageUrlEditor),typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("Images/")]
		[CategoryAttribute("Path")]
		[DescriptionAttribute("工具栏图标所在目录")]
		public string ImagesPath
		{
			get
			{ 
				// A session value under "ImagePath" overrides the assigned path for as long as it
				// is present. ItemImagesPath reads the same key, so both paths follow it. A
				// non-string value in that slot makes the cast throw.
				if(HttpContext.Current!= null && HttpContext.Current.Session != null)
				{
					object o = HttpContext.Current.Session["ImagePath"];
					if(o != null)
						return (string)o;
				}
				return imagespath; 
			}
			set 
			{
				imagespath = value;
			}
		}
		[EditorAttribute(typeof(System.Web.UI.Design.ImageUrlEditor),typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("Images/")]
		[CategoryAttribute("Path")]
		[DescriptionAttribute("各工具项图标所在目录")]
		public string ItemImagesPath
		{
			get
			{ 
				if(HttpContext.Current!= null && HttpContext.Current.Session != null)
				{
					object o = HttpContext.Current.Session["ImagePath"];
					if(o != null)
						return (string)o;
					
				}
				return itemimagespath; 
			}
			set 
			{
				itemimagespath = value;
			}
		}

		[DefaultValue(false)]
		public bool RequireChange
		{
			get{return requireChange;}
			set{requireChange = value;}
		}

		[DefaultValue(true)]
		public bool EnableFloodControl
		{
			get 
			{
				return _floodControl;
			}
			set 
			{
				_floodControl = value;
			}
		}

		[DefaultValue(1000)]
		public int FloodTime
		{
			get
			{
				return _floodTime;
			}
			set
			{
				// Negative values are clamped rather than rejected: assigning -500 stores 0.
				if(value < 0)
				{
					_floodTime = 0;
					return;
				}
				_floodTime = value;
			}
		}

		public CultureInfo Culture
		{
			get
			{
				return _culture;
			}
			set
			{
				_culture = value;
			}
		}
		#endregion

		#region 事件
		/// <summary>
		/// Static key for the Events list, so every instance stores its Click handlers under the
		/// same key.
		/// </summary>
		private static readonly object EventClick = new object();
		public event ToolBarEventHandler Click
		{
			add
			{
				Events.AddHandler( EventClick , value );
			}
			remove
			{
				Events.RemoveHandler( EventClick , value );
			}
		}

		/// <summary>
		/// Fetches the combined delegate stored under EventClick; when no handler is attached,
		/// nothing happens.
		/// </summary>
		protected virtual void OnClick( ToolBarEventArgs e )
		{
			ToolBarEventHandler eventHandler = (ToolBarEventHandler)Events[ EventClick ];
			if( eventHandler != null )
			{
				eventHandler( this , e );
			}
		}
		#endregion

		#region 实现IPostBackEventHandler
		/// <summary>
		/// eventArgument is the ID that RenderMenuItem passed to GetPostBackEventReference, so
		/// handlers receive the ID attribute of the clicked top-level button or submenu entry.
		/// </summary>
		public void RaisePostBackEvent( string eventArgument )
		{
			ToolBarEventArgs e = new ToolBarEventArgs();
			e.ID = eventArgument;
			OnClick( e );
		}
		#endregion
		
		#region 实现ISerilizable
		void ISerializable.GetObjectData( SerializationInfo info , StreamingContext context )
		{
			KDAuxSerilizer.Serilize( this , info , context );
		}
		#endregion
	
		#region Render Server Control
		/// <summary>
		/// The behavior style that points at KDToolBar.htc under BehaviorPath is added only when
		/// the XML parsed. The other attributes are always written: booleans come from
		/// bool.ToString as "True" or "False", and the culture is written as its Name, such as
		/// "en-US".
		/// </summary>
		protected override void AddAttributesToRender( HtmlTextWriter output) 
		{
			base.AddAttributesToRender(output);
			if(this.xmldom != null)
				output.AddStyleAttribute("behavior","url(" + BehaviorPath + "KDToolBar.htc)");
			output.AddAttribute("Class","KDToolBar");
			output.AddAttribute("BehaviorsPath" , BehaviorPath );
			output.AddAttribute("ImagesPath" , ImagesPath );
			output.AddAttribute("InnerEnabled" , Enabled.ToString() );
			output.AddAttribute("InnerLanguage" , Culture.Name );
			output.AddAttribute("EnableFloodControl" , EnableFloodControl.ToString() );
			output.AddAttribute("FloodTime" , FloodTime.ToString() );
			output.AddAttribute( HtmlTextWriterAttribute.Cellpadding , "0px" );
			output.AddAttribute( HtmlTextWriterAttribute.Cellspacing , "0px" );
		}
		/// <summary>
		/// Writes one row with three cells: a grip image, the button area, and a TopSubMenu cell
		/// holding an image and a hidden label. Attributes queued with AddAttribute attach to the
		/// next RenderBeginTag, so each group must stay directly before its tag.
		/// </summary>
		protected override void RenderContents( HtmlTextWriter output) 
		{
			output.RenderBeginTag( HtmlTextWriterTag.Tr );

			// Part 1 : Grip
			output.AddAttribute( "Class" , "KDToolBar_Grip" );
			output.AddAttribute( "type" , "NoEvent");
			output.RenderBeginTag( HtmlTextWriterTag.Td );
			output.AddAttribute( HtmlTextWriterAttribute.Src , ImagesPath + "toolbar_head.gif" );
			output.RenderBeginTag( HtmlTextWriterTag.Img );
			output.RenderEndTag();
			output.RenderEndTag();

			// Part 2 : Buttons
			output.AddAttribute( "nowrap" , "true" );
			output.AddAttribute( "type" , "NoEvent" );
			output.AddAttribute( "valign" , "center" );
			output.RenderBeginTag(HtmlTextWriterTag.Td);
			if(this.xmldom == null) 
			{
				output.Write("没有菜单项目。");
			}
			else 
			{
				RenderMenuItem(output);
			}
			output.RenderEndTag();

			// Part 3 : Sub Menu
			output.AddAttribute( "Class" , "KDToolBar_Extend" );
			output.AddAttribute( "type" , "TopSubMenu" );
			output.RenderBeginTag( HtmlTextWriterTag.Td );
			output.AddAttribute( HtmlTextWriterAttribute.Src , ImagesPath + "toolbar_group_down.gif" );
			output.RenderBeginTag( HtmlTextWriterTag.Img);
			output.RenderEndTag();
			output.AddStyleAttribute( HtmlTextWriterStyle.Display , "none" );
			output.RenderBeginTag( HtmlTextWriterTag.Label );
			output.RenderEndTag();
			output.RenderEndTag();

			output.RenderEndTag();
		}
		/// <summary>
		/// Called only when xmldom is not null. Walks the direct children of the root element and
		/// writes one row of cells. A MenuItemGroup becomes a separator image followed by three
		/// zero-width cells. Any other node becomes left-edge, icon, text and right cells, and a
		/// node with children gets a drop-down cell wrapping a hidden nested table with one row per
		/// child.
		/// </summary>
		private void RenderMenuItem( HtmlTextWriter output ) 
		{
			output.AddAttribute( "Class" , "KDToolBar_Group" );
			output.AddAttribute( HtmlTextWriterAttribute.Cellpadding , "0px" );
			output.AddAttribute( HtmlTextWriterAttribute.Cellspacing , "0px" );
			output.RenderBeginTag( HtmlTextWriterTag.Table );
			output.AddStyleAttribute( HtmlTextWriterStyle.PaddingTop , "2px" );
			output.RenderBeginTag( HtmlTextWriterTag.Tr );
			// Every child that is not named MenuItemGroup is treated as a button and must carry
			// Src, ID and Text attributes; ToolTip is optional.
			foreach( XmlNode xn in this.xmldom.DocumentElement.ChildNodes ) 
			{
				if( xn.Name == "MenuItemGroup" ) 
				{
					output.AddAttribute( "type" , "MenuItemGroup" );
					output.AddStyleAttribute( HtmlTextWriterStyle.VerticalAlign , "top" );
					output.RenderBeginTag( HtmlTextWriterTag.Td );
					if( RequireChange )
						output.AddAttribute( "src1" , ImagesPath + "toolbar_group_line.gif" );
					else
						output.AddAttribute( "src" , ImagesPath + "toolbar_group_line.gif" );
					output.RenderBeginTag( HtmlTextWriterTag.Img );
					output.RenderEndTag();
					output.RenderEndTag();
					output.AddStyleAttribute( HtmlTextWriterStyle.Width , "0px" );
					output.AddAttribute( "type" , "NoEvent" );
					output.RenderBeginTag( HtmlTextWriterTag.Td );
					output.RenderEndTag();
					output.AddStyleAttribute( HtmlTextWriterStyle.Width , "0px" );
					output.AddAttribute( "type" , "NoEvent" );
					output.RenderBeginTag( HtmlTextWriterTag.Td );
					output.RenderEndTag();
					output.AddStyleAttribute( HtmlTextWriterStyle.Width , "0px" );
					output.AddAttribute( "type" , "NoEvent" );
					output.RenderBeginTag( HtmlTextWriterTag.Td );
					output.RenderEndTag();
				}
				else 
				{
					output.AddAttribute( "Class" , "KDToolBar_Button_Left" );
					output.AddAttribute( "nowrap" , "true" );
					output.RenderBeginTag( HtmlTextWriterTag.Td );
					output.RenderEndTag();
					output.AddAttribute( "nowrap" , "true" );
					output.RenderBeginTag( HtmlTextWriterTag.Td );
					if( RequireChange )
						output.AddAttribute( "src1" , ItemImagesPath + xn.Attributes[ "Src" ].Value );
					else
						output.AddAttribute( "src" , ItemImagesPath + xn.Attributes[ "Src" ].Value );
					if( xn.Attributes[ "ToolTip" ] != null )
						output.AddAttribute( "title" , xn.Attributes[ "ToolTip" ].Value );
					output.RenderBeginTag( HtmlTextWriterTag.Img );
					output.RenderEndTag();
					output.RenderEndTag();
					output.AddAttribute( "Class" , "KDToolBar_Button_Text" );
					output.AddAttribute( "nowrap" , "true" );
					output.AddAttribute( "CID" , xn.Attributes[ "ID" ].Value );
					// The postback script is stored in the SEvent attribute rather than in a click
					// handler. Its argument, the item ID, comes back as eventArgument in
					// RaisePostBackEvent.
					output.AddAttribute( "SEvent" , this.Page.GetPostBackEventReference( this , xn.Attributes[ "ID" ].Value ) );
					if( xn.Attributes[ "ToolTip" ] != null ) 
					{
						output.AddAttribute( "ToolTip" , xn.Attributes[ "ToolTip" ].Value );
						output.AddAttribute( "title" , xn.Attributes[ "ToolTip" ].Value );
					}

					output.RenderBeginTag( HtmlTextWriterTag.Td );
					
					output.Write ( xn.Attributes[ "Text" ].Value );
					output.RenderEndTag();
					output.AddAttribute( "nowrap" , "true" );
					// Any child node selects the drop-down form, text nodes included; otherwise a
					// plain NoChild right-edge cell closes the button.
					if( xn.HasChildNodes ) 
					{
						output.AddAttribute( "Class" , "KDToolBar_Button_Right" );
						output.AddAttribute( "type" , "SubMenu" );
						output.AddAttribute( "align" , "center" );
						if( xn.Attributes["SingleMode"] != null )
						{
							// The value is lowercased, so "True" is rendered as "true".
							output.AddAttribute( "SingleMode" , xn.Attributes[ "SingleMode" ].Value.ToLower() );
						}
						output.RenderBeginTag( HtmlTextWriterTag.Td );
						output.AddAttribute( "src" , ImagesPath + "toolbar_group_btn.gif" );
						output.RenderBeginTag( HtmlTextWriterTag.Img );
						output.RenderEndTag();
						//Label
						output.AddStyleAttribute( HtmlTextWriterStyle.Display , "none" );
						output.RenderBeginTag( HtmlTextWriterTag.Label );
						//Table
						output.AddAttribute( "Class" , "KDToolBar_Button_Sub" );
						output.AddAttribute( HtmlTextWriterAttribute.Cellspacing , "0px" );
						output.AddStyleAttribute( "behavior" , "url(" + BehaviorPath + "KDToolBar_DropMenu.htc)" );
						output.RenderBeginTag( HtmlTextWriterTag.Table );
						// Submenu rows handle separators the same way as the top level. Here Src
						// is optional, while ID and Text are still required, and icons always use
						// src whatever RequireChange says.
						foreach( XmlNode xxn in xn ) 
						{
							if( xxn.Name == "MenuItemGroup" ) 
							{
								//Tr for group
								output.AddAttribute( "type" , "MenuItemGroup" );
								output.RenderBeginTag( HtmlTextWriterTag.Tr );
								//Td for group (span)
								output.AddAttribute( "Class" , "KDToolBar_Button_Sub_Line" );
								output.AddAttribute( HtmlTextWriterAttribute.Colspan , "2" );
								output.RenderBeginTag( HtmlTextWriterTag.Td );
								output.AddStyleAttribute( HtmlTextWriterStyle.Width , "100%" );
								output.RenderBeginTag( HtmlTextWriterTag.Span );
								output.RenderEndTag();
								output.RenderEndTag();
								output.RenderEndTag();
							}
							else 
							{
								output.RenderBeginTag( HtmlTextWriterTag.Tr );
								output.AddAttribute( "Class" , "KDToolBar_Button_Sub_Icon" );
								output.RenderBeginTag( HtmlTextWriterTag.Td );
								if( xxn.Attributes[ "Src" ] != null ) 
								{
									if( xxn.Attributes[ "ToolTip" ] != null )
										output.AddAttribute( "title" , xxn.Attributes[ "ToolTip" ].Value );
									output.AddAttribute( "src" , ItemImagesPath + xxn.Attributes[ "Src" ].Value );
									output.RenderBeginTag( HtmlTextWriterTag.Img );
									output.RenderEndTag();
								}
								output.RenderEndTag();
								output.AddAttribute( "Class" , "KDToolBar_Button_Sub_Text" );
								output.AddAttribute( "CID" , xxn.Attributes[ "ID" ].Value );
								output.AddAttribute( "nowrap" , "true" );
								output.AddAttribute( "SEvent" , this.Page.GetPostBackEventReference( this , xxn.Attributes[ "ID" ].Value ) );
								if( xxn.Attributes[ "ToolTip" ] != null )
									output.AddAttribute( "title" , xxn.Attributes[ "ToolTip" ].Value );
								output.RenderBeginTag( HtmlTextWriterTag.Td );
								output.Write ( xxn.Attributes["Text"].Value );
								output.RenderEndTag();
								output.RenderEndTag();
							}
						}
						// Closes the nested table, the hidden label and the drop-down cell, in
						// that order.
						output.RenderEndTag();
						output.RenderEndTag();
						output.RenderEndTag();
					}
					else 
					{
						output.AddAttribute( "Class" , "KDToolBar_Button_Right_NoChild" );
						output.RenderBeginTag( HtmlTextWriterTag.Td );
						output.RenderEndTag();
					}
				}
			}
			// Closes the row and the group table opened at the start of this method.
			output.RenderEndTag();
			output.RenderEndTag();
		}
		#endregion
	}

	#region 事件
	/// <summary>
	/// Carries the ID of the clicked item from RaisePostBackEvent to Click handlers.
	/// </summary>
	public class ToolBarEventArgs : EventArgs
	{
		private string id;
		public ToolBarEventArgs() : base()
		{

		}

		public string ID 
		{
			get 
			{
				return id;
			}
			set 
			{
				id = value;
			}
		}
	}
	#endregion
}
