/*
 * Renders a scrollable grid web control built from four inner tables: a fixed corner block, fixed
 * header rows over the data columns, fixed leading columns beside the body, and the data body
 * itself, plus optional scroller cells driven by client behavior files. Column layout comes from
 * the Headers collection, and cell contents travel as XML strings. OnDataBinding turns a bound
 * data source into the DATA XML. At render time preRender normalizes the headers, derives the row
 * count from that XML, builds the table tree and registers hidden fields carrying the format XML,
 * the data XML and the row count. On postback LoadPostData reads those same fields back into
 * DataXml, DataRows and Headers.
 */
namespace Kingdee.ERP.Web.UI.WebControls
{
	using System;
	using System.ComponentModel;
	using System.Collections;
	using System.Collections.Specialized;
	using System.Data;
	using System.Text;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Drawing.Imaging;

	using System.Reflection;

	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	using System.Xml;

	using System.Runtime.Serialization;

	using System.IO;

	/// <summary>
	/// KDXGrid is a customized grid with fixed header rows, fixed columns and function rows.
	/// It accepts data binding and exchanges its format and data with the client as XML.
	/// </summary>
	[System.Serializable()]
	[System.Web.UI.ParseChildrenAttribute]
	[System.Web.UI.ControlBuilderAttribute(typeof(XGridControlBuilder))]
	[System.ComponentModel.DefaultProperty("Headers")]
	[System.ComponentModel.DesignerAttribute(typeof(XGridControlDesigner))]
	public class KDXGrid : System.Web.UI.WebControls.WebControl, IPostBackDataHandler, System.Runtime.Serialization.ISerializable
	{
		#region Members
		/// <summary>
		/// location of generated XML data island of DATA part.
		/// </summary>
		[Browsable(false)]
		[Category("Data")]
		[Description("用来表示DATA的XML数据岛的ID")]
		public string DataXmlLinkID
		{
            
			// Returns an empty string when never set; Render writes this value as the DataXmlID
			// attribute of the outer element.
			get
			{
				if(this.ViewState["DataXmlLinkID"] != null)
				{
					return (string)this.ViewState["DataXmlLinkID"];
				}

				return string.Empty;
			}
			set
			{
				this.ViewState["DataXmlLinkID"] = value;
			}
		}

		/// <summary>
		/// String containing the generated XML data of DATA part.
		/// </summary>
		[Browsable(false)]
		[Category("Data")]
		[Description("表示DATA的XML数据")]
		public string DataXml
		{
			// Held in a plain field rather than ViewState; across a postback it is restored from
			// the hidden data field, which LoadPostData passes to SetDataXML.
			get
			{
				return __dataXml;
			}
			set
			{
				__dataXml = value;
			}
		}

		/// <summary>
		/// The data source bound to the grid.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Data")]
		[Bindable(true)]
		public object DataSource 
		{
			get
			{
				return __dataSource;
			}
			set
			{
				// Null is accepted and clears the source; anything that is neither IListSource nor
				// IEnumerable, such as a bare int, throws ArgumentException with the client ID as
				// parameter name.
				if (value != null && !(value is IListSource || value is IEnumerable)) 
				{
					throw new ArgumentException("Invalid_DataSource_Type", this.ClientID);
				}
				__dataSource = value;
			}
		}

		/// <summary>
		/// TextDataMember attribute takes index or field name of DataTable as data source
		/// </summary>
		[Category("Data")]
		public string TextDataMember
		{
			// Passed to the resolver in OnDataBinding to pick the member that supplies each cell's
			// text; unlike ValueDataMember and TagDataMember, an empty value does not switch its
			// pass off.
			get
			{
				object __v = this.ViewState["TextDataMember"];
				if(__v != null)
				{
					return (string)__v;
				}

				return string.Empty;
			}
			set
			{
				this.ViewState["TextDataMember"] = value;
			}
		}

		/// <summary>
		/// ValueDataMember attribute takes index or field name of DataTable as data source
		/// </summary>
		[Category("Data")]
		public string ValueDataMember
		{
			// Names the member whose rows fill each cell's value attribute, or the func attribute
			// for function rows; OnDataBinding skips the value pass while this is empty.
			get
			{
				object __v = this.ViewState["ValueDataMember"];
				if(__v != null)
				{
					return (string)__v;
				}

				return string.Empty;
			}
			set
			{
				this.ViewState["ValueDataMember"] = value;
			}
		}

		/// <summary>
		/// TagDataMember attribute takes index or field name of DataTable as data source
		/// </summary>
		[Category("Data")]
		public string TagDataMember
		{
			// Names the member whose rows fill each cell's tag attribute, or the param attribute
			// for function rows; an empty value turns the tag pass off.
			get
			{
				object __v = this.ViewState["TagDataMember"];
				if(__v != null)
				{
					return (string)__v;
				}

				return string.Empty;
			}
			set
			{
				this.ViewState["TagDataMember"] = value;
			}
		}

		/// <summary>
		/// how many columns in head
		/// </summary>
		[DefaultValue(1)]
		[Category("Format")]
		public int HeadCols
		{
			// Number of leading columns that form the fixed part; RectifyHeaders clamps it to 0
			// through column count minus one and writes the clamped value back, so with a single
			// column the default 1 becomes 0.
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
				this.ViewState["HeadCols"] = value;
			}
		}

		/// <summary>
		/// how many rows in data
		/// </summary>
		[DefaultValue(0)]
		[Browsable(false)]
		[Category("Format")]
		public int DataRows
		{
			// only valid in render time
			get
			{
				// ProcessData fills or caps this from the ROW elements found in DataXml, and
				// LoadPostData resets it from the posted row count.
				if(this.ViewState["DataRows"] != null)
				{
					return (int)this.ViewState["DataRows"];
				}

				return 0;
			}
			set
			{
				this.ViewState["DataRows"] = value;
			}
		}

		/// <summary>
		/// how many rows in function
		/// </summary>
		[Category("Format")]
		[DefaultValue(0)]
		public int FuncRows
		{
			get
			{
				if(this.ViewState["FuncRows"] != null)
				{
					return (int)this.ViewState["FuncRows"];
				}

				return 0;
			}
			set
			{
				// Negative counts are stored as 0, so a negative count cannot turn the FuncRows *
				// 18 subtraction in InitGrid and Render into an addition.
				int __v = value<0? 0: value;

				this.ViewState["FuncRows"] =  __v;
			}
		}

		/// <summary>
		/// culture info
		/// </summary>
		public System.Globalization.CultureInfo Culture
		{
			get
			{
				// Falls back to the thread's current culture when nothing is stored.
				if(ViewState["Culture"] != null)
				{
					return (System.Globalization.CultureInfo)ViewState["Culture"];
				}

				return System.Globalization.CultureInfo.CurrentCulture;
			}
			set
			{
				this.ViewState["Culture"] = value;
			}
		}

		/// <summary>
		/// whether grid is readonly
		/// </summary>
		[DefaultValue(false)]
		public bool ReadOnly
		{
			get
			{
				// Defaults to false; Render sends it as the text True or False in the ReadOnly
				// attribute.
				return (ViewState["ReadOnly"] != null? (bool)ViewState["ReadOnly"]: false);
			}
			set
			{
				this.ViewState["ReadOnly"] = value;
			}
		}

		/// <summary>
		/// the virtual path of behaviors
		/// </summary>
		[Category("Path")]
		[DefaultValue("Behaviors/")]
		public string BehaviorPath
		{
			// Concatenated directly with file names such as KDXGrid.htc in InitGrid and Render, so
			// a missing trailing slash runs the folder and the file name together.
			get
			{
				return __behaviorPath;
			}
			set
			{
				__behaviorPath = value;
			}
		}

		/// <summary>
		/// the virtual path of images
		/// </summary>
		[Category("Path")]
		[DefaultValue("Images/")]
		public string ImagePath
		{
			// A session value named ImagePath, when present, wins over the value set here; the
			// setter only changes the fallback.
			get
			{
				// get image path from session
				if(HttpContext.Current != null && HttpContext.Current.Session != null)
				{
					object __o = HttpContext.Current.Session["ImagePath"]; 
					if(__o != null)
						return (string)__o;
				}
				// if HttpContext is null or session has no ImagePath, use default ImagePath
				return __imagePath;
			}
			set
			{
				__imagePath = value;
			}
		}

