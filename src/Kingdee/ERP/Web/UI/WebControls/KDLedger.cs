/*
 * Hosts a client-side ledger grid: the server keeps the grid's settings in ViewState and renders
 * them as attributes on a custom KD:KDLedger element inside a one-cell table. Column, header,
 * group, tree, parameter and header-item collections are filled from markup through
 * AddParsedSubObject, or restored through the serialization constructor. The format XML comes from
 * one of three sources: fragments kept by LoadFormatXml, the header items, or those collections.
 * Format and data XML are written as XML islands before the element. On postback, LoadPostData
 * reads the two hidden fields registered during rendering and sends their content back through
 * LoadFormatXml and LoadDataXml.
 */
using System;
using System.Collections.Specialized; 
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml;
using System.Xml.Schema;

namespace Kingdee.ERP.Web.UI.WebControls
{    
	[ System.ComponentModel.DefaultProperty("DataURL"),           
	  System.ComponentModel.DesignerAttribute(typeof(Kingdee.ERP.Web.UI.WebControls.Design.LedgerDesigner), typeof(System.ComponentModel.Design.IDesigner)),
	  ParseChildren(),
	  ControlBuilder(typeof(LedgerControlBuilder)),
	  Serializable()
	]
	public partial class KDLedger : WebControl, IPostBackDataHandler, ISerializable
	{
        #region 属性

        /// <summary>
        /// Prefix declared by the namespace import written in RenderBeginTag and used in the
        /// element name KD:KDLedger.
        /// </summary>
        private const string NAMESPACE = "KD";

        private const string HTCNAME = "KDLedger.htc";

        /// <summary>
        /// Stays null until LoadFormatXml stores a marker string here; once it is non-null,
        /// GetFormatXml builds the format from the saved fragments below instead of from the
        /// collections, and replaces the marker with the assembled text.
        /// </summary>
        private string __sFmtXml = null;

        /// <summary>
        /// Each of these holds the OuterXml of one section taken from a loaded format document, or
        /// null when that section was absent; GetFormatXml joins them in a fixed order.
        /// </summary>
        private string __sFmtCols = null;

        private string __sFmtHead = null;

        private string __sFmtBody = null;

        private string __sFmtGroup = null;

        private string __sFmtTree = null;

        private string __sFmtPrint = null;

        /// <summary>
        /// Parsed KDPRINT node; read lazily through PrintSettingObject, which builds a default node
        /// when this is null.
        /// </summary>
        private XmlNode __oPrintSetting = null;

        /// <summary>
        /// Inner XML of the data island, set by LoadDataXml or by the DataXML setter; null means no
        /// data island is rendered.
        /// </summary>
        private string __sDataXml = null;

        /// <summary>
        /// Fallback for LedgerTableStyle when ViewState holds no value.
        /// </summary>
        private Microsoft.Web.UI.WebControls.CssCollection __ledgerTableStyle = new Microsoft.Web.UI.WebControls.CssCollection("Height:100%;Width:100%;Border:0");

        private ColGroup __colGroup = null;

        private THead __thead = null;

        private Group __group = null;

        private Trees __trees = null;

        private LedgerParameterCollection __ledgerParameters = null;

        private LedgerHeaderCollection __headerItems = null;

        #endregion
	
		/// <summary>
		/// Fills the whole container by default; markup or code can override Width and Height after
		/// construction.
		/// </summary>
		public KDLedger() : base(HtmlTextWriterTag.Div)
		{
			this.Width = System.Web.UI.WebControls.Unit.Percentage(100);
			this.Height = System.Web.UI.WebControls.Unit.Percentage(100);
		}
		
		/// <summary>
		/// Rebuilds the control from the values written by GetObjectData; the keys read here must
		/// match the keys written there.
		/// </summary>
		public KDLedger(SerializationInfo info, StreamingContext c) : base(HtmlTextWriterTag.Div)
		{
			this.Width = System.Web.UI.WebControls.Unit.Percentage(100);
			this.Height = System.Web.UI.WebControls.Unit.Percentage(100);
			
			// Each restored collection is copied item by item into this control's own lazily
			// created collection, after clearing it, so the getters keep returning the same
			// instance.
			LedgerHeaderCollection __HeaderItems = (LedgerHeaderCollection)info.GetValue("KDHeader", typeof(LedgerHeaderCollection));
			HeaderItems.Clear();
			foreach(LedgerHeader oHeader in __HeaderItems)
				this.HeaderItems.Add(oHeader);
			
			ColGroup __colGroup      = (ColGroup)info.GetValue("KDColGroup", typeof(ColGroup));
			COLGROUP.Clear();			
			foreach (ColGroup_Col _col in __colGroup)
				COLGROUP.Add(_col);

			THead __THEAD = (THead)info.GetValue("KDTHead", typeof(THead));
			THEAD.Clear();
			foreach (THead_TR _tr in __THEAD)
				THEAD.Add(_tr);
			
			Group __GROUP = (Group)info.GetValue("KDGroup", typeof(Group));
			GROUP.Clear();
			foreach (Group_TR _tr in __GROUP)
				this.GROUP.Add(_tr);

            Trees __trees = (Trees)info.GetValue("KDTrees", typeof(Trees));
			TREE.Clear();
			foreach (Tree _trees in __trees)
				this.TREE.Add(_trees);

			LedgerParameterCollection __parameters = (LedgerParameterCollection)info.GetValue("KDParameters", typeof(LedgerParameterCollection));
			LedgerParameters.Clear();
			foreach (LedgerParameter _parameter in __parameters)
				this.LedgerParameters.Add(_parameter);
			
			// The helper runs after the collections are restored, and its serialize counterpart
			// runs first in GetObjectData.
			KDAuxSerilizer.Deserilize(this, info, c);
		}

		/// <summary>
		/// Writes the six collections under fixed keys that the serialization constructor reads
		/// back in the same form.
		/// </summary>
		void System.Runtime.Serialization.ISerializable.GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			KDAuxSerilizer.Serilize(this,info,context);

			info.AddValue("KDHeader", this.HeaderItems);
			info.AddValue("KDColGroup", this.COLGROUP);
			info.AddValue("KDTHead",THEAD);			
			info.AddValue("KDGroup", this.GROUP);
			info.AddValue("KDTrees", this.TREE);
			info.AddValue("KDParameters", this.LedgerParameters);
		}

    /// <summary>
    /// Created on first access, so it never returns null; LoadHeaderXml clears and refills it, and
    /// a non-empty collection makes GetFormatXml defer to GetHeaderXml.
    /// </summary>
    [MergableProperty(true), 
     PersistenceMode(PersistenceMode.InnerProperty)]
		public LedgerHeaderCollection HeaderItems
		{
			get
			{
				if(__headerItems == null)
				{
					__headerItems = new LedgerHeaderCollection();
				}
				return __headerItems;
			}
		}

        #region Xml格式
	
		/// <summary>
		/// These four collections are created lazily and, when no format has been loaded and no
		/// header items exist, GetFormatXml joins their ToString output into the format XML.
		/// </summary>
		[CategoryAttribute("格式XML"),
      MergableProperty(true), 
     PersistenceMode(PersistenceMode.InnerProperty)]
		public ColGroup COLGROUP
		{
			get
			{
				if(__colGroup==null)
				{
					__colGroup = new ColGroup();
				}
				return __colGroup;
			}
		}

