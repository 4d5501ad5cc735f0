/*
 * Renders a navigation menu as a table, built from an XML string and tied to an HTC behavior file.
 * Setting DataXML parses the text into xmldom, and both render overrides check xmldom first; when
 * it is null, they emit a single "no menu" row with its own class. Otherwise each child of the
 * root becomes a header row plus a content row, and only the content row at ActiveIndex is shown.
 * RenderTopMenu lays out each group's items, and RenderSubMenu recurses into deeper levels as
 * hidden nested tables. Item data from XML attributes is copied onto the text cells as custom
 * attributes.
 */
using System;
using System.Web;
using System.Runtime.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Drawing.Design;
using System.IO;
using System.ComponentModel;
using System.Xml;

namespace Kingdee.ERP.Web.UI.WebControls
{
    /// <summary>
    /// 主菜单
    /// </summary>
    [
        Serializable(),
        ToolboxData("<{0}:KDMainMenu runat=server></{0}:KDMainMenu>"),
        DefaultProperty("DataXML")
    ]
    public class KDMainMenu : System.Web.UI.WebControls.WebControl, ISerializable
    {
        /// <summary>
        /// 默认激活的栏目
        /// </summary>
        [
            Description("默认激活的栏目")
        ]
        public int ActiveIndex
        {
            // Zero-based index of the top-level group whose content row is rendered visible. With
            // three groups, 1 shows the second and hides the rest, while a negative or too-large
            // value hides all content rows; no range check is made.
            get { return this.activeindex; }
            set { this.activeindex = value; }
        }


        /// <summary>
        /// 菜单数据
        /// </summary>
        [
            DefaultValue(""),
            EditorAttribute(typeof(MainMenuXmlDataEditor), typeof(UITypeEditor))
        ]
        public string DataXML
        {
            get { return this.dataxml; }
            set
            {
                // The raw text is stored even when it fails to parse, so the getter returns it
                // unchanged.
                this.dataxml = value;
                // Any exception from LoadXml, such as one for malformed markup, is swallowed and
                // leaves xmldom null, which both render methods treat as the empty-menu case.
                try
                {
                    xmldom = new XmlDocument();
                    xmldom.LoadXml(this.dataxml);
                }
                catch (Exception) 
                {
                    xmldom = null;
                }
            }
        }

        /// <summary>
        /// Parsed form of DataXML. It stays null until DataXML is assigned a parsable document, and
        /// every render path branches on it.
        /// </summary>
        XmlDocument xmldom;
        string dataxml;

        int activeindex = 0;

        /// <summary>
        /// 与伪标签相关的HTC路径
        /// </summary>
        [
            Category("Path"),
            DefaultValue("Behaviors/"),
            EditorAttribute(typeof(System.Web.UI.Design.UrlEditor), typeof(UITypeEditor)),
            Description("HTC文件路径")
        ]
        public string BehaviorPath
        {
            get { return behaviorpath; }
            set
            {
                behaviorpath = value;
            }
        }
        /// <summary>
        /// Joined directly before KDMainMenu.htc, so it needs a trailing slash; the default gives
        /// url(Behaviors/KDMainMenu.htc).
        /// </summary>
        private string behaviorpath = "Behaviors/";

        /// <summary>
        /// 与菜单相关的切换按钮图片
        /// </summary>
        [
            Category("Path"),
            DefaultValue("Images/")
        ]
        public string ImagesPath
        {
            get
            {
                // When a request with session state is current, a session value under the key
                // ImagePath takes precedence over the stored imagespath. At design time, or
                // without a session, the stored value is returned.
                if (System.Web.HttpContext.Current != null && System.Web.HttpContext.Current.Session != null)
                {
                    object _ImagePath = System.Web.HttpContext.Current.Session["ImagePath"];
                    if (_ImagePath != null)
                    {
                        return (string)_ImagePath;
                    }
                }
                return this.imagespath;
            }
            set
            {
                imagespath = value;
            }
        }
        /// <summary>
        /// Used as a plain prefix for image file names, as in Images/menu_ejbutton1.gif, so it
        /// needs a trailing slash.
        /// </summary>
        private string imagespath = "Images/";
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public KDMainMenu()
            : base(HtmlTextWriterTag.Table)
        {
            // Sets a default width of 166 pixels on the outer table.
            this.Width = Unit.Pixel( 166 );
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="info"></param>
        /// <param name="c"></param>
        public KDMainMenu(SerializationInfo info, StreamingContext c)
            : base(HtmlTextWriterTag.Table)
        {
            // Applies the same default width as the parameterless constructor, before
            // KDAuxSerilizer.Deserilize receives the serialized data.
            this.Width = Unit.Pixel( 166 );
            KDAuxSerilizer.Deserilize( this, info, c );
        }
        #endregion

        #region ISerializable 成员

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            KDAuxSerilizer.Serilize( this, info, context );
        }

