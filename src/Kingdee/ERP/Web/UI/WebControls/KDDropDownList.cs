/*
 * A server-side drop-down control that renders as a span holding a one-row table (a label or text
 * box, plus a button) and a hidden, absolutely positioned div that lists every item as a table
 * row; client behaviors loaded by URL handle the interaction. SelectedIndex, Text and Value live
 * in ViewState and are kept in step: the Text and Value setters search the items and then go
 * through the SelectedIndex setter, which rewrites the other two. Each Render rebuilds the child
 * tree from the current items and registers two hidden fields carrying index and text. On
 * postback, LoadPostData reads those fields back, and RaisePostBackEvent raises
 * SelectedIndexChanged. The file also holds a converter and a designer that offer the
 * '+'-separated parts of a KDF7Selector's TextFormat as choices for its CheckField property.
 */
namespace Kingdee.ERP.Web.UI.WebControls
{
	using System;
	using System.Drawing;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.ComponentModel;
	using System.Runtime.Serialization;
	using System.Collections;
	using System.Collections.Specialized;
	using System.Drawing.Design;
	using System.Globalization;
	using System.Web.UI.Design;

	/// <summary>
	/// Serializable together with ISerializable routes serialization through GetObjectData and the
	/// (SerializationInfo, StreamingContext) constructor below, which must agree on the "KDItems"
	/// key.
	/// </summary>
	[
	DefaultEvent("SelectedIndexChanged"),
	DefaultProperty("Items"),
	System.Drawing.ToolboxBitmap(typeof(KDDropDownList),"KDDropDownList.bmp"),
	Serializable(),
	ParseChildren(true,"Items"),
	ControlBuilderAttribute(typeof(DropDownListControlBuilder)),
	Designer(typeof(DropDownListControlDesigner))
	]
	public class KDDropDownList : System.Web.UI.WebControls.WebControl,IPostBackDataHandler,IPostBackEventHandler,ISerializable
	{
		/// <summary>
		/// The Items getter rewrites this field, so it is only current after Items has been read;
		/// the Value setter, the SelectedIndex setter and InitList all use it directly.
		/// </summary>
		private DropDownListItemCollection __items = null;								//下拉列表中的选项集		
		private int __listWidth;													//下拉列表的宽度
		private int __listHeight;													//下拉列表的高度
		private Unit __defaultWidth;												//缺省的控件的宽度
		private Unit __defaultHeight;												//缺省的控件的高度
		private Unit __defaultBorderWidth;											//缺省的控件的边框宽度
		private System.Drawing.Color __defaultBorderColor;							//缺省的控件的边框颜色
		private System.Drawing.Color __defaultSelectedColor;						//缺省选中的选项的背景颜色
		private BorderStyle __defaultBorderStyle;									//缺省的控件的边框样式
		private string __defaultHtcPath;											//缺省的行为库的路径
		private string __defaultImagePath;											//缺省的图片路径
		private Font __defaultFont;													//缺省的字体
		private Object __dataSource;												//绑定的DataSource对象
		private KDInputTextBox __inputBox;											//当控件以Combo形式作为输入时使用的输入框
		private KDInputButton __inputButton;										//当控件以DropDownList/DropDownCombo形式作为输入时使用的下拉按钮
		private System.Web.UI.WebControls.Label __label;							//当控件以DropDownList形式作为输入时使用的选项显示框
		private WebControl __listDiv;												//绝对定位的层,用以包含下拉列表内容
		private WebControl __listContentDiv;										//下拉列表内容层，可用行为表示可选和已选项的颜色
		private static readonly object EventSelectedIndexChanged = new object();	//控件SelectedIndexChanged事件Flag，用以定义事件、触发和注销事件

		/// <summary>
		/// The Span tag makes the outer element a span; the width, height and border defaults set
		/// here are applied later, in InitComb, and only to values still unset.
		/// </summary>
		public KDDropDownList(): base(System.Web.UI.HtmlTextWriterTag.Span)
		{
			__defaultBorderColor	= System.Drawing.Color.FromArgb(127,157,185);	//灰蓝色
			__defaultSelectedColor	= System.Drawing.Color.FromArgb(73,137,208);	//蓝色
			__defaultFont			= new System.Drawing.Font("宋体",9.0f); 											//九号宋体		
			__defaultHtcPath		= "Behaviors/";																			//缺省的行为路径,"Behaviors"
			__defaultImagePath		= "Images/";																		//缺省的图片路径,"Images",但在使用前后会被session["ImagePath"]的值覆盖
			__defaultBorderStyle	= BorderStyle.None;																	//缺省的边框样式为：无
			__defaultBorderWidth	= Unit.Pixel(1); 																		//缺省的边框宽度为：1px
			__defaultWidth			= Unit.Pixel(100);																		//缺省的控件宽度为：100px
			__defaultHeight			= Unit.Pixel(19);																		//缺省的控件高度为：19px

			__listWidth				= 0;																				//缺省的列表宽度为/0px,其余的缺省值由客户端脚本程序指定
			__listHeight			= 100;																				//缺省的列表高度为/100px,其余的缺省值由客户端脚本程序指定
			// The control's own Font starts filled, so InitComb's fallback to __defaultFont only
			// takes effect if these values are cleared afterwards.
			Font.Name				="宋体";
			Font.Size				=FontUnit.Parse("9pt");
		}