		[CategoryAttribute("格式XML"),
      MergableProperty(true), 
     PersistenceMode(PersistenceMode.InnerProperty)]
		public THead THEAD
		{
			get
			{
				if(__thead==null)
				{
					__thead = new THead();
				}
				return __thead;
			}
		}


		[CategoryAttribute("格式XML"),
      MergableProperty(true), 
     PersistenceMode(PersistenceMode.InnerProperty)]
		public Group GROUP
		{
			get
			{
				if(__group==null)
				{
					__group = new Group();
				}
				return __group;
			}
		}


		[CategoryAttribute("格式XML"),
      MergableProperty(true), 
     PersistenceMode(PersistenceMode.InnerProperty)]
		public Trees TREE
		{
			get
			{
				if(__trees==null)
				{
					__trees = new Trees();
				}
				return __trees;
			}
		}
        #endregion

        #region 基本属性

		/// <summary>
		/// Created lazily; GetParameters turns its entries into the Parameters attribute of the
		/// rendered element.
		/// </summary>
		[MergableProperty(true), 
         PersistenceMode(PersistenceMode.InnerProperty)]
		public LedgerParameterCollection LedgerParameters
		{
			get
			{
				if(__ledgerParameters==null)
				{
					__ledgerParameters = new LedgerParameterCollection();
				}
				return __ledgerParameters;
			}
		}

        /// <summary>
        /// Enum-valued properties in this region are stored in ViewState and are rendered as their
        /// integer values.
        /// </summary>
        [DefaultValue(BufferModes.RealMode)]
		public BufferModes BufferMode
		{
			get
			{
				if(this.ViewState["BufferMode"] != null)
				{
					return (BufferModes)this.ViewState["BufferMode"];
				}
				return BufferModes.RealMode;
			}
			set
			{
				this.ViewState["BufferMode"] = value;             
			}
		}

        /// <summary>
        /// 载入方式
        /// </summary>
		public int LoadModule
		{
			get
			{
				if(this.ViewState["LoadModule"] != null)
				{
					return (int)this.ViewState["LoadModule"];
				}
				return 0;
			}
			set
			{
				this.ViewState["LoadModule"]=value;
			}
		}

		/// <summary>
		/// Each property in this region keeps its value in ViewState, so it survives postbacks, and
		/// returns a fixed default when nothing was set.
		/// </summary>
		public string DataURL
		{
			get
			{
				if(this.ViewState["DataURL"] != null)
				{
					return (string)this.ViewState["DataURL"];
				}
				return string.Empty;
			}
			set
			{
				this.ViewState["DataURL"]=value;
			}
		}

		/// <summary>
		/// The id of the format XML island; by default it is ClientID plus "_fmtLdg", the same
		/// fallback LoadFormatXml uses when the posted root has no id.
		/// </summary>
		public string FormatXML
		{
			get
			{
				if(this.ViewState["FormatXML"] != null)
				{
					return (string)this.ViewState["FormatXML"];
				}
				else
				{
					return this.ClientID+"_fmtLdg";
				}
			}
			set
			{
				this.ViewState["FormatXML"]=value;
			}
		}

        /// <summary>
        /// Holds an island id rather than the data itself, unless a value without "&lt;TABLE" is
        /// assigned directly.
        /// </summary>
        [Browsable(false)]
		public string DataXML
		{
			get
			{
				if(this.ViewState["DataXML"] != null)
				{
					return (string)this.ViewState["DataXML"];
				}
				return string.Empty;
			}
			set
			{
				// A value that contains "<TABLE" is treated as data: it is kept for the island and
				// the id becomes ClientID plus "_dataLdg". Any other value is stored as the id
				// itself.
				if (value.IndexOf("<TABLE") != -1)
				{
					__sDataXml = value;
					this.ViewState["DataXML"] = this.ClientID +"_dataLdg";
				}
				else
					this.ViewState["DataXML"]=value;
			}
		}

		public int HeadRows
		{
			get
			{
				if(this.ViewState["HeadRows"] != null)
				{
					return (int)this.ViewState["HeadRows"];
				}
				return 1;
			}
			set
			{
				this.ViewState["HeadRows"]=value;
			}
		}

		public int HeadCols
		{
			get
			{
				if(this.ViewState["HeadCols"] != null)
				{
					return (int)this.ViewState["HeadCols"];
				}
				return 1;
			}
			set
			{
				this.ViewState["HeadCols"]=value;
			}
		}

		public int DataCols
		{
			get
			{
				if(this.ViewState["DataCols"] != null)
				{
					return (int)this.ViewState["DataCols"];
				}
				return 1;
			}
			set
			{
				this.ViewState["DataCols"]=value;
			}
		}

		/// <summary>
		/// Default of -1, unlike the other size properties, which default to 1 or 50.
		/// </summary>
		public int DataRows
		{
			get
			{
				if(this.ViewState["DataRows"] != null)
				{
					return (int)this.ViewState["DataRows"];
				}
				return -1;
			}
			set
			{
				this.ViewState["DataRows"]=value;
			}
		}

		public int PageRows
		{
			get
			{
				if(this.ViewState["PageRows"] != null)
				{
					return (int)this.ViewState["PageRows"];
				}
				return 50;
			}
			set
			{
				this.ViewState["PageRows"]=value;
			}
		}

		public int Lock
		{
			get
			{
				if(this.ViewState["Lock"] != null)
				{
					return (int)this.ViewState["Lock"];
				}
				return 0;
			}
			set
			{
				this.ViewState["Lock"]=value;
			}
		}

		public bool AutoPostBack
		{
			get
			{
				if(this.ViewState["AutoPostBack"] != null)
				{
					return (bool)this.ViewState["AutoPostBack"];
				}
				return false;
			}
			set
			{
				this.ViewState["AutoPostBack"]=value;
			}
		}

        [DefaultValue(SelectModes.RowMode)]
		public SelectModes SelectMode
		{
			get
			{
				if(this.ViewState["SelectMode"] != null)
				{
					return (SelectModes)this.ViewState["SelectMode"];
				}
				return SelectModes.RowMode;
			}
			set
			{
				this.ViewState["SelectMode"]=value;
			}
		}

        [DefaultValue(MergeModes.UnMerge)]
		public MergeModes MergeMode
		{
			get
			{
				if(this.ViewState["MergeMode"] != null)
				{
					return (MergeModes)this.ViewState["MergeMode"];
				}
				return MergeModes.UnMerge;
			}
			set
			{
				this.ViewState["MergeMode"]=value;
			}
		}

		/// <summary>
		/// Inserted after "position:absolute;" in the style of the wrapper table in RenderBeginTag.
		/// </summary>
		public string LedgerTableStyle
		{
			get
			{
				if(this.ViewState["LedgerTableStyle"] != null)
				{
					return (string)this.ViewState["LedgerTableStyle"];
				}
				return __ledgerTableStyle.ToString();
			}
			set
			{
				this.ViewState["LedgerTableStyle"]=value;
			}
		}

		public System.Globalization.CultureInfo Culture
		{
			get
			{
				if(this.ViewState["Culture"] != null)
				{
					return (System.Globalization.CultureInfo)this.ViewState["Culture"];
				}
				return CultureInfo.CurrentCulture;
			}
			set
			{
				this.ViewState["Culture"]=value;
			}
		}

