/*
 * Describes header columns as plain property bags and keeps them in an ordered list addressed by
 * index. HeaderItem holds a column's name, width, data and header alignment as strings, header
 * text, an integer hide flag, row and column spans, a merge level and data-format settings, and
 * nothing here renders or checks them. Each HeaderItemCollection Add overload starts from the
 * parameterless constructor and then overwrites chosen properties, so any field an overload leaves
 * alone keeps that constructor's value. Index lookups return null, and removals do nothing, when
 * the target is missing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Kingdee.ERP.Web.UI.WebControls
{
    #region HeaderItem
    /// <summary>
    /// Column description with no behaviour of its own; every value is stored exactly as given.
    /// </summary>
    [Serializable()]
    [
    DefaultProperty("HeaderText")
    ]
    public class HeaderItem
    {

        /// <summary>
        /// Every field gets a value here: width 100, both alignments "center", header text
        /// "column", spans 1, hide and merge level 0, and empty name and format strings.
        /// </summary>
        public HeaderItem()
        {
            _colName = "";
            _width = 100;
            _dataAlign = "center";
            _headerAlign = "center";
            _headerText = "column";
            _hide = 0;
            _columnSpan = 1;
            _rowSpan = 1;
            _mergeLevel = 0;
            _df = 0;
            _dfs = "";
        }
        /// <summary>
        /// _df is not assigned and stays 0, and _dfs is not assigned and stays null, because the
        /// field defaults apply.
        /// </summary>
        public HeaderItem(string ColName, int Width, string DataAlign, string HeaderAlign, string HeaderText, int Hide, int ColumnSpan, int RowSpan)
        {
            _colName = ColName;
            _width = Width;
            _dataAlign = DataAlign;
            _headerAlign = HeaderAlign;
            _headerText = HeaderText;
            _hide = Hide;
            _columnSpan = ColumnSpan;
            _rowSpan = RowSpan;
            _mergeLevel = 0;
        }
        /// <summary>
        /// ColName and DataFormatString stay null here and DataFormatType stays 0, unlike the
        /// parameterless constructor, which sets both strings to empty.
        /// </summary>
        public HeaderItem(int Width, string DataAlign, string HeaderAlign, string HeaderText, int Hide, int ColumnSpan, int RowSpan)
        {
            _width = Width;
            _dataAlign = DataAlign;
            _headerAlign = HeaderAlign;
            _headerText = HeaderText;
            _hide = Hide;
            _columnSpan = ColumnSpan;
            _rowSpan = RowSpan;
            _mergeLevel = 0;
        }
        /// <summary>
        /// Same as the seven-argument form plus MergeLevel; ColName and DataFormatString remain
        /// null.
        /// </summary>
        public HeaderItem(int Width, string DataAlign, string HeaderAlign, string HeaderText, int Hide, int ColumnSpan, int RowSpan, int MergeLevel)
        {
            _width = Width;
            _dataAlign = DataAlign;
            _headerAlign = HeaderAlign;
            _headerText = HeaderText;
            _hide = Hide;
            _columnSpan = ColumnSpan;
            _rowSpan = RowSpan;
            _mergeLevel = MergeLevel;
        }
        /// <summary>
        /// Sets DataFormatString but not ColName, which remains null; DataFormatType stays 0.
        /// </summary>
        public HeaderItem(int Width, string DataAlign, string HeaderAlign, string HeaderText, int Hide, int ColumnSpan, int RowSpan, int MergeLevel , string DataFormatString)
        {
            _width = Width;
            _dataAlign = DataAlign;
            _headerAlign = HeaderAlign;
            _headerText = HeaderText;
            _hide = Hide;
            _columnSpan = ColumnSpan;
            _rowSpan = RowSpan;
            _mergeLevel = MergeLevel;
            _dfs = DataFormatString;
        }

        private string _colName;
        public string ColName
        {
            get
            {
                return _colName;
            }
            set
            {
                _colName = value;
            }
        }

        private int _width;
        public int Width
        {
            get
            {
                return _width;
            }
            set
            {
                _width = value;
            }
        }

        private string _dataAlign;
        public string DataAlign
        {
            get
            {
                return _dataAlign;
            }
            set
            {
                _dataAlign = value;
            }
        }

        private string _headerAlign;
        public string HeaderAlign
        {
            get
            {
                return _headerAlign;
            }
            set
            {
                _headerAlign = value;
            }
        }

        private string _headerText;
        public string HeaderText
        {
            get
            {
                return _headerText;
            }
            set
            {
                _headerText = value;
            }
        }

        /// <summary>
        /// An integer flag rather than a bool; it defaults to 0 unless a constructor argument sets
        /// it, and nothing here limits its range.
        /// </summary>
        private int _hide;
        public int Hide
        {
            get
            {
                return _hide;
            }
            set
            {
                _hide = value;
            }
        }
        private int _columnSpan;
        public int ColumnSpan
        {
            get
            {
                return _columnSpan;
            }
            set
            {
                _columnSpan = value;
            }
        }

        private int _rowSpan;
        public int RowSpan
        {
            get
            {
                return _rowSpan;
            }
            set
            {
                _rowSpan = value;
            }
        }

        private int _mergeLevel;
        public int MergeLevel
        {
            get
            {
                return _mergeLevel;
            }
            set
            {
                _mergeLevel = value;
            }
        }
        
        /// <summary>
        /// No constructor or Add overload takes this value, so it starts at 0 and changes only
        /// through the setter.
        /// </summary>
        private int _df ;
        public int DataFormatType
        {
            get
            {
                return _df;
            }
            set
            {
                _df = value;
            }

        }

        private string _dfs;
        public string DataFormatString
        {
            get
            {
                return _dfs;
            }
            set
            {
                _dfs = value;
            }
        }
    }
    #endregion

    #region HeaderItemCollection
    /// <summary>
    /// Ordered list of header items held by reference, so changes made through a returned
    /// HeaderItem show in the stored item.
    /// </summary>
    [Serializable()]
    public class HeaderItemCollection : CollectionBase
    {
        int __recordCount;

        public HeaderItemCollection()
        {
        }

        /// <summary>
        /// Repeats the constructor defaults, except that HeaderText becomes empty instead of
        /// "column".
        /// </summary>
        public HeaderItem Add()
        {
            HeaderItem item = new HeaderItem();

            item.Width = 100;
            item.DataAlign = "center";
            item.HeaderText = "";
            item.HeaderAlign = "center";
            item.Hide = 0;
            item.ColumnSpan = 1;
            item.RowSpan = 1;
            item.MergeLevel = 0;
            List.Add(item);
            __recordCount += 1;
            return item;
        }

        public HeaderItem Add(HeaderItem Item)
        {
            if (Item == null) return null;
            List.Add(Item);
            __recordCount += 1;
            return Item;
        }

        /// <summary>
        /// ColName and DataFormatString keep the constructor's empty strings, since this overload
        /// does not set them.
        /// </summary>
        public HeaderItem Add(int Width, string HeaderText)
        {
            HeaderItem item = new HeaderItem();
            item.Width = Width;
            item.DataAlign = "center";
            item.HeaderText = HeaderText;
            item.HeaderAlign = "center";
            item.Hide = 0;
            item.ColumnSpan = 1;
            item.RowSpan = 1;
            item.MergeLevel = 0;
            List.Add(item);
            __recordCount += 1;
            return item;
        }

        public HeaderItem Add(int Width, string DataAlign, string HeaderAlign, string HeaderText, int Hide)
        {
            HeaderItem item = new HeaderItem();
            item.Width = Width;
            item.DataAlign = DataAlign;
            item.HeaderText = HeaderText;
            item.HeaderAlign = HeaderAlign;
            item.Hide = Hide;
            item.ColumnSpan = 1;
            item.RowSpan = 1;
            item.MergeLevel = 0;
            List.Add(item);
            __recordCount += 1;
            return item;
        }

        /// <summary>
        /// Spans are stored unchecked; MergeLevel is reset to 0 and ColName stays empty.
        /// </summary>
        public HeaderItem Add(int Width, string DataAlign, string HeaderAlign, string HeaderText, int Hide, int ColumnSpan, int RowSpan)
        {
            HeaderItem item = new HeaderItem();
            item.Width = Width;
            item.DataAlign = DataAlign;
            item.HeaderText = HeaderText;
            item.HeaderAlign = HeaderAlign;
            item.Hide = Hide;
            item.ColumnSpan = ColumnSpan;
            item.RowSpan = RowSpan;
            item.MergeLevel = 0;
            List.Add(item);
            __recordCount += 1;
            return item;
        }

        public HeaderItem Add(int Width, string DataAlign, string HeaderAlign, string HeaderText, int Hide, int ColumnSpan, int RowSpan, int MergeLevel)
        {
            HeaderItem item = new HeaderItem();
            item.Width = Width;
            item.DataAlign = DataAlign;
            item.HeaderText = HeaderText;
            item.HeaderAlign = HeaderAlign;
            item.Hide = Hide;
            item.ColumnSpan = ColumnSpan;
            item.RowSpan = RowSpan;
            item.MergeLevel = MergeLevel;
            List.Add(item);
            __recordCount += 1;
            return item;
        }

        /// <summary>
        /// The first overload that sets ColName; DataFormatString stays empty.
        /// </summary>
        public HeaderItem Add(string ColName, int Width, string DataAlign, string HeaderAlign, string HeaderText, int Hide, int ColumnSpan, int RowSpan, int MergeLevel)
        {
            HeaderItem item = new HeaderItem();
            item.ColName = ColName;
            item.Width = Width;
            item.DataAlign = DataAlign;
            item.HeaderText = HeaderText;
            item.HeaderAlign = HeaderAlign;
            item.Hide = Hide;
            item.ColumnSpan = ColumnSpan;
            item.RowSpan = RowSpan;
            item.MergeLevel = MergeLevel;
            List.Add(item);
            __recordCount += 1;
            return item;
        }

        /// <summary>
        /// Sets every property except DataFormatType, which stays 0.
        /// </summary>
        public HeaderItem Add(string ColName, int Width, string DataAlign, string HeaderAlign, string HeaderText, int Hide, int ColumnSpan, int RowSpan, int MergeLevel , string DataFormatString)
        {
            HeaderItem item = new HeaderItem();
            item.ColName = ColName;
            item.Width = Width;
            item.DataAlign = DataAlign;
            item.HeaderText = HeaderText;
            item.HeaderAlign = HeaderAlign;
            item.Hide = Hide;
            item.ColumnSpan = ColumnSpan;
            item.RowSpan = RowSpan;
            item.MergeLevel = MergeLevel;
            item.DataFormatString = DataFormatString;
            List.Add(item);
            __recordCount += 1;
            return item;
        }

        /// <summary>
        /// Out-of-range indexes return null instead of throwing, so index -1 or Count gives null.
        /// </summary>
        public HeaderItem this[int Index]
        {
            get
            {
                if (Index > List.Count - 1 | Index < 0)
                {
                    return null;
                }
                return (HeaderItem)List[Index];
            }
        }

        public new void RemoveAll()
        {
            List.Clear();
        }

        /// <summary>
        /// Null or absent items are ignored. HeaderItem does not override Equals, so only the same
        /// instance is removed.
        /// </summary>
        public void Remove(HeaderItem Item)
        {
            if (Item == null | !List.Contains(Item))
            {
                return;
            }
            List.Remove(Item);
        }

        /// <summary>
        /// Invalid indexes are ignored; a valid removal shifts every later item down one position.
        /// </summary>
        public void Remove(int Index)
        {
            if (Index < 0 | Index > List.Count - 1)
            {
                return;
            }
            List.RemoveAt(Index);
        }
    }
    #endregion
}