		//从SerializationInfo中重构一个下拉列表
		public KDDropDownList(SerializationInfo info,StreamingContext c): base(System.Web.UI.HtmlTextWriterTag.Span)
		{
			__defaultBorderColor	= System.Drawing.Color.FromArgb(127,157,185);	//灰蓝色
			__defaultSelectedColor	= System.Drawing.Color.FromArgb(73,137,208);	//蓝色
			__defaultFont			= new System.Drawing.Font("宋体",9.0f); 											//九号宋体		
			__defaultHtcPath		= "Behaviors/";																			//缺省的行为路径,"Behaviors"
			__defaultImagePath		= "Images/";																		//缺省的图片路径,"Images",但在使用前后会被session["ImagePath"]的值覆盖
			__defaultBorderStyle	= BorderStyle.None;																	//缺省的边框样式为：无
			__defaultBorderWidth	= Unit.Pixel(1); 																		//缺省的边框宽度为：1px
			__defaultWidth			= Unit.Pixel(100);																		//缺省的控件宽度为：100px
			__defaultHeight			= Unit.Pixel(19);																		//缺省的控件高度为：19px

			__listWidth				= 0;																				//缺省的列表宽度为/0px,其余的缺省值由客户端脚本程序指定
			__listHeight			= 100;																				//缺省的列表高度为/100px,其余的缺省值由客户端脚本程序指定
			Font.Name				="宋体";
			Font.Size				=FontUnit.Parse("9pt");
			
			//处理序列化时子控件的内容：KDItem
			DropDownListItemCollection items=(DropDownListItemCollection)info.GetValue("KDItems",typeof(DropDownListItemCollection));
			// The getter hands back the collection held in ViewState, so it is cleared and
			// refilled item by item rather than replaced, keeping the ViewState entry and __items
			// the same object.
			Items.Clear();
			foreach(DropDownListItem item in items)
				Items.Add(item);
			//其余的内容交由KDAuxSerilizer序列化器处理
			KDAuxSerilizer.Deserilize(this,info,c);
		}//end of 

		//获得或设置下拉列表中的“选项”
		[
		Category("Data"),
		PersistenceMode(PersistenceMode.InnerDefaultProperty),
		MergableProperty(true)
		]
		public DropDownListItemCollection Items
		{
			get
			{
				// The collection lives in ViewState, so items survive round trips. The field is
				// refreshed on each read and is null until Items is first accessed. The entry is
				// marked dirty on each read, because the collection changes in place and a read
				// before view-state tracking would otherwise leave it unsaved.
				__items = (DropDownListItemCollection) ViewState["Items"];
				if (__items == null)
				{
					__items = new DropDownListItemCollection();
					ViewState["Items"] = __items;
				}
				ViewState.SetItemDirty("Items", true);
				return __items;
			}
		}//end of