        [CategoryAttribute("Path")]
        [DefaultValue("Behaviors/")]
		public string BehaviorPath
		{
			get
			{
				if(this.ViewState["BehaviorPath"] != null)
				{
					return (string)this.ViewState["BehaviorPath"];
				}
				return "Behaviors/";
			}
			set
			{
				this.ViewState["BehaviorPath"]=value;
			}
		}

        [CategoryAttribute("Path")]
        [DefaultValue("JS/")]
		public string JSFilePath
		{
			get
			{
				if(this.ViewState["JSFilePath"] != null)
				{
					return (string)this.ViewState["JSFilePath"];
				}
				return "JS/";
			}
			set
			{
				this.ViewState["JSFilePath"]=value;
			}
		}
        /// <summary>
        /// A stored value wins. Without one, and during a request, the path is built from the
        /// application root; for example, application path "/app" gives "/app/Pub/". The literal
        /// "Pub/" is returned only when there is no request.
        /// </summary>
        [CategoryAttribute("Path")]
        [DefaultValue("Pub/")]
		public string PubPath
		{
			get
			{
				if(HttpContext.Current != null && this.ViewState["PubPath"] == null)
				{
					string sPath = VirtualPathUtility.AppendTrailingSlash(HttpContext.Current.Request.ApplicationPath)+"Pub/";

					if (sPath!=null)
						return sPath;
				}
				if(this.ViewState["PubPath"] != null)
				{
					return (string)this.ViewState["PubPath"];
				}
				return "Pub/";
			}
			set
			{
				this.ViewState["PubPath"]=value;
			}
		}

        /// <summary>
        /// A session value named ImagePath takes priority over the ViewState value and the default.
        /// </summary>
        [DefaultValue("Images/")]
        [CategoryAttribute("Path")]
		public string ImagePath
		{
			get
			{
				if(HttpContext.Current != null && HttpContext.Current.Session != null)
				{
					object sSession = HttpContext.Current.Session["ImagePath"];
					if (sSession!=null)					
						return (string)sSession;
				}
				
				if(this.ViewState["ImagePath"] != null)
				{
					return (string)this.ViewState["ImagePath"];
				}
				return "Images/";
			}
			set
			{
				this.ViewState["ImagePath"]=value;
			}
		}

        [CategoryAttribute("Path")]
        [DefaultValue("../../Images/")]
		public string ImagePath2
		{
			get
			{   
				if(this.ViewState["ImagePath2"] != null)
				{
					return (string)this.ViewState["ImagePath2"];
				}
				return "../../Images/";
			}
			set
			{   
				this.ViewState["ImagePath2"]=value;
			}
		}
		 /// <summary>
		 /// Used by RegisterFormInitScript; an exception is thrown when the page has no form,
		 /// either through Page.Form or among its direct children.
		 /// </summary>
		 private string PageFormName
		{
			get
			{
				// The page's form, wherever it sits (a master page nests it); else a direct child.
				if (this.Page.Form != null) return this.Page.Form.Name;
				foreach(Control item in this.Page.Controls)
				{
					if(item is System.Web.UI.HtmlControls.HtmlForm)
					{
						return ((System.Web.UI.HtmlControls.HtmlForm)item).Name;
					}
				}
				throw new Exception("Can not found the form.");
			}
		}
        #endregion

        #region Event
        /// <summary>
        /// Client handler names. RenderBeginTag first overwrites each one from a same-named markup
        /// attribute, then writes it onto the element only when it is not empty.
        /// </summary>
        [Browsable(false)]
		public string evtClick
		{
			get
			{
				if(this.ViewState["evtClick"] != null)
				{
					return (string)this.ViewState["evtClick"];
				}
				return "";
			}
			set
			{
				this.ViewState["evtClick"]=value;
			}
		}

        [Browsable(false)]
		public string evtDblClick
		{
			get
			{
				if(this.ViewState["evtDblClick"] != null)
				{
					return (string)this.ViewState["evtDblClick"];
				}
				return "";
			}
			set
			{
				this.ViewState["evtDblClick"]=value;
			}
		}

        [Browsable(false)]
		public string evtRequestData
		{
			get
			{
				if(this.ViewState["evtRequestData"] != null)
				{
					return (string)this.ViewState["evtRequestData"];
				}
				return "";
			}
			set
			{
				this.ViewState["evtRequestData"]=value;
			}
		}

        [Browsable(false)]
		public string AfterRequestData
		{
			get
			{
				if(this.ViewState["AfterRequestData"] != null)
				{
					return (string)this.ViewState["AfterRequestData"];
				}
				return "";
			}
			set
			{
				this.ViewState["AfterRequestData"]=value;
			}
		}

        [Browsable(false)]
		public string evtSelect
		{
			get
			{
				if(this.ViewState["evtSelect"] != null)
				{
					return (string)this.ViewState["evtSelect"];
				}
				return "";
			}
			set
			{
				this.ViewState["evtSelect"]=value;
			}
		}

        [Browsable(false)]
		public string evtResizeRow
		{
			get
			{
				if(this.ViewState["evtResizeRow"] != null)
				{
					return (string)this.ViewState["evtResizeRow"];
				}
				return "";
			}
			set
			{
				this.ViewState["evtResizeRow"]=value;
			}
		}

        [Browsable(false)]
		public string evtResizeCol
		{
			get
			{
				if(this.ViewState["evtResizeCol"] != null)
				{
					return (string)this.ViewState["evtResizeCol"];
				}
				return "";
			}
			set
			{
				this.ViewState["evtResizeCol"]=value;
			}
		}

        [Browsable(false)]
		public string evtMouseDown
		{
			get
			{
				if(this.ViewState["evtMouseDown"] != null)
				{
					return (string)this.ViewState["evtMouseDown"];
				}
				return "";
			}
			set
			{
				this.ViewState["evtMouseDown"]=value;
			}
		}


        [Browsable(false)]
		public string AfterInit
		{
			get
			{
				if(this.ViewState["AfterInit"] != null)
				{
					return (string)this.ViewState["AfterInit"];
				}
				return "";
			}
			set
			{
				this.ViewState["AfterInit"]=value;
			}
		}

        [Browsable(false)]
		public string BeforeEditBegin
		{
			get
			{
				if(this.ViewState["BeforeEditBegin"] != null)
				{
					return (string)this.ViewState["BeforeEditBegin"];
				}
				return "";
			}
			set
			{
				this.ViewState["BeforeEditBegin"]=value;
			}
		}

        [Browsable(false)]
		public string AfterEditBegin
		{
			get
			{
				if(this.ViewState["AfterEditBegin"] != null)
				{
					return (string)this.ViewState["AfterEditBegin"];
				}
				return "";
			}
			set
			{
				this.ViewState["AfterEditBegin"]=value;
			}
		}

        [Browsable(false)]
		public string OnEdit
		{
			get
			{
				if(this.ViewState["OnEdit"] != null)
				{
					return (string)this.ViewState["OnEdit"];
				}
				return "";
			}
			set
			{
				this.ViewState["OnEdit"]=value;
			}
		}

