/*
 * A multi-language text field. An XmlDocument root holds one TEXT element per language, each with
 * a lang attribute and an optional abbr attribute; the control shows the current language's text
 * beside its abbreviation and keeps a hidden list of every language for the client behavior. Each
 * Render rebuilds the child controls from that document and registers three hidden fields, holding
 * the language, the whole XML and the integrality value, named with the ClientID. OnInit registers
 * the control for postback data, so LoadPostData reads those fields back on every postback. The
 * XML must be loaded before Lang is assigned, because Lang accepts only languages present in the
 * document.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Specialized;
using System.Xml;
using System.Runtime.Serialization;

namespace Kingdee.ERP.Web.UI.WebControls
{
    [
    DefaultProperty("DataXML"),
    ToolboxBitmap(typeof(KDMultiLang), "KDMultiLang.bmp"),    
    Serializable
    ]
    public class KDMultiLang : WebControl, IPostBackDataHandler,ISerializable
    {

        #region 事件函数
        //切换语言事件
        private static readonly object EventOnLangChanged = new object();
        //更改文右事件
        private static readonly object EventOnTextChanged = new object();
        #endregion

        #region 变量声明
        /// <summary>
        /// Defaults applied in InitComb only when Width or Height is still empty.
        /// </summary>
        private Unit __defaultWidth;
        private Unit __defaultHeight;
        /// <summary>
        /// Written unchanged as the InnerListWidth attribute; 0 by default.
        /// </summary>
        private int __listWidth;
        private string __defaultHtcPath;//脚本路径
        private string __defaultImagePath;//图片路径
        private string __lang;
        /// <summary>
        /// Kept at 0 or above by the Integrality setter.
        /// </summary>
        private int __integrality;
        /// <summary>
        /// Holds every language's text; Text, Lang validation, the list rows and the XML hidden
        /// field all read from it.
        /// </summary>
        private XmlDocument xmlDom = new XmlDocument();
        /// <summary>
        /// Child controls created anew by InitComb and InitList on every render, never reused
        /// between renders.
        /// </summary>
        private KDInputTextBox __inputBox; 
        private Label __langLabel;
        private WebControl __listDiv;
        private WebControl __listContentDiv;

        #endregion

        #region 构造函数
        /// <summary>
        /// KDMultiLang
        /// </summary>
        public KDMultiLang() : base(HtmlTextWriterTag.Div)
        {
            

            __defaultHtcPath = "Behaviors/";					
            __defaultImagePath = "Images/";
            __defaultWidth = Unit.Pixel(100);
            __defaultHeight = Unit.Pixel(19);
            __listWidth = 0;
            __lang = "zh-chs";
            __integrality = 0;
            
            // Loaded after __lang is set directly, so the default "zh-chs" is not checked against
            // this XML; it does match its first entry.
            this.DataXML = "<MULTILANG>"
                + "<TEXT lang='zh-chs' abbr='CHS'>简体中文</TEXT>"
                + "<TEXT lang='zh-cht' abbr='CHT'>繁体中文</TEXT>"
                + "<TEXT lang='en'>English</TEXT>"
                + "<TEXT lang='jpn'>日文</TEXT>"
                + "</MULTILANG>";
        }

        /// <summary>
        /// Unlike the parameterless constructor, no default XML is loaded, so xmlDom stays empty
        /// until the serialized state fills it.
        /// </summary>
        public KDMultiLang(SerializationInfo info, StreamingContext c)
            : base(HtmlTextWriterTag.Div)
        {
            __defaultHtcPath = "Behaviors/";
            __defaultImagePath = "Images/";
            __defaultWidth = Unit.Pixel(100);
            __defaultHeight = Unit.Pixel(19);
            __listWidth = 0;
            __lang = "zh-chs";
            KDAuxSerilizer.Deserilize(this, info, c);
        }
        #endregion

        #region 初始化信息
        /// <summary>
        /// Builds the visible part: a one-row table whose left cell holds the text box and whose
        /// right cell holds the abbreviation label, followed by size defaults.
        /// </summary>
        private void InitComb()
        {
            this.__listDiv = new WebControl(HtmlTextWriterTag.Span);
            this.__listContentDiv = new WebControl(HtmlTextWriterTag.Span);   
         
            //设置显示值部分的属性

            //表格布局
            Table table = new Table();
            TableRow row = new TableRow();
            TableCell tdInput = new TableCell();
            TableCell tdLang = new TableCell();

            table.CssClass = "KDMultiLang";      
            table.CellPadding = 0;
            table.CellSpacing = 0;
            tdInput.CssClass = "KDMultiLang_Comb_Left";
            tdLang.CssClass = "KDMultiLang_Comb_Right";

            //文本框
            this.__inputBox = new KDInputTextBox();
            __inputBox.Width = Unit.Percentage(100);
            // The box starts with the current language's text; e.g. with Lang "en" and the default
            // XML it shows "English".
            __inputBox.Attributes.Add("value", this.getInitValue());
            tdInput.Controls.Add(__inputBox);

            //语言
            this.__langLabel = new Label();
            // The abbreviation is HTML-encoded before it goes into the label.
            this.__langLabel.Text = HttpUtility.HtmlEncode(this.getInitAbbr(this.Lang));
            tdLang.Width = Unit.Pixel(20);
            tdLang.BackColor = Color.FromArgb(179, 179, 179);
            tdLang.Font.Size = FontUnit.Parse("9pt");
            tdLang.Controls.Add(__langLabel);

            //组合
            row.Controls.Add(tdInput);
            row.Controls.Add(tdLang);
            table.Controls.Add(row);

            if (this.Width.IsEmpty)
                this.Width = __defaultWidth;

            if (this.Height.IsEmpty)
                this.Height = __defaultHeight;

            this.Controls.Add(table);
        }

        /// <summary>
        /// Looks up the TEXT element whose lang equals the lower-cased Lang and returns its text.
        /// It returns an empty string when Lang is empty, the document has no root or no element
        /// matches.
        /// </summary>
        private string getInitValue()
        {      
            if (this.Lang.Length > 0 && this.xmlDom.DocumentElement != null)
            {
                XmlNode node = xmlDom.SelectSingleNode("//TEXT[@lang=\"" + 
                    this.Lang.ToLower() + "\"]");
                if (node != null)
                    return node.InnerText;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the abbr attribute of the matching language, or the language code upper-cased
        /// when abbr is absent. For example, "zh-cht" gives "CHT" and "en" gives "EN"; an empty or
        /// unknown code gives an empty string.
        /// </summary>
        private string getInitAbbr(string sLang)
        {
            if (sLang.Length > 0)
            {
                XmlNode node = xmlDom.SelectSingleNode("//TEXT[@lang=\"" + 
                    sLang.ToLower() + "\"]");

                if (node != null)
                {
                    if (node.Attributes["abbr"] != null)
                        return node.Attributes["abbr"].Value;
                    else
                        return sLang.ToUpper();
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Builds the hidden drop-down: a zero-size, undisplayed outer span around a content span
        /// bound to KDMultiLang_Sub.htc, holding one table row per language.
        /// </summary>
        private void InitList()
        {    
            this.__listDiv.Style.Add("display", "none");
            this.__listDiv.Width = Unit.Pixel(0);
            this.__listDiv.Height = Unit.Pixel(0);

            this.__listContentDiv.CssClass = "KDMultiLang_List";
            this.__listContentDiv.Style.Add("behavior", "url('" 
                + this.BehaviorPath + "KDMultiLang_Sub.htc')");

            //表格布局
            Table table = new Table();
            table.CssClass = "KDMultiLang_List_Table";
            table.CellPadding = 0;
            table.CellSpacing = 1;
            table.Attributes.Add("border", "0");

            // In the designer, or when the document has no root, the table is added with no rows.
            if (!this.RunningInDesignMode() && this.xmlDom.DocumentElement != null)
            {//保证在DesignMode下不至于报错
                //在循环内部xmlDom没有更改
                int i;
                // Every child of the root is read as a TEXT element: its lang attribute is
                // dereferenced without a check, so a child lacking one throws.
                for (i = 0; i < this.xmlDom.DocumentElement.ChildNodes.Count; i++)
                {//for循环
                    //for循环开始
                    TableRow tableLineRow = new TableRow();
                    TableCell tableCellText = new TableCell();
                    TableCell tableCellLang = new TableCell();

                    XmlNode node = this.xmlDom.DocumentElement.ChildNodes[i];

                    tableCellText.Text = this.EscapeBlank(node.InnerText);
                    tableCellText.CssClass = "KDMultiLang_List_Cell";
                    tableCellText.Width = Unit.Percentage(100);
                    tableCellText.Wrap = false;
                    // The text cell carries the language code and the unencoded text as a title.
                    tableCellText.Attributes.Add("lang", node.Attributes["lang"].InnerText);
                    tableCellText.Attributes.Add("title", node.InnerText);

                    tableCellLang.Text = HttpUtility.HtmlEncode(this.getInitAbbr(node.Attributes["lang"].InnerText));
                    tableCellLang.Width = Unit.Pixel(19);
                    tableCellLang.CssClass = "KDMultiLang_List_Cell_Lang";
                    
                    tableLineRow.CssClass = "KDMultiLang_List_Row";
                    // Rows are 16 pixels high, and the table height below is 16 times the row
                    // count, e.g. 4 languages give 64 pixels.
                    tableLineRow.Height = Unit.Pixel(16);
                    tableLineRow.Controls.Add(tableCellText);
                    tableLineRow.Controls.Add(tableCellLang);

                    table.Controls.Add(tableLineRow);
                }//for循环结束

                //设置DIV的高度
                table.Height = Unit.Pixel(16 * this.xmlDom.DocumentElement.ChildNodes.Count);                              
            }
            this.__listContentDiv.Controls.Add(table);
            this.__listDiv.Controls.Add(this.__listContentDiv);
            this.Controls.Add(this.__listDiv);
        }

        /// <summary>
        /// Clearing Controls first keeps repeated renders from stacking copies of the table and
        /// list.
        /// </summary>
        private void preRender()
        {
            this.Controls.Clear();

            this.InitComb();
            this.InitList();         

            //使用隐含域保存状态
            this.Page.RegisterHiddenField("__HideInputLang__" + this.ClientID, this.Lang);
            // LoadPostData reads back these same field names on the next postback; appending
            // ClientID gives each instance on a page its own set.
            this.Page.RegisterHiddenField("__HideInputXml__" + this.ClientID, this.DataXML);
            this.Page.RegisterHiddenField("__HideInputIntegrality__" + this.ClientID, this.Integrality.ToString());
        }
        #endregion

        #region 属性实现
        
        /// <summary>
        /// 数据XML
        /// </summary>
        public string DataXML
        {
            // Serializes the current document, including edits made through Text, SetLangText,
            // AddItem and DeleteItem.
            get
            {
                return this.xmlDom.OuterXml;
            }

            set
            {
                // With no resolver, external resources referenced by the XML are not fetched while
                // loading.
                this.xmlDom.XmlResolver = null;
                // An empty string leaves a bare MULTILANG root and clears Lang, so Text then
                // returns an empty string; null throws at Length.
                if (value.Length == 0)
                {
                    this.xmlDom.LoadXml("<MULTILANG />");
                    this.Lang = "";
                }
                else
                {
                    // Lang is not rechecked here: if the new XML lacks the current language, Lang
                    // keeps its old value and Text returns an empty string.
                    this.xmlDom.LoadXml(value);
                }
            }
        }
        /// <summary>
        /// 多语言完备
        /// </summary>
        public int Integrality
        {
            get { return __integrality; }
            set
            {
                // Negative values are clamped, e.g. -3 is stored as 0.
                if (value < 0)
                {
                    __integrality = 0;
                }
                else
                {
                    __integrality = value;
                }
            }
        }

        /// <summary>
        /// 语言种类
        /// </summary>
        public string Lang
        {
            get
            {
                return this.__lang;
            }
            set
            {
                // The code is lower-cased and stored only if a TEXT element with that lang exists;
                // an unknown code is silently ignored, leaving the previous language in place. For
                // example, "EN" becomes "en", while "fr" with the default XML changes nothing.
                string sLang = value.ToLower();               
                if (sLang == "")
                {
                    this.__lang = "";
                }
                else
                {
                    XmlNode node = xmlDom.SelectSingleNode("//TEXT[@lang=\"" + sLang + "\"]");
                    if (node != null)
                    {//存在这种语言
                        this.__lang = sLang;
                    }
                }
            }
        }
        /// <summary>
        /// 默认文本内容
        /// </summary>
        [Browsable(false)]
        public string Text
        {
            get
            {//不会返回__langLabel的内容
                // Reads from the XML, not from the text box, so it reflects the document as last
                // loaded or edited.
                if (this.__lang == "")
                {
                   return "";
                }
                if (xmlDom != null)
                {
                    XmlNode node = xmlDom.SelectSingleNode("//TEXT[@lang=\"" + this.__lang.ToLower() + "\"]");
                    if (node != null)
                        return node.InnerText;
                }         
                return "";
            }
            set
            {
                // Writes into the current language's element; with no current language, or no
                // matching element, the value is discarded.
                if (this.__lang.Length > 0 && xmlDom != null)
                {
                    XmlNode node = xmlDom.SelectSingleNode("//TEXT[@lang=\"" + this.__lang.ToLower() + "\"]");
                    if (node != null)
                        node.InnerText = value;
                }
            }
        }

        /// <summary>
        /// 列表宽度
        /// </summary>
        [Category("List")]
        public int ListWidth
        {
            // Not used by the server rendering except as the InnerListWidth attribute.
            get { return __listWidth; }
            set { __listWidth = value; }
        }

        /// <summary>
        /// 脚本路径
        /// </summary>
        [Category("Path")]
        public string BehaviorPath
        {
            get { return __defaultHtcPath; }
            set {__defaultHtcPath = value;}
        }

        /// <summary>
        /// 图片路径
        /// </summary>
        [Category("Path")]
        public string ImagePath
        {
            get
            {
                // A session entry named "ImagePath", when present, takes precedence over the
                // stored path.
                if (HttpContext.Current != null && HttpContext.Current.Session != null)
                {
                    object tmpValue = HttpContext.Current.Session["ImagePath"];
                    if (tmpValue != null)
                        return (string)tmpValue;
                }
                return __defaultImagePath;
            }
            set { __defaultImagePath = value; }
        }
        #endregion        

        #region 事件函数注册
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // The hidden fields are named by ClientID rather than UniqueID, so without this
            // registration LoadPostData would not be called for them.
            this.Page.RegisterRequiresPostBack(this);
            //此行代码必须存在
            //----此函数将触发回发事件，即调用IPostBackDataHandler中的两个事件,必须实现
        }

        #endregion

        #region ISerializable 成员

        void ISerializable.GetObjectData(SerializationInfo info, 
            StreamingContext context)
        {
            KDAuxSerilizer.Serilize(this, info, context);
        }
        #endregion

        #region 作为控件的显示函数
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // The attributes added here land on the outer div; a disabled control is greyed with a
            // filter style.
            writer.AddAttribute("InnerListWidth", this.ListWidth.ToString());
            if (!this.Enabled)
            {
                writer.AddStyleAttribute("filter", "gray");
            }

            // BehaviorPath is concatenated in front of the file name, so it needs its trailing
            // slash, as in the default "Behaviors/".
            writer.AddStyleAttribute("Behavior", "url('" 
                + this.BehaviorPath + "KDMultiLang.htc')");
                       
            base.AddAttributesToRender(writer);
        }

        protected override void Render(HtmlTextWriter writer)
        {    
            // Child controls and hidden fields are rebuilt from the current properties on every
            // render.
            preRender();
            
            // Added before base.Render, these stay pending until the div's begin tag is written,
            // so they appear on it together with the attributes from AddAttributesToRender.
            writer.AddAttribute("InnerEnabled",this.Enabled.ToString());
            writer.AddAttribute("ImagePath",this.ImagePath);
            writer.AddAttribute("Integrality",this.Integrality.ToString());   
            
            // The list span is hidden only in the designer; at run time it is rendered but kept
            // undisplayed by its own style.
            if (this.RunningInDesignMode())
            {//设计时
                this.__listDiv.Visible = false;
            }
            else
            {//非设计时
                this.__listDiv.Visible = true;
            }
            base.Render(writer);
        }
        #endregion

        #region 其他方法

        /// <summary>
        /// 设置指定语言文本内容，当前语言如果被变更，则将一起自动更新显示文字。
        /// </summary>
        /// <param name="langType"></param>
        /// <param name="langText"></param>
        public void SetLangText(string langType, string langText)
        {
            // Only an existing language is updated; an unknown code is ignored, and AddItem is
            // needed to create one.
            XmlNode node = this.xmlDom.SelectSingleNode("//TEXT[@lang=\'" + langType.ToLower() + "\']");
            if (node != null)
            {//已存在此语言
                node.InnerText = langText;
            }

        }
        /// <summary>
        /// //获取指定语言文本内容
        /// </summary>
        /// <param name="langType"></param>
        /// <returns></returns>
        public string GetLangText(string langType)
        {
            // Returns null for an unknown language, whereas Text returns an empty string.
            XmlNode node = this.xmlDom.SelectSingleNode("//TEXT[@lang=\'" + langType.ToLower() + "\']");
            if (node != null)
                return node.InnerText;

            return null;
        }
        /// <summary>
        /// 检查多语言的完备性
        /// </summary>
        /// <returns>0、完备;1、空;2、不完备</returns>
        public int CheckIntegrality()
        {//完备 空 不完备
            // Compares every element's emptiness with the first one's. The result is 0 when all
            // are filled, 1 when all are empty, and 2 as soon as one differs. For example,
            // "a","b","" gives 2; "","","" gives 1; a document with zero or one element gives 0.
            int tmpValue = 0;
            string tmpStr = "";
            XmlNodeList nodeList = this.xmlDom.SelectNodes("//TEXT");
            for (int i = 0; i < nodeList.Count; i++)
            {
                XmlNode textNode = nodeList[i];
                if (i == 0)
                {
                    tmpStr = textNode.InnerText;
                }
                else 
                {
                    if (tmpStr == "")
                    {
                        if (textNode.InnerText == "")
                        {//当前为空
                            tmpValue = 1;
                        }
                        else
                        {
                            tmpValue = 2;
                            break;
                        }
                    }
                    else
                    {
                        if (textNode.InnerText != "")
                        {
                            tmpValue = 0;
                        }
                        else
                        {
                            tmpValue = 2;
                            break;
                        }
                    }
                }
            }
            return tmpValue;
        }
        /// <summary>
        /// 添加一种新语言
        /// </summary>
        /// <param name="langType"></param>
        /// <param name="langText"></param>
        /// <param name="langAbbr"></param>
        /// <returns>0、成功；1、不成功，已存在；2、不成功，参数出错。</returns>
        public int AddItem(string langType, string langText, string langAbbr)
        {//0、成功；1、不成功，已存在；2、不成功，参数出错。
            // Language codes are stored lower-cased. An empty code returns 2 and an existing code
            // returns 1; neither changes the document.
            string sLangType = langType.ToLower();
            if (sLangType == "")
                return 2;

            XmlNode node = this.xmlDom.SelectSingleNode("//TEXT[@lang=\'" + sLangType + "\']");
            if (node != null)
                return 1;

            XmlNode newNode = this.xmlDom.CreateElement("TEXT");
            newNode.InnerText = langText;

            XmlAttribute attLang = this.xmlDom.CreateAttribute("lang");
            attLang.InnerText = sLangType;
            newNode.Attributes.Append(attLang);
            // The abbr attribute is added only for a non-empty abbreviation; without it
            // getInitAbbr falls back to the upper-cased code.
            if (langAbbr.Length > 0)
            {
                XmlAttribute attAbbr = this.xmlDom.CreateAttribute("abbr");
                attAbbr.InnerText = langAbbr;
                newNode.Attributes.Append(attAbbr);
            }
            // The new language is appended last and does not become the current Lang.
            this.xmlDom.DocumentElement.AppendChild(newNode);
            return 0;
        }
        /// <summary>
        /// 删除指定语言
        /// </summary>
        /// <param name="langType"></param>
        /// <returns>0、成功；1、不存在。</returns>
        public int DeleteItem(string langType)
        {//0、成功 1、不存在
            string sLangType = langType.ToLower();

            // Searches only direct children of the root, while the other lookups search the whole
            // document with "//".
            XmlNode delNode = this.xmlDom.DocumentElement.SelectSingleNode(
                "TEXT[@lang='" + sLangType + "']");
            if (delNode != null)
            {
                this.xmlDom.DocumentElement.RemoveChild(delNode);
                // Deleting the current language clears Lang, so Text and the box's initial value
                // become empty.
                if (this.Lang == sLangType)
                {
                    this.Lang = "";
                }
                return 0;
            }
            return 1;
        }
        /// <summary>
        /// 清空XML列表
        /// </summary>
        public void ClearItem()
        {
            // Goes through the DataXML setter's empty-string branch, which also clears Lang.
            this.DataXML = "";
        }
        #endregion

        private string EscapeBlank(string s)
        {
            // Spaces become non-breaking after encoding, e.g. "a b" renders as "a&nbsp;b", so list
            // cells keep their spacing and do not wrap.
            return HttpUtility.HtmlEncode(s).Replace(" ", "&nbsp;");
        }
        #region 程序内部应用
        private bool RunningInDesignMode()
        {
            // True only when the control is sited in a designer.
            return this.Site != null && this.Site.DesignMode;
        }

        #endregion        

        #region IPostBackDataHandler 成员

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            bool modify = false;

            // The fields are read by their ClientID-based names, independent of postDataKey.
            string strNewLang = postCollection["__HideInputLang__" + this.ClientID];
            string integrality = postCollection["__HideInputIntegrality__" + this.ClientID];
            string strNewXml = postCollection["__HideInputXml__" + this.ClientID];

            // The XML is applied before Lang, because the Lang setter accepts only languages found
            // in the newly loaded document.
            if (strNewXml != null)
            {
                this.DataXML = strNewXml;
                modify = true;
            }

            if (strNewLang != null)
            {
                this.Lang = strNewLang;
                modify = true;
            }

            if (integrality != null && integrality.Length > 0)
            {
                // A non-numeric value throws FormatException; a negative one is clamped by the
                // setter.
                this.Integrality = int.Parse(integrality);
                modify = true;
            }

            // Returns true whenever any of the fields was posted, even if its value is unchanged.
            return modify;
        }

        /// <summary>
        /// Empty, so returning true from LoadPostData raises no server event.
        /// </summary>
        public void  RaisePostDataChangedEvent()
        {
            
        }

        #endregion

    }
}
