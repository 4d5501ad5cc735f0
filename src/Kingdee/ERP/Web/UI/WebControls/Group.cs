/*
 * Models a table's group rows as objects and renders them as markup. Group holds Group_TR rows,
 * each row owns a Group_TR_TDs list of Group_TR_TD cells, and each level's ToString concatenates
 * its children's output in insertion order, so Group.ToString renders the whole tree inside one
 * GROUP element. A row writes its group priority, alignment and background colour as attributes on
 * its TR. A cell holds display text, a statistic type written as a gt attribute, or both. The
 * ASP.NET page parser can also fill rows through AddParsedSubObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Kingdee.ERP.Web.UI.WebControls
{
    #region Group_TR_TD
    /// <summary>
    /// One cell of a group row, rendered as a TD. It can hold display text, a statistic type, or
    /// both, and both appear in the output when set.
    /// </summary>
    [Serializable()]
    [
    DefaultProperty("Text")
    ]
    public class Group_TR_TD
    {

        /// <summary>
        /// With these defaults a cell renders as &lt;TD style='TEXT-ALIGN:Center;'&gt;&lt;/TD&gt;.
        /// </summary>
        public Group_TR_TD()
        {
            _gt = StatTypes.Null;
            _textalign = AlignType.Center;
            _color = "";
            _text = "";
        }

        private StatTypes _gt;
        [DefaultValue(StatTypes.Null)]
        public StatTypes StatType
        {
            get
            {
                return _gt;
            }
            set
            {
                _gt = value;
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

        private string _color;
        public string BackGroudColor
        {
            get
            {
                return _color;
            }
            set
            {
                _color = value;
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

        public override string ToString()
        {
            // Only the exact empty string suppresses the background style. A value of red adds
            // BACKGROUND-COLOR:red;, and a null value, which does not equal "", writes
            // BACKGROUND-COLOR:; with nothing after the colon.
            string color = (_color == "" ? "" : "BACKGROUND-COLOR:" + _color + ";");

            string str;
            // The gt attribute is written only when StatType is not Null, as the enum's integer
            // value followed by a space, so a type whose value is 1 opens the tag as <TD gt='1'
            // style=.
            str = "<TD " + (_gt == StatTypes.Null ? "" : "gt='" + ((int)_gt).ToString() + "' ") + "style='TEXT-ALIGN:" + _textalign.ToString() + ";" + color + "'>" + _text + "</TD>";
            return str;
        }
    }
    #endregion

    #region Group_TR_TDs
    /// <summary>
    /// Ordered cells of one group row; its ToString emits the bare TDs, and Group_TR adds the TR
    /// around them.
    /// </summary>
    [Serializable()]
    public class Group_TR_TDs : CollectionBase
    {
        int __recordCount;

        public Group_TR_TDs()
        {

        }

        public Group_TR_TD Add()
        {
            Group_TR_TD item = new Group_TR_TD();

            List.Add(item);
            __recordCount += 1;
            return item;
        }

        public Group_TR_TD Add(Group_TR_TD Item)
        {
            if (Item == null) return null;
            List.Add(Item);
            __recordCount += 1;
            return Item;
        }

        /// <summary>
        /// Builds a statistic cell; its text is set empty, so only the gt attribute and the style
        /// carry information.
        /// </summary>
        public Group_TR_TD Add(StatTypes StatType, string BackColor, AlignType TextAlign)
        {
            Group_TR_TD item = new Group_TR_TD();
            item.StatType = StatType;
            item.BackGroudColor = BackColor;
            item.TextAlign = TextAlign;
            item.Text = "";
            List.Add(item);
            __recordCount += 1;
            return item;
        }

        /// <summary>
        /// Builds a text cell; StatType is forced to Null, so no gt attribute is written.
        /// </summary>
        public Group_TR_TD Add(string Text, string BackColor, AlignType TextAlign)
        {
            Group_TR_TD item = new Group_TR_TD();
            item.StatType = StatTypes.Null;
            item.BackGroudColor = BackColor;
            item.TextAlign = TextAlign;
            item.Text = Text;
            List.Add(item);
            __recordCount += 1;
            return item;
        }

        /// <summary>
        /// Only the statistic type is set; colour, alignment and text keep the constructor
        /// defaults.
        /// </summary>
        public Group_TR_TD Add(StatTypes StatType)
        {
            Group_TR_TD item = new Group_TR_TD();
            item.StatType = StatType;
            List.Add(item);
            __recordCount += 1;
            return item;
        }

        public Group_TR_TD Add(string Text)
        {
            Group_TR_TD item = new Group_TR_TD();
            item.Text = Text;
            List.Add(item);
            __recordCount += 1;
            return item;
        }

        /// <summary>
        /// Out-of-range indexes return null instead of throwing.
        /// </summary>
        public Group_TR_TD this[int Index]
        {
            get
            {
                if (Index > List.Count - 1 | Index < 0)
                {
                    return null;
                }
                return (Group_TR_TD)List[Index];
            }
        }

        public new void RemoveAll()
        {
            List.Clear();
        }

        /// <summary>
        /// Null or absent cells are ignored; Group_TR_TD does not override Equals, so matching is
        /// by object identity.
        /// </summary>
        public void Remove(Group_TR_TD Item)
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

        public override string ToString()
        {
            string str = "";
            for (int i = 0; i < List.Count; i++)
            {
                str += ((Group_TR_TD)List[i]).ToString();
            }
            return str;
        }
    }
    #endregion

    #region Group_TR
    /// <summary>
    /// A group row parsed the same way as a header row: ParseChildren(true, "Cells") routes nested
    /// elements to Cells, and AddParsedSubObject receives them.
    /// </summary>
    [Serializable()]
    [ParseChildren(true, "Cells"), ControlBuilder(typeof(LedgerControlBuilder))]
    public class Group_TR : IParserAccessor, System.ICloneable
    {
        int _gp;
        AlignType _textalign;
        string _color;
        Group_TR_TDs _tds;

        public Group_TR()
        {
            _gp = 0;
            _textalign = AlignType.Center;
            _color = "";
            _tds = new Group_TR_TDs();
        }

        /// <summary>
        /// Copies priority, alignment and colour, and gives the copy its own cell list filled with
        /// the same cell objects, so editing a cell affects both rows but adding or removing cells
        /// does not.
        /// </summary>
        public object Clone()
        {
            Group_TR tr = new Group_TR();
            tr._gp = this._gp;
            tr._textalign = this._textalign;
            tr._color = this._color;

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
            // Parsed objects other than Group_TR_TD are dropped without error.
            if (obj is Group_TR_TD)
            {
                this.Cells.Add((Group_TR_TD)obj);
            }

        }

        [MergableProperty(true), PersistenceMode(PersistenceMode.InnerDefaultProperty)]
        public Group_TR_TDs Cells
        {
            get
            {
                return _tds;
            }
        }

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

        public string BackGroudColor
        {
            get
            {
                return _color;
            }
            set
            {
                _color = value;
            }
        }

        public override string ToString()
        {
            string color = (_color == "" ? "" : "BACKGROUND-COLOR:" + _color + ";");
            string str;
            // gp is always written, even for the default 0. A row with priority 1 and colour #eee
            // opens as <TR gp='1' style='TEXT-ALIGN:Center;BACKGROUND-COLOR:#eee;'>.
            str = "<TR gp='" + _gp.ToString() + "' style='TEXT-ALIGN:" + _textalign.ToString() + ";" + color + "'>";
            str += _tds.ToString();
            str += "</TR>";
            return str;
        }
    }
    #endregion

    #region Group
    /// <summary>
    /// Ordered group rows, rendered in insertion order inside one GROUP element.
    /// </summary>
    [Serializable()]
    public class Group : CollectionBase
    {
        int __recordCount;

        public Group()
        {

        }

        public Group_TR Add()
        {
            Group_TR item = new Group_TR();

            List.Add(item);
            __recordCount += 1;
            return item;
        }

        public Group_TR Add(Group_TR Item)
        {
            if (Item == null) return null;
            List.Add(Item);
            __recordCount += 1;
            return Item;
        }

        /// <summary>
        /// Sets the row-level attributes only; cells are added afterwards through the returned
        /// row's Cells.
        /// </summary>
        public Group_TR Add(int GroupPriority, string BackColor, AlignType TextAlign)
        {
            Group_TR item = new Group_TR();
            item.GroupPriority = GroupPriority;
            item.BackGroudColor = BackColor;
            item.TextAlign = TextAlign;
            List.Add(item);
            __recordCount += 1;
            return item;
        }

        public Group_TR Add(int GroupPriority)
        {
            Group_TR item = new Group_TR();
            item.GroupPriority = GroupPriority;
            List.Add(item);
            __recordCount += 1;
            return item;
        }

        public Group_TR this[int Index]
        {
            get
            {
                if (Index > List.Count - 1 | Index < 0)
                {
                    return null;
                }
                return (Group_TR)List[Index];
            }
        }

        public new void RemoveAll()
        {
            List.Clear();
        }

        public void Remove(Group_TR Item)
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
        /// An empty collection still renders &lt;GROUP&gt;&lt;/GROUP&gt;.
        /// </summary>
        public override string ToString()
        {
            string str = "<GROUP>";
            for (int i = 0; i < List.Count; i++)
            {
                str += ((Group_TR)List[i]).ToString();
            }
            str += "</GROUP>";
            return str;
        }

    }
    #endregion

}
