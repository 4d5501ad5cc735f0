/*
 * Renders a picker as a one-row table holding a text box and an icon. The picked text, value and
 * tag travel between browser and server in three hidden fields named after the control's ClientID.
 * Render first rebuilds the child row and registers those fields, plus two script arrays from
 * CheckList when AutoCheck is on. It then writes the table with attributes that the
 * KDF7Selector.htc behavior reads. On postback, the registration in OnInit makes the page call
 * LoadPostData, which copies the fields back into Text, Value and Tag, and the postback reference
 * in SEvent reaches RaisePostBackEvent and raises SelectReturn.
 */
using System ;
using System.Text;
using System.Drawing ;
using System.Collections ;
using System.Collections.Specialized ;
using System.ComponentModel ;
using System.Web ;
using System.Web.UI ;
using System.Web.UI.WebControls ;
using System.Runtime.Serialization;


using Microsoft.Web.UI.WebControls ;

namespace Kingdee.ERP.Web.UI.WebControls
{
	/// <summary>
	/// Text, Value and Tag live in plain fields rather than ViewState, so between requests they
	/// survive only through the hidden fields that LoadPostData reads back.
	/// </summary>
	[Serializable,
     DefaultProperty("TextFormat"),
     DefaultEvent("SelectReturn"),
	 Designer(typeof(KDF7SelectorControlDesigner))]
	public class KDF7Selector : WebControl,IPostBackDataHandler,IPostBackEventHandler, ISerializable
	{
		/// <summary>
		/// Key under which SelectReturn handlers are stored in the control's Events list.
		/// </summary>
		private static readonly object EventSelectReturn = new object();

		/// <summary>
		/// Both are recreated by preRender on every render, so they keep no state of their own
		/// between requests.
		/// </summary>
		private KDTextBox __textBox;
		private KDIcon    __icon ;
		
		private string __imageName			= "tbtn_f7.gif";
		private string __imagePath			= "Images/";
		private string __behaviorPath 		= "Behaviors/";

		private string __text               = "";
		private string __value              = "";
		private string __tag                = "";


		/// <summary>
		/// Default dialog address and window features. They reach the client only as the F7Url and
		/// F7Style attributes.
		/// </summary>
		private string __f7url 				= "../pub/dlgf7.aspx?type=Account";
		private string __f7type             = "";
		private string __f7style            = "dialogWidth:600px;dialogHeight:480px;center:yes;help:no;scroll:no;resizable:yes;status:no;";

		private string __splitFormat		= " - ";
		private string __textFormat			= "";
		private string __valueField			= "";
		private string __checkField			= "";
		private string __checkMsg			= "";

		private bool __autoCheck            = false; 

		private bool __readOnly				= false;

		/// <summary>
		/// Key/value pairs written out as the __CheckKey__ and __CheckValue__ script arrays when
		/// AutoCheck is on.
		/// </summary>
		private Hashtable __checkList = null;

		public KDF7Selector() : base(HtmlTextWriterTag.Table) 
		{
			this.Font.Name = "宋体";
			this.Font.Size = FontUnit.Parse("9pt");
			this.Width		= Unit.Pixel(120);
		}

		/// <summary>
		/// Sets the same font and width defaults as the parameterless constructor, then hands the
		/// stored info to KDAuxSerilizer.
		/// </summary>
		public KDF7Selector(SerializationInfo info,StreamingContext c) : base(HtmlTextWriterTag.Table)
		{
			this.Font.Name = "宋体";
			this.Font.Size = FontUnit.Parse("9pt");
			this.Width		= Unit.Pixel(120);
            KDAuxSerilizer.Deserilize(this, info, c);
		}

		/// <summary>
		/// Clears Controls and rebuilds one 19px row with a full-width text box cell and a 25px
		/// icon cell, then registers the hidden fields. Anything added to Controls before this runs
		/// is discarded.
		/// </summary>
		private void preRender()
		{
			this.Controls.Clear();

			TableRow row                =   new TableRow();
			TableCell cell1             =   new TableCell();
			TableCell cell2             =   new TableCell();

			__textBox					=	new KDTextBox();
			__textBox.Width				=	Unit.Percentage(100);

			__icon						=	new KDIcon();
			// Deriving the icon ID from this control's ClientID keeps it distinct when several
			// selectors share a page.
			__icon.ID					=  "InnerIcon__" + this.ClientID;
			__icon.BehaviorPath			=   BehaviorPath;
			__icon.ImagePath			=	ImagePath;
			__icon.ImageName			=	ImageName;
	
			cell1.Controls.Add(__textBox);
			cell2.Width							=	Unit.Pixel(25);
			cell2.Style.Add("padding-top",	    "1px"); 
			cell2.Style.Add("padding-left",	    "1px"); 

			cell2.Controls.Add(__icon);

			row.Height			=   Unit.Pixel(19);
			row.Controls.Add(cell1);
			row.Controls.Add(cell2);
            
			this.Controls.Add(row);

			InitHidden();
		}
	