		/// <summary>
		/// Held in a plain field, not ViewState, so it must be assigned again on each request
		/// before DataBind.
		/// </summary>
		[
		Category("Data"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Bindable(true)
		]
		public Object DataSource
		{
			get
			{
				return __dataSource;
			}
			set
			{
				//如果值不为空，并且没有实现IListSource、IEnumerator接口，那么就抛出异常
				if (value != null && !(value is IListSource) && !(value is IEnumerable))
					throw new ArgumentException("Invalid DataSource Type",ClientID);
				// Reached only for null, an IListSource or an IEnumerable; anything else throws
				// above, with ClientID as the parameter name.
				__dataSource = value;
			}
		}//end of DataSource

		/// <summary>
		/// Passed with DataSource to DataSourceResolver in OnDataBinding; it reads as empty when
		/// never set.
		/// </summary>
		[
		Category("Data")
		]
		public string DataMember
		{
			get
			{
				object member = ViewState["DataMember"];
				if (member != null)
					return (string) member;
				return string.Empty;
			}
			set
			{
				ViewState["DataMember"] = value;
			}
		}//end of DataMember

		/// <summary>
		/// Setting this or any of the Value, Key or Tag field names switches OnDataBinding to
		/// reading named properties from each source object.
		/// </summary>
		[
		Category("Data")
		]
		public string DataTextField
		{
			get
			{
				object obj = ViewState["DataTextField"];
				if (obj != null)
					return (string) obj;
				return string.Empty;
			}
			set
			{
				ViewState["DataTextField"] = value;
			}
		}//end of DataTextField

		/// <summary>
		/// Read with no format string, so DataTextFormatString never affects an item's Value.
		/// </summary>
		[
		Category("Data")
		]
		public string DataValueField
		{
			get
			{
				object obj = ViewState["DataValueField"];
				if (obj != null)
					return (string) obj;
				return string.Empty;
			}
			set
			{
				ViewState["DataValueField"] = value;
			}
		}//end of DataValueField

		/// <summary>
		/// Copied into each item's Key, which InitList renders as the ExtendKey cell attribute.
		/// </summary>
		[
		Category("Data")
		]
		public string DataKeyField
		{
			get
			{
				object obj = ViewState["DataKeyField"];
				if (obj != null)
					return (string) obj;
				return string.Empty;
			}
			set
			{
				ViewState["DataKeyField"] = value;
			}
		}//end of DataKeyField

		/// <summary>
		/// Copied into each item's Tag, which InitList renders as the ExtendTag cell attribute.
		/// </summary>
		[
		Category("Data")
		]
		public string DataTagField
		{
			get
			{
				object obj = ViewState["DataTagField"];
				if (obj != null)
					return (string) obj;
				return string.Empty;
			}
			set
			{
				ViewState["DataTagField"] = value;
			}
		}//end of DataTagField

		/// <summary>
		/// With a text field set, this formats that field only; with no field names set, it formats
		/// the whole source object through string.Format.
		/// </summary>
		[
		Category("Data")
		]
		public string DataTextFormatString
		{
			get
			{
				object obj = ViewState["DataTextFormatString"];
				if (obj != null)
					return (string) obj;
				return string.Empty;
			}
			set
			{
				ViewState["DataTextFormatString"] = value;
			}
		}//end of DataTextFormatString

		/// <summary>
		/// Written to the client as an int in InnerDropType, and it picks the layout in InitComb.
		/// </summary>
		[
		Category("Extend")
		]
		public DropDownCtlType DropDownStyle
		{
			get
			{
				object obj = ViewState["DropDownStyle"];
				if (obj != null)
					return (DropDownCtlType) obj;
				return DropDownCtlType.DropDownList;//缺省的DropDown是以DropDownList形式出现
			}
			set
			{
				ViewState["DropDownStyle"] = value;
			}
		}//end of DropDownStyle

		/// <summary>
		/// -1 means nothing selected; -2 is set by the Text setter for free text in the combo
		/// styles and keeps that text.
		/// </summary>
		[
		Browsable(false),
		Category("Extend")
		]
		public int SelectedIndex
		{
			get
			{
				object obj = ViewState["SelectedIndex"];
				if (obj != null)
					return (int) obj;
				return -1;
			}
			set
			{
				// Example with 3 items: setting 5 or -3 stores -1, while -2, -1, 0, 1 and 2 are
				// kept.
				if (value < -2 || value > Items.Count - 1)	//防止设定SelectedIndex时下标越界
					value = -1;								//越界的下标表示：-1
				ViewState["SelectedIndex"]=value;
				//设定了SelectedIndex之后,Value、Text随之变更
				if (value > -2)
				{
					// Writes go straight to ViewState rather than through the Text and Value
					// setters, which call back into this setter.
					string Text_if_diff=(value==-1)?"":__items[value].Text;
					if (Text != Text_if_diff) ViewState["Text"] = Text_if_diff;
				}
				// Any negative index, -2 included, empties Value; an index of 1 copies
				// Items[1].Value.
				string Value_if_diff=(value<0)?"":__items[value].Value;
				if (Value != Value_if_diff) ViewState["Value"] = Value_if_diff;
			}//end of set
		}//end of SelectedIndex


		[
		DefaultValue(""),
		Category("Extend"),
		Browsable(false)
		]
		public string Text
		{
			get
			{
				object obj = ViewState["Text"];
				if (obj != null)
					return (string) obj;
				return string.Empty;
			}
			set 
			{
				// Empty text always means no selection, in every DropDownStyle.
				if (value == null || value.Length == 0) 
				{
					ViewState["Text"] = "";
					if (SelectedIndex != -1)  //如果设定的Text是""，那么SelectedIndex==-1
						SelectedIndex = -1; 
					return;
				}		

				//查找Text=value的下标或者找到以value起首的下标
				int	index = -1;
				// An exact match wins; only if none exists is the first item that starts with the
				// text taken.
				for (int i = 0; i < Items.Count; i++)
				{
					if (Items[i].Text == value)
					{
						index = i;
						break;
					}
				}
				if (index == -1) 
				{
					for (int i = 0; i < Items.Count; i++)
					{
						if (Items[i].Text.IndexOf(value) == 0)
						{
							index = i;
							break;					
						}
					}
				}

				// Stored before the selection is resolved, so in the cases below the SelectedIndex
				// setter may overwrite it with the item's full text.
				ViewState["Text"] = value;

				// Example with items "Apple" and "Apricot": "Ap" has no exact match, so the prefix
				// search picks index 0; if 0 was not already selected, Text becomes "Apple".
				// "Kiwi" matches nothing: in list style the index -1 clears Text, while in the
				// combo styles -2 keeps "Kiwi" and empties Value.
				if (index == -1)	//没有找到匹配的项目
				{
					if (DropDownStyle == DropDownCtlType.DropDownList)//如果是以DropDownList形式使用,那么用SelectedIndex=-1
					{
						SelectedIndex = -1;
						return;
					}
					else
					{
						SelectedIndex = -2;	//其它的DropDown形式：允许输入
						return;
					}
				}
				// When the match is already selected, the setter is skipped, so Text keeps the
				// value just stored (for example "Ap") instead of the full item text.
				if (SelectedIndex != index)	//找到了,并且与当前的项目不同，那么调用SelectedIndex的操作
					SelectedIndex=index;                 
			}
		}//end of Text


		[
		Browsable(false),
		Category("Extend"),
		DefaultValue("")
		]
		public string Value
		{
			get
			{
				object obj = ViewState["Value"];
				if (obj != null)
					return (string) obj;
				return string.Empty;
			}
			set
			{
				// Reading Items fills __items, so a Value set before anything read Items still selects.
				if (Items==null)
					return;
				// Unlike Text, Value has no free-entry case: an empty value and a value with no
				// match both end at index -1, which also clears Text.
				if (value == "" || value == null) 
				{
					ViewState["Value"] = "";
					SelectedIndex = -1;
					return;
				}				
				//查找Value=value的下标或者找到以value起首的下标
				int	index = -1;
				for (int i = 0; i < __items.Count; i++)
				{
					if (__items[i].Value == value)
					{
						index = i;
						break;
					}
				}
				if (index == -1) 
				{
					for (int i = 0; i < __items.Count; i++)
					{
						if (__items[i].Value.IndexOf(value) == 0)
						{
							index = i;
							break;					
						}
					}
				}
				// Example: with no item value equal to or starting with "X", Value becomes "",
				// SelectedIndex becomes -1 and Text becomes "".
				ViewState["Value"]=(index==-1)?"":value;
				if (SelectedIndex != index)
					SelectedIndex=index;
			}
		}//end of Value


		/// <summary>
		/// A plain field outside ViewState, so it falls back to 0 on each request unless set again;
		/// it is rendered as InnerListWidth.
		/// </summary>
		[
		Category("List")
		]
		public int ListWidth
		{
			get
			{
				return __listWidth;
			}
			set
			{
				__listWidth=value;
			}
		}//end of ListWidth

		/// <summary>
		/// Like ListWidth, kept only for the current request; it starts at 100 and is rendered as
		/// InnerListHeight.
		/// </summary>
		[
		Category("List")
		]
		public int ListHeight
		{ 
			get
			{
				return __listHeight;
			}
			set
			{
				__listHeight=value;
			}
		}//end of ListHeight

		/// <summary>
		/// Used as a bare prefix for both .htc URLs, with no separator added, so it needs its
		/// trailing '/'.
		/// </summary>
		[
		Category("Path")
		]
		public string BehaviorPath
		{
			get
			{
				return __defaultHtcPath;
			}
			set
			{
				__defaultHtcPath=value;
			}
		}//end of BehaviorPath

		/// <summary>
		/// A session value named ImagePath takes precedence; the setter only changes the fallback
		/// used when the session has none.
		/// </summary>
		[
		Category("Path")
		]
		public string ImagePath
		{
			get
			{
				//如果HttpContext.Current.Session["ImagePath"]的值不为空，那么返回它的值
				if (HttpContext.Current != null && HttpContext.Current.Session != null)
				{
					Object obj=HttpContext.Current.Session["ImagePath"]; 
					if (obj != null)
						return (string)obj;
				}
				return __defaultImagePath;
			}
			set
			{
				__defaultImagePath=value;
			}
		}//end of ImagePath
		
		/// <summary>
		/// Kept in a plain field that starts non-empty, so InitComb's IsEmpty fallback only applies
		/// if Color.Empty is assigned.
		/// </summary>
		[Category("Appearance")]
		public override System.Drawing.Color BorderColor
		{			
			get
			{
				return __defaultBorderColor;
			}
			set
			{
				__defaultBorderColor=value;
			}
		}//end of BorderColor
	
		/// <summary>
		/// Converted by KDAuxColor.ColorToRGBString and written both on the outer span and on the
		/// list content div.
		/// </summary>
		[Category("Appearance")]
		public System.Drawing.Color SelectedColor
		{			
			get
			{
				return __defaultSelectedColor;
			}
			set
			{
				__defaultSelectedColor=value;
			}
		}//end of SelectedColor
	
		/// <summary>
		/// When true, AddAttributesToRender adds the page's postback reference, which the client
		/// side can use to post back to RaisePostBackEvent.
		/// </summary>
		[
		DefaultValue(false),
		Category("Action")
		]
		public bool AutoPostBack
		{
			get
			{
				object obj=ViewState["AutoPostBack"];
				return (obj == null) ? false : (bool) obj;
			}
			set
			{
				ViewState["AutoPostBack"]=value;
			}
		}//end of AutoPostBack

		protected override void OnInit(EventArgs e)
		{
			// This registration makes LoadPostData run on every postback even though the control
			// renders no input named by its UniqueID.
			base.OnInit(e);
			Page.RegisterRequiresPostBack(this);	//指示客户端每次需要回发时都会激发LoaPostdata和RaisePostData
		}//end of OnInit()

		/// <summary>
		/// The helper serializer writes everything except the items, which are added under
		/// "KDItems" for the deserializing constructor.
		/// </summary>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			KDAuxSerilizer.Serilize(this,info,context);

			//ISerializable不能序列化集合类，好在DropDownListItemCollection本身实现了ISeritalizable接口，所以只要把Collection作为值存放到SerializationInfo中就行了
			info.AddValue("KDItems",Items);
		}

