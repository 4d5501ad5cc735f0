/*
 * A drop-down entry that inherits Button's state, view-state handling and postback logic, but
 * renders as a full-width table row inside the button's menu DIV. An item named '-' renders as a
 * thin separator instead. Its scripts are addressed through parent., so they resolve in the parent
 * window of the document the item runs in. Clicking runs the button's click script and then a
 * menu-click call.
 */
using System.Web.UI;
using System.Collections;
using System.Resources;
namespace Webs
{
	public class MenuItem:Button 
	{
		public MenuItem():base()
		{}
		public MenuItem(string name) 
		{
			Name =name;
		}
		/// <summary>
		/// Same as the button's postback script but prefixed with parent., so the postback function
		/// resolves in the parent window.
		/// </summary>
		public override string GetPostScript()
		{
			if(IsPostBack)
				return ";parent."+Bar.Page .GetPostBackClientEvent(Bar ,Tag );
			else
				return "";
		}
		protected override void OnReaderHtml(HtmlTextWriter writer)
		{
			// A name of '-' draws a 1-pixel dimgray line with no handlers, matching the 1 unit
			// that Button.GetMenuHeight counts for it.
			if(Name=="-")
			{
				writer.Write("<TABLE width=\"100%\" style=\""+Bar.MenuStyle+"\"  cellPadding=\"0\" border=\"0\" cellSpacing=\"0\">");
				writer.Write("<TR>");
				writer.Write("<td width=\"4\">");
				writer.Write("</td>");
				writer.Write("<td width=\"96%\" HEIGHT=\"1\" bgColor=\"dimgray\"></td>"); 
				writer.Write("<td width=\"4\">");
				writer.Write("</td>");
				writer.Write("</TR>"); 
				writer.Write("</TABLE>");
			}
			else
			{		
				writer.Write("<TABLE width=\"100%\"  cellPadding=\"0\" border=\"0\" cellSpacing=\"0\">");
				writer.Write("<TR "+GetEnableStyle()+" onmousemove=\""+GetMoverScript()+"\" id=\""+GetID ()+"\" class=\"MenuStyle\" onclick=\""+GetClickScript()+"\" onmouseover=\""+GetOverScript()+"\" onmouseout=\""+GetOutScript()+"\">");
				writer.Write("<td width=\"16\">"); 
				writer.Write("</td>");
				writer.Write("<TD>");
				writer.Write (Name );
				writer.Write("</TD>");			
				writer.Write("</TR>"); 
				writer.Write("</TABLE>");
			}
		}
		protected override string GetOverScript()			
		{
			return "parent.__ToolBar_MenuOver(this);";
		}
		protected override string  GetMoverScript()	
		{
			return "parent.__ToolBar_ItemMove()";
		}
		protected override string GetOutScript()	
		{
			return "";
		}		
		/// <summary>
		/// The base call reaches this class's GetPostScript override, so an enabled item with
		/// postback on yields ClientScript, then ';parent.' plus the postback call, then the
		/// menu-click call.
		/// </summary>
		protected override string  GetClickScript()
		{
			if(!Enabled )return "";
			return base.GetClickScript() +";parent.__ToolBar_MenuClick();";   			
		}
	}
	/// <summary>
	/// Add and Insert assign the owning toolbar to each item's Bar.
	/// </summary>
	public class MenuItemCollection:System.Collections.CollectionBase
	{
		private ToolBar mToolBar; 
        
		public MenuItemCollection(ToolBar bar)
		{
			mToolBar=bar; 
		}

		public MenuItem this[int index] 
		{
			get 
			{
				return ((MenuItem)List[index]);
			}
			set 
			{
				List[index] = value; 
			}
		}

		public int Add(MenuItem value) 
		{
			value.Bar=mToolBar;
			return(List.Add(value));
		}
        
		public int IndexOf(MenuItem value) 
		{
			return(List.IndexOf(value));
		}
        
		public void Insert(int index, MenuItem value) 
		{
			value.Bar=mToolBar;
			List.Insert(index, value);
		}

		public void Remove(MenuItem value) 
		{
			List.Remove(value);
		}

		public bool Contains(MenuItem value) 
		{
			return(List.Contains(value));
		}
	}
}