		/// <summary>
		/// Each field name is a prefix plus ClientID. LoadPostData reads the same three names, so a
		/// prefix must be changed in both places.
		/// </summary>
		private void InitHidden()
		{	
			Page.RegisterHiddenField("__HideText__"  + this.ClientID, this.Text);
			Page.RegisterHiddenField("__HideValue__" + this.ClientID, this.Value);
			Page.RegisterHiddenField("__HideTag__"  + this.ClientID, this.Tag);


			if(AutoCheck)
			{
				StringBuilder strType = null;
				StringBuilder strValue = null;
				// A null table is replaced by an empty one, which is kept through the CheckList
				// setter.
				if(CheckList == null)
                   CheckList = new Hashtable();
				// Keys and values come from the same enumeration, so the two arrays stay aligned
				// by position even though Hashtable order is not fixed. For entries A→1 and B→2
				// this gives 'A', 'B' and '1','2' in matching order. Each key is cast to string,
				// so a non-string key throws InvalidCastException.
				foreach(DictionaryEntry de in CheckList)
				{
					if(strType == null)
					{
						strType = new StringBuilder("");
						strType.Append("'");
						strType.Append((string)de.Key);
						strType.Append("'");
					}
					else
					{
						strType.Append(", '");
						strType.Append((string)de.Key);
						strType.Append("'");
					}

					if(strValue == null)
					{
						strValue = new StringBuilder("");
						strValue.Append("'");
						strValue.Append(de.Value.ToString());
						strValue.Append("'");
					}
					else
					{
						strValue.Append(",'");
						strValue.Append(de.Value.ToString());
						strValue.Append("'");
					}
				}
				// With an empty table neither builder is created, and both arrays are declared
				// with an empty string.
				Page.RegisterArrayDeclaration("__CheckKey__"  + this.ClientID, strType == null ? "" : strType.ToString());
				Page.RegisterArrayDeclaration("__CheckValue__" + this.ClientID, strValue == null ? "" : strValue.ToString());
			}
		}

		[DefaultValue("")]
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


		[Browsable(false)]
		[Category("Data")]
		public string Text
		{
			set
			{
				this.__text = value;
			}
			get
			{
				return this.__text;
			}
		}

		[Browsable(false),
		Category("Data")]
		public string Value
		{
			set
			{
				this.__value = value;
			}
			get
			{
				return this.__value;
			}
		}
	
		[Category("Data"),
		Browsable(false)]
		public string Tag
		{
			set
			{
				this.__tag = value;
			}
			get
			{
				return this.__tag;
			}
		}

		[Category("Format")]
		[DefaultValue(false)]
		public bool SelectOnly
		{
			set
			{
				this.__readOnly = value;
			}
			get
			{
				return this.__readOnly;
			}
		}

		[Category("Format")]
		public string TextFormat
		{
			set
			{
				this.__textFormat = value;
			}
			get
			{
				return this.__textFormat;
			}
		}
		[Category("Format")]
		[DefaultValue(" - ")]
		public string SplitFormat
		{
			set
			{
				this.__splitFormat = value;
			}
			get
			{
				return this.__splitFormat;
			}
		}

		[Category("Format")]
		public string ValueField
		{
			set
			{
				this.__valueField = value;
			}
			get
			{
				return this.__valueField;
			}
		}
		
		[Category("Format"),
		Browsable(false)]
		public string CheckField
		{
			set
			{
				this.__checkField = value;
			}
			get
			{
				return this.__checkField;
			}
		}
		
		[Category("Format"),
		DefaultValue(false)]
		public bool AutoCheck
		{
			set
			{
				this.__autoCheck = value;
			}
			get
			{
				return this.__autoCheck;
			}
		}
		
		[Category("Format")]
		public string CheckMessage
		{
			set
			{
				this.__checkMsg = value;
			}
			get
			{
				return this.__checkMsg;
			}
		}
		
		
		[Browsable(false),
		Category("Format")]
		public Hashtable CheckList
		{
			set
			{
				this.__checkList = value;
			}
			get
			{
				return this.__checkList;
			}
		}

		[Browsable(false),
		Category("Option")]
		public string F7Type
		{
			set
			{
				this.__f7type = value;
			}
			get
			{
				return this.__f7type;
			}
		}
		