		/// <summary>
		/// Rebuilds Items from the resolved source; if the resolver returns null, the existing
		/// items are left untouched.
		/// </summary>
		protected override void OnDataBinding (EventArgs e)
		{
			base.OnDataBinding (e);
			// 解析数据绑定对象列表, 获取对象列表
			DataSourceResolver dataResolver = new DataSourceResolver();
			IEnumerable resolvedDataSource = dataResolver.GetResolvedDataSource(DataSource, DataMember);

			if (resolvedDataSource != null) 
			{

				bool isDataBound = false;
				bool isFormatted = false;
				string dataTextField = DataTextField;
				string dataValueField = DataValueField;
				string dataKeyField = DataKeyField;
				string dataTagField = DataTagField;
				string dataFormatString = DataTextFormatString;
				// Binding replaces the items rather than appending to them.
				Items.Clear();

				if (dataTextField.Length != 0 || dataValueField.Length != 0 || dataKeyField.Length != 0 || dataTagField.Length != 0) 
				{
					isDataBound = true;
				}
				if (dataFormatString.Length != 0) 
				{
					isFormatted = true;
				}
				// In field mode, any field whose name is empty leaves that item property at its
				// default.
				foreach(Object temp in resolvedDataSource)
				{
					DropDownListItem item = new DropDownListItem();
					if (isDataBound) 
					{
						if (dataTextField.Length > 0)
						{
							// 当设置DataTextField属性时, 使用DataTextField属性的值作为DropDownList的Item的Text属性
							item.Text = DataBinder.GetPropertyValue(temp, dataTextField, dataFormatString);
						}
						if (dataValueField.Length > 0)
						{
							// 当设置DataValueField属性时, 使用DataValueField属性的值作为DropDownList的Item的Value属性
							item.Value = DataBinder.GetPropertyValue(temp, dataValueField, null);
						}
						if (dataKeyField.Length > 0)
						{
							// 当设置DataKeyField属性时, 使用DataKeyField属性的值作为DropDownList的Item的Key属性
							item.Key = DataBinder.GetPropertyValue(temp, dataKeyField, null);
						}
						if (dataTagField.Length > 0)
						{
							// 当设置DataTagField属性时, 使用DataTagField属性的值作为DropDownList的Item的Tag属性
							item.Tag = DataBinder.GetPropertyValue(temp, dataTagField, null);
						}
					}
					else 
					{
						if (isFormatted) 
						{
							// Example: format "{0:N2}" with the object 3.5 gives Text "3.50" under
							// a culture that uses '.' as the decimal separator, while Value stays
							// "3.5".
							item.Text = string.Format(dataFormatString, temp);
						}
						else 
						{
							item.Text = temp.ToString();
						}
						item.Value = temp.ToString();
					}
					Items.Add(item);
				}
			}	
		}

