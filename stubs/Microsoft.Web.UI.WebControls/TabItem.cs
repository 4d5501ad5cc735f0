// Stand-in for Microsoft's IE WebControls tab items (no registry serves that assembly): a tab or a
// separator of a TabStrip, and the ordered collection that holds them.
using System.Collections;
using System.ComponentModel;

namespace Microsoft.Web.UI.WebControls
{
    public abstract class TabItem
    {
        private string _text = "";
        private string _toolTip = "";
        private CssCollection _defaultStyle = new CssCollection();
        private CssCollection _selectedStyle = new CssCollection();

        [DefaultValue("")]
        public string Text
        {
            get { return _text; }
            set { _text = value ?? ""; }
        }

        [DefaultValue("")]
        public string ToolTip
        {
            get { return _toolTip; }
            set { _toolTip = value ?? ""; }
        }

        [DefaultValue(null)]
        public string DefaultImageUrl { get; set; }

        [DefaultValue(null)]
        public string SelectedImageUrl { get; set; }

        public CssCollection DefaultStyle
        {
            get { return _defaultStyle; }
            set { _defaultStyle = value ?? new CssCollection(); }
        }

        public CssCollection SelectedStyle
        {
            get { return _selectedStyle; }
            set { _selectedStyle = value ?? new CssCollection(); }
        }
    }

    public class Tab : TabItem
    {
    }

    public class TabSeparator : TabItem
    {
    }

    public class TabItemCollection : CollectionBase
    {
        public TabItem this[int index]
        {
            get { return (TabItem)List[index]; }
        }

        public void Add(TabItem item)
        {
            List.Add(item);
        }

        public void AddAt(int index, TabItem item)
        {
            List.Insert(index, item);
        }

        /// <summary>The number of Tab items, separators left out.</summary>
        public int NumTabs
        {
            get
            {
                int count = 0;
                foreach (TabItem item in List)
                    if (item is Tab) count++;
                return count;
            }
        }
    }
}