		[Category("Option")]
		public string F7Url
		{
			set
			{
				this.__f7url = value ;
			}
			get
			{
				return this.__f7url ;
			}
		}
		
		[Category("Option")]
		public string F7Style
		{
			set
			{
				this.__f7style = value ;
			}
			get
			{
				return this.__f7style ;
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
				// A non-null Session["ImagePath"] overrides the value set on this property. The
				// set value applies only when there is no session or that entry is missing.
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
		
		
		
		public event EventHandler  SelectReturn
		{
			add
			{
				Events.AddHandler(EventSelectReturn,value);
			}
			remove
			{
				Events.RemoveHandler(EventSelectReturn,value);
			}
		}

		/// <summary>
		/// Each hidden field found in the post overwrites its property, even when the value is
		/// unchanged, and any one found makes the result true. A missing field leaves its property
		/// as it was.
		/// </summary>
		public bool LoadPostData(string postDataKey, NameValueCollection  postCollection) 
		{

			bool postDataChanged = false;

			string result = postCollection ["__HideText__" + this.ClientID];
			if (result != null )
			{
				this.Text        = result;
				postDataChanged       = true;
			}

			result = postCollection ["__HideValue__" + this.ClientID];
			if (result != null )
			{
				this.Value        = result;
				postDataChanged       = true;
			}

			result = postCollection ["__HideTag__" + this.ClientID];
			if (result != null )
			{
				this.Tag        = result;
				postDataChanged       = true;
			}
			return postDataChanged;
		}

		/// <summary>
		/// The page calls this after LoadPostData returns true. It does nothing, so a changed
		/// selection raises no event by itself.
		/// </summary>
		public void RaisePostDataChangedEvent() 
		{

		}

		protected virtual void OnSelectReturn(EventArgs e) 
		{
			EventHandler handler = (EventHandler)Events[EventSelectReturn];
			if (handler!=null) handler(this,e);
		}
		
		/// <summary>
		/// The argument is ignored; any postback aimed at this control raises SelectReturn.
		/// </summary>
		public void RaisePostBackEvent(string eventArgument) 
		{
			OnSelectReturn(new EventArgs());
		}

		void ISerializable.GetObjectData(SerializationInfo info,StreamingContext context)
		{
			KDAuxSerilizer.Serilize(this,info,context);
		}

		protected override void OnInit(EventArgs e) 
		{
			base.OnInit(e);
			// This registration makes the page call LoadPostData on every postback, even though no
			// posted field is named by this control's UniqueID.
			Page.RegisterRequiresPostBack(this);
		}
        
        protected override void AddAttributesToRender(HtmlTextWriter output)
		{
			base.AddAttributesToRender(output);

			output.AddAttribute("Class","KDF7Selector"); 
			output.AddAttribute(HtmlTextWriterAttribute.Cellpadding , "0px") ;
            output.AddAttribute(HtmlTextWriterAttribute.Cellspacing , "0px") ;

			output.AddAttribute("InnerText" , this.Text);
			output.AddAttribute("InnerValue", this.Value);
			output.AddAttribute("InnerTag"  , this.Tag);

			output.AddAttribute("F7Type"    , this.F7Type);
			output.AddAttribute("F7Url"		, this.F7Url);
			output.AddAttribute("F7Style"	, this.F7Style);
			
			output.AddAttribute("InnerEnabled"      , this.Enabled.ToString());
			output.AddAttribute("InnerReadOnly"     , this.SelectOnly.ToString());
			output.AddAttribute("AutoCheck"         , this.AutoCheck.ToString());
			output.AddAttribute("TextFormat"        , this.TextFormat);
			output.AddAttribute("SplitFormat"       , this.SplitFormat);
			output.AddAttribute("ValueField"        , this.ValueField);
			output.AddAttribute("CheckField"        , "");
            output.AddAttribute("CheckMessage"      , this.CheckMessage);
			// Running this script reference on the client posts back to this control and reaches
			// RaisePostBackEvent.
			output.AddAttribute("SEvent", Page.GetPostBackEventReference(this));
			if(!Enabled)
				output.AddStyleAttribute("filter", "gray");
			output.AddStyleAttribute("behavior", "url(" + this.BehaviorPath + "KDF7Selector.htc)" );
		}

		/// <summary>
		/// Children and hidden fields are built here, at render time, so they reflect the property
		/// values as they stand when the page is written.
		/// </summary>
		protected override void Render(HtmlTextWriter writer) 
		{
			this.preRender();
			base.Render(writer);
		}
	}
}