		/// <summary>
		/// Only DropDownListItem objects are kept; anything else the builder passes, such as
		/// literal text, is dropped, and base is not called.
		/// </summary>
		protected override void AddParsedSubObject(object obj)
		{
			//如果DropDownListControlBuilder遇到子控件标记就调用这个方法。否则控制构建器将子控件作为字符串加到集合中。
			DropDownListItem item = obj as DropDownListItem;
			if (item != null)
			{
				Items.Add(item);
			}
		}

		/// <summary>
		/// Called from base.Render while it writes the span's begin tag, so these attributes join
		/// the ones Render adds before calling base.
		/// </summary>
		protected override void AddAttributesToRender(HtmlTextWriter writer) 
		{
			//为了调用客户端脚本程序控制的大小时，参数传递给客户端脚本程序，需要加入到生成的Web窗体Input中.
			//仅当客户端脚本有需要时才添加。
			writer.AddAttribute("InnerListWidth",ListWidth.ToString());
			writer.AddAttribute("InnerListHeight",ListHeight.ToString());
			// A disabled control gets a gray filter style, and Render also reports the state in
			// InnerEnabled.
			if (!Enabled) writer.AddStyleAttribute("filter","gray");
			base.AddAttributesToRender(writer);
			//这里客户端的事件响应由内部处理，因此不是用Attribute的形式来响应
			if (AutoPostBack && Page != null)
				writer.AddAttribute("OnSelectIndexChange",Page.GetPostBackClientHyperlink(this, ""));
		}//end of AddAttributesToRender()
		