        #endregion

        /// <summary>
        /// 呈现开始标记.
        /// </summary>
        /// <param name="output"> HtmlTextWriter 对象，指向输出流 </param>
        protected override void AddAttributesToRender(System.Web.UI.HtmlTextWriter output)
        {
            base.AddAttributesToRender (output);

            // Without parsed data, only the null class is written; no behavior, spacing or data
            // attributes are emitted.
            if (xmldom == null)
            {
                output.AddAttribute("Class", "KDMainMenu_Null");
                return;
            }

            //添加伪标签指向
            output.AddStyleAttribute("behavior", "url(" + this.BehaviorPath + "KDMainMenu.htc)");
            // With parsed data, the table carries the HTC behavior style above, plus ImagesPath,
            // ActiveIndex and InnerEnabled as custom attributes; InnerEnabled is Enabled as text,
            // such as True or False.
            output.AddAttribute("Class", "KDMainMenu");
            output.AddAttribute( System.Web.UI.HtmlTextWriterAttribute.Cellpadding, "0px" );
            output.AddAttribute( System.Web.UI.HtmlTextWriterAttribute.Cellspacing, "1px" );
            output.AddAttribute("ImagesPath", this.ImagesPath);
            output.AddAttribute("ActiveIndex", this.activeindex.ToString());
            output.AddAttribute("InnerEnabled", this.Enabled.ToString());

        }

        /// <summary>
        /// 输出控件实体.
        /// </summary>
        /// <param name="output"> 输出HTML流 </param>
        protected override void RenderContents(System.Web.UI.HtmlTextWriter output)
        {
            // Matches the early return in AddAttributesToRender: an empty or unparsable DataXML
            // yields one row with a fixed message.
            if (xmldom == null)
            {
                output.RenderBeginTag(HtmlTextWriterTag.Tr);
                output.AddAttribute("Class", "KDMainMenu_Null_Text");
                output.AddAttribute("nowrap", "true");
                output.RenderBeginTag(HtmlTextWriterTag.Td);
                output.Write("没有菜单内容");
                output.RenderEndTag();
                output.RenderEndTag();
                return;
            }
            // Each child of the root element yields two rows. The first is a header row (class
            // KDMainMenu_Bar, cell Type A) showing the node's Text attribute, and the second is a
            // content row holding its items. Every such child needs a Text attribute, since its
            // Value is read directly.
            for (int i = 0; i < xmldom.DocumentElement.ChildNodes.Count; i++)
            {
                output.AddAttribute("Class", "KDMainMenu_Bar");
                output.RenderBeginTag(HtmlTextWriterTag.Tr);

                //输出TOP
                output.AddAttribute("Class", "KDMainMenu_Bar_Item");
                output.AddAttribute("Type", "A");
                output.AddAttribute("nowrap", "true");
                output.RenderBeginTag( HtmlTextWriterTag.Td );
                output.Write( xmldom.DocumentElement.ChildNodes[i].Attributes["Text"].Value );
                output.RenderEndTag();
                output.RenderEndTag();

                //输出图标和文字
                if (i != this.activeindex)
                {
                    // A style queued before the row opens lands on that tr, so only the content
                    // row at ActiveIndex stays displayed.
                    output.AddStyleAttribute("display", "none");
                }
                output.RenderBeginTag( HtmlTextWriterTag.Tr );
                output.AddAttribute("Class", "KDMainMenu_Item_Back");
                output.RenderBeginTag( HtmlTextWriterTag.Td );
                output.AddAttribute("Class", "KDMainMenu_Item_Back_Div");
                output.RenderBeginTag( HtmlTextWriterTag.Div );
                // The group's items go inside a div in the content cell. For a group with no
                // children, RenderTopMenu writes nothing and the div stays empty.
                RenderTopMenu(output,xmldom.DocumentElement.ChildNodes[i]);
                output.RenderEndTag();
                output.RenderEndTag();
                output.RenderEndTag();
            }
        }

