/*
 * A toolbar button that renders itself as a one-cell HTML table with client-side mouse handlers.
 * If it has menu items, the table is followed by a hidden, absolutely positioned DIV that holds
 * them as a drop-down. The click script joins ClientScript with a postback call built through the
 * owning ToolBar's Page, using Tag as the event argument. State round-trips through a six-slot
 * object array, and menu items are saved recursively. Bar must be set before postback scripts,
 * menus or rendering are used, since all three reach through it. ButtonCollection binds each added
 * or inserted button to its toolbar.
 */
using System.Web.UI;
using System.Collections;
using System.Resources;
using System.Web.UI.HtmlControls;


namespace Webs
{
	public class Button :  IPostBack, IExecuteScript,IStateManager,IRenderHtml  
	{
		private string mClientScript="";
		private MenuItemCollection mMenus;
		private ToolBar mBar;
		private string mName;
		private bool mIsPostBack=false  ; 

		bool mIsTrackingViewState=false;
		private string mTag="";
		private bool mEnabled=true;
		public Button()	{	}
		public Button(string name)
		{
			this .Name  =name  ;
		}


		public string ClientScript
		{
			get
			{
				return mClientScript;
			}
			set
			{
				mClientScript=value;
			}
		}
		public bool IsPostBack
		{
			get
			{
				return mIsPostBack;
			}
			set
			{
				mIsPostBack=value;
			}
		}
		/// <summary>
		/// Begins with ';' so the postback call can follow whatever ClientScript holds; Bar and its
		/// Page must be set, and Tag becomes the argument that ToolBar.RaisePostBackEvent receives.
		/// </summary>
		public virtual string GetPostScript()
		{
			if(IsPostBack )
				return ";"+Bar.Page .GetPostBackClientEvent(Bar   ,Tag );
			else
				return "";
		}

		public void TrackViewState()
		{
			mIsTrackingViewState=true ; 
		}
		public bool IsTrackingViewState
		{
			get
			{
				return mIsTrackingViewState;
			}
		}
		/// <summary>
		/// Packs six slots in a fixed order that LoadViewState reads back by index; each menu item
		/// is saved through its own SaveViewState, so nested menus round-trip.
		/// </summary>
		public object SaveViewState()
		{
			ArrayList state=new ArrayList ();
			foreach(MenuItem mn in  Menus )
				state.Add(mn.SaveViewState ()); 
			return new object []{state,ClientScript,IsPostBack   ,Name ,Tag,Enabled};
		}