		//属性的设定或更改可以在任意时候触发,查询Query状态：1.控件是否在DesignMode中；2.原始属性是否设定；3.控件的大小是否设定；4.控件的边框是否设定
		//5.控件的边框样式是否设定；6.控件的边框颜色是否设定
		private void InitComb()
		{
			//Parent: 
			__listDiv=new WebControl(HtmlTextWriterTag.Div);
			//Comb:
			__listContentDiv=new WebControl(HtmlTextWriterTag.Div);
			// The list divs created above are filled by InitList, so InitComb must run first in
			// each render; the table's left cell holds the input and its right cell the button.
			Table parentTable=new Table();
			TableRow row=new TableRow();
			TableCell leftCell=new TableCell();
			TableCell rightCell=new TableCell();
			//样式表定义图像的背景和表总大小:Table<TableRow<TableCell leftCell,TableCell rightCell>>
			//客户端的style表里定义“KDDropDownList”、"KDDropDownList_Comb_Left"、"KDDropDownList_Comb_Right"
			parentTable.CssClass="KDDropDownList";
			parentTable.CellPadding=0;
			parentTable.CellSpacing=0;
			leftCell.CssClass="KDDropDownList_Comb_Left";
			rightCell.CssClass="KDDropDownList_Comb_Right";
			
			//前后两个cell是固定的，自适应时调整中间cell的大小
			switch(DropDownStyle)
			{
				// The text box shows the initial text as its value attribute, with the button
				// beside it.
				case DropDownCtlType.DropDownCombo:	//DropDown combo style
					__inputBox=new KDInputTextBox();
					__inputBox.Attributes.Add("value",getInitValue());
					leftCell.Controls.Add(__inputBox);
					__inputButton=new KDInputButton();
					__inputButton.ImageUrl=ImagePath+"btn_select_date_1.gif";
					rightCell.Controls.Add(__inputButton);
					break;
				// Label text is written raw, so it is HTML-encoded here; onselectstart stops the
				// label's text from being selected with the mouse.
				case DropDownCtlType.DropDownList:
					__inputButton=new KDInputButton();
					__label=new Label();
					__label.CssClass="KDDropDownList_Input_Label";
					__label.Text=HttpUtility.HtmlEncode(getInitValue());
					__label.Attributes.Add("onselectstart","javascript:event.returnValue=false;event.cancelBubble=true;");
					leftCell.Controls.Add(__label);
					__inputButton.ImageUrl=ImagePath+"btn_select_date_1.gif";
					rightCell.Controls.Add(__inputButton);
					break;
				// No button is created, and the right cell is set to zero width, so __inputButton
				// is not assigned in this case.
				case DropDownCtlType.SimpleCombo:
					__inputBox=new KDInputTextBox();
					__inputBox.Attributes.Add("value",getInitValue());
					leftCell.Controls.Add(__inputBox);
					rightCell.Width=Unit.Pixel(0);
					break;
			}//end of switch
			row.Controls.Add(leftCell);
			row.Controls.Add(rightCell);
			parentTable.Controls.Add(row);
			//设定尺寸、边框颜色、边框样式:如果大小、边框颜色、边框样式没有设定，那么使用缺省值:
			if (this.Width.IsEmpty)		this.Width = __defaultWidth;
			if (this.Height.IsEmpty)	this.Height = __defaultHeight;
			if (this.BorderColor.IsEmpty)	this.BorderColor = __defaultBorderColor;
			if (this.BorderStyle==BorderStyle.NotSet) this.BorderStyle = __defaultBorderStyle;
			if (this.BorderWidth.IsEmpty)	this.BorderWidth = __defaultBorderWidth;
			//设定Font,只有在客户端才能使用这些样式
			//设定字体的类型
			if(Font.Name.Length==0) Font.Name=__defaultFont.Name;
			// The float size is turned into a string and parsed back into a FontUnit.
			if (Font.Size.IsEmpty)	Font.Size=FontUnit.Parse(__defaultFont.Size.ToString());
			//加入Comb的支持
			this.Controls.Add(parentTable);
		}//end of InitComb()
		
		/// <summary>
		/// When items exist, it returns the text of the item at SelectedIndex, falling back to Text
		/// if that gives null; with no items, it returns Text, which holds typed text in the combo
		/// styles.
		/// </summary>
		private string getInitValue()
		{
			if (Items.Count > 0)
			{
				DropDownListItem temp=Items[SelectedIndex];
				if(temp!=null) return temp.Text;
			}
			return Text;
		}//end of getInitValue

		/// <summary>
		/// The list starts hidden, absolutely positioned and zero-sized; client script sizes and
		/// shows it, using InnerListWidth and InnerListHeight.
		/// </summary>
		private void InitList()
		{
			__listDiv.Style.Add("visibility","hidden");					//缺省隐藏层
			__listDiv.Style.Add("position","absolute");					//用绝对坐标定位
			__listDiv.Width=Unit.Pixel(0);									//初始值为0,0时通过脚本程序调用
			__listDiv.Height=Unit.Pixel(0);									//初始值为0,0时通过脚本程序调用
			
			__listContentDiv.CssClass="KDDropDownList_List";					//缺省实例化下拉层
			// Seeds the client with the server's selection; client script updates this attribute
			// as the user clicks.
			__listContentDiv.Attributes.Add("SelectedIndex",SelectedIndex.ToString());	//当前选中的行编号,这个值随着用户的点击更改
			__listContentDiv.Attributes.Add("SelectedColor",KDAuxColor.ColorToRGBString(SelectedColor));//当前选中的行的颜色，这个值不会发生变化
			__listContentDiv.Style.Add("behavior","url('"+BehaviorPath+"KDDropDownList_Sub.htc')");//调用行为类
			Table listTable=new Table();
			listTable.CssClass="KDDropDownList_List_Table";
			listTable.CellPadding=0;
			listTable.CellSpacing=1;
			listTable.Attributes.Add("border","0");
			TableRow row;
			TableCell cell;
			//在构造DropDown的时候，把__items加入到DropDownList的控件树中去，是不会显示出来的，因只有可见(visible)才会输出
			if (!RunningInDesignMode())	//当在设计界面的时候__items为空
				foreach(DropDownListItem i in __items)
				{
					row=new TableRow();
					cell=new TableCell();
					// The text is HTML-encoded, and spaces become &nbsp; so runs of spaces keep
					// their width in the cell.
					cell.Text=EscapeBlank(i.Text);					//将文本的空格避免掉
					cell.CssClass="KDDropDownList_List_Cell";		//列表中行的一般属性(客户端)
					// 设置DropDownList中行列的额外属性
					cell.Attributes.Add("ExtendValue",i.Value);
					cell.Attributes.Add("ExtendKey",i.Key);
					cell.Attributes.Add("ExtendTag",i.Tag);
					cell.Attributes.Add("title",i.Text);
					row.CssClass="KDDropDownList_List_Row";			//列表中列的一般属性(客户端)
					row.Controls.Add(cell);
					listTable.Controls.Add(row);
				}
			__listContentDiv.Controls.Add(listTable);
			__listDiv.Controls.Add(__listContentDiv);				//加入列表的框架定义
			this.Controls.Add(__listDiv);							//加入总体的定义
		}//end of InitList()
		
