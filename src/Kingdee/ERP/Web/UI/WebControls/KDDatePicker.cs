/*
 * Renders a date picker as a span holding three text inputs for year, month and day, separator
 * labels and a drop-down image, followed by a hidden pop-up div with a calendar table and hidden
 * tables of weekday and month names. The picker's client-side behaviour comes from the .htc files
 * named under BehaviorPath. Properties keep their values in ViewState, or in private fields for
 * the size and IsShort settings, and every Render rebuilds the whole child tree from them. The
 * date travels between server and client through a hidden field named by HelperID. OnPreRender
 * writes DateValue into that field, and LoadPostData reads the posted text back into DateValue,
 * which clamps it to MinDate..MaxDate.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using System.Globalization;
namespace Kingdee.ERP.Web.UI.WebControls { 
	/// <summary>
	///		KDDatePicker 的摘要说明。
	/// </summary>
	[Serializable()]
	[System.Drawing.ToolboxBitmapAttribute(typeof(KDDatePicker),"kddatepicker.bmp")]
	public class KDDatePicker :System.Web.UI.WebControls.WebControl,IPostBackDataHandler,ISerializable
	{
		#region	构造
		/// <summary>
		/// Renders as a span element; the child controls are not created here but in Render.
		/// </summary>
		public KDDatePicker():base(HtmlTextWriterTag.Span)
		{

		}
		/// <summary>
		/// Deserialization constructor for ISerializable; it pairs with GetObjectData, which hands
		/// the same info and context to KDAuxSerilizer.Serilize.
		/// </summary>
		public KDDatePicker(SerializationInfo info,StreamingContext c):base(HtmlTextWriterTag.Span)
		{
			KDAuxSerilizer.Deserilize(this,info,c);
		}
		#endregion
		#region	 属性

		/// <summary>
		/// Render assigns this to Width when no width was set.
		/// </summary>
		private Unit __defaultWidth=System.Web.UI.WebControls.Unit.Pixel(171);
		private Unit __defaultHeight=System.Web.UI.WebControls.Unit.Pixel(19);
		/// <summary>
		/// Empty until first read; the DateTableWidth and DateTableHeight getters then fill them
		/// from the 278 x 165 pixel defaults below.
		/// </summary>
		private Unit __dateTableWidth;
		private Unit __dateTableHeight;
		private Unit __defaultDateTableWidth= System.Web.UI.WebControls.Unit.Pixel(278);
		private Unit __defaultDateTableHeight=System.Web.UI.WebControls.Unit.Pixel(165);

		//日期的最值范围
		private DateTime __maxDate=DateTime.Parse("9998-12-31");
		/// <summary>
		/// MinDate falls back to this when ViewState has no MinDate; a DateValue of 1800-01-01 is
		/// also shown as empty input boxes by InitInputTable.
		/// </summary>
		private DateTime __minDate=DateTime.Parse("1800-1-1");
		/// <summary>
		/// Captured when the control is constructed; InitInputTable shows it in place of DateValue
		/// when the two compare equal.
		/// </summary>
		private DateTime __defaultDate=DateTime.Today;

		/// <summary>
		/// Font name and size copied into the control's Font by InitWebControlAttribute when those
		/// are empty; the size 9 goes through FontUnit.Parse.
		/// </summary>
		private Font __defaultFont=new Font("宋体",9);
		private Color __defaultDateHeadBColor=Color.FromArgb(118,162,222);
		private Color __defaultDateHeadColor=Color.White;

		//代表日期时间格式的属性
		private SplitCharType __charType;
		/// <summary>
		/// Read by IsShort and directly by getDayInfoFromRes; true selects numeric month input,
		/// split-character separators and short weekday names.
		/// </summary>
		private bool __bShort=true;
		//资源文件替代常量的数组
		private string[] __dayInfo;
		/// <summary>
		/// Filled by getMonthInfoFromRes and indexed by month minus one, so it must be loaded
		/// before the English long-format today text is built.
		/// </summary>
		private string[] __monthInfo;
		//可见的七个基本组件
		private WebControl __popDiv;
		private WebControl __btnOneLeft;
		private WebControl __btnOneRight;
		private WebControl __btnTwoLeft;
		private WebControl __btnTwoRight;
		private Table __inputTable;
		private WebControl __dateTable;
		private System.Web.UI.WebControls.Image __btnDrop;
		private Table __weekRes;
		private Table __monthRes;
		//不可视的七个基本组件
		private WebControl __inputYear;
		private WebControl __inputMonth;
		private WebControl __inputDay;
		private Label __txtYear;
		private Label __txtMonth;
		private Label __txtDay;
		private Label __todayInfo;
		private WebControl __tHead;
		private WebControl __tBody;

		/// <summary>
		/// Culture name used when no Culture is stored in ViewState; as a plain field it is not
		/// kept across postbacks, so it must be set again on each request.
		/// </summary>
		public string cultureinfo="zh-chs";//缺省情况下认为是中文日期格式显示
		/// <summary>
		/// Selected date, stored in ViewState and clamped to MinDate..MaxDate.
		/// </summary>
		public DateTime DateValue
		{

			get
			{
				// With nothing stored, the current time is returned, so an unset picker reports a
				// value that changes between reads.
				object obj=ViewState["DateValue"];
				if(obj!=null)
					return(DateTime)obj;
				else
					return DateTime.Now;
			}
			set
			{
					// Clamps to MaxDate first and then to MinDate; with the default range,
					// 9999-01-01 becomes 9998-12-31 and 1700-01-01 becomes 1800-01-01.
					DateTime dt=(value>MaxDate)?MaxDate:value;
					dt=(dt<MinDate)?MinDate:dt;
					ViewState["DateValue"]=dt;
			}
		}
		/// <summary>
		/// Upper bound, defaulting to 9998-12-31; setting it also pulls DateValue down when
		/// DateValue is later than the new bound.
		/// </summary>
		public DateTime MaxDate
		{
			get
			{
				object obj=ViewState["MaxDate"];
				if (obj!=null)
					return(DateTime)obj;
				else
					return __maxDate;
			}
			set
			{
				// Never stored below MinDate: with MinDate 2000-01-01, assigning 1999-01-01 stores
				// 2000-01-01.
				ViewState["MaxDate"]=(value>MinDate)?value:MinDate;
				// Reads DateValue through its getter, so with no stored value the current time is
				// compared, and a MaxDate earlier than now writes MaxDate into ViewState as the
				// value.
				if (DateValue>MaxDate)
				{
					this.DateValue=this.MaxDate;
				}
			}
		}
		/// <summary>
		/// Lower bound, defaulting to 1800-01-01; mirrors MaxDate, raising DateValue when it falls
		/// below the new bound.
		/// </summary>
		public DateTime MinDate
		{
			get
			{
				object obj=ViewState["MinDate"];
				if (obj!=null)
					return(DateTime)obj;
				else
					return __minDate;
			}
			set
			{
				// Never stored above MaxDate, so MinDate <= MaxDate holds after either setter.
				ViewState["MinDate"]=(value<MaxDate)?value:MaxDate;
				if (DateValue<MinDate)
				{
					this.DateValue=this.MinDate;
				}
			}
		}

		/// <summary>
		/// 控件的简短形式
		/// </summary>
		[DefaultValue(true)]
		public bool IsShort
		{
			get
			{
				return __bShort;
			}
			set
			{
				__bShort=value;
			}
		}
		/// <summary>
		/// Width of the pop-up calendar; only its numeric Value is passed to the client, so the
		/// unit type is dropped.
		/// </summary>
		public Unit DateTableWidth
		{
			get
			{
				// Lazily replaces an empty unit with the 278 px default and keeps it in the field.
				if (__dateTableWidth.IsEmpty)
				{
					__dateTableWidth=this.__defaultDateTableWidth;
				}
				return __dateTableWidth;
				
					
			}
			set
			{
				__dateTableWidth=value;
			}
		}
		public Unit DateTableHeight
		{
			get
			{
				if (__dateTableHeight.IsEmpty)
				{
					__dateTableHeight=this.__defaultDateTableHeight;
				}
				return __dateTableHeight;


			}
			set
			{
				__dateTableHeight=value;
			}
		}

		/// <summary>
		/// 控件分隔符的类型
		/// </summary>
		[Description("日期分隔符")]
		[DefaultValue(SplitCharType.line)]
		public SplitCharType SplitChar
		{
			// The separator is kept in ViewState as its character; "-" maps back to line, "." to
			// dot and any other stored string to slash.
			get
			{
				object o=ViewState["SplitChar"];
				if(o!=null)
				{
					if (((string)o)=="-")
						return SplitCharType.line;
					else
						if (((string)o).Equals("."))
							return SplitCharType.dot;
						else
							return SplitCharType.slash;
				}
				else
					return SplitCharType.line;
			}
			set
			{
				// __charType is assigned, but the getter reads only ViewState.
				__charType=value;
				if (value==SplitCharType.line)
					ViewState["SplitChar"]="-";
				else
					if (value==SplitCharType.dot)
						ViewState["SplitChar"]=".";
					else
						if (value==SplitCharType.slash )
							ViewState["SplitChar"]="/";
			}
		}



		/// <summary>
		/// Culture deciding the layout; elsewhere only a string form exactly equal to "en" takes
		/// the English branches, so any other culture, including "en-US", gets the year-month-day
		/// layout.
		/// </summary>
		public CultureInfo Culture
		{
			get
			{
				// Without a stored culture, a new CultureInfo is built from the cultureinfo field
				// on every read.
				if(ViewState["Culture"]!=null)
					return (CultureInfo)ViewState["Culture"];
				else
					return new System.Globalization.CultureInfo(this.cultureinfo);
			}
			set
			{
				ViewState["Culture"]=value;
			}
		}
		/// <summary>
		/// 控件脚本的路径
		/// </summary>
		[Description("控件的客户端脚本的路径")]
		[DefaultValue("Behaviors/")]
		public string BehaviorPath
		{
			get
			{
				if(ViewState["BehaviorPath"]!=null)
					return (string)ViewState["BehaviorPath"];
				else
					return "Behaviors/";
			}
			set
			{
				ViewState["BehaviorPath"]=value;
			}
		}
		/// <summary>
		/// 控件图片的路径
		/// </summary>
		[Description("控件的客户端图片的路径")]
		[DefaultValue("Images/")]
		public string ImagePath
		{
			// Base URL prefix for the button images; it must end with a separator because file
			// names are appended directly.
			get
			{
				// An "ImagePath" value in the current session overrides ViewState, which in turn
				// overrides the "Images/" default.
				if (HttpContext.Current!=null && HttpContext.Current.Session!=null)
				{
					object o=HttpContext.Current.Session["ImagePath"];
					if(o!=null)
						return (string)o;
				}
				if(ViewState["ImagePath"]!=null)
					return (string)ViewState["ImagePath"];
				else
					return "Images/";
				
			}
			set
			{
				ViewState["ImagePath"]=value;
			}
		}




		/// <summary>
		/// 日期辅助区状态信息隐含元素的唯一标识
		/// </summary>
		protected string HelperID
		{
			get
			{
				// Name of the hidden field shared by OnPreRender, LoadPostData and the client's
				// hiddenName attribute, for example "__Picker1_State" for ClientID Picker1.
				return "__"+this.ClientID+"_State";
			}
		}


		


		/// 初始化WebControl的统一属性，包括Server端和Client端
		private void InitWebControlAttribute(WebControl obj)
		{
			// Writes the default font into this control's own Font when its size or name is empty,
			// so the defaults also show up in this control's rendered style.
			if (this.Font.Size.IsEmpty)
			{
				this.Font.Size=System.Web.UI.WebControls.FontUnit.Parse(this.__defaultFont.Size.ToString());
			}
			if (this.Font.Name.Length==0)
			{
				this.Font.Name=this.__defaultFont.Name;
			}
			obj.Font.Size=this.Font.Size;
			obj.Font.Name=this.Font.Name;
			obj.Width=Unit.Percentage(100);
			obj.Style.Add("border","none");	
			obj.Style.Add("overflow","hidden");
			


		}
		/// <summary>
		/// Copies the font already on this control to a label without filling in defaults.
		/// </summary>
		private void InitLabel(Label obj)
		{
			obj.Font.Size=this.Font.Size;
			obj.Font.Name=this.Font.Name;
			obj.Style.Add("border","none");
		}
		
		/// <summary>
		/// Builds the visible input row: three text inputs with separator labels, an empty spacer
		/// cell and the drop-down image, all added to this control's Controls.
		/// </summary>
		private void InitInputTable()
		{
			__inputTable=new Table();
			__inputTable.CssClass="KDDatePicker_InputTable";
			__inputTable.Attributes.Add("cellspacing","0");
			__inputTable.Attributes.Add("cellpadding","0");
			TableRow mytr=new TableRow();

			TableCell inputMonthCell=new TableCell();
			TableCell txtMonthCell=new TableCell();
			TableCell inputDayCell=new TableCell();
			TableCell txtDayCell=new TableCell();
			TableCell inputYearCell=new TableCell();
			TableCell txtYearCell=new TableCell();
			TableCell btnDropCell=new TableCell();

			
		
			// Cell widths depend on language and format; the English long form widens the first
			// cell to 60px to fit a spelled-out month name.
			if (this.Culture.ToString()=="en")
			{
				if (!IsShort)
				{
					inputMonthCell.Style.Add("Width","60px");
					txtMonthCell.Style.Add("Width","5px");
					inputDayCell.Style.Add("Width","15px");
					txtDayCell.Style.Add("Width","10px");
					inputYearCell.Style.Add("Width","30px");
				}
				else
				{
					inputMonthCell.Style.Add("Width","15px");
					txtMonthCell.Style.Add("Width","7px");
					inputDayCell.Style.Add("Width","15px");
					txtDayCell.Style.Add("Width","7px");
					inputYearCell.Style.Add("Width","30px");
				}
			}
			else
			{
				if (!IsShort)
				{
					inputMonthCell.Style.Add("Width","30px");
					txtMonthCell.Style.Add("Width","12px");
					txtMonthCell.Style.Add("padding-top","2px");
					inputDayCell.Style.Add("Width","12px");
					txtDayCell.Style.Add("Width","12px");
					txtDayCell.Style.Add("padding-top","2px");
					inputYearCell.Style.Add("Width","12px");
					txtYearCell.Style.Add("Width","12px");
					txtYearCell.Style.Add("padding-top","2px");
				}
				else
				{
					inputMonthCell.Style.Add("Width","30px");
					txtMonthCell.Style.Add("Width","7px");
					inputDayCell.Style.Add("Width","12px");
					txtDayCell.Style.Add("Width","7px");
					inputYearCell.Style.Add("Width","12px");
				}
			}
			btnDropCell.Style.Add("Width","17px");

			// Inputs are plain WebControls with an input tag, so the type, value and maxLength
			// attributes are set by hand below.
			this.__inputYear=new WebControl(HtmlTextWriterTag.Input);
			this.__inputMonth=new WebControl(HtmlTextWriterTag.Input);
			this.__inputDay=new WebControl(HtmlTextWriterTag.Input);
			this.__btnDrop=new System.Web.UI.WebControls.Image();
			
			
			__inputYear.Enabled=this.Enabled;
			__inputMonth.Enabled=this.Enabled;
			__inputDay.Enabled=this.Enabled;
			__btnDrop.Enabled=this.Enabled;



			
			//构造过程中会发生中文和英文格式相互交叉引用的情况，需调整__inputYear等的value初值
			//之前就必须判断中英文格式。
			if (this.Culture.ToString() == "en")
			{
				// The flag and cnFlag attributes on the month input tell the client script which
				// format is in use; cnFlag is 1 for every non-English culture.
				if (!IsShort)//英文长格式不显示日期分隔符
				{
					__inputMonth.Attributes.Add("flag", "1");
				
				}
				else
				{
					__inputMonth.Attributes.Add("flag", "0");
				}
				__inputMonth.Attributes.Add("cnFlag", "0");


			}
			else
			{
				__inputMonth.Attributes.Add("cnFlag", "1");

			}
			this.__txtDay=new Label();
			this.__txtMonth=new Label();
			this.__txtYear=new Label();
			this.__txtDay.Width=Unit.Pixel(100);
			this.__txtMonth.Width=Unit.Pixel(100);
			this.__txtYear.Width=Unit.Pixel(100);
			this.__txtDay.CssClass="KDDatePicker_Label";
			this.__txtMonth.CssClass="KDDatePicker_Label";
			this.__txtYear.CssClass="KDDatePicker_Label";


			// Display date taken from DateValue, which may be the clamped stored value or the
			// current time when unset.
			DateTime nowDT=DateValue;


			if(nowDT.Equals(DateTime.Now))
				nowDT=__defaultDate;

			// Only English long format spells the month out: March gives "March", while every
			// other case shows the number "3".
			if (this.Culture.ToString() == "en" )
			{
				if (!IsShort)
				{
					string result = nowDT.Month.ToString();
					switch(result)
					{
						case "1": __inputMonth.Attributes.Add("value","January");break;
						case "2": __inputMonth.Attributes.Add("value","February") ;break;
						case "3": __inputMonth.Attributes.Add("value","March") ;break;
						case "4": __inputMonth.Attributes.Add("value","April");break;
						case "5": __inputMonth.Attributes.Add("value","May");break;
						case "6": __inputMonth.Attributes.Add("value","June");break;
						case "7": __inputMonth.Attributes.Add("value","July");break;
						case "8": __inputMonth.Attributes.Add("value","August");break;
						case "9": __inputMonth.Attributes.Add("value","September");break;
						case "10": __inputMonth.Attributes.Add("value","October");break;
						case "11": __inputMonth.Attributes.Add("value","November");break;
						case "12": __inputMonth.Attributes.Add("value","December");break;
						default:break;
					}

				}
				else
				{
					__inputMonth.Attributes.Add("value",nowDT.Month.ToString());
				}

			}
			else
				__inputMonth.Attributes.Add("value",nowDT.Month.ToString());
			// Day and year are written without padding, so 5 March 2024 becomes "5" and "2024".
			__inputDay.Attributes.Add("value",nowDT.Day.ToString());
			__inputYear.Attributes.Add("value",nowDT.Year.ToString());
			// IDs are derived from ClientID so the client behaviour can find each part; Render
			// clears Controls before rebuilding, which keeps one copy per ID.
			__inputYear.ID="__InputYear__"+this.ClientID;
			__inputYear.CssClass="KDDatePicker_Input";//client and server
			__inputYear.Attributes.Add("maxLength","4");//client only
			__inputYear.Attributes.Add("type", "text");
			//器件可能会重复添加同一ID的
			__inputMonth.ID="__InputMonth__"+this.ClientID;
			__inputMonth.CssClass="KDDatePicker_Input";//client and server
			__inputMonth.Attributes.Add("maxLength","2");//client only
			__inputMonth.Attributes.Add("type","text");
			__inputDay.ID="__InputDay__"+this.ClientID;
			__inputDay.CssClass="KDDatePicker_Input";//client and server
			__inputDay.Attributes.Add("maxLength","2");//client only
			__inputDay.Attributes.Add("type","text");


			__txtYear.ID="__txtYear__"+this.ClientID;
			__txtMonth.ID="__txtMonth__"+this.ClientID;
			__txtDay.ID="__txtDay__"+this.ClientID;
			// Separators: English long gives "March 15,2024", English short with slash
			// "3/15/2024", other cultures short with line "2024-3-15" and long "2024年3月15日".
			string[] strResult=getInputInfoFromRes();
			__txtYear.Text=strResult[0];
			__txtMonth.Text=strResult[1];
			__txtDay.Text=strResult[2];
			__txtYear.Attributes.Add("oldValue",strResult[0]);
			__txtMonth.Attributes.Add("oldValue",strResult[1]);
			__txtDay.Attributes.Add("oldValue",strResult[2]);
			//无效也就是在构造控件的时候显示为““
			if(nowDT.Year==1800&&nowDT.Month==1&&nowDT.Day==1)
			{
				// The 1800-01-01 date, equal to the default MinDate, is rendered as blank inputs
				// and blank separator labels.
				__inputMonth.Attributes.Add("value","");
				__inputDay.Attributes.Add("value","");
				__inputYear.Attributes.Add("value","");

				__txtYear.Text="";
				__txtMonth.Text="";
				__txtDay.Text="";



			}
			
			// The cells keep their month/day/year names, but for non-English cultures they receive
			// year, month and day in that order, so the widths set above apply to those slots.
			if (this.Culture.ToString()=="en")
			{
				inputMonthCell.Controls.Add(__inputMonth);
				txtMonthCell.Controls.Add(__txtMonth);
				inputDayCell.Controls.Add(__inputDay);
				txtDayCell.Controls.Add(__txtDay);
				inputYearCell.Controls.Add(this.__inputYear);
				txtYearCell.Controls.Add(this.__txtYear);
			}
			else
			{
				// Year goes first here, so the year input sits in the 30px cell named for the
				// month.
				inputMonthCell.Controls.Add(this.__inputYear);
				txtMonthCell.Controls.Add(this.__txtYear);
				inputDayCell.Controls.Add(__inputMonth);
				txtDayCell.Controls.Add(__txtMonth);
				inputYearCell.Controls.Add(__inputDay);
				txtYearCell.Controls.Add(__txtDay);
			}


			__btnDrop.ID="__btnDrop__"+this.ClientID;
			__btnDrop.CssClass="KDDatePicker_Button";//only for server
			__btnDrop.Attributes.Add("border","0");//client only
			// Image file names are appended straight to ImagePath.
			__btnDrop.ImageUrl=ImagePath+"btn_select_date_1.gif";
			// The gray filter style marks the drop-down image as disabled.
			if(!Enabled)
				__btnDrop.Style.Add("filter","gray");
			btnDropCell.Controls.Add(__btnDrop);


			
			// Cell order fixes the on-screen order; the unnamed empty cell sits between the last
			// separator and the drop-down button.
			mytr.Controls.Add(inputMonthCell);
			mytr.Controls.Add(txtMonthCell);
			mytr.Controls.Add(inputDayCell);
			mytr.Controls.Add(txtDayCell);
			mytr.Controls.Add(inputYearCell);
			mytr.Controls.Add(txtYearCell);	
			mytr.Controls.Add(new TableCell());
			mytr.Controls.Add(btnDropCell);
			
			__inputTable.Controls.Add(mytr);
			// Added to Controls so base.Render writes it inside the span.
			this.Controls.Add(__inputTable);





		}



		

		//DateTable
		private void InitDateTable()
		{
			// Builds the pop-up calendar: a hidden div holding the date table and the two hidden
			// name tables. The div is not added to Controls; Render writes it after the span.
			__popDiv=new WebControl(HtmlTextWriterTag.Div);
			__popDiv.ID="__DateDiv__"+this.ClientID;//client only
			// Passes only the numeric parts, so 278 px becomes "278".
			__popDiv.Attributes.Add("TableWidth",this.DateTableWidth.Value.ToString());//client only
			__popDiv.Attributes.Add("TableHeight",this.DateTableHeight.Value.ToString());//client only
				
			//设置客户端初始属性不显示
			__popDiv.Style.Add("display","none");

			__dateTable=new WebControl(HtmlTextWriterTag.Table);

			__dateTable.ID="__DateTable__"+this.ClientID;//client only

			__dateTable.CssClass="KDDatePicker_DateTable";//all
			
			__dateTable.Attributes.Add("cellspacing","0");
			__dateTable.Attributes.Add("cellpadding","0");//client only
			// The date table has its own behaviour file, separate from the one on the outer span.
			__dateTable.Style.Add("behavior","url("+this.BehaviorPath+"KDDatepicker_Sub.htc)");//client only
			InitDateHead();
			InitDateBody();
			// Must run before the today text below, since the English long form reads __monthInfo.
			getDayInfoFromRes();
			getMonthInfoFromRes();
			TableRow row=new TableRow();
			row.CssClass="KDDatePicker_Today";//server only
			TableCell mycell=new TableCell();
			mycell.ColumnSpan=7;
			mycell.CssClass="KDDatePicker_Today_Cell";//server only
			this.__todayInfo=new Label();
			__todayInfo.CssClass="DTTODAY";
			string dotString;
			// Compares the enum's member names, so renaming line or dot in SplitCharType changes
			// which separator is chosen here.
			if (this.SplitChar.ToString()=="line")
			{
				dotString="-";
			}
			else if (this.SplitChar.ToString()=="dot")
			{
				dotString=".";
			}
			else
			{
				dotString="/";
			}


			// Today's text always uses the server clock, not DateValue; for example 15 March 2024
			// in English short with dot gives "Today: 3.15.2024".
			if (this.Culture.ToString()=="en")
			{
				if (!IsShort)
				{
					// The long form gives "Today: March 15,2024", with the month name taken from
					// resources.
					this.__todayInfo.Text="Today: "+this.__monthInfo[DateTime.Now.Date.Month-1]+" "+DateTime.Now.Date.Day.ToString()+","+DateTime.Now.Date.Year.ToString();
					
				}
				else
				{
					this.__todayInfo.Text="Today: "+DateTime.Now.Date.Month.ToString()+dotString+DateTime.Now.Date.Day.ToString()+dotString+DateTime.Now.Date.Year.ToString();
				}
				
			}
			else
			{
				if (!IsShort)
				{
					this.__todayInfo.Text="今天："+DateTime.Now.Date.Year.ToString()+"年"+DateTime.Now.Date.Month.ToString()+"月"+DateTime.Now.Date.Day.ToString()+"日";
				}
				else
					this.__todayInfo.Text="今天："+DateTime.Now.Date.Year.ToString()+dotString+DateTime.Now.Date.Month.ToString()+dotString+DateTime.Now.Date.Day.ToString();
			}
			// hVal carries year, zero-based month and day, for example "2024,2,15" for 15 March
			// 2024, matching the zero-based months sent in the InnerMax and InnerMin attributes.
			this.__todayInfo.Attributes.Add("hVal",DateTime.Now.Year.ToString()+","+(DateTime.Now.Month-1).ToString()+","+DateTime.Now.Day.ToString());


			mycell.Controls.Add(this.__todayInfo);	

			row.Controls.Add(mycell);
			__dateTable.Controls.Add(this.__tHead);
			__dateTable.Controls.Add(this.__tBody);
			__dateTable.Controls.Add(row);
			// The week and month tables go into the div beside the date table, kept hidden so
			// their text serves only as data.
			__popDiv.Controls.Add(__dateTable);
			__popDiv.Controls.Add(this.__weekRes);
			__popDiv.Controls.Add(this.__monthRes);

		}
		
		
		/// 构造 object KDDatePicker 日期体
		
		private void InitDateBody()
		{
			// Creates a 7-by-7 grid of empty cells; nothing fills them on the server.
			__tBody=new WebControl(HtmlTextWriterTag.Tbody);
			__tBody.Width=Unit.Percentage(100);
			//使得表格中的单元格横向居中
			__tBody.Attributes.Add("align","center");
			// Only the first row gets the top CSS class and the extra top padding, 2px in its
			// first cell and 1px in the rest.
			for(int i=0;i<7;i++)
			{
				TableRow mytr=new TableRow();
				if(i==0)
					mytr.CssClass="KDDatePicker_Body_Top";
				for(int j=0;j<7;j++)
				{
					TableCell mytd=new TableCell();
					if(i==0)
					{
						if(j==0)
						{
							mytd.Style.Add("padding-top","2px");
						}
						else
							mytd.Style.Add("padding-top","1px");
					}
					mytr.Controls.Add(mytd);
				}
			__tBody.Controls.Add(mytr);
			}
		}


		/// <summary>
		/// Builds the calendar header as one thead row whose single cell spans 7 columns and holds
		/// a nested table with four navigation images around three selection cells.
		/// </summary>
		private void InitDateHead()
		{
			__tHead=new WebControl(HtmlTextWriterTag.Thead);
			__tHead.CssClass="KDDatePicker_DateHead";
			Table headTable=new Table();
			headTable.CssClass="KDDatePicker_DateHead_Table";
			TableRow row1=new TableRow();
			TableRow row2=new TableRow();
			TableCell headCell=new TableCell();
			TableCell brnOneLeftArrayImg=new TableCell();
			TableCell cellYearSel=new TableCell();
			TableCell brnOneRightArrayImg=new TableCell();
			TableCell cellMonthSel=new TableCell();
			TableCell brnTwoLeftArrayImg=new TableCell();
			TableCell cellQuarterSel=new TableCell();
			TableCell brnTwoRightArrowImg=new TableCell();


			//子图标建立 按钮对上一年切换
			brnOneLeftArrayImg.Width=Unit.Pixel(17);
			this.__btnOneLeft=new WebControl(HtmlTextWriterTag.Img);
			this.__btnOneLeft.ID="__btnOneLeft__"+this.ClientID;
			this.__btnOneLeft.Attributes.Add("src",this.ImagePath+"btn_select_left_1.gif");
			this.InitImageButton(this.__btnOneLeft);
			brnOneLeftArrayImg.Controls.Add(this.__btnOneLeft);
			cellYearSel.Width=Unit.Pixel(80);
			cellYearSel.Attributes.Add("align","center");
			//对下一年的切换
		
			brnOneRightArrayImg.Width=Unit.Pixel(17);
			this.__btnOneRight=new WebControl(HtmlTextWriterTag.Img);
			this.__btnOneRight.ID="__btnOneRight__"+this.ClientID;
			this.__btnOneRight.Attributes.Add("src",this.ImagePath+"btn_select_right_1.gif");
			this.InitImageButton(this.__btnOneRight);
			brnOneRightArrayImg.Controls.Add(this.__btnOneRight);
			cellMonthSel.Width=Unit.Pixel(48);


			//子图标建立 按对上一个月的切换
			brnTwoLeftArrayImg.Width=Unit.Pixel(17);
			this.__btnTwoLeft=new WebControl(HtmlTextWriterTag.Img);
			this.__btnTwoLeft.ID="__btnTwoLeft__"+this.ClientID;
			this.__btnTwoLeft.Attributes.Add("src",this.ImagePath+"btn_select_left_1.gif");
			this.InitImageButton(this.__btnTwoLeft);
			brnTwoLeftArrayImg.Controls.Add(this.__btnTwoLeft);
			cellQuarterSel.Width=Unit.Pixel(45);
			cellQuarterSel.Attributes.Add("align","center");

			//子图标建立 按对下一个月的切换
			brnTwoRightArrowImg.Width=Unit.Pixel(17);
			this.__btnTwoRight=new WebControl(HtmlTextWriterTag.Img);
			this.__btnTwoRight.ID="__btnTwoRight__"+this.ClientID;
			this.__btnTwoRight.Attributes.Add("src",this.ImagePath+"btn_select_right_1.gif");
			this.InitImageButton(this.__btnTwoRight);
			brnTwoRightArrowImg.Controls.Add(this.__btnTwoRight);


			// Header order is left button, year cell, right button, month cell, left button, cell
			// named quarter, right button; the selection cells stay empty on the server.
			row1.Controls.Add(brnOneLeftArrayImg);
			row1.Controls.Add(cellYearSel);
			row1.Controls.Add(brnOneRightArrayImg);
			row1.Controls.Add(cellMonthSel);
			row1.Controls.Add(brnTwoLeftArrayImg);
			row1.Controls.Add(cellQuarterSel);
			row1.Controls.Add(brnTwoRightArrowImg);
			headTable.Controls.Add(row1);




			// colspan 7 lets the header span the seven day columns of the body.
			headCell.Attributes.Add("colspan","7");
			headCell.Controls.Add(headTable);
			row2.Controls.Add(headCell);
			//添加到头部
			__tHead.Controls.Add(row2);
		}

		
		/// <summary>
		/// 构造 object ImageButton 的一些共有属性值
		/// </summary>
		private void InitImageButton(WebControl obj)
		{
			// Every navigation image gets the same 16x16 size and no border.
			obj.Attributes.Add("border", "0");
			obj.Width = Unit.Pixel(16);
			obj.Height = Unit.Pixel(16);
		}
		/// <summary>
		/// 从资源文件中获取字符串类型输入值
		/// </summary>
		/// <returns></returns>
		private string[] getInputInfoFromRes()
		{
			// Returns the three separator label texts in year, month, day order, matching
			// __txtYear, __txtMonth and __txtDay.
			string[] result=new string[3];
			string strTemp;
			// SplitChar maps to exactly one character here.
			if (this.SplitChar==SplitCharType.line)
					strTemp="-";
			else
				if (this.SplitChar==SplitCharType.dot)
					strTemp=".";
				else
					strTemp="/";
			// In long form the separators are fixed words or spaces and ignore SplitChar.
			if (!IsShort)
			{
				if (this.Culture.ToString()=="en")
				{
					result[0]="";
					result[1]=" ";
					result[2]=",";
				}
				else
				{
					result[0]="年";
					result[1]="月";
					result[2]="日";
				}
			}
			else
				if(strTemp.Length==0)
			{
				result[0]=KDResource.GetResource("DP_DA_Year",this.Culture);
				result[1]=KDResource.GetResource("DP_DA_Month",this.Culture);
				result[2]=KDResource.GetResource("DP_DA_Day",this.Culture);
			}
			else
			{
				// English places the year last, so its label is empty and month and day carry the
				// separator; other cultures leave the day label empty.
				if (this.Culture.ToString()=="en")
				{
					result[0]="";
					result[1]=strTemp;
					result[2]=strTemp;
				}
				else
				{
					// For example, line gives "2024-3-15" once the inputs are in year, month, day
					// order.
					result[0]=strTemp;
					result[1]=strTemp;
					result[2]="";
				}
			}
			return result;
		}
		/// <summary>
		/// Loads the seven weekday names Sunday first into __dayInfo and writes them into a hidden
		/// single-row table that the client can read by its ID.
		/// </summary>
		private void getDayInfoFromRes()
		{
			this.__weekRes=new Table();

			__weekRes.ID="__WeekRes__"+this.ClientID;
            
			__weekRes.Style.Add("display","none");
			TableRow __row=new TableRow();
			__dayInfo=new string[7];
			// Short form uses the abbreviated resource keys, long form the fuller names.
			if (__bShort)
			{
				__dayInfo[0]=KDResource.GetResource("DP_DT_Su",this.Culture);
				__dayInfo[1]=KDResource.GetResource("DP_DT_M",this.Culture);
				__dayInfo[2]=KDResource.GetResource("DP_DT_T",this.Culture);
				__dayInfo[3]=KDResource.GetResource("DP_DT_W",this.Culture);
				__dayInfo[4]=KDResource.GetResource("DP_DT_Th",this.Culture);
				__dayInfo[5]=KDResource.GetResource("DP_DT_F",this.Culture);
				__dayInfo[6]=KDResource.GetResource("DP_DT_S",this.Culture);
			}
			else
			{
				__dayInfo[0]=KDResource.GetResource("DP_DT_Sun",this.Culture);
				__dayInfo[1]=KDResource.GetResource("DP_DT_Mon",this.Culture);
				__dayInfo[2]=KDResource.GetResource("DP_DT_Tues",this.Culture); 
				__dayInfo[3]=KDResource.GetResource("DP_DT_Wed",this.Culture);
				__dayInfo[4]=KDResource.GetResource("DP_DT_Thurs",this.Culture); 
				__dayInfo[5]=KDResource.GetResource("DP_DT_Fri",this.Culture);
				__dayInfo[6]=KDResource.GetResource("DP_DT_Sat",this.Culture);
			}
			// One cell per weekday, in the same Sunday-first order as __dayInfo.
			for(int i = 0;i < 7; i++)
			{
				TableCell cell=new TableCell();
				cell.Text=__dayInfo[i];
				__row.Controls.Add(cell);
			}
			__weekRes.Controls.Add(__row);
		}
		/// <summary>
		/// Loads the twelve month names January first into __monthInfo and writes them into a
		/// hidden single-row table for the client.
		/// </summary>
		private void getMonthInfoFromRes()
		{
			this.__monthRes=new Table();

			this.__monthRes.ID="__MonthRes__"+this.ClientID;
            
			this.__monthRes.Style.Add("display","none");
			TableRow __row=new TableRow();
			__monthInfo=new string[12];
			// Index 0 is January, so lookups use month minus one.
			__monthInfo[0]=KDResource.GetResource("DP_MN_Jan",this.Culture);
			__monthInfo[1]=KDResource.GetResource("DP_MN_Feb",this.Culture);    
			__monthInfo[2]=KDResource.GetResource("DP_MN_Mar",this.Culture);
			__monthInfo[3]=KDResource.GetResource("DP_MN_Apr",this.Culture);    
			__monthInfo[4]=KDResource.GetResource("DP_MN_May",this.Culture);   
			__monthInfo[5]=KDResource.GetResource("DP_MN_Jun",this.Culture);   
			__monthInfo[6]=KDResource.GetResource("DP_MN_Jul",this.Culture);   
			__monthInfo[7]=KDResource.GetResource("DP_MN_Aug",this.Culture);   
			__monthInfo[8]=KDResource.GetResource("DP_MN_Sep",this.Culture);   
			__monthInfo[9]=KDResource.GetResource("DP_MN_Oct",this.Culture);   
			__monthInfo[10]=KDResource.GetResource("DP_MN_Nov",this.Culture);   
			__monthInfo[11]=KDResource.GetResource("DP_MN_Dec",this.Culture);    
			for(int i = 0; i < 12; i++)
			{
				TableCell cell=new TableCell();
				cell.Text=__monthInfo[i];
				__row.Controls.Add(cell);
			}
			__monthRes.Controls.Add(__row);
		}		
		
		/// <summary>
		/// True only when hosted by a designer site that reports design mode.
		/// </summary>
		private bool RunningInDesignMode()
		{
			return Site != null && Site.DesignMode;
		}
		/// <summary>
		/// Adds the attributes the client behaviour reads on the outer span: image path,
		/// hidden-field name, value, enabled state and the date range.
		/// </summary>
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			// Base attributes such as style and CSS class are written first.
			base.AddAttributesToRender (writer);
			//设置了行为特性
			writer.AddStyleAttribute("behavior","url("+this.BehaviorPath+"kddatePicker.htc)");//client only
			writer.AddAttribute("Class","KDDatePicker");
			writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding,"0px");
			writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing,"0px");
			// hiddenName gives the client the ID of the field that OnPreRender registers.
			writer.AddAttribute("hiddenName",this.HelperID);
			writer.AddAttribute("ImagePath",this.ImagePath);
			writer.AddAttribute("InnerDateValue",this.DateValue.ToShortDateString());
			writer.AddAttribute("InnerEnabled",this.Enabled.ToString());
			
			writer.AddAttribute("InnerMaxYear",this.MaxDate.Year.ToString());
			// Months are sent zero-based: December gives "11", January "0".
			writer.AddAttribute("InnerMaxMonth",(this.MaxDate.Month-1).ToString());
			writer.AddAttribute("InnerMaxDay",this.MaxDate.Day.ToString());
			
			writer.AddAttribute("InnerMinYear",this.MinDate.Year.ToString());
			writer.AddAttribute("InnerMinMonth",(this.MinDate.Month-1).ToString());
			writer.AddAttribute("InnerMinDay",this.MinDate.Day.ToString());
		}

		/// <summary>
		/// Rebuilds the child tree on every render from the current property values.
		/// </summary>
		protected override void Render(HtmlTextWriter writer)
		{
			// Clearing first stops a second render from adding duplicate children with the same
			// IDs.
			this.Controls.Clear();
			InitInputTable();
			InitDateTable();
			// Applies the 171 px default only when no width was set, before base.Render writes the
			// style.
			if (this.Width.IsEmpty)
			{
				Width=this.__defaultWidth;
			}
			// Writes the span with the input table, then the pop-up div right after it, outside
			// the span.
			base.Render (writer);
			__popDiv.RenderControl(writer);
		
		}
		#endregion

		#region ISerializable Members

		/// <summary>
		/// Serialization is handed to KDAuxSerilizer, the counterpart of the deserialization
		/// constructor.
		/// </summary>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			KDAuxSerilizer.Serilize(this,info,context);
		}
		#endregion

		/// <summary>
		/// Registers for postback so LoadPostData runs on every postback, since no posted field has
		/// this control's own name.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			base.OnInit (e);
			this.Page.RegisterRequiresPostBack(this);

		}
		protected override void OnPreRender(EventArgs e)
		{
			// The hidden field holds DateValue.ToString() in the current culture's format, which
			// is the same format LoadPostData compares against.
			base.OnPreRender(e);
			//隐藏状态域自动绑定客户端辅助区发生的变化 客户端blur事件
			this.Page.RegisterHiddenField(this.HelperID,this.DateValue.ToString());

		}

		#region IPostBackDataHandler 成员

		/// <summary>
		/// Reads the hidden field back into DateValue; returns true only when the posted text
		/// differs from the current value's text.
		/// </summary>
		public bool LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
		{
			// Uses the same string form as the hidden field, so an unchanged date compares equal
			// and nothing is assigned.
			string prevDaValue=Convert.ToString(this.DateValue);
			// Null when the field was not posted; it then differs, Convert.ToDateTime returns
			// DateTime.MinValue and the setter clamps that to MinDate.
			string tempDaValue=postCollection[this.HelperID];
			if (!prevDaValue.Equals(tempDaValue))
			{
				// Text that does not parse as a date throws here; a parsed value still passes
				// through the DateValue clamp.
				this.DateValue=Convert.ToDateTime(tempDaValue);
				// Returning true makes the page call RaisePostDataChangedEvent, which raises
				// nothing.
				return true;
			}
			return false;
		}

		/// <summary>
		/// Empty: a changed date only updates DateValue and raises no event.
		/// </summary>
		public void RaisePostDataChangedEvent()
		{
		}

		#endregion


	}
}