		/// <summary>
		/// the border color of whole grid
		/// </summary>
		[Category("Appearance")]
		public override Color BorderColor
		{
			// Backed by a field rather than the base style; Render writes it into its own 1px
			// outer border style.
			get
			{
				return __borderColor;
			}
			set
			{
				__borderColor = value;
			}
		}

		/// <summary>
		/// the color of row lines
		/// </summary>
		[Category("Appearance")]
		public Color GridColor
		{
			// Color of the 1px lines InitGrid draws between cells, also sent to the client as the
			// GridColor attribute.
			get
			{
				return __gridColor;
			}
			set
			{
				__gridColor = value;
			}
		}

		/// <summary>
		/// the background color of all headers
		/// </summary>
		[Category("Appearance")]
		public Color HeaderBackColor
		{
			// Background of the corner block and of the header rows over the data columns.
			get
			{
				return __headerBackColor;
			}
			set
			{
				__headerBackColor = value;
			}
		}

		/// <summary>
		/// the background color of all fix columns
		/// </summary>
		[Category("Appearance")]
		public Color FixBackColor
		{
			// Background of the table holding the fixed columns' body and function rows.
			get
			{
				return __fixBackColor;
			}
			set
			{
				__fixBackColor = value;
			}
		}

		/// <summary>
		/// the background color of all data columns
		/// </summary>
		[Category("Appearance")]
		public Color DataBackColor
		{
			// Background of the data body table.
			get
			{
				return __dataBackColor;
			}
			set
			{
				__dataBackColor = value;
			}
		}

		/// <summary>
		/// the background color of all function columns
		/// </summary>
		[Category("Appearance")]
		public Color FuncBackColor
		{
			// Back color given to every function-row cell in both the data and fixed-column
			// tables.
			get
			{
				return __funcBackColor;
			}
			set
			{
				__funcBackColor = value;
			}
		}

		/// <summary>
		/// the background color of selected row
		/// </summary>
		[Category("Appearance")]
		public Color SelectBackColor
		{
			// Not applied to any server-built table; only sent to the client as the
			// SelectBackColor attribute.
			get
			{
				return __selectBackColor;
			}
			set
			{
				__selectBackColor = value;
			}
		}

