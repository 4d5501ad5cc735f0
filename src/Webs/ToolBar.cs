/*
 * A web control that renders its Buttons as a single-row table and turns their postbacks into an
 * ItemClick event carrying the clicked item's Tag. It also serves its own client script.
 * CreateChildControls registers a CSS block and two script tags that point back to the current
 * page with a query parameter. When a request carries that parameter, OnInit writes an embedded
 * assembly resource as the whole response. View state packs the base state, each button's state
 * and seven style and size settings into a nine-slot array that LoadViewState reads in the same
 * order.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Collections;
using System.IO;
using System.Resources;
using System.Reflection;

namespace Webs
{
	/// <summary>
	/// 在调用对象后触发的方法
	/// </summary>
	/// <param name="source">事件源</param>
	/// <param name="e">参数集</param>
	public delegate  void  EventToolBarItemClick(object source, ItemClickArgs  e);
	/// <summary>
	/// 项单击参数集
	/// </summary>
	public class ItemClickArgs:EventArgs
	{		
		private string mItemTag; 
		/// <summary>
		/// 标识
		/// </summary>
		public string ItemTag
		{
			get
			{
				return mItemTag;
			}
			set
			{
				mItemTag=value;
			}
		}
        
		public ItemClickArgs()
		{
		}
	}

	public class ToolBar:WebControl,IPostBackEventHandler 
	{		
		/// <summary>
		/// Class names shared by the CSS that GetButtonStyle and GetMenuStyle build and the class
		/// attributes that Button and MenuItem write.
		/// </summary>
		public const string ButtonStyleName="ButtonStyle";
		public const string ButtonStyleHoverName="ButtonStyleHover";
		public const string MenuStyleName="MenuStyle";
		public const string MenuHoverStyleName="MenuHoverStyle";

		private string mButtonHoverStyle;
		private string mButtonStyle;
		private string mMenuHoverStyle;
		private string mMenuStyle;  
		/// <summary>
		/// Pixel sizes written into the .ButtonStyle and .ButtonStyleHover rules; the menu width
		/// also goes into the show-menu script.
		/// </summary>
		private int mButtonHeight=32;
		private int mButtonWidth=32;
		private int mMenuWidth=200;
		private ButtonCollection mButtons; 
		/// <summary>
		/// 当项被单击时出发的语法
		/// void 方法名(object sender ,ItemClickArgs  e）；
		/// </summary>
		public event  EventToolBarItemClick ItemClick;
		public ToolBar():base()
		{	 
			mButtons=new ButtonCollection (this);    
		} 
		public string ButtonHoverStyle
		{
			get
			{
				return mButtonHoverStyle;
			}
			set
			{
				mButtonHoverStyle=value;
			}
		}
	
		public string ButtonStyle
		{
			get
			{
				return mButtonStyle;
			}
			set
			{
				mButtonStyle=value;
			}

		}
	
		public string MenuHoverStyle
		{
			get
			{
				return mMenuHoverStyle;
			}
			set
			{
				mMenuHoverStyle=value;
			}
		}
	
		public string MenuStyle
		{
			get
			{
				return mMenuStyle;
			}
			set
			{
				mMenuStyle=value;
			}
		}
		/// <summary>
		/// 按钮的高度  必须为一个像素
		/// </summary>
		public int ButtonHeight
		{
			get
			{
				return mButtonHeight;
			}
			set
			{
				mButtonHeight=value;
			}
		}
		/// <summary>
		/// 按钮的宽度 必须为　一个像素
		/// </summary>
		public int ButtonWidth
		{
			get
			{
				return mButtonWidth;
			}
			set
			{
				mButtonWidth=value;
			}
		}
		/// <summary>
		/// 菜单的宽度
		/// </summary>
		public int MenuWidth
		{
			get
			{
				return mMenuWidth;
			}
			set
			{
				mMenuWidth=value;
			}
		}
		/// <summary>
		/// 按钮列表
		/// </summary>
		public ButtonCollection Buttons
		{
			get
			{
				return mButtons;
			}
		}
		/// <summary>
		/// Reads the nine slots in the order SaveViewState writes them; each button gets Bar before
		/// loading because its menu collection takes the toolbar when it is first created.
		/// </summary>
		protected override void LoadViewState(object savedState) 
		{
			
			object[] osaved= (object[]) savedState  ;
			base.LoadViewState(osaved[0]);
			Button bn; 
			foreach(object o in (ArrayList)osaved[1] )
			{
				bn=new  Button ()  ;
				bn.Bar =this ; 
				bn.LoadViewState (o);
				Buttons .Add(bn);
				
			}			
			ButtonStyle =(string)osaved[2];
			ButtonHoverStyle =(string)osaved[3];
			ButtonHeight  =(int)osaved[4]; 
			ButtonWidth =(int)osaved[5]; 			
			MenuStyle =(string)osaved[6]; 
			MenuHoverStyle =(string )osaved[7];			
			MenuWidth =(int)osaved[8]; 					
		}
		/// <summary>
		/// Slot 0 is the base WebControl state, slot 1 the list of button states, and slots 2 to 8
		/// the style and size settings.
		/// </summary>
		protected override object SaveViewState()
		{
			ArrayList bnS=new ArrayList ();
			foreach(Button bn in Buttons)
				bnS.Add(bn.SaveViewState ());
			return new object []{base.SaveViewState (),bnS
									,ButtonStyle,ButtonHoverStyle ,ButtonHeight,
									ButtonWidth ,MenuStyle ,MenuHoverStyle,MenuWidth};
		}
		/// <summary>
		/// Each button goes in its own cell of one row; with no buttons no table is written, and
		/// base children render afterwards either way.
		/// </summary>
		protected override void RenderChildren(HtmlTextWriter writer)
		{			
			if(Buttons.Count >0)
			{				
				writer.Write("<TABLE  cellPadding=\"0\" border=\"0\" cellSpacing=\"0\">");
				writer.Write("<TR>");		
				foreach(Button bn in Buttons )
				{
					writer.Write("<td>");
					bn.RenderHtml(writer);
					writer.Write("</td>");
				}				
				writer.Write("</TR>");
				writer.Write("</TABLE>");
			}
			base.RenderChildren(writer);
		}
		public string GetButtonStyle()
		{
			StringBuilder buffer=new StringBuilder ();
			buffer.Append("<style>");
			buffer.Append(".ButtonStyle{");
			// With the default sizes this yields height:32px;width:32px after whatever ButtonStyle
			// text is inserted.
			buffer.Append("cursor: hand;"+ButtonStyle+";height:"+ButtonHeight+"px;width:"+ButtonWidth+"px;");
			buffer.Append("}"); 
			buffer.Append(".ButtonStyleHover{");
			buffer.Append("cursor: hand;"+ButtonHoverStyle+";height:"+ButtonHeight+"px;width:"+ButtonWidth+"px;");
			buffer.Append("}");		
			buffer.Append("</style>");
			return buffer.ToString(); 
		}
		public string GetMenuStyle()
		{			
			StringBuilder buffer=new StringBuilder ();
			buffer.Append("<style>");
			buffer.Append(".MenuStyle{");
			// Row height is fixed at 22px, the same per-item figure that Button.GetMenuHeight adds
			// up.
			buffer.Append("cursor: hand;"+MenuStyle+";height:22px;width:"+MenuWidth+"px");
			buffer.Append("}"); 
			buffer.Append(".MenuHoverStyle{");
			buffer.Append("cursor: hand;"+MenuHoverStyle+";height:22px;width:"+MenuWidth+"px");
			buffer.Append("}");		
			buffer.Append("</style>");
			return buffer.ToString(); 		
		}
		protected override void CreateChildControls()
		{            
			base.CreateChildControls ();
			// Each script tag requests the current page path with a query parameter naming the
			// script, so the browser fetches the script from this same page, and OnInit answers
			// that request.
			Page.RegisterClientScriptBlock("__buttonsyle",GetButtonStyle ());
			Page.RegisterClientScriptBlock(barscriptTag,"<script language=javascript src="+Page .Request .Path +"?"+getscripttag+"="+barscriptTag +"></script>"  );  
			Page.RegisterClientScriptBlock(basescriptTag,"<script language=javascript src="+Page .Request .Path +"?"+getscripttag+"="+basescriptTag +"></script>"  );  			
		}
		private const string barscriptTag="__barscript";		
		private const string basescriptTag="__basescript";
		private const string getscripttag="__webcontrolgetscript";
		/// <summary>
		/// Any tag other than the bar tag selects the second embedded resource. The response is
		/// cleared, filled with the resource text, flushed and ended, so the page itself does not
		/// render for this request.
		/// </summary>
		private void GetScriptStream(string tag)
		{
			string fileText=""; 
			if(tag==barscriptTag )
					fileText="WebControls.ToolBar.js";
			else  
					fileText="WebControls.Jscript.js";			
			Stream s=this.GetType ().Assembly .GetManifestResourceStream (fileText);
			StreamReader reader=new StreamReader (s); 
			Page .Response .Clear ();
			Page .Response.Write(reader.ReadToEnd ()); 
			reader.Close ();			
			Page .Response .Flush();
			Page .Response .End()  ; 
		}
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e) ;
		}
		protected override void OnInit(EventArgs e)
		{
			// Checked before base initialization so a script request is answered before the page
			// does further work.
			if(Page.Request.QueryString[getscripttag] !=null )
				GetScriptStream(Page.Request.QueryString [getscripttag]  );
			base.OnInit (e);
		}
		/// <summary>
		/// 事件处理程序
		/// </summary>
		/// <param name="eventArgument"></param>
		public void RaisePostBackEvent(string eventArgument)
		{			
			ItemClickArgs e=new ItemClickArgs () ;
			e.ItemTag =eventArgument;
			OnItemClick(e)  ; 
		}
		/// <summary>
		/// 在调用对象后触发的方法
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnItemClick(ItemClickArgs  e)
		{
			// Raises ItemClick only when a handler is attached; with none, the click has no
			// effect.
			if(ItemClick !=null )
				ItemClick(this,e);
		}
	}
}