		public void LoadViewState(object state)
		{
			object []osate=(object[])state  ;
			MenuItem mn;
			// Each saved entry becomes a new MenuItem appended to Menus; Bar is assigned before
			// loading so the item's lazily created Menus collection is bound to the same toolbar.
			foreach(object o in (ArrayList)osate [0] )
			{
				mn=new MenuItem ()  ;
				mn.Bar =Bar ;
				mn.LoadViewState (o);
				Menus .Add(mn);
			}						
			ClientScript =(string)osate [1];
			IsPostBack=(bool)osate[2];            
			Name =(string)osate [3];	
			Tag=(string)osate [4] ;
			Enabled=(bool)osate [5];
		}
		/// <summary>
		/// Created on first access with whatever Bar holds at that moment, and that collection
		/// assigns its toolbar to items added later.
		/// </summary>
		public MenuItemCollection Menus
		{
			get
			{
				if(mMenus==null)
					mMenus=new MenuItemCollection (Bar );
				return mMenus;
			}
		}
		public ToolBar Bar
		{
			get
			{
				return mBar;
			}
			set
			{
				mBar=value;
			}
		}
		public string Name
		{
			get
			{
				return mName;
			}
			set
			{
				mName=value;
			}
		}
		public string Tag
		{
			get
			{
				return mTag;
			}
			set
			{
				mTag=value;
			}
		}
		public bool Enabled
		{
			get
			{
				return mEnabled;
			}
			set
			{
				mEnabled=value;
			}
		}
		/// <summary>
		/// Cached by GetDivID so the show-menu call in the mouseover script and the DIV written by
		/// CreateSubMenu share one id.
		/// </summary>
		private string __divid=null; 
		public void RenderHtml(HtmlTextWriter writer)
		{
			this .OnReaderHtml (writer);
		}
		protected  virtual void OnReaderHtml(HtmlTextWriter writer)
		{		
			writer.Write("<TABLE  cellPadding=\"0\" border=\"0\" cellSpacing=\"0\">");
			writer.Write("<TR>");			
			// GetOverScript runs here, before CreateSubMenu, and creates the cached DIV id that
			// the menu block below reuses.
			writer.Write("<TD "+GetEnableStyle()+" onmousemove=\""+GetMoverScript()+"\" id=\""+GetID ()+"\" vAlign=\"middle\" align=\"center\" class=\"ButtonStyle\" onclick=\""+GetClickScript()+"\" onmouseover=\""+GetOverScript()+"\" onmouseout=\""+GetOutScript()+"\">");
			writer.Write (Name );
			writer.Write("</TD>");
			writer.Write("</TR>"); 
			writer.Write("</TABLE>");
			CreateSubMenu(writer);			
		}
		/// <summary>
		/// Writes nothing when there are no menu items, so a plain button gets no hidden DIV.
		/// </summary>
		private void CreateSubMenu(HtmlTextWriter writer)
		{
			if(Menus .Count >0)
			{
				writer.Write("<DIV width=\"100%\" id=\""+GetDivID ()+"\" style=\"DISPLAY: none; VISIBILITY: hidden;POSITION: absolute;\">");
				writer.Write("<TABLE  style=\"BORDER-RIGHT: black 1px solid; BORDER-TOP: black 1px solid; BORDER-LEFT: black 1px solid; BORDER-BOTTOM: black 1px solid;\" cellPadding=\"0\" border=\"0\" cellSpacing=\"0\" width=\"100%\">");
				writer.Write("<TR>");
				writer.Write("<td>");
				foreach(MenuItem mn in Menus )
				{					
					mn.Bar =Bar ; 
					mn.RenderHtml(writer);
				} 
				writer.Write("</td>");
				writer.Write("</TR>");
				writer.Write("</TABLE>");
				writer.Write("</DIV>");
			}
		}
		private string GetDivID()
		{
			if(__divid==null)
				__divid="__"+System.Guid.NewGuid().ToString().Replace("-","");
			return __divid;
		}
		/// <summary>
		/// With menu items, appends a call that shows the DIV, passing the toolbar's MenuWidth, the
		/// computed menu height and the CSS from GetMenuStyle.
		/// </summary>
		protected virtual string GetOverScript()			
		{
			string tscript="__ToolBar_ButtonOver(this);";
			if(Menus .Count >0   )
				tscript+="__Toolbar_ShowMenu(this,document.all('"+GetDivID()+"'),"+Bar .MenuWidth +
					","+GetMenuHeight()+",'"+Bar .GetMenuStyle()+"')"; 			
			return tscript;
		}
		protected virtual string  GetClickScript()
		{
			if(!Enabled )return "";
			return ClientScript +GetPostScript ();   			
		}
		protected virtual string  GetMoverScript()	
		{
			return "__ToolBar_ItemMove()";
		}
		protected virtual string GetOutScript()	
		{
			return "__ToolBar_ButtonOut();";
		}
		/// <summary>
		/// A fresh GUID on every call, so each render gives the cell a different id.
		/// </summary>
		protected string GetID()
		{
			return "item_"+System.Guid.NewGuid().ToString().Replace("-","");
		}
		/// <summary>
		/// Adds 22 per item and 1 per separator named '-', plus 2; two items and one separator give
		/// 22+22+1+2 = 47.
		/// </summary>
		private int GetMenuHeight()
		{
			int height=0   ; 
			foreach(MenuItem mn in Menus)
				if(mn.Name=="-")
					height+=1;
				else  
					height+=22;
			return height+2 ; 								   
		}		
		protected string GetEnableStyle()
		{
			if(!Enabled )
				return " disabled=\"disabled\" ";
			return "";
		}
	}
	/// <summary>
	/// Holds the buttons of one toolbar; Add and Insert assign that toolbar to each button's Bar.
	/// </summary>
	public class ButtonCollection:System.Collections.CollectionBase
	{
		private ToolBar mToolBar; 
        
		public ButtonCollection(ToolBar bar)
		{            
			mToolBar=bar; 
		}

		public Button this[int index] 
		{
			get 
			{
				return ((Button)List[index]);
			}
			set 
			{
				List[index] = value; 
			}
		}

		public int Add(Button value) 
		{
			value.Bar=mToolBar;
			return(List.Add(value));
		}
        
		public int IndexOf(Button value) 
		{
			return(List.IndexOf(value));
		}
        
		public void Insert(int index, Button value) 
		{
			value.Bar=mToolBar;
			List.Insert(index, value);
		}

		public void Remove(Button value) 
		{
			List.Remove(value);
		}

		public bool Contains(Button value) 
		{
			return(List.Contains(value));
		}
	}
}