		/// <summary>
		/// the type of scrollbar
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(ScrollBarType.Auto)]
		public ScrollBarType ScrollBars
		{
			// Auto, Both, Horizonal or Vertical decide which scroller cells InitGrid builds and
			// whether 16 pixels are reserved for a horizontal bar; Render sends the enum's integer
			// value.
			get
			{
				return __scrollBars;
			}
			set
			{
				__scrollBars = value;
			}
		}

		/// <summary>
		/// table of all attributes of columns
		/// </summary>
		[Category("Format")]
		[PersistenceMode(PersistenceMode.InnerDefaultProperty)]
		public HeaderCollection Headers
		{
			// Created on first read, so reading Headers never yields null, even after null was
			// assigned.
			get
			{
				if(__headers == null)
				{
					__headers = new HeaderCollection();
				}
				return __headers;
			}
			set
			{
				__headers = value;
			}
		}

		/// <summary>
		/// whether postback automatically
		/// </summary>
		[DefaultValue(false)]
		[Category("Action")]
		public bool AutoPostBack
		{
			get
			{
				object __o = ViewState["AutoPostBack"];
				return __o == null ? false : (bool)__o;
			}
			set
			{
				ViewState["AutoPostBack"] = value;
			}
		}

		// special members
		private string __behaviorPath = "Behaviors/";
		private string __imagePath = "Images/";

		/// <summary>
		/// __dataCols and __headRows are recomputed by RectifyHeaders on each render or data
		/// binding; InitGrid and Render read them afterwards.
		/// </summary>
		private int __dataCols = 0;
		private int __headRows = 0;

		/// <summary>
		/// Starts empty, so ProcessData skips counting until binding or a postback supplies XML.
		/// </summary>
		private string __dataXml = "";
		private object __dataSource = null;

		private ScrollBarType __scrollBars = ScrollBarType.Auto;

		// core
		private HeaderCollection __headers = null;

		// style
		private Font __defaultFont;
		/// <summary>
		/// Colors are plain fields, not ViewState entries; the constructors give them their
		/// defaults.
		/// </summary>
		private Color __borderColor;
		private Color __gridColor;
		private Color __headerBackColor;
		private Color __fixBackColor;
		private Color __dataBackColor;
		private Color __funcBackColor;
		private Color __selectBackColor;
		/// <summary>
		/// 16 when a horizontal bar is reserved (Both or Horizonal), otherwise 0; InitGrid and
		/// Render each recompute it before use.
		/// </summary>
		private int __hScrHeight;

		// sub-controls
		private WebControl __dataDiv;
		/// <summary>
		/// Like __dataDiv, these are replaced by new instances on every InitGrid call, so they
		/// refer only to the latest render's parts.
		/// </summary>
		private WebControl __fixHDiv;
		private WebControl __fixVDiv;
		private Table __dataTable;
		private Table __fixHTable;
		private Table __fixVTable;
		private Table __fixTable;
		private WebControl __hScroll;
		private WebControl __vScroll;
		#endregion

		#region Constructor
		/// <summary>
		/// the constructor of KDXGrid
		/// </summary>
		public KDXGrid() : base(HtmlTextWriterTag.Span)
		{
			// set default style
			this.__defaultFont = new Font("宋体", 9);
			// Default palette applied before markup or code sets the color properties; the
			// serialization constructor repeats the same defaults.
			this.__borderColor = Color.FromArgb(115, 115, 115);
			this.__gridColor = Color.FromArgb(180, 180, 180);
			this.__headerBackColor = Color.FromArgb(202, 226, 235);
			this.__fixBackColor = Color.FromArgb(243, 243, 235);
			this.__dataBackColor = Color.FromArgb(250, 250, 249);
			this.__funcBackColor = Color.FromArgb(255, 246, 220);
			this.__selectBackColor = Color.White;

			// set default size
			Width = Unit.Pixel(200);
			// 200 by 200 pixels by default; Render later rounds Height so the body holds a whole
			// number of 26-pixel rows.
			Height = Unit.Pixel(200);
		}

		/// <summary>
		/// the constructor of KDXGrid
		/// </summary>
		public KDXGrid(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext c) : base(HtmlTextWriterTag.Span)
		{
			// set default style
			this.__defaultFont = new Font("宋体", 9);
			this.__borderColor = Color.FromArgb(115, 115, 115);
			this.__gridColor = Color.FromArgb(180, 180, 180);
			this.__headerBackColor = Color.FromArgb(202, 226, 235);
			this.__fixBackColor = Color.FromArgb(243, 243, 235);
			this.__dataBackColor = Color.FromArgb(250, 250, 249);
			this.__funcBackColor = Color.FromArgb(255, 246, 220);
			this.__selectBackColor = Color.White;

			// set default size
			Width = Unit.Pixel(200);
			Height = Unit.Pixel(200);
			// Runs after the defaults above, so anything it assigns replaces them.
			KDAuxSerilizer.Deserilize(this, info, c);
		}

		#endregion

		#region Rendering Methods
		/// <summary>
		/// Order matters: RectifyHeaders sets __headRows and __dataCols, ProcessData fixes DataRows
		/// from DataXml, and InitGrid needs all three to size its tables; InitHidden then
		/// serializes the normalized headers and data. Render calls this, so it runs at render time
		/// rather than in the page's PreRender stage.
		/// </summary>
		private void preRender()
		{
			// rectify footers and headers
			RectifyHeaders();

			// process data
			ProcessData();

			InitGrid();


			InitHidden();
		}

		/// <summary>
		/// Builds a fixed-layout outer table: first row holds the corner block (__cell), the header
		/// rows over data columns (__fixHead) and the vertical scroller cell spanning two rows
		/// (__greySpace); second row holds the fixed columns (__fixCol) beside the data body
		/// (__dataHead); for Auto, Both or Horizonal a third row adds the horizontal scroller cell
		/// (__greySpaceCol) and a filler (__greySpaceHead). Each part gets its own inner table of
		/// empty cells with blank value and tag attributes.
		/// </summary>
		private void InitGrid()
		{
			#region Initialize new sub-controls
			Table __upperTable = new Table();
			__upperTable.CellPadding = 0;
			__upperTable.CellSpacing = 0;
			__upperTable.Width = Unit.Percentage(100);
			__upperTable.Height = Unit.Percentage(100);
			__upperTable.Style.Add("border-style", "none");
			__upperTable.Style.Add("table-layout", "fixed");

			TableRow __row = new TableRow();
			TableRow __upperRow = new TableRow();
			TableRow __lowerRow = new TableRow();

			TableCell __cell = new TableCell();
			TableCell __fixHead = new TableCell();
			TableCell __greySpace = new TableCell();
			TableCell __fixCol = new TableCell();
			TableCell __dataHead = new TableCell();
			TableCell __greySpaceCol = new TableCell();
			TableCell __greySpaceHead = new TableCell();
			#endregion

			// calculate height of rows
			__hScrHeight = ((this.ScrollBars == ScrollBarType.Both || this.ScrollBars == ScrollBarType.Horizonal)?16:0);
			// Rows that fit: height minus 18 px per function row, 2 px of border and the
			// horizontal bar, divided by the 26 px row height and rounded up, but never fewer than
			// header rows plus DataRows. Example: Height 200, FuncRows 1 and Both give
			// 200-18-2-16=164, which rounds up to 7; with 1 header row and 3 data rows it stays 7,
			// leaving 6 body rows.
			int __rowNum = (int)(Height.Value) - FuncRows * 18 - 2 - __hScrHeight;
			__rowNum = (__rowNum%26 == 0? __rowNum/26 : __rowNum/26 + 1);
			__rowNum = __rowNum>__headRows+DataRows? __rowNum : __headRows + DataRows;

			#region Initialize properties of cells and rows
			// The corner and header cells are exactly as tall as the header rows, e.g. 2 header
			// rows give 52 px.
			__cell.Height = Unit.Pixel(__headRows * 26);
			__cell.Style.Add("overflow", "hidden");
			__fixHead.Height = Unit.Pixel(__headRows * 26);
			__fixHead.Style.Add("overflow-x", "hidden");

			// With Auto this cell keeps zero width here but still gets its borders and scroller;
			// only Both and Vertical reserve a fixed 16 px.
			__greySpace.RowSpan = 2;
			__greySpace.Width = Unit.Pixel(0);
			if(this.ScrollBars == ScrollBarType.Auto || this.ScrollBars == ScrollBarType.Both || this.ScrollBars == ScrollBarType.Vertical)
			{
				if(this.ScrollBars != ScrollBarType.Auto)
					__greySpace.Width = Unit.Pixel(16);
				__greySpace.VerticalAlign = VerticalAlign.Top;
				__greySpace.Style.Add("border-left", "1px solid #b4b4b4");
				__greySpace.Style.Add("border-bottom", "1px solid #b4b4b4");
			}
			__fixCol.Style.Add("overflow-y", "hidden");
			__dataHead.Style.Add("overflow", "auto");

			// Same rule for the horizontal scroller cell: Auto gives height 0 with borders, while
			// Both and Horizonal reserve 16 px.
			__greySpaceCol.ColumnSpan = 2;
			__greySpaceCol.Height = Unit.Pixel(0);
			if(this.ScrollBars == ScrollBarType.Auto || this.ScrollBars == ScrollBarType.Both || this.ScrollBars == ScrollBarType.Horizonal)
			{
				if(this.ScrollBars != ScrollBarType.Auto)
					__greySpaceCol.Height = Unit.Pixel(16);
				__greySpaceCol.Style.Add("border-top", "1px solid #b4b4b4");
				__greySpaceCol.Style.Add("border-right", "1px solid #b4b4b4");
			}

			// The filler cell takes 16 px in each direction for which a bar is reserved.
			if(this.ScrollBars == ScrollBarType.Both || this.ScrollBars == ScrollBarType.Vertical)
				__greySpaceHead.Width = Unit.Pixel(16);
			if(this.ScrollBars == ScrollBarType.Both || this.ScrollBars == ScrollBarType.Horizonal)
				__greySpaceHead.Height = Unit.Pixel(16);
			__greySpaceHead.BackColor = Color.FromArgb(202, 226, 235);
			#endregion

			#region Add sub-controls to parent tables
			__row.Controls.Add(__cell);
			__row.Controls.Add(__fixHead);
			__row.Controls.Add(__greySpace);
			__upperRow.Controls.Add(__fixCol);
			__upperRow.Controls.Add(__dataHead);
			__lowerRow.Controls.Add(__greySpaceCol);
			__lowerRow.Controls.Add(__greySpaceHead);
	
			__upperTable.Controls.Add(__row);
			__upperTable.Controls.Add(__upperRow);

			// For Auto this row is added with height 0, because __hScrHeight is only 16 for Both
			// and Horizonal.
			if(this.ScrollBars == ScrollBarType.Auto || this.ScrollBars == ScrollBarType.Both || this.ScrollBars == ScrollBarType.Horizonal)
			{
				__lowerRow.Height = Unit.Pixel(__hScrHeight);
				__upperTable.Controls.Add(__lowerRow);
			}
			#endregion
            
			// Initialize core sub-controls
			#region Initialize container and core table of data part
			__dataDiv = new WebControl(HtmlTextWriterTag.Div);
			__dataDiv.CssClass = "KDXDataDiv";
			__dataDiv.Width = Unit.Percentage(100);
			__dataDiv.Height = Unit.Percentage(100);
			__dataDiv.Style.Add("border-style", "none");
			__dataDiv.Style.Add("overflow", "hidden");

			__dataTable = new Table();
			__dataTable.CssClass = "KDXDataTable";
			__dataTable.CellPadding = 0;
			__dataTable.CellSpacing = 0;
			// An empty Font.Name falls back to the constructor's default font, and a Font.Size
			// that prints as empty falls back to the default 9-point size; the other three tables
			// repeat this fallback.
			__dataTable.Font.Name = (Font.Name == "" ? __defaultFont.Name : Font.Name);
			__dataTable.Font.Size = (Font.Size.ToString() == ""? FontUnit.Parse(__defaultFont.Size.ToString()) : FontUnit.Parse(Font.Size.ToString()));
			__dataTable.Style.Add("border-style", "none");
			// Colors are written as #RRGGBB text through ColorToRGBString.
			__dataTable.Style.Add("background-color", ColorToRGBString(__dataBackColor));
			__dataTable.Style.Add("table-layout", "fixed");
			#endregion

			#region Initialize rows and cells of data part

			#region Data rows in DataTable
			// One 26 px body row per __rowNum minus header rows, so rows beyond the real data are
			// blank placeholders filling the visible height.
			for(int i=0; i<__rowNum-__headRows; i++)
			{
				TableRow __dataRow = new TableRow();
				__dataRow.Height = Unit.Pixel(26);

				for(int j=0; j<__dataCols; j++)
				{
					TableCell __dataCell = new TableCell();
					__dataCell.Attributes.Add("value", "");
					__dataCell.Attributes.Add("tag", "");
					__dataCell.Style.Add("wordWrap", "normal");
					__dataCell.Wrap = false;

					// Borders form a grid without doubling: only the first body row gets a top
					// line, every row but the last a bottom line, and every column after the first
					// a left line.
					if(i == 0)
					{
						__dataCell.Style.Add("border-top", "1px solid " + ColorToRGBString(__gridColor));
					}
					if(i < __rowNum-__headRows-1)
					{
						__dataCell.Style.Add("border-bottom", "1px solid " + ColorToRGBString(__gridColor));
					}
					if(j > 0)
					{
						__dataCell.Style.Add("border-left", "1px solid " + ColorToRGBString(__gridColor));
					}

					__dataRow.Controls.Add(__dataCell);
				}
				
				__dataTable.Controls.Add(__dataRow);
			}
			#endregion

			#region Function rows in DataTable
			// Function rows follow the body rows in the same table; they are 18 px tall, shaded
			// with the function color and separated from the row above by a top line.
			for(int i=0; i<FuncRows; i++)
			{
				TableRow __dataRow = new TableRow();
				__dataRow.Height = Unit.Pixel(18);

				for(int j=0; j<__dataCols; j++)
				{
					TableCell __dataCell = new TableCell();
					__dataCell.Attributes.Add("value", "");
					__dataCell.Attributes.Add("tag", "");
					__dataCell.Wrap = false;
					
					__dataCell.BackColor = __funcBackColor;
					__dataCell.Style.Add("border-top", "1px solid " + ColorToRGBString(__gridColor));
					if(j > 0)
					{
						__dataCell.Style.Add("border-left", "1px solid " + ColorToRGBString(__gridColor));
					}

					__dataRow.Controls.Add(__dataCell);
				}
				
				__dataTable.Controls.Add(__dataRow);
			}
			#endregion

			#endregion

			__dataDiv.Controls.Add(__dataTable);


            
			__dataHead.Controls.Add(__dataDiv);
            
			#region Initialize container and core table of fix-head part
			__fixHDiv = new WebControl(HtmlTextWriterTag.Div);
			__fixHDiv.CssClass = "KDXFixHDiv";
			__fixHDiv.Width = Unit.Percentage(100);
			__fixHDiv.Height = Unit.Percentage(100);
			__fixHDiv.Style.Add("border-style", "none");
			__fixHDiv.Style.Add("overflow", "hidden");

			__fixHTable = new Table();
			__fixHTable.CssClass = "KDXFixHTable";
			__fixHTable.Height = Unit.Percentage(100);
			__fixHTable.CellPadding = 0;
			__fixHTable.CellSpacing = 0;
			__fixHTable.Font.Name = (Font.Name == "" ? __defaultFont.Name : Font.Name);
			__fixHTable.Font.Size = (Font.Size.ToString() == ""? FontUnit.Parse(__defaultFont.Size.ToString()) : FontUnit.Parse(Font.Size.ToString()));
			__fixHTable.Style.Add("border-style", "none");
			__fixHTable.Style.Add("background-color", ColorToRGBString(__headerBackColor));
			__fixHTable.Style.Add("table-layout", "fixed");
			#endregion

			#region Initialize rows and cells of fix-head part
			// Header rows over the data columns; lines between header rows appear only when the
			// grid has data or function rows, and the last header row gets no bottom line because
			// the first body row draws its own top line.
			for(int i=0; i<__headRows; i++)
			{
				TableRow __dataRow = new TableRow();
				__dataRow.Height = Unit.Pixel(26);

				for(int j=0; j<__dataCols; j++)
				{
					TableCell __dataCell = new TableCell();
					__dataCell.Attributes.Add("value", "");
					__dataCell.Attributes.Add("tag", "");
					__dataCell.Style.Add("wordWrap", "normal");

					if(this.DataRows>0 || this.FuncRows>0)
					{
						if(i < __headRows-1)
						{
							__dataCell.Style.Add("border-bottom", "1px solid " + ColorToRGBString(__gridColor));
						}
					}
					if(j > 0)
					{
						__dataCell.Style.Add("border-left", "1px solid " + ColorToRGBString(__gridColor));
					}

					__dataRow.Controls.Add(__dataCell);
				}
				
				__fixHTable.Controls.Add(__dataRow);
			}
			#endregion

			#region Add fix-head-part to grid
			__fixHDiv.Controls.Add(__fixHTable);        
			__fixHead.Controls.Add(__fixHDiv);
			#endregion

			#region Initialize container and core table of fix-column part
			__fixVDiv = new WebControl(HtmlTextWriterTag.Div);
			__fixVDiv.CssClass = "KDXFixVDiv";
			__fixVDiv.Width = Unit.Percentage(100);
			__fixVDiv.Height = Unit.Percentage(100);
			__fixVDiv.Style.Add("border-style", "none");
			__fixVDiv.Style.Add("overflow", "hidden");

			__fixVTable = new Table();
			__fixVTable.CssClass = "KDXFixVTable";
			__fixVTable.Width = Unit.Percentage(100);
			__fixVTable.CellPadding = 0;
			__fixVTable.CellSpacing = 0;
			__fixVTable.Font.Name = (Font.Name == "" ? __defaultFont.Name : Font.Name);
			__fixVTable.Font.Size = (Font.Size.ToString() == ""? FontUnit.Parse(__defaultFont.Size.ToString()) : FontUnit.Parse(Font.Size.ToString()));
			__fixVTable.Style.Add("border-style", "none");
			__fixVTable.Style.Add("background-color", ColorToRGBString(__fixBackColor));
			__fixVTable.Style.Add("table-layout", "fixed");
			#endregion

			#region Initialize rows and cells of fix-column part
			// Data
			for(int i=0; i<__rowNum-__headRows; i++)
			{
				TableRow __dataRow = new TableRow();
				__dataRow.Height = Unit.Pixel(26);
			
				// Fixed-column body rows match the data body row for row, in count and 26 px
				// height, so the two tables line up; each fixed cell draws a right line only when
				// there are data columns beside it.
				for(int j=0; j<HeadCols; j++)
				{
					TableCell __dataCell = new TableCell();
					__dataCell.Attributes.Add("value", "");
					__dataCell.Attributes.Add("tag", "");
					__dataCell.Style.Add("wordWrap", "normal");

                    if(i == 0)
                    {
                        __dataCell.Style.Add("border-top", "1px solid " + ColorToRGBString(__gridColor));
                    }
					if(i < __rowNum-__headRows-1)
					{
						__dataCell.Style.Add("border-bottom", "1px solid " + ColorToRGBString(__gridColor));
					}

                   
                    if(__dataCols > 0)
                    {
                        __dataCell.Style.Add("border-right", "1px solid " + ColorToRGBString(__gridColor));
                    }

					__dataRow.Controls.Add(__dataCell);
				}
				
				__fixVTable.Controls.Add(__dataRow);
			}

			// Function
			for(int i=0; i<FuncRows; i++)
			{
				TableRow __dataRow = new TableRow();
				__dataRow.Height = Unit.Pixel(18);
			
				// Function rows repeat for the fixed columns with the same 18 px height and
				// shading as the data table's function rows.
				for(int j=0; j<HeadCols; j++)
				{
					TableCell __dataCell = new TableCell();
					__dataCell.Attributes.Add("value", "");
					__dataCell.Attributes.Add("tag", "");
					__dataCell.Wrap = false;

					__dataCell.BackColor = __funcBackColor;
					__dataCell.Style.Add("border-top", "1px solid " + ColorToRGBString(__gridColor));
                    
					if(__dataCols > 0)
					{
						__dataCell.Style.Add("border-right", "1px solid " + ColorToRGBString(__gridColor));
					}

					__dataRow.Controls.Add(__dataCell);
				}
				
				__fixVTable.Controls.Add(__dataRow);
			}
			#endregion

			#region Add fix-column-part to grid
			__fixVDiv.Controls.Add(__fixVTable);        
			__fixCol.Controls.Add(__fixVDiv);
			#endregion

			#region Initialize container and core table of fix-block part
			__fixTable = new Table();
			__fixTable.CssClass = "KDXFixTable";
			__fixTable.Height = Unit.Percentage(100);
			__fixTable.Width = Unit.Percentage(100);
			__fixTable.CellPadding = 0;
			__fixTable.CellSpacing = 0;
			__fixTable.Font.Name = (Font.Name == "" ? __defaultFont.Name : Font.Name);
			__fixTable.Font.Size = (Font.Size.ToString() == ""? FontUnit.Parse(__defaultFont.Size.ToString()) : FontUnit.Parse(Font.Size.ToString()));
			__fixTable.Style.Add("border-style", "none");
			__fixTable.Style.Add("background-color", ColorToRGBString(__headerBackColor));
			__fixTable.Style.Add("table-layout", "fixed");
			#endregion

			#region Initialize rows and cells of fix-block part
			// The corner block holds header rows times HeadCols cells, using the same border rules
			// as the header tables; with HeadCols 0 its rows have no cells.
			for(int i=0; i<__headRows; i++)
			{
				TableRow __dataRow = new TableRow();
				__dataRow.Height = Unit.Pixel(26);

				for(int j=0; j<HeadCols; j++)
				{
					TableCell __dataCell = new TableCell();
					__dataCell.Attributes.Add("value", "");
					__dataCell.Attributes.Add("tag", "");
					__dataCell.Style.Add("wordWrap", "normal");

					if(this.DataRows>0 || this.FuncRows>0)
					{
						if(i < __headRows-1)
						{
							__dataCell.Style.Add("border-bottom", "1px solid " + ColorToRGBString(__gridColor));
						}
					}
					if(__dataCols > 0)
					{
						__dataCell.Style.Add("border-right", "1px solid " + ColorToRGBString(__gridColor));
					}

					__dataRow.Controls.Add(__dataCell);
				}
				
				__fixTable.Controls.Add(__dataRow);
			}
			#endregion

			#region Add fix-block-part to grid
			__cell.Controls.Add(__fixTable);
			#endregion

			// The vertical scroller div gets its behavior from KDXGrid_ScrbarV.htc under
			// BehaviorPath, attached through the CSS behavior property.
			if(this.ScrollBars == ScrollBarType.Auto || this.ScrollBars == ScrollBarType.Both || this.ScrollBars == ScrollBarType.Vertical)
			{
				#region Initialize vertical scroller
				__vScroll = new WebControl(HtmlTextWriterTag.Div);
				__vScroll.Height = Unit.Percentage(100);
				__vScroll.Width = Unit.Percentage(100);
				__vScroll.CssClass = "KDXScrV";
				__vScroll.Style.Add("border-style", "none");
				__vScroll.Style.Add("overflow", "hidden");
				__vScroll.Style.Add("behavior", "url('" + BehaviorPath + "KDXGrid_ScrbarV.htc')");
				#endregion

				#region Add scroller to grid
				__greySpace.Controls.Add(__vScroll);
				#endregion
			}

			// The horizontal scroller div gets its behavior from KDXGrid_ScrbarH.htc the same way.
			if(this.ScrollBars == ScrollBarType.Auto || this.ScrollBars == ScrollBarType.Both || this.ScrollBars == ScrollBarType.Horizonal)
			{
				#region Initialize horizonal scroller
				__hScroll = new WebControl(HtmlTextWriterTag.Div);
				__hScroll.Height = Unit.Percentage(100);
				__hScroll.Width = Unit.Percentage(100);
				__hScroll.CssClass = "KDXScrH";
				__hScroll.Style.Add("border-style", "none");
				__hScroll.Style.Add("overflow", "hidden");
				__hScroll.Style.Add("behavior", "url('" + BehaviorPath + "KDXGrid_ScrbarH.htc')");
				#endregion

				#region Add scroller to grid
				__greySpaceCol.Controls.Add(__hScroll);
				#endregion
			}
            
			// Added from Render, so the tree is built anew each time the control renders.
			this.Controls.Add(__upperTable);
		}

		/// <summary>
		/// Field names are a fixed prefix plus ClientID, matching the names LoadPostData reads on
		/// the next postback; DataRows has already been capped by ProcessData when written here.
		/// </summary>
		private void InitHidden()
		{
			this.Page.RegisterHiddenField("__HideInputFormat__" + this.ClientID, GetFormatXML());
			this.Page.RegisterHiddenField("__HideInputData__" + this.ClientID, GetDataXML());
			this.Page.RegisterHiddenField("__HideInputDataRows__" + this.ClientID, DataRows.ToString());;
		}

		// get html of xml documents
		private string ClearBuggy(string val)
		{
			// Escapes text for use inside a single-quoted XML attribute; null becomes an empty
			// string.
			if(val == null)
			{
				return "";
			}
            
			// The ampersand must be replaced first, or the entities added afterwards would be
			// escaped again, e.g. < would end up as &amp;lt;.
			string __s = val.Replace("&", "&amp;");
			__s = __s.Replace("<", "&lt;");
			__s = __s.Replace(">", "&gt;");
			__s = __s.Replace("'", "&#x27;");
			__s = __s.Replace("\"", "&quot;");

			return __s;
		}

		// helps to transfer specified Decimal to Hex
		private string Dec2Hex(int ii)
		{
			// Converts 0 through 255 to exactly two uppercase hex digits, high nibble first, e.g.
			// 180 gives B4 and 9 gives 09; values above 255 return an empty string.
			string __exp = "";
			string __sn = "";
			if(ii>255){return __exp;}
			int digit = ii/16;
			switch(digit)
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
					digit = ii/16;
					__sn = digit.ToString();
					break;
				case 10:
					__sn = "A";
					break;
				case 11:
					__sn = "B";
					break;
				case 12:
					__sn = "C";
					break;
				case 13:
					__sn = "D";
					break;
				case 14:
					__sn = "E";
					break;
				case 15:
					__sn = "F";
					break;
			}
			__exp = __exp + __sn;
			digit = ii%16;
			switch(digit)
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
					digit = ii%16;
					__sn = digit.ToString();
					break;
				case 10:
					__sn = "A";
					break;
				case 11:
					__sn = "B";
					break;
				case 12:
					__sn = "C";
					break;
				case 13:
					__sn = "D";
					break;
				case 14:
					__sn = "E";
					break;
				case 15:
					__sn = "F";
					break;
			}
			__exp = __exp + __sn;
			return __exp;
		}
        /// <summary>
        /// Drops alpha and joins the red, green and blue bytes of ToArgb, so Color.FromArgb(180,
        /// 180, 180) becomes #B4B4B4.
        /// </summary>
        private string ColorToRGBString(Color cc)
        {
            return "#"+Dec2Hex((cc.ToArgb()&0x00FF0000)>>16)+Dec2Hex((cc.ToArgb()&0x0000FF00)>>8)+Dec2Hex(cc.ToArgb()&0x000000FF);
        }

                // check and correct headers 
		private void RectifyHeaders()
		{
			// Guarantees at least one header row holding at least one column; the added column is
			// fixed, with width:* head and cell styles.
			if(Headers.Count < 1)
			{
				Headers.Add();
			}
			HeaderColumn __c;
			if(Headers[0].Columns.Count < 1)
			{
				__c = new HeaderColumn();
				__c.Type = ColumnType.Fixed;
				__c.HeadStyle = "width:*";
				__c.CellStyle = "width:*";
				Headers[0].Columns.Add(__c);
			}

			// HeadCols may reach at most the column count minus one, so at least one data column
			// remains, e.g. 4 columns with HeadCols 10 become HeadCols 3 and 1 data column.
			if(HeadCols > Headers[0].Columns.Count-1)
				HeadCols = Headers[0].Columns.Count-1;
			if(HeadCols < 0)
				HeadCols = 0;

			int __cols = Headers[0].Columns.Count;
			
			__dataCols = __cols - HeadCols;
			if(__dataCols < 0)
				__dataCols = 0;

			// Every header row becomes a fixed header row in the rendered grid.
			__headRows = Headers.Count;

			// Row 0 sets the column count; shorter later rows are padded with default columns so
			// GetFormatXML and the header tables can index all of them, while longer rows are left
			// as they are.
			for(int i=1; i<Headers.Count; i++)
			{
				for(int j=Headers[i].Columns.Count; j<__cols; j++)
				{
					// if lack column
					Headers[i].Columns.Add();
				}
			}
		}

		// check and correct data
		private void ProcessData()
		{
			// get data count
			XmlDocument __xml = new XmlDocument();
			// With no resolver set, LoadXml does not fetch external resources the XML refers to.
			__xml.XmlResolver = null;
			// Without data XML, DataRows stays as it was set.
			if(DataXml == "" || DataXml == null)
			{
				return;
			}
			__xml.LoadXml(DataXml);
			// Counts the children of the root's first element, i.e. the ROW elements of the
			// ROWGROUP that OnDataBinding writes; whitespace-only nodes are not kept by default,
			// and FUNC rows live in FUNCGROUP, so neither is counted.
			XmlNode __rowData = __xml.DocumentElement.ChildNodes[0].ChildNodes[0];
			int __datarow = 0;
			while(__rowData != null)
			{
				__rowData = __rowData.NextSibling;
				__datarow ++;
			}

			// A DataRows of 0 takes the full count; a larger stored value is cut down to the
			// count, and a smaller one is kept. Example: 10 ROWs with DataRows 4 stay at 4, while
			// DataRows 12 becomes 10.
			if(DataRows == 0)
			{
				DataRows = __datarow;
			}
			else
			{
				if(DataRows > __datarow)
				{
					DataRows = __datarow;
				}
			}
		}

		// acquire xml strings
		private string GetFormatXML()
		{
			// Builds HEADER/COLGROUP with one COL per header row and one CELL per column of row 0,
			// each value escaped by ClearBuggy and type and func lowercased; SetFormatXML parses
			// this same shape back.
			StringBuilder __format = new StringBuilder("<HEADER>\r\n\t<COLGROUP>\r\n");
			for(int i=0; i<Headers.Count; i++)
			{
				__format.Append("\t\t<COL>\r\n");
				// Relies on RectifyHeaders having padded every row to row 0's column count.
				for(int j=0; j<Headers[0].Columns.Count; j++)
				{
					__format.Append("\t\t\t<CELL caption='" + ClearBuggy(Headers[i].Columns[j].Caption));
					__format.Append("' id='" + ClearBuggy(Headers[i].Columns[j].CID));
					__format.Append("' type='" + ClearBuggy(Headers[i].Columns[j].Type.ToString().ToLower()));
					__format.Append("' param='" + ClearBuggy(Headers[i].Columns[j].Param));
					__format.Append("' func='" + ClearBuggy(Headers[i].Columns[j].DefaultFunc.ToLower()));
					__format.Append("' headstyle='" + ClearBuggy(Headers[i].Columns[j].HeadStyle));
					__format.Append("' cellstyle='" + ClearBuggy(Headers[i].Columns[j].CellStyle) +"'></CELL>\r\n");
				}
				__format.Append("\t\t</COL>\r\n");
			}
			__format.Append("\t</COLGROUP>\r\n</HEADER>");

			return __format.ToString();
		}
		private string GetDataXML()
		{
			// When built by OnDataBinding, its cell values were already escaped, so it is returned
			// unchanged.
			return DataXml;
		}

		// set attributes in xml
		private void SetFormatXML(string xml)
		{
			// Empty input leaves Headers unchanged; otherwise Headers is cleared and rebuilt from
			// COL and CELL elements in the GetFormatXML layout.
			if(xml == null || xml == "")
				return;

			XmlDocument __doc = new XmlDocument();
			__doc.XmlResolver = null;
			__doc.LoadXml(xml);
			// Walks from the root to its first child (COLGROUP) and then to that element's first
			// child (the first COL); each COL becomes one Header.
			XmlNode __xn = __doc.DocumentElement.ChildNodes[0].ChildNodes[0];

			Headers.Clear();
			while(__xn != null)
			{
				Header __h = this.Headers.Add();
				XmlNode __colDefn = __xn.ChildNodes[0];
				while(__colDefn != null)
				{
					HeaderColumn __c = __h.Columns.Add();
					// Each CELL must carry all seven attributes; a missing one makes the indexer
					// return null, and reading .Value then throws NullReferenceException.
					__c.CID = __colDefn.Attributes["id"].Value;
					__c.Caption = __colDefn.Attributes["caption"].Value;
					// Parsed case-insensitively, so the lowercased names GetFormatXML writes map
					// back to ColumnType members; an unknown name makes Enum.Parse throw
					// ArgumentException.
					__c.Type = this.StrToColumnType(__colDefn.Attributes["type"].Value);
					__c.Param = __colDefn.Attributes["param"].Value;
					__c.DefaultFunc = __colDefn.Attributes["func"].Value;
					__c.HeadStyle = __colDefn.Attributes["headstyle"].Value;
					__c.CellStyle = __colDefn.Attributes["cellstyle"].Value;

					__colDefn = __colDefn.NextSibling;
				}

				__xn = __xn.NextSibling;
			}


		}
		private void SetDataXML(string xml)
		{
			DataXml = xml;
		}

		#region String/ColumnType Convert
		private ColumnType StrToColumnType(string val)
		{
			return (ColumnType)Enum.Parse(typeof(ColumnType), val, true);
		}
		#endregion
		#endregion

		#region Bindable type check
		/// <SUMMARY>
		///    Determines whether items of the given type are bound directly
		///    as primitive values instead of through their properties.
		/// </SUMMARY>
		private static bool IsBindableType(Type type) 
		{
	        // Items of these types, e.g. ints, strings, DateTime or decimal values, bind as one
	        // column holding item.ToString() instead of one column per property.
	        return (type.IsPrimitive || type == typeof(string) || 
	            type == typeof(System.DateTime) || type == typeof(decimal));
		}
		#endregion

		#region ISerializable Members

		/// <summary>
		/// used for memory duplicating
		/// </summary>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Serialization is delegated to KDAuxSerilizer and paired with the serialization
			// constructor.
			KDAuxSerilizer.Serilize(this, info, context);
		}

		#endregion

		#region Overriden Methods
		protected override void OnInit(EventArgs e)
		{
			// Registering makes the page call LoadPostData on postback, even though the grid
			// renders no input named after its UniqueID.
			Page.RegisterRequiresPostBack(this);
            
			string __sa;
			// Defines a script function named ClientID plus _PostBack that calls preparePostback
			// on the element named by ClientID; the block is registered only once per key.
			__sa = "<script language='javascript'>\r\nfunction "+this.ClientID+"_PostBack()\r\n{"+this.ClientID+".preparePostback();}\r\n</script>\r\n";
			if(!Page.IsClientScriptBlockRegistered(this.ClientID + "_PostBack"))
			{
				Page.RegisterClientScriptBlock(this.ClientID + "_PostBack", __sa);
			}

			string __f = "";
			// Only direct children of the Page are searched, and the first HtmlForm found is used;
			// when none is found, no submit hooks are registered.
			foreach(Control c in Page.Controls)
			{
				if(c is HtmlForm)
				{
					__f = ((HtmlForm)c).Name;
					break;
				}
			}
			if(__f != "")
			{
				// The _Submit wrapper runs preparePostback and then the form's original submit,
				// saved in the _funcSubmit variable.
				__sa = "<script language='javascript'>\r\nfunction "+this.ClientID+"_Submit()\r\n{"+this.ClientID+".preparePostback();"+this.ClientID+"_funcSubmit();}\r\n</script>\r\n";
				if(!Page.IsClientScriptBlockRegistered(this.ClientID + "_Submit"))
				{
					Page.RegisterClientScriptBlock(this.ClientID + "_Submit", __sa);
				}

				// The startup script saves form.submit, replaces it with the wrapper so submits
				// triggered from script also prepare the grid, and attaches _PostBack to the
				// onsubmit event for ordinary submits.
				__sa = "<script language='javascript'>\r\nvar "+this.ClientID+"_funcSubmit = "+__f+".submit;\r\n"+
					__f+".submit="+this.ClientID+"_Submit;\r\n"+
					__f+".attachEvent('onsubmit',"+this.ClientID+"_PostBack);\r\n</script>";
				if(!Page.IsStartupScriptRegistered(this.ClientID + "_StartUp"))
				{
					Page.RegisterStartupScript(this.ClientID + "_StartUp", __sa);
				}
			}
		}

		protected override void OnDataBinding(EventArgs e)
		{
			// Headers are rectified first, so Headers[0] exists and its column count can size
			// every row below.
			base.OnDataBinding (e);
			RectifyHeaders();

			// With paging off, the PagedDataSource enumerates every item; the same instance is
			// reused for the text, value and tag passes by swapping its DataSource.
			PagedDataSource __pagedDataSource = new PagedDataSource();

			__pagedDataSource.CurrentPageIndex = 0;
			__pagedDataSource.AllowPaging = false;
			__pagedDataSource.AllowCustomPaging = false;

			// retrieve data source
			DataSourceResolver __resolver = new DataSourceResolver();
			// The same DataSource is resolved three times, once per member name; text binding only
			// needs a non-null result, while value and tag also need a non-empty member name.
			IEnumerable __resolvedDataSource = __resolver.GetResolvedDataSource(DataSource, TextDataMember);
			bool __useDataSource = (__resolvedDataSource != null);
			IEnumerable __resolvedDataSourceValue = __resolver.GetResolvedDataSource(DataSource, ValueDataMember);
			bool __useDataSourceValue = (
				__resolvedDataSourceValue != null &&
				ValueDataMember != null &&
				ValueDataMember != "");
			IEnumerable __resolvedDataSourceTag = __resolver.GetResolvedDataSource(DataSource, TagDataMember);
			bool __useDataSourceTag = (
				__resolvedDataSourceTag != null &&
				TagDataMember != null &&
				TagDataMember != "");
            

			// Each pass fills one DataTable of string columns named 0, 1, 2 and so on; a table
			// whose pass does not run stays empty and contributes blank attributes.
			DataTable __data = new DataTable();
			DataTable __valueData = new DataTable();
			DataTable __tagData = new DataTable();
			if(__useDataSource)
			{
				__pagedDataSource.DataSource = __resolvedDataSource;
				IEnumerator __dsEnumerator = __pagedDataSource.GetEnumerator();

				try 
				{
					int __propDescCount = 0;
					int __isPrimDataSouce = 0;

					// Column order follows the property descriptors; when the list exposes none,
					// the item type comes from a public int indexer named Item or, failing that,
					// from the first item.
					PropertyDescriptorCollection __props = __pagedDataSource.GetItemProperties(new PropertyDescriptor[0]);
					if(__props == null || __props.Count < 1)
					{
						Type dataSourceType = null;
						object firstDataItem = null;
						IEnumerable paggedEnumerable = __pagedDataSource.DataSource;
						Type paggedEnumerableType = paggedEnumerable.GetType();
						Type[] args = { typeof(int) };
						PropertyInfo itemProperty = paggedEnumerableType.GetProperty("Item",
							BindingFlags.Instance |
							BindingFlags.Static |
							BindingFlags.Public,
							null, null, args, null);
						if (itemProperty != null)
						{
							dataSourceType = itemProperty.PropertyType;
						}

						// A second enumerator is opened only to look at the first item;
						// __dsEnumerator itself is not advanced.
						if (dataSourceType == null || dataSourceType == typeof(object))
						{
							IEnumerator pagedEnumerator = __pagedDataSource.GetEnumerator();
							if(pagedEnumerator.MoveNext())
							{
								firstDataItem = pagedEnumerator.Current;
							}
							if (firstDataItem != null)
							{
								dataSourceType = firstDataItem.GetType();
							}
						}

						// An ICustomTypeDescriptor item supplies its own properties, a
						// primitive-like type gives a single column, and any other type
						// contributes its declared properties.
						if (firstDataItem != null &&
							firstDataItem is ICustomTypeDescriptor)
						{
							__props = TypeDescriptor.GetProperties(firstDataItem);
						}
						else if (dataSourceType != null)
						{
							// Support primitive-typed databinding, such as ArrayList mybinding = {1, 2, 3, 4, 5}
							if (IsBindableType(dataSourceType))
							{
								// Support primitive-typed databinding.
								__isPrimDataSouce = 1;
								__propDescCount = 1;
							}
							else
							{
								__props = TypeDescriptor.GetProperties(dataSourceType);
							}
						}
					}

					if (__isPrimDataSouce == 0)
					{
						// this code only works for non primitive data types.
						__propDescCount = __props.Count;
					}
					
					// Rows are widened to at least the header column count, e.g. 2 properties and
					// 5 columns give 5 table columns, with the last 3 filled with empty strings.
					int __colMax = Math.Max(__propDescCount, Headers[0].Columns.Count);

					for(int i=0; i < __colMax; i++)
					{
						__data.Columns.Add(i.ToString(), typeof(string));
					}

					while(__dsEnumerator.MoveNext())
					{
						object item = __dsEnumerator.Current;
						object[] oo = new object[__colMax];
						for(int i=0; i<__propDescCount; i++)
						{
							string data;
							if(__isPrimDataSouce == 0)
							{
								data = Convert.ToString(__props[i].GetValue(item));
							}
							else
							{
								data = item.ToString();
							}
							// Values are escaped here, so the XML built below can embed them in
							// single-quoted attributes without further escaping.
							oo[i] = ClearBuggy(data);
						}

						// if __pagedDataSource not filled
						for(int i=__propDescCount; i<Headers[0].Columns.Count; i++)
						{
							oo[i] = "";
						}

						__data.Rows.Add(oo);
					}
				}
				finally 
				{
					// Disposing in finally releases a disposable enumerator even when reading a
					// property throws.
					IDisposable disposable = __dsEnumerator as IDisposable;
					if (disposable != null) 
					{
						disposable.Dispose();
					}
				}
			}

			// Same steps as the text pass, writing into __valueData; its cells become value
			// attributes of data rows and func attributes of function rows.
			if(__useDataSourceValue)
			{
				__pagedDataSource.DataSource = __resolvedDataSourceValue;
				IEnumerator __edsEnumerator = __pagedDataSource.GetEnumerator();

				try 
				{
					int __propDescCount = 0;
					int __isPrimDataSouce = 0;

					PropertyDescriptorCollection __props = __pagedDataSource.GetItemProperties(new PropertyDescriptor[0]);
					if(__props == null || __props.Count < 1)
					{
						Type dataSourceType = null;
						object firstDataItem = null;
						IEnumerable paggedEnumerable = __pagedDataSource.DataSource;
						Type paggedEnumerableType = paggedEnumerable.GetType();
						Type[] args = { typeof(int) };
						PropertyInfo itemProperty = paggedEnumerableType.GetProperty("Item",
							BindingFlags.Instance |
							BindingFlags.Static |
							BindingFlags.Public,
							null, null, args, null);
						if (itemProperty != null)
						{
							dataSourceType = itemProperty.PropertyType;
						}

						if (dataSourceType == null || dataSourceType == typeof(object))
						{
							IEnumerator pagedEnumerator = __pagedDataSource.GetEnumerator();
							if(pagedEnumerator.MoveNext())
							{
								firstDataItem = pagedEnumerator.Current;
							}
							if (firstDataItem != null)
							{
								dataSourceType = firstDataItem.GetType();
							}
						}

						if (firstDataItem != null &&
							firstDataItem is ICustomTypeDescriptor)
						{
							__props = TypeDescriptor.GetProperties(firstDataItem);
						}
						else if (dataSourceType != null)
						{
							// Support primitive-typed databinding, such as ArrayList mybinding = {1, 2, 3, 4, 5}
							if (IsBindableType(dataSourceType))
							{
								// Support primitive-typed databinding.
								__isPrimDataSouce = 1;
								__propDescCount = 1;
							}
							else
							{
								__props = TypeDescriptor.GetProperties(dataSourceType);
							}
						}
					}

					if (__isPrimDataSouce == 0)
					{
						// this code only works for non primitive data types.
						__propDescCount = __props.Count;
					}

					int __colMax = Math.Max(__propDescCount, Headers[0].Columns.Count);

					for(int i=0; i < __colMax; i++)
					{
						__valueData.Columns.Add(i.ToString(), typeof(string));
					}

					while(__edsEnumerator.MoveNext())
					{
						object item = __edsEnumerator.Current;
						object[] oo = new object[__colMax];
						for(int i=0; i<__propDescCount; i++)
						{
							string data;
							if(__isPrimDataSouce == 0)
							{
								data = Convert.ToString(__props[i].GetValue(item));
							}
							else
							{
								data = item.ToString();
							}
							oo[i] = ClearBuggy(data);
						}

						// if __pagedDataSource not filled
						for(int i=__propDescCount; i < Headers[0].Columns.Count; i++)
						{
							oo[i] = "";
						}

						__valueData.Rows.Add(oo);
					}
				}
				finally 
				{
					IDisposable disposable = __edsEnumerator as IDisposable;
					if (disposable != null) 
					{
						disposable.Dispose();
					}
				}
			}

			// Same steps again for __tagData, whose cells become tag attributes of data rows and
			// param attributes of function rows.
			if(__useDataSourceTag)
			{
				__pagedDataSource.DataSource = __resolvedDataSourceTag;
				IEnumerator __ftfEnumerator = __pagedDataSource.GetEnumerator();

				try 
				{
					int __propDescCount = 0;
					int __isPrimDataSouce = 0;

					PropertyDescriptorCollection __props = __pagedDataSource.GetItemProperties(new PropertyDescriptor[0]);
					if(__props == null || __props.Count < 1)
					{
						Type dataSourceType = null;
						object firstDataItem = null;
						IEnumerable paggedEnumerable = __pagedDataSource.DataSource;
						Type paggedEnumerableType = paggedEnumerable.GetType();
						Type[] args = { typeof(int) };
						PropertyInfo itemProperty = paggedEnumerableType.GetProperty("Item",
							BindingFlags.Instance |
							BindingFlags.Static |
							BindingFlags.Public,
							null, null, args, null);
						if (itemProperty != null)
						{
							dataSourceType = itemProperty.PropertyType;
						}

						if (dataSourceType == null || dataSourceType == typeof(object))
						{
							IEnumerator pagedEnumerator = __pagedDataSource.GetEnumerator();
							if(pagedEnumerator.MoveNext())
							{
								firstDataItem = pagedEnumerator.Current;
							}
							if (firstDataItem != null)
							{
								dataSourceType = firstDataItem.GetType();
							}
						}

						if (firstDataItem != null &&
							firstDataItem is ICustomTypeDescriptor)
						{
							__props = TypeDescriptor.GetProperties(firstDataItem);
						}
						else if (dataSourceType != null)
						{
							// Support primitive-typed databinding, such as ArrayList mybinding = {1, 2, 3, 4, 5}
							if (IsBindableType(dataSourceType))
							{
								// Support primitive-typed databinding.
								__isPrimDataSouce = 1;
								__propDescCount = 1;
							}
							else
							{
								__props = TypeDescriptor.GetProperties(dataSourceType);
							}
						}
					}

					if (__isPrimDataSouce == 0)
					{
						// this code only works for non primitive data types.
						__propDescCount = __props.Count;
					}
				
					int __colMax = Math.Max(__propDescCount, Headers[0].Columns.Count);

					for(int i=0; i < __colMax; i++)
					{
						__tagData.Columns.Add(i.ToString(), typeof(string));
					}

					while(__ftfEnumerator.MoveNext())
					{
						object item = __ftfEnumerator.Current;
						object[] oo = new object[__colMax];
						for(int i=0; i<__propDescCount; i++)
						{
							string data;
							if(__isPrimDataSouce == 0)
							{
								data = Convert.ToString(__props[i].GetValue(item));
							}
							else
							{
								data = item.ToString();
							}
							oo[i] = ClearBuggy(data);
						}

						// if __pagedDataSource not filled
						for(int i=__propDescCount; i < Headers[0].Columns.Count; i++)
						{
							oo[i] = "";
						}

						__tagData.Rows.Add(oo);
					}
				}
				finally 
				{
					IDisposable disposable = __ftfEnumerator as IDisposable;
					if (disposable != null) 
					{
						disposable.Dispose();
					}
				}
			}

			// The row count comes from the first active pass in text, value, tag order; the other
			// tables may be shorter, and their missing rows yield empty attributes.
			int __dataRows = 0;
			if(__useDataSource)
			{
				__dataRows = __data.Rows.Count;
			}
			else if(__useDataSourceValue)
			{
				__dataRows = __valueData.Rows.Count;
			}
			else if(__useDataSourceTag)
			{
				__dataRows = __tagData.Rows.Count;
			}

			StringBuilder __realdata = new StringBuilder("<DATA>\r\n\t<ROWGROUP>\r\n");
			for(int i=0; i<__dataRows; i++)
			{
				// The last FuncRows rows become FUNC elements and the rest ROW elements. Example:
				// 5 rows with FuncRows 2 give ROWs for rows 0 to 2, FUNCGROUP opens at row 3, and
				// rows 3 and 4 become FUNCs.
				if(i < __dataRows - FuncRows)
				{
					__realdata.Append("\t\t<ROW>\r\n");
					for(int j=0; j<Headers[0].Columns.Count; j++)
					{
						// Column j stays in range because every string table was widened to at
						// least the header column count.
						__realdata.Append("\t\t\t<CELL text='"+((__data.Rows.Count>i)? 
							__data.Rows[i][j].ToString():""));
						__realdata.Append("' value='"+((__valueData.Rows.Count>i)?
							__valueData.Rows[i][j].ToString():""));
						__realdata.Append("' tag='"+((__tagData.Rows.Count>i)? 
							__tagData.Rows[i][j].ToString():"")+"'></CELL>");
					}
					__realdata.Append("\t\t</ROW>\r\n");
				}
				else
				{
					// With fewer rows than FuncRows the first row already starts the function group.
					if(i == __dataRows - FuncRows || i == 0)
					{
						__realdata.Append("\t</ROWGROUP>\r\n\t<FUNCGROUP>\r\n");
					}
					__realdata.Append("\t\t<FUNC>\r\n");
					for(int j=0; j<Headers[0].Columns.Count; j++)
					{
						__realdata.Append("\t\t\t<CELL text='"+((__data.Rows.Count>i)? 
							__data.Rows[i][j].ToString():""));
						__realdata.Append("' func='"+((__valueData.Rows.Count>i)? 
							__valueData.Rows[i][j].ToString():""));
						__realdata.Append("' param='"+((__tagData.Rows.Count>i)? 
							__tagData.Rows[i][j].ToString():"")+"'></CELL>");
					}
					__realdata.Append("\t\t</FUNC>\r\n");
				}
			}
			// With no function rows, or no rows at all, the loop never opened FUNCGROUP, so it is
			// opened here; in every case the output holds one ROWGROUP followed by one FUNCGROUP.
			if(FuncRows==0 || __dataRows==0)
			{
				__realdata.Append("\t</ROWGROUP>\r\n\t<FUNCGROUP>\r\n");
			}
			__realdata.Append("\t</FUNCGROUP>\r\n</DATA>");
			// ProcessData later counts the ROW elements of this string at render time.
			DataXml = __realdata.ToString();
		}

		protected override void AddParsedSubObject(object obj)
		{
			// Only Header children from markup are kept, in markup order; any other parsed object,
			// including literal text, is dropped and not passed to the base.
			Header __h = obj as Header;
			if(__h != null)
			{
				Headers.Add(__h);
			}
		}

		protected override void Render(HtmlTextWriter writer)
		{
			// preRender runs inside Render, so the tables and hidden fields reflect property
			// values as they stand at render time.
			preRender();

			// set intrinsic properties
			writer.AddAttribute("DataXmlID", DataXmlLinkID);
			writer.AddAttribute("HeadRows", __headRows.ToString());
			writer.AddAttribute("HeadCols", HeadCols.ToString());
			writer.AddAttribute("DataCols", __dataCols.ToString());
			writer.AddAttribute("DataRows", DataRows.ToString());
			writer.AddAttribute("FuncRows", FuncRows.ToString());
			writer.AddAttribute("GridColor", ColorToRGBString(GridColor));
			writer.AddAttribute("FixBackColor", ColorToRGBString(FixBackColor));
			writer.AddAttribute("DataBackColor", ColorToRGBString(DataBackColor));
			writer.AddAttribute("SelectBackColor", ColorToRGBString(SelectBackColor));
			writer.AddAttribute("ImagePath", ImagePath);
			writer.AddAttribute("BehaviorPath", BehaviorPath);
			writer.AddAttribute("ReadOnly", ReadOnly.ToString());
			writer.AddAttribute("Enabled", Enabled.ToString());
			writer.AddAttribute("ScrollBars", ((int)ScrollBars).ToString());

			// set style
			writer.AddStyleAttribute("Behavior", "url('" + BehaviorPath + "KDXGrid.htc')");
			writer.AddStyleAttribute("border", "1px solid " + ColorToRGBString(__borderColor));
            if(HttpContext.Current != null)
			{
				// The grid starts fully transparent whenever an HttpContext exists.
				writer.AddStyleAttribute("filter", "alpha(opacity=0)");
			}

			__hScrHeight = ((this.ScrollBars == ScrollBarType.Both || this.ScrollBars == ScrollBarType.Horizonal)?16:0);
			// Rounds Height up so that height minus function rows, 2 px and the horizontal bar is
			// a multiple of 26, matching the row count InitGrid derived. Example: 200 px, no
			// function rows and Auto give 198 % 26 = 16, so Height becomes 200 + 26 - 16 = 210,
			// which is 8 rows of 26 plus 2.
			Height = Unit.Pixel((int)(Height.Value) + 26*(((int)(Height.Value) - FuncRows * 18 - 2 - __hScrHeight)%26 == 0? 0 : 1) - ((int)(Height.Value) - FuncRows * 18 - 2 - __hScrHeight)%26);
			// render containing table
			base.Render(writer);
		}
		#endregion

		#region System.Web.UI.IPostBackDataHandler Members
		/// <summary>
		/// used for inhereting IPostBackDataHandler,
		/// gets posted xml data from hidden field..
		/// </summary>
		public bool LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
		{
			bool __fMod;
			// When the data field is present and non-empty, its value replaces DataXml and the
			// post counts as a change.
			string __sVal = postCollection["__HideInputData__" + this.ClientID];

			if(__sVal != null && __sVal != "")
			{
				SetDataXML(__sVal);

				__fMod = true;
			}
			else
			{
				__fMod = false;
			}

			// Handle data rows.
			__sVal = postCollection["__HideInputDataRows__" + this.ClientID];

			if(__sVal != null && __sVal != "")
			{
				// A non-numeric value makes int.Parse throw FormatException.
				int __postedRows = int.Parse(__sVal);

				// the row count only refers to posted data; without data there are no rows
				this.DataRows = __fMod ? __postedRows : 0;
			}
			else
			{
				__fMod = false;
			}

			// Handle hideinputformats.
			__sVal = postCollection["__HideInputFormat__" + this.ClientID];

			if(__sVal != null && __sVal != "")
			{
				// Headers are rebuilt from the posted format, replacing those parsed from markup.
				SetFormatXML(__sVal);
			}
			else
			{
				__fMod = false;
			}

			// True only when the data, row count and format fields all arrive non-empty; a missing
			// row count or format field reports no change even if data was loaded.
			return __fMod;
		}


		/// <summary>
		/// present for compatibles
		/// </summary>
		public void RaisePostDataChangedEvent()
		{
		}

		#endregion
	}


}