        [Browsable(false)]
		public string BeforeEditEnd
		{
			get
			{
				if(this.ViewState["BeforeEditEnd"] != null)
				{
					return (string)this.ViewState["BeforeEditEnd"];
				}
				return "";
			}
			set
			{
				this.ViewState["BeforeEditEnd"]=value;
			}
		}

        [Browsable(false)]
		public string AfterEditEnd
		{
			get
			{
				if(this.ViewState["AfterEditEnd"] != null)
				{
					return (string)this.ViewState["AfterEditEnd"];
				}
				return "";
			}
			set
			{
				this.ViewState["AfterEditEnd"]=value;
			}
		}

        [Browsable(false)]
		public string OnEditError
		{
			get
			{
				if(this.ViewState["OnEditError"] != null)
				{
					return (string)this.ViewState["OnEditError"];
				}
				return "";
			}
			set
			{
				this.ViewState["OnEditError"]=value;
			}
		}

        [Browsable(false)]
		public string BeforeDrawPage
		{
			get
			{
				if(this.ViewState["BeforeDrawPage"] != null)
				{
					return (string)this.ViewState["BeforeDrawPage"];
				}
				return "";
			}
			set
			{
				this.ViewState["BeforeDrawPage"]=value;
			}
		}

        [Browsable(false)]
		public string AfterDrawPage
		{
			get
			{
				if(this.ViewState["AfterDrawPage"] != null)
				{
					return (string)this.ViewState["AfterDrawPage"];
				}
				return "";
			}
			set
			{
				this.ViewState["AfterDrawPage"]=value;
			}
		}

	
        /// <summary>
        /// Reading returns the current print node as text, which builds the default node first if
        /// none is set. Writing parses the text and keeps its first KDPRINT node.
        /// </summary>
        [Browsable(false)]
		public string PrintSetting
		{
			get
			{
				return PrintSettingObject.OuterXml;
			}
			set
			{
				// With no resolver, external references in the parsed text, such as a DTD, are not
				// fetched.
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.XmlResolver = null;
				xmlDoc.LoadXml(value);
				// When the text has no KDPRINT node the field becomes null, and the next read of
				// PrintSettingObject replaces it with the default.
				XmlNode printNode = xmlDoc.SelectSingleNode("//KDPRINT");
				this.__oPrintSetting = printNode;
			}
		}

        /// <summary>
        /// Never returns null: the first read without a node parses the built-in default through
        /// the PrintSetting setter.
        /// </summary>
        [Browsable(false)]
		public XmlNode PrintSettingObject
		{
			get
			{
				if(__oPrintSetting == null)
				{
					string sDefPintStr = "<KDPRINT version='1.1'><PRINTER orientation='portrait' marginLeft='191' marginRight='191' marginTop='191' marginBottom='191'/>\r\n\t\t\t\t\t\t<HEADER height='100' type=''><![CDATA[]]></HEADER><FOOTER height='100' type=''><![CDATA[]]></FOOTER></KDPRINT>";
					this.PrintSetting = sDefPintStr;
				}
				
				return __oPrintSetting;
			}
		}
        #endregion
		
		#region Method

		/// <summary>
		/// Registers the control for LoadPostData and adds client scripts so the client element can
		/// prepare its postback data before the form is sent.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			// Needed because no posted field is named after this control's UniqueID; without this
			// call, LoadPostData would not run.
			this.Page.RegisterRequiresPostBack(this);

			// Defines ClientID_PostBack, which calls PreparePostback on the client element that
			// has this control's ClientID.
			string sPostBackScript = "<script language='javascript'>\r\nfunction " + this.ClientID + "_PostBack()\r\n{" +
				this.ClientID + ".PreparePostback();}\r\n</script>\r\n";
			if (!Page.IsClientScriptBlockRegistered(this.ClientID + "_PostBack"))
				Page.RegisterClientScriptBlock(this.ClientID + "_PostBack", sPostBackScript);

			// Only direct children of the page are searched. When no form is found there, the name
			// stays empty and none of the submit hooks below are registered.
			string sFormName = "";
			foreach(Control item in this.Page.Controls)
			{
				if(item is System.Web.UI.HtmlControls.HtmlForm)
				{
					sFormName = ((System.Web.UI.HtmlControls.HtmlForm)item).Name;
					break;
				}
			}

