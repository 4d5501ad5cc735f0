/*
 * Models a table's column definitions and header rows as objects and renders them as markup
 * strings. Column settings live in ColGroup_Col items held by the ColGroup collection, whose
 * ToString wraps each column's COL tag in one COLGROUP element in insertion order. Header text
 * uses the same pattern one level deeper: THead holds THead_TR rows, each row owns a THead_TR_TDs
 * list of THead_TR_TD cells, and each level's ToString concatenates its children's output, so one
 * THead.ToString call renders the whole header. The ASP.NET page parser can also fill rows through
 * AddParsedSubObject. The collections return null or do nothing for indexes or items they do not
 * hold, instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Kingdee.ERP.Web.UI.WebControls
{
    #region ColGroup_Col
    /// <summary>
    /// One column's settings, rendered by ToString as a COL tag; string fields start empty, and a
    /// null assigned later still renders as an empty attribute because string concatenation treats
    /// null as empty.
    /// </summary>
    [Serializable()]
    [
    DefaultProperty("Width")
    ]
    public class ColGroup_Col
    {

        /// <summary>
        /// These defaults are the same values that the ColGroup Add overloads write explicitly:
        /// width 100, centred text, merge on, hide off, no sort and group priority 0.
        /// </summary>
        public ColGroup_Col()
        {
            _dt = "";
            _df = "";
            _sort = SortTypes.Null;
            _gp = 0;
            _merge = true;
            _hide = false;
            _width = 100;
            _textalign = AlignType.Center;
        }

        private string _dt;
        public string DataType
        {
            get
            {
                return _dt;
            }
            set
            {
                _dt = value;
            }
        }

        private string _df;
        public string DataFormat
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

        private SortTypes _sort;
        [DefaultValue(SortTypes.Null)]
        public SortTypes SortType
        {
            get
            {
                return _sort;
            }
            set
            {
                _sort = value;
            }
        }

        /// <summary>
        /// Rendered as the gp attribute without a range check, so zero or negative values pass
        /// straight through.
        /// </summary>
        private int _gp;
        public int GroupPriority
        {
            get
            {
                return _gp;
            }
            set
            {
                _gp = value;
            }
        }

        /// <summary>
        /// Rendered as merge='1' when true and merge='0' when false; _hide below uses the same 1/0
        /// form.
        /// </summary>
        private bool _merge;
        public bool IsMerge
        {
            get
            {
                return _merge;
            }
            set
            {
                _merge = value;
            }
        }

        private bool _hide;
        public bool IsHide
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

        /// <summary>
        /// Written into the inline style exactly as the integer, so 100 gives WIDTH:100;.
        /// </summary>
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

        /// <summary>
        /// Rendered through the enum's ToString, so the default writes TEXT-ALIGN:Center;.
        /// </summary>
        private AlignType _textalign;
        [DefaultValue(AlignType.Center)]
        public AlignType TextAlign
        {
            get
            {
                return _textalign;
            }
            set
            {
                _textalign = value;
            }
        }

        public override string ToString()
        {
            string str;
            // SortTypes.Null is the only value that gives an empty sort attribute; any other value
            // is cast to int, so a member whose underlying value is 2 gives sort='2'.
            string strSort = (_sort == SortTypes.Null ? "" : ((int)_sort).ToString());

            // Attributes are written in a fixed order; with constructor defaults the result is
            // <COL dt='' df='' sort='' gp='0' merge='1' hide='0'
            // style='WIDTH:100;TEXT-ALIGN:Center;'></COL>.
            str = "<COL dt='" + _dt + "' df='" + _df + "' sort='" + strSort + "' gp='" + _gp.ToString() + "' merge='" + (_merge ? "1" : "0") + "' hide='" + (_hide ? "1" : "0") + "' style='WIDTH:" + _width.ToString() + ";TEXT-ALIGN:" + _textalign.ToString() + ";'></COL>";
            return str;
        }
    }
    #endregion

    #region ColGroup
    /// <summary>
    /// Ordered list of columns whose insertion order becomes the order of COL tags in the rendered
    /// COLGROUP; nothing stops the same column object from being added twice.
    /// </summary>
    [Serializable()]
    public class ColGroup : CollectionBase
    {
        int __recordCount;

        public ColGroup()
        {
        }

        /// <summary>
        /// Appends a column with constructor defaults and returns the stored object itself, so
        /// setting properties on the result changes what ToString renders.
        /// </summary>
        public ColGroup_Col Add()
        {
            ColGroup_Col item = new ColGroup_Col();

            List.Add(item);
            __recordCount += 1;
            return item;
        }

        /// <summary>
        /// Stores the caller's object itself, not a copy; a null argument adds nothing and returns
        /// null.
        /// </summary>
        public ColGroup_Col Add(ColGroup_Col Item)
        {
            if (Item == null) return null;
            List.Add(Item);
            __recordCount += 1;
            return Item;
        }

        /// <summary>
        /// Every property is set explicitly, but only Width and TextAlign differ from what the
        /// constructor already set.
        /// </summary>
        public ColGroup_Col Add(int Width, AlignType TextAlign)
        {
            ColGroup_Col item = new ColGroup_Col();
            item.DataType = "";
            item.DataFormat = "";
            item.SortType = SortTypes.Null;
            item.GroupPriority = 0;
            item.IsMerge = true;
            item.IsHide = false;
            item.Width = Width;
            item.TextAlign = TextAlign;
            List.Add(item);
            __recordCount += 1;
            return item;
        }

        /// <summary>
        /// Only IsHide comes from the argument; all other properties keep the constructor values.
        /// </summary>
        public ColGroup_Col Add(bool Hide)
        {
            ColGroup_Col item = new ColGroup_Col();
            item.DataType = "";
            item.DataFormat = "";
            item.SortType = SortTypes.Null;
            item.GroupPriority = 0;
            item.IsMerge = true;
            item.IsHide = Hide;
            item.Width = 100;
            item.TextAlign = AlignType.Center;
            List.Add(item);
            __recordCount += 1;
            return item;
        }

        /// <summary>
        /// Gives the same result as the other eight-argument overload; only the parameter order
        /// differs, with width and alignment first.
        /// </summary>
        public ColGroup_Col Add(int width, AlignType textalign, int gp, bool hide, bool merge, SortTypes sort, string dt, string df)
        {
            ColGroup_Col item = new ColGroup_Col();
            item.DataType = dt;
            item.DataFormat = df;
            item.SortType = sort;
            item.GroupPriority = gp;
            item.IsMerge = merge;
            item.IsHide = hide;
            item.Width = width;
            item.TextAlign = textalign;
            List.Add(item);
            __recordCount += 1;
            return item;
        }

        /// <summary>
        /// The parameter order follows the attribute order of the rendered COL tag: dt, df, sort,
        /// gp, merge, hide, then width and alignment in the style.
        /// </summary>
        public ColGroup_Col Add(string dt, string df, SortTypes sort, int gp, bool merge, bool hide, int width, AlignType textalign)
        {
            ColGroup_Col item = new ColGroup_Col();
            item.DataType = dt;
            item.DataFormat = df;
            item.SortType = sort;
            item.GroupPriority = gp;
            item.IsMerge = merge;
            item.IsHide = hide;
            item.Width = width;
            item.TextAlign = textalign;
            List.Add(item);
            __recordCount += 1;
            return item;
        }

        /// <summary>
        /// Read-only. An index below 0 or at or past Count returns null instead of throwing, so
        /// with three columns both -1 and 3 give null, and callers must check for null.
        /// </summary>
        public ColGroup_Col this[int Index]
        {
            get
            {
                if (Index > List.Count - 1 | Index < 0)
                {
                    return null;
                }
                return (ColGroup_Col)List[Index];
            }
        }

        /// <summary>
        /// Removes every column; ToString afterwards renders only
        /// &lt;COLGROUP&gt;&lt;/COLGROUP&gt;.
        /// </summary>
        public new void RemoveAll()
        {
            List.Clear();
        }

        /// <summary>
        /// A null or absent item is ignored. Contains matches with Equals, which ColGroup_Col does
        /// not override, so only the same instance is found and removed.
        /// </summary>
        public void Remove(ColGroup_Col Item)
        {
            if (Item == null | !List.Contains(Item))
            {
                return;
            }
            List.Remove(Item);
        }

        /// <summary>
        /// Out-of-range indexes are ignored silently; a valid removal shifts every later column
        /// down one position.
        /// </summary>
        public void Remove(int Index)
        {
            if (Index < 0 | Index > List.Count - 1)
            {
                return;
            }
            List.RemoveAt(Index);
        }

        /// <summary>
        /// An empty collection still renders the COLGROUP wrapper with nothing inside it.
        /// </summary>
        public override string ToString()
        {
            string str = "<COLGROUP>";
            for (int i = 0; i < List.Count; i++)
            {
                str += ((ColGroup_Col)List[i]).ToString();
            }
            str += "</COLGROUP>";
            return str;
        }
    }
    #endregion

    #region THead_TR_TD
    /// <summary>
    /// One header cell with span and visibility settings; a hidden cell is still emitted and only
    /// styled DISPLAY:none, so its TD stays in the row markup.
    /// </summary>
    [Serializable()]
    [
    DefaultProperty("Text")
    ]
    public class THead_TR_TD
    {

        /// <summary>
        /// The defaults give a visible, centred 1x1 cell whose text is the placeholder "column".
        /// </summary>
        public THead_TR_TD()
        {
            _rowSpan = 1;
            _colSpan = 1;
            _display = true;
            _text = "column";
            _textalign = AlignType.Center;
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

        private int _colSpan;
        public int ColSpan
        {
            get
            {
                return _colSpan;
            }
            set
            {
                _colSpan = value;
            }
        }

        private bool _display;
        public bool IsDisplay
        {
            get
            {
                return _display;
            }
            set
            {
                _display = value;
            }
        }

        private string _text;
        /// <summary>
        /// 显示文本，可以是Html
        /// </summary>
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }

        private AlignType _textalign;
        [DefaultValue(AlignType.Center)]
        public AlignType TextAlign
        {
            get
            {
                return _textalign;
            }
            set
            {
                _textalign = value;
            }
        }

        public override string ToString()
        {
            // Hidden cells add DISPLAY:none; to the style. A default cell renders as <TD
            // style='TEXT-ALIGN:Center;' rowSpan='1' colSpan='1'>column</TD>.
            string str = "<TD style='TEXT-ALIGN:" + _textalign.ToString() + ";" + (_display ? "" : "DISPLAY:none;") + "' rowSpan='" + _rowSpan.ToString() + "' colSpan='" + _colSpan.ToString() + "'>" + _text + "</TD>";
            return str;
        }
    }
    #endregion

    #region THead_TR_TDs
    /// <summary>
    /// Ordered cells of one header row; its ToString emits the bare TDs, and THead_TR adds the TR
    /// around them.
    /// </summary>
    [Serializable()]
    public class THead_TR_TDs : CollectionBase
    {
        int __recordCount;

        public THead_TR_TDs()
        {

        }

        public THead_TR_TD Add()
        {
            THead_TR_TD item = new THead_TR_TD();

            List.Add(item);
            __recordCount += 1;
            return item;
        }

        /// <summary>
        /// Same as Add() except that the text comes from the argument instead of the "column"
        /// placeholder.
        /// </summary>
        public THead_TR_TD Add(string Text)
        {
            THead_TR_TD item = new THead_TR_TD();

            item.RowSpan = 1;
            item.ColSpan = 1;
            item.IsDisplay = true;
            item.Text = Text;
            item.TextAlign = AlignType.Center;
            List.Add(item);
            __recordCount += 1;
            return item;
        }

        public THead_TR_TD Add(string Text, AlignType TextAlign)
        {
            THead_TR_TD item = new THead_TR_TD();
            item.RowSpan = 1;
            item.ColSpan = 1;
            item.IsDisplay = true;
            item.Text = Text;
            item.TextAlign = TextAlign;
            List.Add(item);
            __recordCount += 1;
            return item;
        }

        /// <summary>
        /// Spans are stored as given and not checked, so a ColSpan of 0 or less goes straight into
        /// the markup.
        /// </summary>
        public THead_TR_TD Add(string Text, AlignType TextAlign, int RowSpan, int ColSpan)
        {
            THead_TR_TD item = new THead_TR_TD();
            item.RowSpan = RowSpan;
            item.ColSpan = ColSpan;
            item.IsDisplay = true;
            item.Text = Text;
            item.TextAlign = TextAlign;
            List.Add(item);
            __recordCount += 1;
            return item;
        }

        /// <summary>
        /// The text is set empty, so a hidden cell built here renders as an empty TD styled
        /// DISPLAY:none.
        /// </summary>
        public THead_TR_TD Add(bool IsDisplay)
        {
            THead_TR_TD item = new THead_TR_TD();
            item.RowSpan = 1;
            item.ColSpan = 1;
            item.IsDisplay = IsDisplay;
            item.Text = "";
            item.TextAlign = AlignType.Center;
            List.Add(item);
            __recordCount += 1;
            return item;
        }

        /// <summary>
        /// Stores the caller's object itself; a null argument adds nothing and returns null.
        /// </summary>
        public THead_TR_TD Add(THead_TR_TD Item)
        {
            if (Item == null) return null;
            List.Add(Item);
            __recordCount += 1;
            return Item;
        }

        /// <summary>
        /// Out-of-range indexes return null instead of throwing, as in ColGroup.
        /// </summary>
        public THead_TR_TD this[int Index]
        {
            get
            {
                if (Index > List.Count - 1 | Index < 0)
                {
                    return null;
                }
                return (THead_TR_TD)List[Index];
            }
        }

        public new void RemoveAll()
        {
            List.Clear();
        }

        public void Remove(THead_TR_TD Item)
        {
            if (Item == null | !List.Contains(Item))
            {
                return;
            }
            List.Remove(Item);
        }

        public void Remove(int Index)
        {
            if (Index < 0 | Index > List.Count - 1)
            {
                return;
            }
            List.RemoveAt(Index);
        }

        /// <summary>
        /// A row with no cells renders as an empty string.
        /// </summary>
        public override string ToString()
        {
            string str = "";
            for (int i = 0; i < List.Count; i++)
            {
                str += ((THead_TR_TD)List[i]).ToString();
            }
            return str;
        }

    }
    #endregion

    #region THead_TR
    /// <summary>
    /// A header row that the ASP.NET page parser can fill from nested markup: ParseChildren(true,
    /// "Cells") maps inner elements to the Cells property, and parsed objects arrive through
    /// AddParsedSubObject.
    /// </summary>
    [Serializable()]
    [ParseChildren(true, "Cells"), ControlBuilder(typeof(LedgerControlBuilder))]
    public class THead_TR : IParserAccessor, System.ICloneable
    {
        int _height;
        /// <summary>
        /// Created once in the constructor and exposed only through the get-only Cells property, so
        /// every row has a non-null cell list.
        /// </summary>
        THead_TR_TDs _tds;


        /// <summary>
        /// New rows default to a height of 26.
        /// </summary>
        public THead_TR()
        {
            _height = 26;
            _tds = new THead_TR_TDs();
        }

        /// <summary>
        /// The new row shares the same cell objects (a shallow copy) and keeps the Height.
        /// </summary>
        public object Clone()
        {
            // The copy gets its own THead_TR_TDs list, so adding or removing cells on one row
            // leaves the other row's list unchanged, while edits to a shared cell show in both.
            THead_TR tr = new THead_TR();
            tr._height = this._height;

            for (int i = 0; i < this.Cells.Count; i++)
            {
                tr.Cells.Add(this.Cells[i]);
            }
            return tr;
        }

        /// <summary>
        /// 将提取的内容型Web服务器控件添加到该对象的集合之中；
        /// </summary>
        /// <param name="obj">返回对象的引用</param>
        public void AddParsedSubObject(object obj)
        {
            // Parsed objects of any other type are dropped without error.
            if (obj is THead_TR_TD)
            {
                this.Cells.Add((THead_TR_TD)obj);
            }

        }


        /// <summary>
        /// Get-only, so both code and the parser change cells through this collection rather than
        /// by replacing it.
        /// </summary>
        [MergableProperty(true), PersistenceMode(PersistenceMode.InnerDefaultProperty)]
        public THead_TR_TDs Cells
        {
            get
            {
                return _tds;
            }
        }


        public int Height
        {
            get
            {
                return _height;
            }
            set
            {
                _height = value;
            }
        }

        public override string ToString()
        {
            // Height is written as the bare integer, so the default row opens with <TR
            // style='HEIGHT:26;'>.
            string str = "<TR style='HEIGHT:" + _height.ToString() + ";'>";
            str += _tds.ToString();
            str += "</TR>";
            return str;
        }
    }
    #endregion

    #region THead
    /// <summary>
    /// Ordered header rows that ToString renders in insertion order inside one THEAD element.
    /// </summary>
    [Serializable()]
    public class THead : CollectionBase
    {
        int __recordCount;

        public THead()
        {

        }

        public THead_TR Add()
        {
            THead_TR item = new THead_TR();

            List.Add(item);
            __recordCount += 1;
            return item;
        }

        /// <summary>
        /// Sets only the height; cells are added afterwards through the returned row's Cells.
        /// </summary>
        public THead_TR Add(int Height)
        {
            THead_TR item = new THead_TR();
            item.Height = Height;
            List.Add(item);
            __recordCount += 1;
            return item;
        }

        /// <summary>
        /// Stores the given row itself, not a clone, so adding the same row twice renders it twice.
        /// </summary>
        public THead_TR Add(THead_TR Item)
        {
            if (Item == null) return null;
            List.Add(Item);
            __recordCount += 1;
            return Item;
        }

        public THead_TR this[int Index]
        {
            get
            {
                if (Index > List.Count - 1 | Index < 0)
                {
                    return null;
                }
                return (THead_TR)List[Index];
            }
        }

        public new void RemoveAll()
        {
            List.Clear();
        }

        public void Remove(THead_TR Item)
        {
            if (Item == null | !List.Contains(Item))
            {
                return;
            }
            List.Remove(Item);
        }

        public void Remove(int Index)
        {
            if (Index < 0 | Index > List.Count - 1)
            {
                return;
            }
            List.RemoveAt(Index);
        }

        /// <summary>
        /// Each row renders its own cells, so this one call produces the whole header tree.
        /// </summary>
        public override string ToString()
        {
            string str = "<THEAD>";
            for (int i = 0; i < List.Count; i++)
            {
                str += ((THead_TR)List[i]).ToString();
            }
            str += "</THEAD>";
            return str;
        }
    }
    #endregion
}
