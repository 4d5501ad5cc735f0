// Stand-in for Microsoft's IE WebControls TabStrip (no registry serves that assembly): the members
// KDTabStrip calls. It keeps its tabs and separators in view state, posts the selected tab index in
// a helper hidden field, and renders its items as TSNS:Tab / TSNS:TabSeparator tags for the client
// behaviour.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Microsoft.Web.UI.WebControls
{
    public enum Orientation
    {
        Horizontal,
        Vertical
    }

    [ParseChildren(false), PersistChildren(false), ControlBuilder(typeof(TabStripControlBuilder))]
    public class TabStrip : WebControl, IPostBackDataHandler, IPostBackEventHandler
    {
        private readonly TabItemCollection _items = new TabItemCollection();
        private string _targetID = "";
        private string _sepDefaultImageUrl = "";
        private string _sepHoverImageUrl = "";
        private string _sepSelectedImageUrl = "";
        private CssCollection _sepDefaultStyle = new CssCollection();
        private CssCollection _sepHoverStyle = new CssCollection();
        private CssCollection _sepSelectedStyle = new CssCollection();
        private CssCollection _tabDefaultStyle = new CssCollection();
        private CssCollection _tabHoverStyle = new CssCollection();
        private CssCollection _tabSelectedStyle = new CssCollection();

        public event EventHandler SelectedIndexChange;

        public TabItemCollection Items
        {
            get { return _items; }
        }

        /// <summary>The index among the Tab items; it is not checked against Items.</summary>
        [DefaultValue(0)]
        public int SelectedIndex
        {
            get { object o = ViewState["SelectedIndex"]; return o == null ? 0 : (int)o; }
            set { ViewState["SelectedIndex"] = value; }
        }

        [DefaultValue(false)]
        public bool AutoPostBack
        {
            get { object o = ViewState["AutoPostBack"]; return o != null && (bool)o; }
            set { ViewState["AutoPostBack"] = value; }
        }

        [DefaultValue(Orientation.Horizontal)]
        public Orientation Orientation { get; set; }

        [DefaultValue("")]
        public string TargetID
        {
            get { return _targetID; }
            set { _targetID = value ?? ""; }
        }

        [Browsable(false)]
        public Control Target
        {
            get { return TargetID.Length == 0 ? null : NamingContainer.FindControl(TargetID); }
        }

        [DefaultValue("")]
        public string SepDefaultImageUrl
        {
            get { return _sepDefaultImageUrl; }
            set { _sepDefaultImageUrl = value ?? ""; }
        }

        [DefaultValue("")]
        public string SepHoverImageUrl
        {
            get { return _sepHoverImageUrl; }
            set { _sepHoverImageUrl = value ?? ""; }
        }

        [DefaultValue("")]
        public string SepSelectedImageUrl
        {
            get { return _sepSelectedImageUrl; }
            set { _sepSelectedImageUrl = value ?? ""; }
        }

        public CssCollection SepDefaultStyle
        {
            get { return _sepDefaultStyle; }
            set { _sepDefaultStyle = value ?? new CssCollection(); }
        }

        public CssCollection SepHoverStyle
        {
            get { return _sepHoverStyle; }
            set { _sepHoverStyle = value ?? new CssCollection(); }
        }

        public CssCollection SepSelectedStyle
        {
            get { return _sepSelectedStyle; }
            set { _sepSelectedStyle = value ?? new CssCollection(); }
        }

        public CssCollection TabDefaultStyle
        {
            get { return _tabDefaultStyle; }
            set { _tabDefaultStyle = value ?? new CssCollection(); }
        }

        public CssCollection TabHoverStyle
        {
            get { return _tabHoverStyle; }
            set { _tabHoverStyle = value ?? new CssCollection(); }
        }

        public CssCollection TabSelectedStyle
        {
            get { return _tabSelectedStyle; }
            set { _tabSelectedStyle = value ?? new CssCollection(); }
        }

        /// <summary>The hidden field that carries the selected index; its name differs from any the subclass registers.</summary>
        private string HelperName
        {
            get { return "__" + ClientID + "_SelectedIndex"; }
        }

        /// <summary>A client expression for the helper hidden field.</summary>
        protected string ClientHelperID
        {
            get { return "document.getElementById('" + HelperName + "')"; }
        }

        protected override void AddParsedSubObject(object obj)
        {
            TabItem item = obj as TabItem;
            if (item != null)
                Items.Add(item);
        }

        protected override object SaveViewState()
        {
            ArrayList items = new ArrayList();
            foreach (TabItem item in Items)
                items.Add(new object[] { item is Tab, item.Text, item.ToolTip, item.DefaultImageUrl,
                    item.SelectedImageUrl, item.DefaultStyle.CssText, item.SelectedStyle.CssText });
            return new Pair(base.SaveViewState(), items);
        }

        /// <summary>The saved items replace those parsed from markup.</summary>
        protected override void LoadViewState(object savedState)
        {
            Pair state = (Pair)savedState;
            base.LoadViewState(state.First);
            Items.Clear();
            foreach (object[] saved in (ArrayList)state.Second)
            {
                TabItem item = (bool)saved[0] ? (TabItem)new Tab() : new TabSeparator();
                item.Text = (string)saved[1];
                item.ToolTip = (string)saved[2];
                item.DefaultImageUrl = (string)saved[3];
                item.SelectedImageUrl = (string)saved[4];
                item.DefaultStyle = new CssCollection((string)saved[5]);
                item.SelectedStyle = new CssCollection((string)saved[6]);
                Items.Add(item);
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Page != null)
            {
                Page.RegisterRequiresPostBack(this);
                Page.ClientScript.RegisterHiddenField(HelperName, SelectedIndex.ToString());
            }
        }

        protected virtual bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            int index;
            if (!int.TryParse(postCollection[HelperName], out index) || index == SelectedIndex)
                return false;
            SelectedIndex = index;
            return true;
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            return LoadPostData(postDataKey, postCollection);
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
            OnSelectedIndexChange(EventArgs.Empty);
        }

        protected virtual void OnSelectedIndexChange(EventArgs e)
        {
            if (SelectedIndexChange != null)
                SelectedIndexChange(this, e);
        }

        protected virtual void RaisePostBackEvent(string eventArgument)
        {
        }

        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
            RaisePostBackEvent(eventArgument);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            foreach (TabItem item in Items)
            {
                AddItemAttribute(writer, "text", item.Text);
                AddItemAttribute(writer, "toolTip", item.ToolTip);
                AddItemAttribute(writer, "defaultImageUrl", item.DefaultImageUrl);
                AddItemAttribute(writer, "selectedImageUrl", item.SelectedImageUrl);
                AddItemAttribute(writer, "defaultStyle", item.DefaultStyle.CssText);
                AddItemAttribute(writer, "selectedStyle", item.SelectedStyle.CssText);
                writer.RenderBeginTag(item is Tab ? "TSNS:Tab" : "TSNS:TabSeparator");
                writer.RenderEndTag();
                writer.WriteLine();
            }
        }

        private static void AddItemAttribute(HtmlTextWriter writer, string name, string value)
        {
            if (!string.IsNullOrEmpty(value))
                writer.AddAttribute(name, value);
        }
    }

    /// <summary>Maps child Tab and TabSeparator tags, under any prefix, to tab items.</summary>
    public class TabStripControlBuilder : ControlBuilder
    {
        public override Type GetChildControlType(string tagName, IDictionary attribs)
        {
            string name = tagName.Substring(tagName.IndexOf(':') + 1).ToLowerInvariant();
            if (name == "tab") return typeof(Tab);
            if (name == "tabseparator") return typeof(TabSeparator);
            return null;
        }

        public override void AppendLiteralString(string s)
        {
        }
    }
}