			// The startup script keeps the form's own submit in ClientID_funcSubmit and replaces
			// it with ClientID_Submit, so a scripted submit runs PreparePostback first. Ordinary
			// submits reach the same call through the onsubmit handler.
			if (sFormName != "")
			{
				string sSubmitScript = "<script language='javascript'>\r\nfunction " + this.ClientID + "_Submit()\r\n{" +
					this.ClientID + ".PreparePostback();" + this.ClientID + "_funcSubmit();}\r\n</script>\r\n";
				if (!Page.IsClientScriptBlockRegistered(this.ClientID + "_Submit"))
					Page.RegisterClientScriptBlock(this.ClientID + "_Submit", sSubmitScript);

				// Registered as a startup script so that it runs after the form element and the
				// submit function it refers to exist.
				string sStartUpScript = "<script language='javascript'>\r\nvar " + this.ClientID + "_funcSubmit = " + sFormName + ".submit;\r\n" +
					sFormName + ".submit=" + this.ClientID + "_Submit;\r\n" +
					sFormName + ".attachEvent('onsubmit'," + this.ClientID + "_PostBack);\r\n</script>";
				if (!Page.IsStartupScriptRegistered(this.ClientID + "_StartUp"))
					Page.RegisterStartupScript(this.ClientID + "_StartUp", sStartUpScript);
			}
		}

		#region IPostBackDataHandler Members
		/// <summary>
		/// Returns true when either hidden field held content; RaisePostDataChangedEvent does
		/// nothing, so the return value triggers no further work here.
		/// </summary>
		public bool LoadPostData( string postDataKey, NameValueCollection postCollection )
		{
			bool bReturn = false;
			

			// These field names match the hidden fields registered in RenderBeginTag.
			string sFmtXml = postCollection[ "FormatXML_" + this.ClientID ];
			string sDataXml = postCollection[ "DataXML_" + this.ClientID ];

			if (sFmtXml != null && sFmtXml != "")
			{
				// The posted fragment has no root, so it is wrapped in an XML element whose id is
				// the current island id, and LoadFormatXml reads that id back. For example, with
				// the default id the fragment becomes <XML id="ctl_fmtLdg">...</XML>.
				sFmtXml = "<XML id=\"" + FormatXML + "\">" + sFmtXml + "</XML>";
				this.LoadFormatXml(sFmtXml);
				bReturn = true;
			}
			
			if (sDataXml != null && sDataXml != "")
			{
				sDataXml = "<XML id=\"" + DataXML + "\">" + sDataXml + "</XML>";
				this.LoadDataXml(sDataXml);
				bReturn = true;
			}
			
			return bReturn;			                                  
		}

		/// <summary>
		/// Intentionally empty; postback data is applied directly in LoadPostData.
		/// </summary>
		public void RaisePostDataChangedEvent()
		{
		}

		#endregion
		#region 添加实例

		/// <summary>
		/// Routes each parsed child object to its collection by type, creating the collection on
		/// demand. Print settings become ordinary child controls, and any other object is kept only
		/// if it is a LedgerParameter.
		/// </summary>
		protected override void AddParsedSubObject(object obj)
		{
			if(obj is ColGroup_Col)
			{
				ColGroup_Col item = obj as ColGroup_Col;
				if (item != null)
				{
					if (__colGroup == null)
					{
						__colGroup = new ColGroup();
					}
					__colGroup.Add(item);
				}
			}else if(obj is THead_TR)
			{
				THead_TR item = obj as THead_TR;
				if (item != null)
				{
					if (__thead == null)
					{
						__thead = new THead();
					}
					__thead.Add(item);
				}
			}else if (obj is Group_TR)
			{
				Group_TR item = obj as Group_TR;
				if (item != null)
				{
					if (__group == null)
					{
						__group = new Group();
					}
					__group.Add(item);
				}
			}
			else if (obj is Tree)
			{
				Tree item = obj as Tree;
				if (item != null)
				{
					if (__trees == null)
					{
						__trees = new Trees();
					}
					__trees.Add(item);
				}
			}
				
			else if (obj is LedgerHeader)
			{
				LedgerHeader item = obj as LedgerHeader;
				if(item != null)
				{
					if(__headerItems == null)
					{
						__headerItems = new LedgerHeaderCollection();
						__headerItems.Add(item);
					}
					else
					{
						__headerItems.Add(item);
					}
				}
			}
			else if (obj is KDPrintSetting)
			{
				// Passed to the base class, so it is added as a child control and rendered by
				// RenderChildren inside the ledger element.
				base.AddParsedSubObject(obj);
			}
			else
			{
				//LedgerParameter
				LedgerParameter item = obj as LedgerParameter;
				// Objects of any other type fail this cast and are dropped.
				if (item != null)
				{
					if (__ledgerParameters == null)
					{
						__ledgerParameters = new LedgerParameterCollection();
					}
					__ledgerParameters.Add(item);
				}
			}
			
		}

		#endregion
		#region 加载脚本

		/// <summary>
		/// The form sizing script is registered at PreRender, before the page writes its startup
		/// scripts.
		/// </summary>
		protected override void OnPreRender(EventArgs e) 
		{
			base.OnPreRender(e);

			RegisterFormInitScript();

		}

        /// <summary>
        /// Registered under a page-wide key, so several ledgers on one page emit the script once;
        /// it stretches the form to 100% width and height when the form exists.
        /// </summary>
        public void RegisterFormInitScript()
        {
            if (!Page.IsStartupScriptRegistered("FormInitScript"))
            {
                string sFormInitScript = "\r\n<script language=javascript>\r\n if(document." + PageFormName + ")\r\n" +
								"{document." + PageFormName + ".style.width=\"100%\";\r\n document." + PageFormName + ".style.height=\"100%\";}\r\n</script>";
                Page.RegisterStartupScript("FormInitScript", sFormInitScript);
            }
        }
		#endregion
		#region 样式有关

		/// <summary>
		/// Builds an inline CSS declaration list from a Style, appending only the properties that
		/// are set. A color that is not a known color maps to KnownColor value 0, whose text is
		/// "0", so it is skipped. BorderStyle NotSet is skipped as well.
		/// </summary>
		public string StyleToString(Style __style)
		{
			StringBuilder ssbText = new StringBuilder();
			if (__style.BackColor.ToKnownColor().ToString() != null)
			{
				if (!__style.BackColor.ToKnownColor().ToString().Equals("0"))
				{
					ssbText.Append(" BackGround-Color:"+__style.BackColor.ToKnownColor().ToString()+";");
				}
			}
			if (__style.BorderColor.ToKnownColor().ToString() != null)
			{
				if (!(__style.BorderColor.ToKnownColor().ToString().Equals("0")))
				{
					ssbText.Append(" Border-Color:" + __style.BorderColor.ToKnownColor()+ ";");
				}
			}
			
			if (__style.BorderStyle.ToString() != null)
			{
				if (!(__style.BorderStyle.ToString().Equals("NotSet")))
				{
					ssbText.Append(" Border-Style:" + __style.BorderStyle.ToString()+";");
				}
			}
			
			// An empty Unit or an empty font renders as "", so unset sizes and fonts add nothing.
			// For example, a 120-pixel width appends " Width:120px;".
			if (__style.BorderWidth.ToString() != null)
			{
				if (!(__style.BorderWidth.ToString().Equals("")))
				{
					ssbText.Append(" Border-Width:" + __style.BorderWidth.ToString()+ ";");
				}
			}

			if (__style.Font.ToString() != null)
			{
				if (!(__style.Font.ToString().Equals("")))
				{
					ssbText.Append(" Font:" + __style.Font.ToString()+ ";");
				}
			}
			

			if (__style.ForeColor.ToKnownColor().ToString() != null)
			{
				if (!(__style.ForeColor.ToKnownColor().ToString().Equals("0")))
				{
					ssbText.Append(" Color:" + __style.ForeColor.ToKnownColor().ToString()+";");
				}
			}
			if (__style.Height.ToString() != null)
			{
				if (!(__style.Height.ToString().Equals("")))
				{
					ssbText.Append(" Height:" + __style.Height.ToString()+";");
				}
			}

			if (__style.Width.ToString() != null)
			{
				if (!(__style.Width.ToString().Equals("")))
				{
					ssbText.Append(" Width:" + __style.Width.ToString()+";");
				}
			}
			
			return ssbText.ToString();
			
		}

		/// <summary>
		/// Wraps a declaration list in a class rule, for example "hdr" and "Color:Red;" give
		/// ".hdr{Color:Red;}". Returns an empty string when either input is null or empty.
		/// </summary>
		public string CreateCss(string __styleName,string __styleString)
		{
			if (__styleName!=null && __styleName!="" && __styleString!=null && __styleString!="")
			{
				return "." + __styleName + "{" + __styleString + "}";
			}
			else
			{
				return string.Empty;
			}

		}
		#endregion
		#region 渲染

        /// <summary>
        /// Writes the wrapper table, row and cell, then the XML islands, then the opening
        /// KD:KDLedger element with all its settings; RenderEndTag closes them in reverse order.
        /// </summary>
        public override void RenderBeginTag(HtmlTextWriter writer)
		{
			// These empty hidden fields are the ones read back by LoadPostData on the next
			// postback.
			this.Page.RegisterHiddenField("DataXML_" + this.ClientID, "");
			this.Page.RegisterHiddenField("FormatXML_" + this.ClientID, "");
			if (HttpContext.Current != null) HttpContext.Current.Trace.Write("Ledger RenderBeginTag Start");
			writer.WriteBeginTag("table");
			// The wrapper table id is built from ID, while the ledger element below uses ClientID.
			writer.Write(" id='"+this.ID+"_startLdg'");
			writer.Write(" style='position:absolute;"+LedgerTableStyle.ToString()+"'");
			writer.Write('>');

			writer.WriteBeginTag("tr");
			writer.Write('>');

			writer.WriteBeginTag("td");
			writer.Write('>');

			//输出格式XML
			string sFmt = GetFormatXml();
			// A null format omits the island entirely, while an empty string still emits an empty
			// one.
			if (sFmt != null)
			{
				writer.WriteBeginTag("XML");

				writer.Write(" id='" + FormatXML + "' encoding='UTF-8'");
				writer.Write('>');
				writer.Write(sFmt);
				writer.WriteEndTag("XML");
			}
			//输出数据XML
			string sData = GetDataXml();
			if (sData != null)
			{
				writer.WriteBeginTag("XML");

				writer.Write(" id='" + DataXML + "' encoding='UTF-8'");
				writer.Write('>');
				writer.Write(sData);
				writer.WriteEndTag("XML");
			}
			
			//输出KDLedger标记
			string __strNameSp = "<?XML:NAMESPACE PREFIX="+NAMESPACE+" /><?IMPORT NAMESPACE="+NAMESPACE+" " +
				"IMPLEMENTATION = \""+BehaviorPath +"" +HTCNAME+"\" />";
			// These processing instructions bind the KD prefix to the behavior file at
			// BehaviorPath plus HTCNAME, for example "Behaviors/KDLedger.htc" with the defaults.
			writer.Write(__strNameSp);
			writer.WriteBeginTag("KD:KDLedger");
			writer.WriteAttribute("id", this.ClientID);
			writer.WriteAttribute("AutoPostBack", this.AutoPostBack.ToString());
			// Enum settings are written as their integer values.
			writer.WriteAttribute("BufferMode", ((int)this.BufferMode).ToString());
			writer.WriteAttribute("LoadModule",  this.LoadModule.ToString());

			writer.WriteAttribute("DataURL", this.DataURL);
			writer.WriteAttribute("FormatXML", this.FormatXML);
			
			// The DataXML attribute is omitted when no island id is set.
			if(this.DataXML!="")
			{
				writer.WriteAttribute("DataXML", this.DataXML);
			}
			writer.WriteAttribute("HeadRows", this.HeadRows.ToString());
			writer.WriteAttribute("HeadCols", this.HeadCols.ToString());
			writer.WriteAttribute("DataCols", this.DataCols.ToString());
			writer.WriteAttribute("DataRows", this.DataRows.ToString());
			writer.WriteAttribute("PageRows", this.PageRows.ToString());
			
			writer.WriteAttribute("Lock", this.Lock.ToString());
			writer.WriteAttribute("SelectMode", ((int)this.SelectMode).ToString());
			writer.WriteAttribute("MergeMode", ((int)this.MergeMode).ToString());

			//自定义事件
			if(this.Attributes["evtClick"]!=null)
				this.evtClick = this.Attributes["evtClick"].ToString();
			// A markup attribute with the same name is copied into ViewState first, so it
			// overrides the stored value and persists for later requests.
			if(this.evtClick.ToString()!=string.Empty)
			{
				writer.WriteAttribute("evtClick", this.evtClick.ToString());
			}

			if(this.Attributes["evtDblClick"]!=null)
				this.evtDblClick = this.Attributes["evtDblClick"].ToString();
			if(this.evtDblClick.ToString()!=string.Empty)
			{
				writer.WriteAttribute("evtDblClick", this.evtDblClick.ToString());
			}
			
			if(this.Attributes["evtRequestData"]!=null)
				this.evtRequestData = this.Attributes["evtRequestData"].ToString();
			if(this.evtRequestData.ToString()!=string.Empty)
			{
				writer.WriteAttribute("evtRequestData", this.evtRequestData.ToString());
			}
			
			if(this.Attributes["AfterRequestData"]!=null)
				this.AfterRequestData = this.Attributes["AfterRequestData"].ToString();
			if(this.AfterRequestData.ToString()!=string.Empty)
			{
				writer.WriteAttribute("AfterRequestData", this.AfterRequestData.ToString());
			}
			
			if(this.Attributes["evtSelect"]!=null)
				this.evtSelect = this.Attributes["evtSelect"].ToString();
			if(this.evtSelect.ToString()!=string.Empty)
			{
				writer.WriteAttribute("evtSelect", this.evtSelect.ToString());
			}
			
			if(this.Attributes["evtResizeRow"]!=null)
				this.evtResizeRow = this.Attributes["evtResizeRow"].ToString();
			if(this.evtResizeRow.ToString()!=string.Empty)
			{
				writer.WriteAttribute("evtResizeRow", this.evtResizeRow.ToString());
			}
			
			if(this.Attributes["evtResizeCol"]!=null)
				this.evtResizeCol = this.Attributes["evtResizeCol"].ToString();
			if(this.evtResizeCol.ToString()!=string.Empty)
			{
				writer.WriteAttribute("evtResizeCol", this.evtResizeCol.ToString());
			}
			
			if(this.Attributes["evtMouseDown"]!=null)
				this.evtMouseDown = this.Attributes["evtMouseDown"].ToString();
			if(this.evtMouseDown.ToString()!=string.Empty)
			{
				writer.WriteAttribute("evtMouseDown", this.evtMouseDown.ToString());
			}			
			
			if(this.Attributes["AfterInit"]!=null)
				this.AfterInit = this.Attributes["AfterInit"].ToString();
			if(this.AfterInit.ToString()!=string.Empty)
			{
				writer.WriteAttribute("AfterInit", this.AfterInit.ToString());
			}
			
			
			if(this.Attributes["BeforeEditBegin"]!=null)
				this.BeforeEditBegin = this.Attributes["BeforeEditBegin"].ToString();
			if(this.BeforeEditBegin.ToString()!=string.Empty)
			{
				writer.WriteAttribute("BeforeEditBegin", this.BeforeEditBegin.ToString());
			}
			
			if(this.Attributes["AfterEditBegin"]!=null)
				this.AfterEditBegin = this.Attributes["AfterEditBegin"].ToString();
			if(this.AfterEditBegin.ToString()!=string.Empty)
			{
				writer.WriteAttribute("AfterEditBegin", this.AfterEditBegin.ToString());
			}
			
			if(this.Attributes["OnEdit"]!=null)
				this.OnEdit = this.Attributes["OnEdit"].ToString();
			if(this.OnEdit.ToString()!=string.Empty)
			{
				writer.WriteAttribute("OnEdit", this.OnEdit.ToString());
			}
			
			if(this.Attributes["BeforeEditEnd"]!=null)
				this.BeforeEditEnd = this.Attributes["BeforeEditEnd"].ToString();
			if(this.BeforeEditEnd.ToString()!=string.Empty)
			{
				writer.WriteAttribute("BeforeEditEnd", this.BeforeEditEnd.ToString());
			}
			
			if(this.Attributes["AfterEditEnd"]!=null)
				this.AfterEditEnd = this.Attributes["AfterEditEnd"].ToString();
			if(this.AfterEditEnd.ToString()!=string.Empty)
			{
				writer.WriteAttribute("AfterEditEnd", this.AfterEditEnd.ToString());
			}
			
			if(this.Attributes["OnEditError"]!=null)
				this.OnEditError = this.Attributes["OnEditError"].ToString();
			if(this.OnEditError.ToString()!=string.Empty)
			{
				writer.WriteAttribute("OnEditError", this.OnEditError.ToString());
			}

			if(this.Attributes["BeforeDrawPage"]!=null)
				this.BeforeDrawPage = this.Attributes["BeforeDrawPage"].ToString();
			if(this.BeforeDrawPage.ToString()!=string.Empty)
			{
				writer.WriteAttribute("BeforeDrawPage", this.BeforeDrawPage.ToString());
			}
			
			if(this.Attributes["AfterDrawPage"]!=null)
				this.AfterDrawPage = this.Attributes["AfterDrawPage"].ToString();
			if(this.AfterDrawPage.ToString()!=string.Empty)
			{
				writer.WriteAttribute("AfterDrawPage", this.AfterDrawPage.ToString());
			}
				

			writer.WriteAttribute("BehaviorPath", this.BehaviorPath);
			writer.WriteAttribute("JSFilePath", this.JSFilePath);
			writer.WriteAttribute("ImagePath", this.ImagePath);
			writer.WriteAttribute("PubPath", this.PubPath);
			writer.WriteAttribute("ImagePath2", this.ImagePath2);
         
            //增加实现方式参数
            writer.WriteAttribute("Parameters", this.GetParameters());

			// Width and Height are written through Unit.ToString, for example "100%" with the
			// constructor defaults.
			writer.Write(" style= \"width:"+this.Width+";height:"+this.Height+";\" ");

			writer.Write('>');
			
			if (HttpContext.Current != null) HttpContext.Current.Trace.Write("Ledger RenderBeginTag End");

		}


        /// <summary>
        /// Closes the elements opened in RenderBeginTag, innermost first, so child controls
        /// rendered in between end up inside the ledger element.
        /// </summary>
        public override void RenderEndTag(HtmlTextWriter writer)
		{
			if (HttpContext.Current != null) HttpContext.Current.Trace.Write("Ledger RenderEndTag Start");
			writer.WriteEndTag("KD:KDLedger");
			writer.WriteEndTag("td");
			writer.WriteEndTag("tr");
			writer.WriteEndTag("table");
			
			if (HttpContext.Current != null) HttpContext.Current.Trace.Write("Ledger RenderEndTag End");

		}

		/// <summary>
		/// The base WebControl renders the begin tag, the contents and the end tag in that order;
		/// only trace lines are added here.
		/// </summary>
		protected override void Render( HtmlTextWriter writer )
		{
			if (HttpContext.Current != null) HttpContext.Current.Trace.Write("Ledger Render Start");
			base.Render(writer);
			if (HttpContext.Current != null) HttpContext.Current.Trace.Write("Ledger Render End");
		}

        /// <summary>
        /// Renders every child control, including print settings added by AddParsedSubObject,
        /// between the ledger element's begin and end tags.
        /// </summary>
        protected override void RenderChildren(HtmlTextWriter writer) 
		{
			if (HttpContext.Current != null) HttpContext.Current.Trace.Write("Ledger RenderChildren Start");
			foreach (Control child in Controls) 
			{
				child.RenderControl(writer);
			}
			if (HttpContext.Current != null) HttpContext.Current.Trace.Write("Ledger RenderChildren End");
		}
        #endregion

		#region 装载表头格式XML
		/// <summary>
		/// Rebuilds HeaderItems from a format document. It creates one header row per THEAD child,
		/// each with one column per COLGROUP child, then fills column settings from the COL styles
		/// and header settings from the header cells.
		/// </summary>
		public void LoadHeaderXml(string _ledgerHeader)
		{
			int spotPos = 0;
			int startPos = 0;
			string xDoc = "";
			int Cols = 0;
			XmlDocument _xmlDoc_ = new XmlDocument();
			_xmlDoc_.XmlResolver = null;
			_xmlDoc_.LoadXml(_ledgerHeader);
			// The root element must carry an id attribute; it becomes the format island id.
			this.FormatXML = _xmlDoc_.DocumentElement.Attributes["id"].Value.ToString();
			//表头区
			if(this.__headerItems==null)
			{
				this.__headerItems = new LedgerHeaderCollection();
			}
			this.__headerItems.RemoveAll();
			XmlNode th = _xmlDoc_.SelectSingleNode("//THEAD");
			XmlNode colg = _xmlDoc_.SelectSingleNode("//COLGROUP");
			// Data columns are the COL count minus the fixed head columns; for example, 8 COLs
			// with HeadCols 1 give 7.
			this.DataCols= colg.ChildNodes.Count - this.HeadCols;
			this.HeadRows= th.ChildNodes.Count;
			// Allocating the whole grid first lets the loops below assign by index.
			for(int i=0;i<th.ChildNodes.Count;i++)
			{
				this.__headerItems.Add();
				for(int j=0;j<colg.ChildNodes.Count;j++)
				{
					this.__headerItems[i].Columns.Add();
				}
			}
			// Every header row receives the same column settings, since these come from the COL
			// elements and not from the row.
			for(int i=0;i<th.ChildNodes.Count;i++)
			{
				Cols=0;
				//列宽
				foreach(XmlNode _node in colg.ChildNodes)
				{
					xDoc=_node.Attributes["style"].Value.ToString();
					// The match is case-sensitive and expects uppercase property names. Each COL
					// must carry a style attribute, and each value must end with ";" for the
					// Substring length to be valid.
					startPos=xDoc.IndexOf("WIDTH:");
					if(startPos<0)
					{
						this.__headerItems[i].Columns[Cols].Width=0;
					}
					else
					{
						spotPos=xDoc.IndexOf(";",startPos);
						// For example, "WIDTH:120;TEXT-ALIGN:right;" gives startPos 0 and spotPos
						// 9, so Substring(6, 3) yields "120".
						this.__headerItems[i].Columns[Cols].Width=int.Parse(xDoc.Substring(startPos+6,spotPos-startPos-6));
					}
					//数据区对齐方式
					startPos=xDoc.IndexOf("TEXT-ALIGN:");
					// Continuing that example, "TEXT-ALIGN:" starts at 10 and the next ";" is at
					// 26, so Substring(21, 5) yields "right"; a missing entry defaults to
					// "center".
					if(startPos<0)
					{
						this.__headerItems[i].Columns[Cols].DataAlign="center";
					}
					else
					{
						spotPos=xDoc.IndexOf(";",startPos);
						this.__headerItems[i].Columns[Cols].DataAlign=xDoc.Substring(startPos+11,spotPos-startPos-11);
					}
					//隐藏列
					if(_node.Attributes["hide"]!=null)
					{
						xDoc=_node.Attributes["hide"].Value.ToString();
						this.__headerItems[i].Columns[Cols].Hide=int.Parse(xDoc);
					}
					else
					{
						this.__headerItems[i].Columns[Cols].Hide=0;
					}
					//合并层次
					if(_node.Attributes["gp"]!=null)
					{
						xDoc=_node.Attributes["gp"].Value.ToString();
						this.__headerItems[i].Columns[Cols].MergeLevel=int.Parse(xDoc);
					}
					else
					{
						this.__headerItems[i].Columns[Cols].MergeLevel=0;
					}
					Cols=Cols+1;
				}
			}
			// This selects every TR in the document, and only the first HeadRows of them are read,
			// so the header rows must come first in document order.
			XmlNodeList headRows = _xmlDoc_.SelectNodes("//TR");
			for(int i=0;i<th.ChildNodes.Count;i++)
			{
				Cols=0;
				// The k-th cell of a row fills column k, whatever the colSpan of the cells before
				// it.
				foreach(XmlNode _node in headRows.Item(i))
				{
					xDoc=_node.Attributes["style"].Value.ToString();
					startPos=xDoc.IndexOf("TEXT-ALIGN:");
					if(startPos<0)
					{
						this.__headerItems[i].Columns[Cols].HeaderAlign="center";
					}
					else
					{
						spotPos=xDoc.IndexOf(";",startPos);
						this.__headerItems[i].Columns[Cols].HeaderAlign=xDoc.Substring(startPos+11,spotPos-startPos-11);
					}
					this.__headerItems[i].Columns[Cols].HeaderText=_node.InnerText.ToString();
					//合并列数
					if(_node.Attributes["colSpan"]!=null)
					{
						xDoc=_node.Attributes["colSpan"].Value.ToString();
						// Span attributes default to 1 when absent and must parse as integers.
						this.__headerItems[i].Columns[Cols].ColumnSpan=int.Parse(xDoc);
					}
					else
					{
						this.__headerItems[i].Columns[Cols].ColumnSpan=1;
					}
					//合并行数
					if(_node.Attributes["rowSpan"]!=null)
					{
						xDoc=_node.Attributes["rowSpan"].Value.ToString();
						this.__headerItems[i].Columns[Cols].RowSpan=int.Parse(xDoc);
					}
					else
					{
						this.__headerItems[i].Columns[Cols].RowSpan=1;
					}
					Cols=Cols+1;
				}
			}
		}
		#endregion

		#region 表格格式
        /// <summary>
        /// 获得XML格式
        /// </summary>
        public string GetFormatXml()
        {
            // Picks the first available source: fragments saved by LoadFormatXml, then header
            // items through GetHeaderXml, then the parsed collections. Returns null when none of
            // them yields anything.
            string sReturn;
            // The print fragment is read again on every call, so a PrintSetting assigned after
            // loading is included.
            if (this.__sFmtXml != null)
            {
                this.__sFmtPrint = this.__oPrintSetting == null ? "" : this.__oPrintSetting.OuterXml;
                this.__sFmtXml = "<TABLE>" + this.__sFmtCols + this.__sFmtHead + this.__sFmtBody + this.__sFmtGroup + this.__sFmtTree + this.__sFmtPrint + "</TABLE>";
                return this.__sFmtXml; 
            }
            // Non-empty header items take precedence over the collections.
            if (__headerItems != null && __headerItems.Count > 0)
            {
                return GetHeaderXml();
            }
            sReturn = "";
            if (this.__colGroup != null)
            {
                sReturn += this.__colGroup.ToString(); ;
            }
            if (this.__thead != null)
            {
                sReturn += this.__thead.ToString();
            }
            if (this.__group != null)
            {
                sReturn += this.__group.ToString();
            }
            if (this.__trees != null)
            {
                sReturn += this.__trees.ToString();
            }
            // Its result decides whether the print settings are appended before or after the
            // emptiness check.
            bool hasKdPrint = TakePrintSettingChild();
            if (hasKdPrint)
                sReturn += PrintSetting;

            // Only reached when no collection produced text and the print settings were not
            // appended before the check.
            if (sReturn == "")
            {
                return null;
            }

            // Print settings are always added to a non-empty result, using the default node when
            // none was set.
            if (!hasKdPrint)
                sReturn += PrintSetting;
            // A default body section is always appended, and a default tree section is appended
            // only when no Tree collection exists.
            sReturn += "<TBODY style='BACKGROUND-COLOR:#FAFAF9;' dt='' df=''></TBODY>";
            if (this.__trees == null)
            {
                sReturn += "<TREE tns='1' tm='FIXED'></TREE>";
            }

            return "<TABLE>" + sReturn + "</TABLE>";
        }
		#endregion
		#region 装载格式XML
		/// <summary>
		/// Keeps each top-level section of a format document as text for GetFormatXml and derives
		/// DataCols and HeadRows from it. A section that is missing keeps its previous fragment.
		/// </summary>
		public void LoadFormatXml(string sFmtXml)
		{
			XmlDocument oDoc = new XmlDocument();
			oDoc.XmlResolver = null;
			oDoc.LoadXml(sFmtXml);
			// GetAttribute returns an empty string when the attribute is absent, which falls back
			// to the same id that FormatXML uses by default.
			string sFmtId = oDoc.DocumentElement.GetAttribute("id");
			if (sFmtId == null || sFmtId == "")
				sFmtId = this.ClientID + "_fmtLdg";

			this.FormatXML = sFmtId;

			XmlNode oNode;
			// DataCols depends on HeadCols, so HeadCols must be set before a format is loaded.
			oNode = oDoc.SelectSingleNode("//COLGROUP");
			if (oNode != null)
			{
				this.DataCols = oNode.ChildNodes.Count - this.HeadCols;
				this.__sFmtCols = oNode.OuterXml;
			}
			
			oNode = oDoc.SelectSingleNode("//THEAD");
			if (oNode != null)
			{
				this.HeadRows = oNode.ChildNodes.Count;
				this.__sFmtHead = oNode.OuterXml;
			}
			oNode = oDoc.SelectSingleNode("//GROUP");
			if (oNode != null)
			{
				this.__sFmtGroup = oNode.OuterXml;
			}

			oNode = oDoc.SelectSingleNode("//TBODY");
			if (oNode != null)
			{
				this.__sFmtBody = oNode.OuterXml;
			}
			oNode = oDoc.SelectSingleNode("//TREE");
			if (oNode != null)
			{
				this.__sFmtTree = oNode.OuterXml;
			}

			oNode = oDoc.SelectSingleNode("//KDPRINT");
			if (oNode != null)
			{
				this.__oPrintSetting = oNode;
			}

			// Any non-null value switches GetFormatXml to the fragment path, and that method then
			// replaces this marker with the assembled XML.
			this.__sFmtXml = "from LoadFormatXml";
		}
		#endregion
		#region 装载数据XML

		/// <summary>
		/// The root id becomes the DataXML island id, with ClientID plus "_dataLdg" when absent,
		/// and the root's inner XML becomes the island content.
		/// </summary>
		public void LoadDataXml(string sDataXml)
		{
			XmlDocument oDoc = new XmlDocument();
			oDoc.XmlResolver = null;
			oDoc.LoadXml(sDataXml);
			string sDataId = oDoc.DocumentElement.GetAttribute("id");
			if (sDataId == null || sDataId == "")
				sDataId = this.ClientID + "_dataLdg";

			this.DataXML = sDataId;

			// Set after the DataXML setter runs, so this content is the one that is kept.
			this.__sDataXml = oDoc.DocumentElement.InnerXml;
		}

		/// <summary>
		/// Null until data has been loaded or assigned, and RenderBeginTag skips the data island in
		/// that case.
		/// </summary>
		public string GetDataXml()
		{
			return __sDataXml;
		}

		#endregion
        #region 参数相关
        /// <summary>
		/// 取得参数
		/// </summary>
		private string GetParameters()
		{
			// Produces one element per parameter in collection order, and an empty string when
			// none exist. For example, Name "a" with Value "1" gives <LedgerParameters Name='a'
			// Value='1'></LedgerParameters>.
			string sParam="";
			if(this.__ledgerParameters!=null)
			{
				for(int i=0;i<this.__ledgerParameters.Count;i++)
				{
					// Names and values are inserted as they are, inside single quotes.
					sParam += "<LedgerParameters Name='"+__ledgerParameters[i].Name+"' Value='"+__ledgerParameters[i].Value+"'></LedgerParameters>";
				}
			}
			return sParam;
		}
        #endregion
		#endregion

    
	}

}