		/// <summary>
		/// Runs from Render, not OnPreRender; clearing first drops the children built by any
		/// earlier call, so each render starts fresh.
		/// </summary>
		private void preRender()
		{
			this.Controls.Clear();//进入preRender的时候不要将原先的控件输出，原先的是作为Hide Input 输出的
			InitComb();
			InitList();
			// Both hidden fields are named with ClientID, so several lists on one page stay apart;
			// LoadPostData reads these same names back.
			this.Page.RegisterHiddenField("__HideInputIndex__"+ClientID,SelectedIndex.ToString());
			this.Page.RegisterHiddenField("__HideInputText__"+ClientID,Text);
		}//end of preRender()

		/// <summary>
		/// preRender must run first, because it rebuilds __listDiv and the children that
		/// base.Render writes.
		/// </summary>
		protected override void Render(HtmlTextWriter writer) 
		{
			preRender();
			writer.AddStyleAttribute("Behavior","url('"+BehaviorPath+"KDDropDownList.htc')");	//主类型的行为定义URI

			writer.AddAttribute("AutoPostBack",AutoPostBack?"true":"false");					//是否PostBack？
			
			writer.AddAttribute("SelectedIndex",SelectedIndex.ToString());						//当前选中的行编号

			writer.AddAttribute("InnerEnabled",Enabled.ToString());								//是否允许客户端程序访问

			writer.AddAttribute("ImagePath",ImagePath);											//定制默认的图像路径

			writer.AddAttribute("SelectedColor",KDAuxColor.ColorToRGBString(SelectedColor));	//选中时的颜色

			writer.AddAttribute("InnerDropType",((int)DropDownStyle).ToString());				//下拉条方式：Combo or List

			// Children are rendered inside base.Render, so the list's visibility is set before it.
			//设计时不使用__listDiv来换行，所以不让其显示
			if (RunningInDesignMode())
				__listDiv.Visible=false;
			else
				__listDiv.Visible=true;
			// Writes the span with all attributes, including those from AddAttributesToRender,
			// then renders the rebuilt children.
			base.Render(writer);
			
		}//end of Render()

		/// <summary>
		/// Encoding comes before the replacement, so the '&amp;' of "&amp;nbsp;" is not encoded
		/// again; "a  b" becomes "a&amp;nbsp;&amp;nbsp;b".
		/// </summary>
		private string EscapeBlank(string s)
		{
			return HttpUtility.HtmlEncode(s).Replace(" ","&nbsp;");
		}

		/// <summary>
		/// True only when the control is sited and its site reports design mode.
		/// </summary>
		private bool RunningInDesignMode()
		{
			return ((Site != null && Site.DesignMode == true));
		}//end of RunningInDesignMode()
		
		/// <summary>
		/// Handlers are stored in the Events list under the static key, rather than in a delegate
		/// field.
		/// </summary>
		[
		Category("Action"),
		Description("KDDropDownList_OnSelectedIndexChanged")
		]
		public event EventHandler SelectedIndexChanged
		{
			add  { Events.AddHandler(EventSelectedIndexChanged, value); }
			remove  { Events.RemoveHandler(EventSelectedIndexChanged, value); }
		}//end of event SelectedIndexChanged
	
		/// <summary>
		/// The arguments carry SelectedIndex as LoadPostData left it, because the page loads
		/// postback data before it raises the postback event.
		/// </summary>
		protected void OnSelectedIndexChanged()
		{
			EventHandler onSelectedIndexChanged = (EventHandler) Events[EventSelectedIndexChanged];
			if (onSelectedIndexChanged != null)
				{onSelectedIndexChanged(this, new DropDownEventArgs(SelectedIndex));}
		}//end of OnSelectedIndexChanged

