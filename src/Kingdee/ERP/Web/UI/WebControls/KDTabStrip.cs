/*
 * Renders a tab strip that extends the library TabStrip with client-side behavior files, a hidden
 * popup table for full tab text, and two fixed themed modes besides a property-driven one. Render
 * builds the popup div, fills empty tooltips from the tab text and shortens long texts, then
 * writes the behavior import and a custom TSNS:TabStrip tag whose attributes carry every setting
 * to the client. The items alternate separators and tabs, and AddItem and DeleteItem rely on that
 * when they map a tab index to item positions. The first visible tab index travels through a
 * hidden field registered in OnPreRender and read back in LoadPostData, and a "closeBtn" postback
 * deletes the selected tab. ISerializable support stores each item as a named property list tagged
 * with its type and rebuilds the items by reflection.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using Microsoft.Web.UI.WebControls;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using System.Globalization;
using System.ComponentModel.Design.Serialization;

namespace Kingdee.ERP.Web.UI.WebControls
{
	/// <summary>
	/// Besides the base postback handling, the class implements ISerializable, so the strip and its
	/// items can be written by GetObjectData and rebuilt by the serialization constructor below.
	/// </summary>
	[Serializable]
    public class KDTabStrip : Microsoft.Web.UI.WebControls.TabStrip, IPostBackEventHandler,IPostBackDataHandler,ISerializable
	{
        /// <summary>
        /// Defines the TabStrip behavior.
        /// </summary>
        [
        Description("TabStrip控件的模式")
        ]
        public ModelType TabStripModel
        {
            // Held in a plain field rather than ViewState. MainTabStrip (the default) and
            // NormalTabStrip make Render ignore the separator, tab-style and arrow image
            // properties and send a fixed image set under ImagePath instead.
            set { __tabStripType = value; }
            get { return __tabStripType; }
        }

        private ModelType __tabStripType = ModelType.MainTabStrip;

        /// <summary>
        /// 页签的宽度
        /// </summary>
        [
        Description("页签的宽度")
        ]
        public Unit TabWidth
        {
            // Plain field, 75 pixels by default. Render sends only the number as tabWidth (75px
            // gives "75"), but the fixed modes put the full unit text into tabDefaultStyle
            // ("width:75px").
            set { __tabWidth = value; }
            get { return __tabWidth; }
        }

        private Unit __tabWidth = Unit.Pixel(75);


        /// <summary>
        /// 弹出标签信息窗口的宽度，最小为140像素
        /// </summary>
        [
        Description("弹出标签信息窗口的宽度")
        ]
        public Unit PopWidth
        {
            set
            {
                __popWidth = value;

                // Only the numeric Value is compared, whatever the unit type. So 100px becomes
                // 140px, while 200px, or a percentage of 150, is kept as given.
                if ((__popWidth.Value < Unit.Pixel(140).Value))
                {
                    __popWidth = Unit.Pixel(140);
                }
            }
            get
            {
              return __popWidth;
            }
        }

        /// <summary>
        /// The default matches the 140-pixel floor the setter enforces; InitTabInfoTable reads this
        /// value on every render.
        /// </summary>
        private Unit __popWidth = Unit.Pixel(140);

        /// <summary>
        /// The path to the presentation elements.
        /// </summary>
        [
        Description("控件的客户端图片的路径")
        ]
        public string ImagePath
        {
            // A value stored in the session under "ImagePath" wins over the ViewState value for
            // every strip on the page, and a non-string session value yields null through the as
            // cast. The result is joined directly to image file names in Render, so it needs a
            // trailing slash, as the default "images/" has.
            get
            {
                //如果会话中设置了路径，那就优先使用会话中的路径
                if (System.Web.HttpContext.Current != null && System.Web.HttpContext.Current.Session != null)
                {
                    if (System.Web.HttpContext.Current.Session["ImagePath"] != null)
                    {
                        return System.Web.HttpContext.Current.Session["ImagePath"] as string;
                    }
                }

                if (ViewState["ImagePath"] != null)
                {
                    return (string)ViewState["ImagePath"];
                }
                return "images/";
            }
            set 
            {
                ViewState["ImagePath"] = value;
            }
        }

        /// <summary>
        /// 使用特殊的成功分隔符
        /// </summary>
        [Category("Separator Defaults")]
        public bool UsePolarSeparator
        {
            get
            {
                // Unset means false. In the property-driven mode Render always writes this flag in
                // lower case, while both fixed modes write "true".
                return (ViewState["UsePolarSeparator"] != null && (bool)ViewState["UsePolarSeparator"]);
            }
            set
            {
                ViewState["UsePolarSeparator"] = value;
            }
        }

        /// <summary>
        /// 首部分隔符非选中状态默认图片
        /// </summary>
        [Category("Separator Defaults")]
        [EditorAttribute(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string HeadSepDefaultImgUrl
        {

            // This and the other separator and arrow image URL properties share one pattern: an
            // unset ViewState entry reads as an empty string, and Render writes the matching
            // attribute only when the value is non-empty.
            get
            {
                if (ViewState["HeadSepDefaultImgUrl"] != null)
                {
                    return (string)ViewState["HeadSepDefaultImgUrl"];
                }
                return string.Empty;
            }

            set
            {
                ViewState["HeadSepDefaultImgUrl"] = value;
            }

        }

        /// <summary>
        /// 区域分割线默认图片
        /// </summary>
        [Category("Separator Defaults")]
        [EditorAttribute(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string LineRightDefaultImgUrl
        {

            get
            {
                // Sent only in the property-driven mode; both fixed modes send
                // page2_lineright_fill.gif under ImagePath instead.
                if (ViewState["LineRightDefaultImgUrl"] != null)
                {
                    return (string)ViewState["LineRightDefaultImgUrl"];
                }
                return string.Empty;
            }

            set
            {
                ViewState["LineRightDefaultImgUrl"] = value;
            }

        }

        /// <summary>
        /// 首部分隔符悬停状态图片
        /// </summary>
        [Category("Separator Defaults")]
        [EditorAttribute(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string HeadSepHoverImgUrl
        {

            // The head and trail separator images are written in every mode, unlike the sep*
            // images, which the fixed modes replace.
            get
            {
                if (ViewState["HeadSepHoverImgUrl"] != null)
                {
                    return (string)ViewState["HeadSepHoverImgUrl"];
                }
                return string.Empty;
            }

            set
            {
                ViewState["HeadSepHoverImgUrl"] = value;
            }

        }


        /// <summary>
        /// 首部分隔符选中状态图片
        /// </summary>
        [Category("Separator Defaults")]
        [EditorAttribute(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string HeadSepSelectImgUrl
        {

            get
            {
                if (ViewState["HeadSepSelectImgUrl"] != null)
                {
                    return (string)ViewState["HeadSepSelectImgUrl"];
                }
                return string.Empty;
            }

            set
            {
                ViewState["HeadSepSelectImgUrl"] = value;
            }

        }

        /// <summary>
        /// 尾部分隔符非选中状态默认图片
        /// </summary>
        [Category("Separator Defaults")]
        [EditorAttribute(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string TrailSepDefaultImgUrl
        {

            get
            {
                if (ViewState["TrailSepDefaultImgUrl"] != null)
                {
                    return (string)ViewState["TrailSepDefaultImgUrl"];
                }
                return string.Empty;
            }

            set
            {
                ViewState["TrailSepDefaultImgUrl"] = value;
            }

        }

        /// <summary>
        /// 尾部分隔符悬停状态图片
        /// </summary>
        [Category("Separator Defaults")]
        [EditorAttribute(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string TrailSepHoverImgUrl
        {

            get
            {
                if (ViewState["TrailSepHoverImgUrl"] != null)
                {
                    return (string)ViewState["TrailSepHoverImgUrl"];
                }
                return string.Empty;
            }

            set
            {
                ViewState["TrailSepHoverImgUrl"] = value;
            }

        }

        /// <summary>
        /// 尾部分隔符选中状态图片
        /// </summary>
        [Category("Separator Defaults")]
        [EditorAttribute(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string TrailSepSelectImgUrl
        {

            get
            {
                if (ViewState["TrailSepSelectImgUrl"] != null)
                {
                    return (string)ViewState["TrailSepSelectImgUrl"];
                }
                return string.Empty;
            }

            set
            {
                ViewState["TrailSepSelectImgUrl"] = value;
            }

        }

        /// <summary>
        /// 分隔符默认样式
        /// </summary>
        private CssCollection __defaultSeparatorStyle;

        /// <summary>
        /// 分隔符默认样式
        /// </summary>
        [EditorAttribute(typeof(Microsoft.Web.UI.WebControls.Design.CssCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CssCollection DefaultSeparatorStyle
        {

            // Kept in a field rather than ViewState, and null until set.
            get
            {
                return __defaultSeparatorStyle;
            }

            set
            {
                __defaultSeparatorStyle = value;
            }

        }

        /// <summary>
        /// 分隔符非选中状态中向前非选中状态图片
        /// </summary>
        [Category("Separator Defaults")]
        [EditorAttribute(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string SepFSelectedImageUrl
        {
            // Sent only in the property-driven mode; the fixed modes use page_2&1.gif or
            // page2_2&1.gif instead.
            get
            {
                if (ViewState["SepFSelectedImageUrl"] != null)
                {
                    return (string)ViewState["SepFSelectedImageUrl"];
                }
                return string.Empty;
            }

            set
            {
                ViewState["SepFSelectedImageUrl"] = value;
            }
        }

        /// <summary>
        /// 是否隐藏条目过多时出现的图标
        /// </summary>
        [Category("More Defaults")]
        public bool HiddenMoreIcon
        {
            get
            {
                // When true, Render writes "true". When false the attribute is left out rather
                // than written as false.
                return (ViewState["HiddenMoreIcon"] != null && (bool)ViewState["HiddenMoreIcon"]);
            }
            set
            {
                ViewState["HiddenMoreIcon"] = value;
            }
        }


        /// <summary>
        /// 是否允许滚动到最后
        /// </summary>
        [Category("Tab can be roll to last Defaults")]
        public bool RollTabToLast
        {
            get
            {
                // Same pattern as HiddenMoreIcon: the rollTabToLast attribute appears only when
                // the flag is true.
                return (ViewState["RollTabToLast"] != null && (bool)ViewState["RollTabToLast"]);
            }
            set
            {
                ViewState["RollTabToLast"] = value;
            }
        }

        /// <summary>
        /// 向前移动箭头图片
        /// </summary>
        [Category("More Defaults")]
        [EditorAttribute(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string PreviousImageUrl
        {
            // This image, like NextImageUrl, MenuImageUrl and CloseImageUrl, is honored only in
            // the property-driven mode; both fixed modes send the page_1_bt*.gif images.
            get
            {
                if (ViewState["PreviousImageUrl"] != null)
                {
                    return (string)ViewState["PreviousImageUrl"];
                }
                return string.Empty;
            }

            set
            {
                ViewState["PreviousImageUrl"] = value;
            }
        }

        /// <summary>
        /// 向后移动箭头图片
        /// </summary>
        [Category("More Defaults")]
        [EditorAttribute(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string NextImageUrl
        {

            get
            {
                if (ViewState["NextImageUrl"] != null)
                {
                    return (string)ViewState["NextImageUrl"];
                }
                return string.Empty;
            }

            set
            {
                ViewState["NextImageUrl"] = value;
            }

        }

        /// <summary>
        /// 显示菜单图片
        /// </summary>
        [Category("More Defaults")]
        [EditorAttribute(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string MenuImageUrl
        {

            get
            {
                if (ViewState["MenuImageUrl"] != null)
                {
                    return (string)ViewState["MenuImageUrl"];
                }
                return string.Empty;
            }

            set
            {
                ViewState["MenuImageUrl"] = value;
            }

        }

        /// <summary>
        /// 关闭窗口图片
        /// </summary>
        [Category("More Defaults")]
        [EditorAttribute(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string CloseImageUrl
        {
            get
            {
                if (ViewState["CloseImageUrl"] != null)
                {
                    return (string)ViewState["CloseImageUrl"];
                }
                return string.Empty;
            }

            set
            {
                ViewState["CloseImageUrl"] = value;
            }
        }

        /// <summary>
        /// 是否使用特殊的风格模式
        /// </summary>
        [Category("Separator Defaults")]
        public bool IsSpecialMode
        {
            get
            {
                // Unlike the other flags, an unset entry reads as true. In the property-driven
                // mode the attribute is written only when the value is true.
                return (ViewState["IsSpecialMode"] == null || (bool)ViewState["IsSpecialMode"]);
            }
            set
            {
                ViewState["IsSpecialMode"] = value;
            }
        }

        /// <summary>
        /// 最大显示的标签的数目
        /// </summary>
        [Category("Tab Defaults")]
        public int NumTabShow
        {
            get
            {
                // Defaults to 8 when nothing is stored; Render sends it in every mode.
                if (ViewState["NumTabShow"] != null)
                {
                    return (int)ViewState["NumTabShow"];
                }
                return 8;
            }

            set
            {
                // Values below 1 are stored as 1, so 0 or -3 become 1. There is no upper bound.
                if (value < 1)
                {
                    value = 1;
                }
                ViewState["NumTabShow"] = value;
            }
        }

        /// <summary>
        /// 允许显示的最大标签数目
        /// </summary>
        [Category("Tab Defaults")]
        public int MaxTabNum
        {
            get
            {
                if (ViewState["MaxTabNum"] != null)
                {
                    return (int)ViewState["MaxTabNum"];
                }
                // Defaults to 20 when nothing is stored; Render sends it in every mode.
                return 20;
            }

            set
            {
                // Same floor as NumTabShow: anything below 1 is stored as 1.
                if (value < 1)
                {
                    value = 1;
                }
                ViewState["MaxTabNum"] = value;
            }
        }

        /// <summary>
        /// 文字显示区域的宽度
        /// </summary>
        private Unit __tabTotalWidth = Unit.Pixel(200);

        /// <summary>
        /// Backs DoubleClickClose. It is kept in a field, is false unless set, and Render writes it
        /// as "True" or "False".
        /// </summary>
        private bool __closeEnabled = false;//是否允许双击页签的方式关闭标签
 
        //地域信息
        public CultureInfo Culture
        {
            get
            {
                // Falls back to the current thread culture when nothing has been stored.
                if (ViewState["Culture"] != null)
                {
                    return (CultureInfo)ViewState["Culture"];
                }
                return CultureInfo.CurrentCulture;
            }

            set
            {
                ViewState["Culture"] = value;
            }
        }


        /// <summary>
        /// 控件的客户端脚本的路径
        /// </summary>
        [Description("控件的客户端脚本的路径")]
        public string BehaviorPath
        {

            get
            {
                // Prefixed directly to kdtabstrip.htc and kdTabStrip_Sub.htc, so it needs a
                // trailing slash, like the default "behaviors/".
                if (ViewState["BehaviorPath"] != null)
                {
                    return (string)ViewState["BehaviorPath"];
                }
                return "behaviors/";
            }

            set
            {
                ViewState["BehaviorPath"] = value;
            }
        }


        /// <summary>
        /// 当OA中存在这样一个需求——同一时间，显示多个标签，但是显示的标签必须是相关联的，一个父级标签导致的子级标签。
        /// 控件用到的方法是:切换父标签显示，然后子标签也切换，看着是还是一个标签，实际上是两个标签。 
        /// </summary>
        public int FirstShowTabIndex
        {
            get
            {
                // Round-trips through the hidden field named by HiddenID: OnPreRender writes it
                // out and LoadPostData reads the posted value back. It is 0 when unset.
                object o = ViewState["FirstShowTabIndex"];
                if (o != null)
                {
                    return (int)o;
                }
                return 0;
            }
            set
            {
                ViewState["FirstShowTabIndex"] = value;
            }
        }

        /// <summary>
        /// 是否允许用户双击页签来关闭标签，默认为false。
        /// </summary>
        [
        DefaultValue(false),
        Description("TabStrip控件页签关闭方式")
        ]
        public bool DoubleClickClose
        {
            set { __closeEnabled = value; }
            get { return __closeEnabled; }
        }

        protected string HiddenID
        {
            // For ClientID "tabs1" this gives "__tabs1_State". The same name is sent to the client
            // as hiddenName, registered in OnPreRender and read in LoadPostData, so all three must
            // agree.
            get { return "__" + ClientID + "_State"; }
        }

        /// <summary>
        /// Rebuilt by InitTabInfoTable on each render and nested as the only child of __popDiv.
        /// </summary>
        private WebControl __tabInfoTable;//明文之下暗数据——当正常的提示文本装不下时

        /// <summary>
        /// Null until InitTabInfoTable runs. Render writes it itself, ahead of the tab strip tag,
        /// rather than through the control tree.
        /// </summary>
        private WebControl __popDiv;//弹出提示窗口

        public KDTabStrip()
        { }
        
        #region 序列化实现

        /// <summary>
        /// 反序列化别的环境的构造
        /// </summary>
        /// <param name="info"></param>
        /// <param name="c"></param>
        public KDTabStrip(SerializationInfo info, StreamingContext c)
        {
            // Restores the control's own state through KDAuxSerilizer first. Then the items are
            // rebuilt from the "KDItems" list that GetObjectData writes.
            KDAuxSerilizer.Deserilize(this, info, c);

            ArrayList parray = (ArrayList)info.GetValue("KDItems", typeof(ArrayList));
            if (parray != null)
            {
                CssCollectionConverter stringToCssConverter = new CssCollectionConverter();
                for (int i = 0; i < parray.Count; i++)
                {
                    KDTabItemPropertyCollection tParam = (KDTabItemPropertyCollection)parray[i];
                    // Each entry carries the assembly-qualified item type under "__TYPE__", which
                    // GetObjectData adds before any property.
                    KDTabItemProperty typeName = tParam["__TYPE__"];
                    if (tParam != null)
                    {
                        // Creates the item through its parameterless constructor. Type.GetType
                        // resolves the assembly-qualified name and returns null if the type cannot
                        // be found.
                        object oTabItem = Activator.CreateInstance(Type.GetType((string)typeName.Value));
                        PropertyDescriptorCollection props = TypeDescriptor.GetProperties(oTabItem.GetType());
                        for (int j = 0; j < tParam.Count; j++)
                        {
                            KDTabItemProperty kp = tParam[j];

                            // Style collections are stored as CSS text, so they are parsed back
                            // into CssCollection objects before being assigned.
                            if (kp.Key == "DefaultStyle" || kp.Key == "SelectedStyle")
                            {
                                CssCollection defaultstyle = (CssCollection)stringToCssConverter.ConvertFromString((string)kp.Value);

                                PropertyDescriptor pd = props[kp.Key];
                                if (pd != null)
                                {
                                    pd.SetValue(oTabItem, defaultstyle);
                                }
                            }
                            else if (kp.Key != "__TYPE__")
                            {
                                // Names the item type has no property for are skipped, so an
                                // unknown stored key does not stop loading.
                                PropertyDescriptor pd = props[kp.Key];
                                if (pd != null)
                                {
                                    pd.SetValue(oTabItem, kp.Value);
                                }
                            }
                        }
                        // Items are appended in stored order, which keeps the separator and tab
                        // alternation that AddItem and DeleteItem count on.
                        Items.Add((TabItem)oTabItem);
                    }
                }
            }
        }

        /// <summary>
        /// 序列化支持
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes the control's own state through KDAuxSerilizer, then one property list per
            // item under "KDItems"; the serialization constructor reads both in the same order.
            KDAuxSerilizer.Serilize(this, info, context);

            ArrayList parray = new ArrayList();

            CssCollectionConverter cssTostringConverter = new CssCollectionConverter();

            for (int k = 0; k < Items.Count; k++)
            {
                PropertyDescriptorCollection props = TypeDescriptor.GetProperties(Items[k].GetType());
                KDTabItemPropertyCollection param = new KDTabItemPropertyCollection();

                // The type name goes in first, so the reader can create the right TabItem subclass
                // before applying any property to it.
                param.Add("__TYPE__", Items[k].GetType().AssemblyQualifiedName);
                foreach (PropertyDescriptor p in props)
                {
                    // Only properties that differ from their default and whose type is marked
                    // serializable are stored by value, keyed by DisplayName.
                    if (p.ShouldSerializeValue(Items[k]) && p.PropertyType.IsSerializable)
                    {
                        param.Add(p.DisplayName, p.GetValue(Items[k]));

                    }
                        //限制两个属
                    else if (p.DisplayName == "DefaultStyle" || p.DisplayName == "SelectedStyle")
                    {
                        // The two style collections, when not stored above, are turned into CSS
                        // text so the list stays serializable; the constructor parses them back.
                        param.Add(p.DisplayName, cssTostringConverter.ConvertToString(p.GetValue(Items[k])));
                    }
                }
                parray.Add(param);
            }
            info.AddValue("KDItems", parray);
        }
        #endregion
        /// <summary>
        /// Order matters here. InitTabInfoTable must run first because __popDiv is created there,
        /// and AddToolTip runs before AbbreviateText so each tooltip keeps the full text before it
        /// is shortened.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {             
            //初始化提示层
            InitTabInfoTable();

            //AddToolTip
            AddToolTip();

            // abbreviate text
            AbbreviateText();

            // With Visible false in the designer, RenderControl writes nothing for the popup.
            __popDiv.Visible = !RunningInDesignMode();

            __popDiv.RenderControl(writer);
            // Declares the TSNS prefix and binds it to kdtabstrip.htc under BehaviorPath, so the
            // TSNS:TabStrip tag written below takes its client behavior from that file.
            writer.Write(@"<?XML:NAMESPACE PREFIX=""TSNS"" /><?IMPORT NAMESPACE=""TSNS"" IMPLEMENTATION=""" + BehaviorPath + @"kdtabstrip.htc"" />");
            writer.WriteLine();


            // Every AddAttribute call from here on is queued for the next begin tag, which is
            // TSNS:TabStrip, so nothing may be rendered in between.
            AddAttributesToRender(writer);

            writer.AddAttribute("selectedIndex", SelectedIndex.ToString());
            writer.AddAttribute("hiddenName", HiddenID);
            writer.AddAttribute("imagePath", ImagePath);
            writer.AddAttribute("behaviorPath", BehaviorPath);
            writer.AddAttribute("tabWidth", TabWidth.Value.ToString());

            writer.AddAttribute("autoPostBack", AutoPostBack.ToString());
            writer.AddAttribute("doubleClickClose", DoubleClickClose.ToString());
            
            if (Orientation == Microsoft.Web.UI.WebControls.Orientation.Vertical)
            {
                writer.AddAttribute("orientation", "vertical");
            }
            // The target's ClientID is sent rather than TargetID, so the client can find the
            // rendered element.
            if (TargetID != string.Empty)
            {
                writer.AddAttribute("targetID", Target.ClientID);
            }
             if (this.SepHoverImageUrl != string.Empty)
            {
                writer.AddAttribute("sepHoverImageUrl", this.SepHoverImageUrl);
            }
            string s = this.SepHoverStyle.CssText;
            if (s != string.Empty)
            {
                writer.AddAttribute("sepHoverStyle", s);
            }
              s = SepSelectedStyle.CssText;
            if (s != string.Empty)
            {
                writer.AddAttribute("sepSelectedStyle", s);
            }

            if (RollTabToLast)
            {
                writer.AddAttribute("rollTabToLast", RollTabToLast.ToString().ToLower());
            }

            if (HeadSepDefaultImgUrl != string.Empty)
            {
                writer.AddAttribute("headSepDefaultImgUrl", HeadSepDefaultImgUrl);
            }

            // The enum member name is written, for example TabStripModel="MainTabStrip".
            if(TabStripModel.ToString() != string.Empty)
            {
                writer.AddAttribute("TabStripModel", TabStripModel.ToString());
            }


            s = TabHoverStyle.CssText;
            if (s != string.Empty)
            {
                writer.AddAttribute("tabHoverStyle", s);
            }

            if (HeadSepHoverImgUrl != string.Empty)
            {
                writer.AddAttribute("headSepHoverImgUrl", HeadSepHoverImgUrl);
            }

            if (HeadSepSelectImgUrl != string.Empty)
            {
                writer.AddAttribute("headSepSelectImgUrl", HeadSepSelectImgUrl);
            }

            if (TrailSepDefaultImgUrl != string.Empty)
            {
                writer.AddAttribute("trailSepDefaultImgUrl", TrailSepDefaultImgUrl);
            }

            if (TrailSepHoverImgUrl != string.Empty)
            {
                writer.AddAttribute("trailSepHoverImgUrl", TrailSepHoverImgUrl);
            }

            if (TrailSepSelectImgUrl != string.Empty)
            {
                writer.AddAttribute("trailSepSelectImgUrl", TrailSepSelectImgUrl);
            }
            
            if (HiddenMoreIcon)
            {
                writer.AddAttribute("hiddenMoreIcon", HiddenMoreIcon.ToString().ToLower());
            }

            //用于设置标签的缺省样式切


            if (__tabStripType == ModelType.MainTabStrip)
            {
                writer.AddAttribute("isSpecialMode", "true"); //告诉控件在初始化的时候，强制设置属性.
                // MainTabStrip mode ignores the separator, tab-style and arrow properties and
                // sends fixed file names under ImagePath. With the default path, for example, the
                // separator becomes "images/page_2&2.gif".
                writer.AddAttribute("lineRightDefaultImgUrl", ImagePath + "page2_lineright_fill.gif");
                writer.AddAttribute("sepDefaultImageUrl", ImagePath + "page_2&2.gif");
                writer.AddAttribute("sepDefaultStyle", "width:27px;");
                writer.AddAttribute("sepFSelectedImageUrl", ImagePath + "page_2&1.gif");
                writer.AddAttribute("sepSelectedImageUrl", ImagePath + "page_1&2.gif");


                // Uses TabWidth's unit text, so a 75-pixel width yields width:75px inside this
                // style.
                writer.AddAttribute("tabDefaultStyle", "font-family:宋体;font-size:9pt;color:#000000;width:" + TabWidth.ToString() + ";height:19;text-align:center;" +
                    "border-top:0px solid #8D8D85;vertical-align:middle;background-image:url(" + ImagePath + "page_2_fill.gif);padding-top:5px;");

                writer.AddAttribute("tabSelectedStyle", "background-image:url(" + ImagePath + "page_1_fill.gif);color:#000000;vertical-align:middle;padding-top:5px;");

                writer.AddAttribute("usePolarSeparator", "true");
                writer.AddAttribute("previousImageUrl", ImagePath + "page_1_btleft.gif");
                writer.AddAttribute("nextImageUrl", ImagePath + "page_1_btright.gif");
                writer.AddAttribute("menuImageUrl", ImagePath + "page_1_btmenu.gif");
                writer.AddAttribute("closeImageUrl", ImagePath + "page_1_btclose.gif");

                // The first and last items become the left and right caps of the strip, and their
                // earlier styles are cleared. The first gets a fixed 15px width with the left-end
                // images, and the last stretches to 100% with the right-end images. Render changes
                // the items themselves, not copies.
                if (Items.Count > 0)
                {
                    Items[0].DefaultStyle.Clear();
                    Items[0].DefaultStyle.Add("width", "15px");
                    Items[0].DefaultImageUrl = ImagePath + "page_2_left.gif";

                    Items[0].SelectedStyle.Clear();
                    Items[0].SelectedStyle.Add("width", "15px");
                    Items[0].SelectedImageUrl = ImagePath + "page_1_left.gif";

                    Items[Items.Count - 1].DefaultStyle.Clear();
                    Items[Items.Count - 1].DefaultStyle.Add("width", "100%");
                    Items[Items.Count - 1].DefaultImageUrl = ImagePath + "page_2_right.gif";
                    Items[Items.Count - 1].SelectedStyle.Clear();
                    Items[Items.Count - 1].SelectedStyle.Add("width", "100%");
                    Items[Items.Count - 1].SelectedImageUrl = ImagePath + "page_1_right.gif";
                }
            }
            else if (__tabStripType == ModelType.NormalTabStrip)
            {
                writer.AddAttribute("isSpecialMode", "true"); //告诉控件在初始化的时候，强制设置属性.
                writer.AddAttribute("lineRightDefaultImgUrl", ImagePath + "page2_lineright_fill.gif");
                // NormalTabStrip follows the main mode with the page2_ image family, a 22px
                // separator and a 5px left cap. The arrow, menu and close buttons keep the
                // page_1_bt images.
                writer.AddAttribute("sepDefaultImageUrl", ImagePath + "page2_2&2.gif");
                writer.AddAttribute("sepDefaultStyle", "width:22px;");
                writer.AddAttribute("sepFSelectedImageUrl", ImagePath + "page2_2&1.gif");
                writer.AddAttribute("sepSelectedImageUrl", ImagePath + "page2_1&2.gif");


                writer.AddAttribute("tabDefaultStyle", "font-family:宋体;font-size:9pt;color:#000000;width:" + TabWidth.ToString() + ";height:19;text-align:center;" +
                    "border-top:0px solid #8D8D85;vertical-align:middle;background-image:url(" + ImagePath + "page2_2_fill.gif);padding-top:5px;");

                writer.AddAttribute("tabSelectedStyle", "background-image:url(" + ImagePath + "page2_1_fill.gif);color:#000000;vertical-align:middle;padding-top:5px;");

                writer.AddAttribute("usePolarSeparator", "true");
                writer.AddAttribute("previousImageUrl", ImagePath + "page_1_btleft.gif");
                writer.AddAttribute("nextImageUrl", ImagePath + "page_1_btright.gif");
                writer.AddAttribute("menuImageUrl", ImagePath + "page_1_btmenu.gif");
                writer.AddAttribute("closeImageUrl", ImagePath + "page_1_btclose.gif");

                // Besides the cap images, the last item gets page2_line_fill.gif as its background
                // image, which stretches the line across the rest of the 100% width.
                if (Items.Count > 0)
                {
                    Items[0].DefaultStyle.Clear();
                    Items[0].DefaultStyle.Add("width", "5px");
                    Items[0].DefaultImageUrl = ImagePath + "page2_2_left.gif";

                    Items[0].SelectedStyle.Clear();
                    Items[0].SelectedStyle.Add("width", "5px");
                    Items[0].SelectedImageUrl = ImagePath + "page2_1_left.gif";

                    Items[Items.Count - 1].DefaultStyle.Clear();
                    Items[Items.Count - 1].DefaultStyle.Add("width", "100%");
                    Items[Items.Count - 1].DefaultStyle.Add("background-image", "url(" + ImagePath + "page2_line_fill.gif)");

                    Items[Items.Count - 1].DefaultImageUrl = ImagePath + "page2_2_right.gif";
                    Items[Items.Count - 1].SelectedStyle.Clear();
                    Items[Items.Count - 1].SelectedStyle.Add("width", "100%");
                    Items[Items.Count - 1].DefaultStyle.Add("background-image", "url(" + ImagePath + "page2_line_fill.gif)");                    
                    Items[Items.Count - 1].SelectedImageUrl = ImagePath + "page2_1_right.gif";
                }
            }
            else
            {
                // Property-driven mode: each setting is sent only when it holds a value, and the
                // attribute is left out otherwise.
                if (IsSpecialMode)
                {
                    writer.AddAttribute("isSpecialMode", IsSpecialMode.ToString().ToLower());
                }
                if (LineRightDefaultImgUrl != string.Empty)
                {
                    writer.AddAttribute("lineRightDefaultImgUrl", LineRightDefaultImgUrl);
                }
                if (SepDefaultImageUrl != string.Empty)
                {
                    writer.AddAttribute("sepDefaultImageUrl", SepDefaultImageUrl);
                }

                s = SepDefaultStyle.CssText;
                if (s != string.Empty)
                {
                    writer.AddAttribute("sepDefaultStyle", s);
                }

                if (SepFSelectedImageUrl != string.Empty)
                {
                    writer.AddAttribute("sepFSelectedImageUrl", SepFSelectedImageUrl);
                }

                if (SepSelectedImageUrl != string.Empty)
                {
                    writer.AddAttribute("sepSelectedImageUrl", SepSelectedImageUrl);
                }


                s = TabDefaultStyle.CssText;
                if (s != string.Empty)
                {
                    writer.AddAttribute("tabDefaultStyle", s);
                }

                s = TabSelectedStyle.CssText;
                if (s != string.Empty)
                {
                    writer.AddAttribute("tabSelectedStyle", s);
                }

                // Always written in this mode, unlike the other flags, so false is sent
                // explicitly.
                writer.AddAttribute("usePolarSeparator", UsePolarSeparator.ToString().ToLower());

                if (PreviousImageUrl != string.Empty)
                {
                    writer.AddAttribute("previousImageUrl", PreviousImageUrl);
                }

                if (NextImageUrl != string.Empty)
                {
                    writer.AddAttribute("nextImageUrl", NextImageUrl);
                }

                if (MenuImageUrl != string.Empty)
                {
                    writer.AddAttribute("menuImageUrl", MenuImageUrl);
                }

                if (CloseImageUrl != string.Empty)
                {
                    writer.AddAttribute("closeImageUrl", CloseImageUrl);
                }
            }
            // The tab count limits are sent in every mode, 8 and 20 unless set.
            writer.AddAttribute("numTabShow", NumTabShow.ToString());
            writer.AddAttribute("maxTabNum", MaxTabNum.ToString());

            if (Page != null)
            {
                // On each client selection change, the new index is stored in the ClientHelperID
                // field.
                s = ClientHelperID + ".value=event.index";
                if (AutoPostBack)
                {
                    // With AutoPostBack, a _submitting attribute on the element blocks a second
                    // postback while one is under way. If starting the postback throws, the flag
                    // is reset so a later change can try again.
                    s += ";if (getAttribute('_submitting') != 'true'){setAttribute('_submitting','true');try{" + Page.GetPostBackEventReference(this, string.Empty) + ";}catch(e){setAttribute('_submitting','false');}}";
                }
                writer.AddAttribute("onSelectedIndexChange", "JScript:" + s);
                // Once the client control is ready, the helper field is seeded with the current
                // selectedIndex; any error there is swallowed.
                writer.AddAttribute("onwcready", "JScript:try{" + ClientHelperID + ".value=selectedIndex}catch(e){}");
                // The href carries a postback with the argument "a", which RaisePostBackEvent
                // below does not act on.
                writer.AddAttribute("href", "javascript:" + Page.GetPostBackEventReference(this, "a"));
            }

            writer.RenderBeginTag("TSNS:TabStrip");
            writer.WriteLine();


            // render content
            RenderContents(writer);

            writer.RenderEndTag();
        }
      
        /// <summary>
        /// Only the "closeBtn" argument is handled, and it deletes the selected tab. Any other
        /// argument, such as the "a" in the href, does nothing here, and the base handler is not
        /// called.
        /// </summary>
        protected override void RaisePostBackEvent(string eventArgument)
        {
            //处理关闭按钮事件
            if (eventArgument == "closeBtn")
            {
                DeleteItem(SelectedIndex);
            }
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            // The posted first-visible index is read from the hidden field. Convert.ToInt16 yields
            // 0 when the field is missing and throws on non-numeric text or on values above 32767.
            FirstShowTabIndex = Convert.ToInt16(postCollection[HiddenID]);
            // Selection data is then left to the base handler, whose return value decides whether
            // a data-changed event follows.
            return base.LoadPostData(postDataKey, postCollection);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            if (Page != null)
            {
                // Registered on every render so the hidden field carries the current
                // FirstShowTabIndex and comes back on the next postback.
                Page.RegisterHiddenField(HiddenID, FirstShowTabIndex.ToString());
            }
        }

        /// <summary>
        /// Items alternate separator and tab, with a separator first, so tab i sits at 2*i+1 and
        /// its leading separator at 2*i. The higher position is removed first so the lower one does
        /// not shift. For i = 2, items 5 and then 4 go.
        /// </summary>
        public void DeleteItem(int indexToDelete)
        {
            // In MainTabStrip mode, tab 0 is never removed.
            if (TabStripModel.ToString() == "MainTabStrip")
            {
                if (indexToDelete > 0)
                {
                    Items.RemoveAt(2 * indexToDelete + 1);
                    Items.RemoveAt(2 * indexToDelete);
                }
            }
            else
            {
                // In the other modes, the last remaining tab is kept. For tab 0, RemoveAt(1) runs
                // twice: first the tab, then the separator after it, which has shifted down to 1.
                // The separator at 0 stays.
                if (!(this.Items.NumTabs == 1))
                {
                    if (indexToDelete == 0)
                    {
                        Items.RemoveAt(1);
                        Items.RemoveAt(1);
                    }
                    else
                    {
                        Items.RemoveAt(2 * indexToDelete + 1);
                        Items.RemoveAt(2 * indexToDelete);
                    }
                }
            }
        }

        /// <summary>
        /// The text also becomes the tooltip, so AbbreviateText can later shorten the label while
        /// the full name stays in the tooltip.
        /// </summary>
        public void AddItem(int index, string tabText)
        {
            Tab tab = new Tab();

            tab.ToolTip = tabText;

            TabSeparator sep = new TabSeparator();

            tab.Text = tabText;
            //数目相同时候用Add,否则用插入,减少运算量.
            if (index == (Items.NumTabs))
            {

                // Appending after the last tab: with three tabs (seven items, trailing separator
                // at 6), the separator goes to 6 and the tab to 7. That pushes the old trailing
                // separator to 8, so it stays last.
                Items.AddAt(2 * index, sep);
                Items.AddAt(2 * index + 1, tab);
            }
            else
            {
                // Inserting before tab index: both go in at 2*index+1, the separator first, so the
                // tab ends at 2*index+1 with the separator right after it, ahead of the tab that
                // was there. For index 1 the new tab lands at 3 and its separator at 4.
                Items.AddAt(2 * index + 1, sep);
                Items.AddAt(2 * index + 1, tab);
            }
        }

        #region ToolTip功能支持
        /// <summary>
        /// 初始化弹出的标签信息窗口
        /// </summary>
        private void InitTabInfoTable()
        {
            // Created fresh on each render. The IDs derive from ClientID, so several strips on one
            // page get distinct popups.
            __popDiv = new WebControl(HtmlTextWriterTag.Div);
            __popDiv.ID = "__TabInfoDiv__" + ClientID;

            __popDiv.Width = PopWidth;
            // TableWidth carries only the number, for example "140" for the 140-pixel default.
            __popDiv.Attributes.Add("TableWidth", PopWidth.Value.ToString());          
            
            __popDiv.Style.Add("display", "none");

            __tabInfoTable = new WebControl(HtmlTextWriterTag.Table);
            __tabInfoTable.Width = Unit.Percentage(100);
            __tabInfoTable.Height = Unit.Percentage(100);
            __tabInfoTable.CssClass = "KDTabStrip_InfoTable";
            
            //求助于DHTML动画技术HTC.
            __tabInfoTable.Style.Add("behavior", "url('" + BehaviorPath + "kdTabStrip_Sub.htc')");

            __tabInfoTable.ID = "__TabInfoTable__" + ClientID;
            
            // The table is the div's only child, and both are written by Render through the div,
            // outside this control's own child controls.
            __popDiv.Controls.Add(__tabInfoTable);
        }

        /// <summary>
        /// 判定是否运行在设计模式下
        /// </summary>
        /// <returns></returns>
        private bool RunningInDesignMode()
        {
            // True only when the control is sited and that site reports design mode.
            return Site != null && Site.DesignMode;
        }

        /// <summary>
        /// 如果没有设置tooltip则用text替代
        /// </summary>
        private void AddToolTip()
        {

            // Fills only empty tooltips, so those set by AddItem or by the page are kept. It runs
            // before AbbreviateText, so the tooltip holds the unshortened text.
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].ToolTip.Length == 0)
                {
                    Items[i].ToolTip = Items[i].Text;
                }
            }
        }

        private void AbbreviateText()
        {
            // Texts longer than six characters keep their first four plus "...". For example,
            // "Settings" (8 characters) becomes "Sett...", while a six-character text stays whole.
            for (int i = 0; i < Items.Count; i++)
            {
                //如果标签文本过长的话,只保留前4个字符
                if (Items[i].Text.Length > 6)
                {
                    Items[i].Text = Items[i].Text.Substring(0, 4) + "...";
                }
            }
        }
        #endregion
	}
}