        /// <summary>
        /// Writes one table for a top-level group's children. Each item gets an icon-and-text row
        /// and, when it has children, a following hidden row containing the nested table from
        /// RenderSubMenu.
        /// </summary>
        private void RenderTopMenu(System.Web.UI.HtmlTextWriter output, System.Xml.XmlNode subnode)
        {
            if (subnode.ChildNodes.Count <= 0)
                return;
            output.AddAttribute("Class", "KDMainMenu_Item");
            output.AddAttribute( System.Web.UI.HtmlTextWriterAttribute.Cellpadding, "2px" );
            output.AddAttribute( System.Web.UI.HtmlTextWriterAttribute.Cellspacing, "0px" );
            output.RenderBeginTag( HtmlTextWriterTag.Table );
            //输出项目的标题加图标
            for (int i = 0; i < subnode.ChildNodes.Count; i++)
            {
                //图标
                output.RenderBeginTag(HtmlTextWriterTag.Tr);
                output.AddAttribute("Class", "KDMainMenu_Item_Icon");
                output.AddAttribute("align", "center");
                output.RenderBeginTag(HtmlTextWriterTag.Td);
                //如果有下级菜单
                if (subnode.ChildNodes[i].ChildNodes.Count > 0)
                {
                    // Expandable items get a hand cursor on the img (the td is already open) and
                    // both OpenSrc and CloseSrc paths, with the closed image as the initial src.
                    // Leaves get a single image.
                    output.AddStyleAttribute("cursor", "hand");
                    output.AddAttribute("OpenSrc", this.ImagesPath + "menu_ejbutton2_open.gif");
                    output.AddAttribute("CloseSrc", this.ImagesPath + "menu_ejbutton2_close.gif");
                    output.AddAttribute(HtmlTextWriterAttribute.Src, this.ImagesPath + "menu_ejbutton2_close.gif");
                }
                else
                {
                    output.AddAttribute(HtmlTextWriterAttribute.Src, this.ImagesPath + "menu_ejbutton1.gif");
                }
                output.RenderBeginTag(HtmlTextWriterTag.Img);
                output.RenderEndTag();
                output.RenderEndTag();
                //文字
                string txtclass = "KDMainMenu_Item_Text" + (subnode.ChildNodes[i].ChildNodes.Count > 0 ? "" : " KDMainMenu_Item_Text_NoSub");
                // Type marks the cell B for an item with children and C for a leaf; txtclass adds
                // KDMainMenu_Item_Text_NoSub for leaves.
                output.AddAttribute("Type", subnode.ChildNodes[i].ChildNodes.Count > 0 ? "B" : "C");
                // cID, Target, URL, Tag and OpenMethod are written on every item cell, as an empty
                // string when the XML lacks them; only title is omitted when ToolTip is missing.
                if (subnode.ChildNodes[i].Attributes["ID"] != null)
                {
                    output.AddAttribute("cID", subnode.ChildNodes[i].Attributes["ID"].Value);
                }
                else
                {
                    output.AddAttribute("cID", string.Empty);
                }
                if (subnode.ChildNodes[i].Attributes["Target"] != null)
                {
                    output.AddAttribute("Target", subnode.ChildNodes[i].Attributes["Target"].Value);
                    // Target is compared after trimming and lowering, so " Disable " matches. Only
                    // a leaf with such a target gets the NoTarget class, giving
                    // "KDMainMenu_Item_Text KDMainMenu_Item_Text_NoSub
                    // KDMainMenu_Item_Text_NoTarget".
                    if (subnode.ChildNodes[i].Attributes["Target"].Value.Trim().ToLower() == "disable")
                        if (!subnode.ChildNodes[i].HasChildNodes)
                            txtclass += " KDMainMenu_Item_Text_NoTarget";
                }
                else
                {
                    output.AddAttribute("Target", string.Empty);
                }
                if (subnode.ChildNodes[i].Attributes["URL"] != null)
                {
                    output.AddAttribute("URL", subnode.ChildNodes[i].Attributes["URL"].Value);
                }
                else
                {
                    output.AddAttribute("URL", string.Empty);
                }
                if (subnode.ChildNodes[i].Attributes["Tag"] != null)
                {
                    output.AddAttribute("Tag", subnode.ChildNodes[i].Attributes["Tag"].Value);
                }
                else
                {
                    output.AddAttribute("Tag", string.Empty);
                }
                if (subnode.ChildNodes[i].Attributes["Method"] != null)
                {
                    output.AddAttribute("OpenMethod", subnode.ChildNodes[i].Attributes["Method"].Value);
                }
                else
                {
                    output.AddAttribute("OpenMethod", string.Empty);
                }
                if (subnode.ChildNodes[i].Attributes["ToolTip"] != null)
                {
                    output.AddAttribute("title", subnode.ChildNodes[i].Attributes["ToolTip"].Value);
                }
                output.AddAttribute("Class", txtclass);
                output.AddAttribute("nowrap", "true");
                output.RenderBeginTag( HtmlTextWriterTag.Td );
                // Every item needs a Text attribute as well, since its Value is read without a
                // null check.
                output.Write( subnode.ChildNodes[i].Attributes["Text"].Value );
                output.RenderEndTag();
                output.RenderEndTag();
                //如果有下级菜单
                if (subnode.ChildNodes[i].ChildNodes.Count > 0)
                {
                    // The child row starts hidden and without padding. Its first cell is left
                    // empty as an indent column, and the second holds the nested table.
                    output.AddStyleAttribute("padding", "0px");
                    output.AddStyleAttribute("display", "none");
                    output.RenderBeginTag(HtmlTextWriterTag.Tr);
                    //处理缩进
                    output.RenderBeginTag(HtmlTextWriterTag.Td);
                    output.RenderEndTag();
                    //子菜单
                    output.RenderBeginTag(HtmlTextWriterTag.Td);
                    RenderSubMenu(output,subnode.ChildNodes[i]);
                    output.RenderEndTag();

                    //展开下级菜单结束
                    output.RenderEndTag();
                }
            }
            output.RenderEndTag();
        }
        /// <summary>
        /// Writes one nested level as a table and recurses for every item that has children, so
        /// recursion depth follows the XML nesting depth. It is only called with nodes that have
        /// children, and unlike RenderTopMenu it makes no empty check.
        /// </summary>
        private void RenderSubMenu(System.Web.UI.HtmlTextWriter output, System.Xml.XmlNode subnode)
        {
            output.AddAttribute("Class", "KDMainMenu_Item_Sub");
            output.AddAttribute( System.Web.UI.HtmlTextWriterAttribute.Cellpadding, "2px" );
            output.AddAttribute( System.Web.UI.HtmlTextWriterAttribute.Cellspacing, "0px" );
            output.RenderBeginTag( HtmlTextWriterTag.Table );
            //输出项目的标题加图标
            for (int i = 0; i < subnode.ChildNodes.Count; i++)
            {
                // Each row begins with an indent cell, and that cell also holds the icon image.
                output.RenderBeginTag( HtmlTextWriterTag.Tr );
                //缩进
                output.AddAttribute("Class", "KDMainMenu_Item_Sub_Indent");
                output.RenderBeginTag( HtmlTextWriterTag.Td );
                //图标
                if (subnode.ChildNodes[i].ChildNodes.Count > 0)
                {
                    // Only expandable items set a class on the img. Expandable items use the
                    // menu_sanjbutton open and close images, while leaves use menu_mojbutton.gif.
                    output.AddAttribute("Class", "KDMainMenu_Item_Sub_Icon");
                    output.AddAttribute("OpenSrc", this.ImagesPath + "menu_sanjbutton_open.gif");
                    output.AddAttribute("CloseSrc", this.ImagesPath + "menu_sanjbutton_close.gif");
                    output.AddAttribute(HtmlTextWriterAttribute.Src, this.ImagesPath + "menu_sanjbutton_close.gif");
                }
                else
                {
                    output.AddAttribute(HtmlTextWriterAttribute.Src, this.ImagesPath + "menu_mojbutton.gif");
                }
                output.RenderBeginTag(HtmlTextWriterTag.Img);
                output.RenderEndTag();
                output.RenderEndTag();
                //文字
                string txtclass = "KDMainMenu_Item_Sub_Text";
                // Every item at this depth is marked Type C, including items that have children,
                // and txtclass never gains the NoSub suffix used at the top level.
                output.AddAttribute("Type", "C");
                if (subnode.ChildNodes[i].Attributes["ID"] != null)
                {
                    output.AddAttribute("cID", subnode.ChildNodes[i].Attributes["ID"].Value);
                }
                else
                {
                    output.AddAttribute("cID", string.Empty);
                }
                if (subnode.ChildNodes[i].Attributes["Target"] != null)
                {
                    output.AddAttribute("Target", subnode.ChildNodes[i].Attributes["Target"].Value);
                    // Applies the same disable rule as the top level, reusing the
                    // KDMainMenu_Item_Text_NoTarget class.
                    if (subnode.ChildNodes[i].Attributes["Target"].Value.Trim().ToLower() == "disable")
                        if (!subnode.ChildNodes[i].HasChildNodes)
                            txtclass += " KDMainMenu_Item_Text_NoTarget";
                }
                else
                {
                    output.AddAttribute("Target", string.Empty);
                }
                if (subnode.ChildNodes[i].Attributes["URL"] != null)
                {
                    output.AddAttribute("URL", subnode.ChildNodes[i].Attributes["URL"].Value);
                }
                else
                {
                    output.AddAttribute("URL", string.Empty);
                }
                if (subnode.ChildNodes[i].Attributes["Tag"] != null)
                {
                    output.AddAttribute("Tag", subnode.ChildNodes[i].Attributes["Tag"].Value);
                }
                else
                {
                    output.AddAttribute("Tag", string.Empty);
                }
                if (subnode.ChildNodes[i].Attributes["Method"] != null)
                {
                    output.AddAttribute("OpenMethod", subnode.ChildNodes[i].Attributes["Method"].Value);
                }
                else
                {
                    output.AddAttribute("OpenMethod", string.Empty);
                }
                if (subnode.ChildNodes[i].Attributes["ToolTip"] != null)
                {
                    output.AddAttribute("title", subnode.ChildNodes[i].Attributes["ToolTip"].Value);
                }
                output.AddAttribute("Class", txtclass);
                output.AddAttribute("nowrap", "true");
                output.RenderBeginTag( HtmlTextWriterTag.Td );
                output.Write( subnode.ChildNodes[i].Attributes["Text"].Value );
                output.RenderEndTag();
                output.RenderEndTag();
                //如果有下级菜单
                if (subnode.ChildNodes[i].ChildNodes.Count > 0)
                {
                    // Deeper levels repeat the hidden-row layout: an empty indent cell, then a
                    // cell holding the next table from the recursive call.
                    output.AddStyleAttribute("display", "none");
                    output.AddStyleAttribute("padding", "0px");
                    output.RenderBeginTag(HtmlTextWriterTag.Tr);
                    //处理缩进
                    output.RenderBeginTag(HtmlTextWriterTag.Td);
                    output.RenderEndTag();
                    //子菜单
                    output.RenderBeginTag(HtmlTextWriterTag.Td);
                    RenderSubMenu(output,subnode.ChildNodes[i]);
                    output.RenderEndTag();

                    //展开下级菜单结束
                    output.RenderEndTag();
                }
            }
            // Closes this level's table. Each recursive call opens and closes its own table, which
            // keeps the nesting balanced.
            output.RenderEndTag();
        }
        }
    }