		//实现IPostBackDataHandler接口中的LoadPostData，当控件需要处理Postdata时调用
		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			// The result tells the page whether either the posted index or the posted text differs
			// from the current state.
			bool dataChanged=false;

			//如果SelectedIndex与隐含的HideInputIndex的值不相同,那么就造成SelectedIndexChanged
			string postedIndex=postCollection["__HideInputIndex__"+ClientID];
			// A missing or empty field is ignored; a non-numeric value makes int.Parse throw.
			if (postedIndex!=null && postedIndex!="")
			{
				int index=int.Parse(postedIndex);
				if (SelectedIndex!=index)
				{
					// The setter clamps the index, so with 3 items a posted 7 is stored as -1.
					SelectedIndex=index;
					dataChanged=true;
				}
			}
			//如果“HideInput”标记的回发数值不同，那么Text的值变化，这是为在Combo状态下的使用而做准备
			//如果回发的值与某个项目的值不相同，那么就是允许输入Text的值的新项目.
			string postedText=postCollection["__HideInputText__"+ClientID];
			// Text is applied after the index, so when the two disagree, the Text setter's search
			// decides the final selection.
			if (postedText!=null && Text!=postedText)
			{
				Text=postedText;
				dataChanged=true;
			}
			// A true result only leads to RaisePostDataChangedEvent, which is empty;
			// SelectedIndexChanged is raised only through RaisePostBackEvent.
			return dataChanged;
		}//end of LoadPostData

		//LoadPostData返回true时就会调用这个用于触发事件
		public void RaisePostDataChangedEvent()
		{
		}//end of RaisePostDataChangedEvent

		//当客户端的事件触发时调用,一般用于触发服务器端注册的客户端事件的驱动
		public void RaisePostBackEvent(string eventArg)
		{
			// The argument is ignored, and the event is raised on every postback aimed at this
			// control.
			OnSelectedIndexChanged();
		}//end of RaisePostBackEvent
	}//end of KDDropDownList`
	
	/// <summary>
	/// Accepts only strings, and offers the '+'-separated parts of a KDF7Selector's TextFormat as
	/// suggestions for CheckField.
	/// </summary>
	public class CheckFieldConverter:TypeConverter
	{
		public CheckFieldConverter()
		{
		}//end of 
			
		public override bool CanConvertFrom(ITypeDescriptorContext context,Type sourceType)
		{
			if(sourceType==typeof(string))
				return true;
			return false;
		}//end of CanConvertFrom	
			
		public override object ConvertFrom(ITypeDescriptorContext context,CultureInfo culture,object value)
		{
			// A null value converts to an empty string; any type other than string is rejected
			// through the base exception.
			if (value == null)
			{
				return string.Empty;
			}
			if (value.GetType() == typeof(string))
			{
				return((string)value);
			}
			throw base.GetConvertFromException (value); 
		}	

		/// <summary>
		/// False lets the property grid accept text that is not in the suggested list.
		/// </summary>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return false;
		}
			
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			if(context.Instance is IComponent)
				return true;
			return false;
		}//end of GetStandardValuesSupported

		/// <summary>
		/// Example: TextFormat "Number+Name" splits into "Number" and "Name" and is sorted to
		/// "Name", "Number".
		/// </summary>
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)	
		{
			string[] CheckFields=null;
			if (context != null)
			{
				IComponent component = context.Instance as IComponent;
				if (component != null)
				{
					string TextFormat=((KDF7Selector)component).TextFormat;
					CheckFields=TextFormat.Split("+".ToCharArray());
				}
				if(CheckFields==null)
					CheckFields=new string[0];
				Array.Sort(CheckFields);
			}
			return new TypeConverter.StandardValuesCollection(CheckFields);//这个集合可为空.
		}//end of GetStandardValues()
	}//end of CheckFieldConverter

	/// <summary>
	/// Gives KDF7Selector's CheckField property a drop-down of choices in the designer.
	/// </summary>
	public class KDF7SelectorControlDesigner:ControlDesigner
	{
		private KDF7Selector __selector;
			
		/// <summary>
		/// The replacement descriptor made in PreFilterProperties belongs to the designer type, so
		/// property-grid reads and writes arrive here and are forwarded to the selector.
		/// </summary>
		public string CheckField
		{
			get
			{
				return __selector.CheckField;
			}
			set
			{
				__selector.CheckField=value;
			}
		}
			
		/// <summary>
		/// The selector is captured here, so the CheckField property works only after Initialize
		/// has run.
		/// </summary>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			__selector=(KDF7Selector) component;
		}
			
		protected override void PreFilterProperties(IDictionary properties)
		{
			base.PreFilterProperties(properties);
			//替换PropertyDescriptor描述符，因为入转换器是针对PropertyDescriptor定义的
			PropertyDescriptor checkfield=(PropertyDescriptor)properties["CheckField"];
			// The existing descriptor is wrapped to add the converter attribute, because a
			// converter is bound to the descriptor and not to the property's value.
			checkfield=TypeDescriptor.CreateProperty(this.GetType(),checkfield,new TypeConverterAttribute(typeof(CheckFieldConverter)));
			properties["CheckField"]=checkfield;
		}
	}//end of KDF7SelectorControlDesigner
}//end of WebControl
