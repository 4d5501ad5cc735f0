/*
 * Builds tree settings as markup fragments and gathers them into a collection, with a control
 * builder that maps a ledger control's child tags to types. Tree holds a nesting depth and a mode
 * and writes them as one TREE element. Trees adds items through several overloads that also bump a
 * private counter, returns null or does nothing for out-of-range indexes, and joins each item's
 * output in list order. The builder picks a child type by the lowercase ending of the tag name and
 * discards literal text between tags.
 */
using System;
using System.Web.SessionState;
using System.Collections;
using System.ComponentModel;
using System.Security;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using Microsoft.Web.UI.WebControls;

namespace Kingdee.ERP.Web.UI.WebControls
{
    #region Tree类

    /// <summary>
    /// 定义 Tree 类的公共属性
    /// </summary>
    [Serializable, DefaultProperty("Width")]
    public class Tree
    {
        int _tns;
        TreeModes _tm;

        public Tree()
        {
            _tns = 0;
            _tm = TreeModes.FIXED;
        }

        /// <summary>
        /// Any int is stored as given; only ToString raises values below 1.
        /// </summary>
        public int TreeNesting { get { return _tns; } set { _tns = value; } }
        [DefaultValue(TreeModes.FIXED)]
        public TreeModes TreeMode { get { return _tm; } set { _tm = value; } }
        /// <summary>
        /// 重载输出
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string strTree;
            // A nesting below 1 is written as 1, and the mode is written by its enum name, so a
            // new Tree gives <TREE tns='1' tm='FIXED'></TREE>; a nesting of 3 gives tns='3'.
            strTree = "<TREE tns='" + (_tns < 1 ? "1" : _tns.ToString()) + "' tm='" + _tm + "'></TREE>";
            return strTree;
        }
    }

    #endregion

    #region Trees类

    /// <summary>
    /// Tree 集合
    /// </summary>
    [Serializable]
    public class Trees : CollectionBase
    {
        /// <summary>
        /// Counts successful Add calls; RemoveAll and both Remove overloads leave it unchanged, so
        /// it can exceed List.Count.
        /// </summary>
        private int __recordCount;

        public Trees()
        {
        }

        /// <summary>
        /// 生成新 Tree类
        /// </summary>
        /// <returns> Tree </returns>
        public Tree Add()
        {
            Tree Item = new Tree();
            this.List.Add(Item);
            __recordCount++;
            return Item;
        }

        /// <summary>
        /// 添加 Tree类
        /// </summary>
        public Tree Add(Tree Item)
        {
            // A null item is not stored and the counter does not move; the caller gets null back.
            if (Item == null) { return null; }
            this.List.Add(Item);
            __recordCount++;
            return Item;
        }

        /// <summary>
        /// 生成新 Tree类
        /// </summary>
        public Tree Add(int TreeNesting, TreeModes TreeMode)
        {
            Tree Item = new Tree();
            Item.TreeNesting = TreeNesting;
            Item.TreeMode = TreeMode;
            this.List.Add(Item);
            __recordCount++;
            return Item;
        }

        /// <summary>
        /// 生成新 Tree类
        /// </summary>
        public Tree Add(int TreeNesting)
        {
            // TreeMode keeps the constructor default, FIXED.
            Tree Item = new Tree();
            Item.TreeNesting = TreeNesting;
            this.List.Add(Item);
            __recordCount++;
            return Item;
        }

        /// <summary>
        /// Item属性： Items(int Index)
        /// </summary>
        public Tree this[int Index]
        {
            get
            {
                // Out-of-range indexes return null instead of throwing; with two items, index 2 or
                // -1 both give null.
                if (Index > this.List.Count - 1 || Index < 0)
                {
                    return null;
                }
                else
                {
                    return (Tree)this.List[Index];
                }
            }
        }

        /// <summary>
        /// 清除所有的Item项
        /// </summary>
        public void RemoveAll()
        {
            this.List.Clear();
        }

        /// <summary>
        /// 删除一个指定的Item项
        /// </summary>
        public void Remove(Tree Item)
        {
            if (Item == null || (this.List.Count == 0)) { return; }
            this.List.Remove(Item);
        }

        /// <summary>
        /// 删除一个指定的Item项 By Index
        /// </summary>
        public void Remove(int Index)
        {
            // An out-of-range index is ignored, so the call does nothing instead of throwing.
            if ((Index < 0) || (Index > this.List.Count - 1))
            {
                return;
            }
            this.List.RemoveAt(Index);
        }

        /// <summary>
        /// 重载输出
        /// </summary>
        /// <returns>各 Tree 输出的连接</returns>
        public override string ToString()
        {
            string strTrees = "";
            for (int i = 0; i < this.List.Count; i++)
            {
                // Outputs are joined with no separator; an empty collection yields an empty
                // string.
                strTrees = strTrees + ((Tree)this.List[i]).ToString();
            }
            return strTrees;
        }
    }
    #endregion

    /// <summary>
    /// LedgerControlBuilder 的摘要说明。
    /// </summary>
    public class LedgerControlBuilder : ControlBuilder
    {
        public override Type GetChildControlType(string tagName, System.Collections.IDictionary attributes)
        {
            // Matching is case-insensitive on the tag's ending, so any prefix is accepted, and the
            // first check that matches wins; a tag matching none of them gets null.
            if (tagName.ToLower().EndsWith("colgroup_col")) { return typeof(ColGroup_Col); }
            if (tagName.ToLower().EndsWith("thead_tr")) { return typeof(THead_TR); }
            if (tagName.ToLower().EndsWith("group_tr")) { return typeof(Group_TR); }
            if (tagName.ToLower().EndsWith("tree")) { return typeof(Tree); }
            if (tagName.ToLower().EndsWith("headeritem")) { return typeof(HeaderItem); }
            if (tagName.ToLower().EndsWith("ledgerheader")) { return typeof(LedgerHeader); }
            if (tagName.ToLower().EndsWith("ledgerparameter")) { return typeof(LedgerParameter); }
            if (tagName.ToLower().EndsWith("kdprintsetting")) { return typeof(KDPrintSetting); }
            else { return null; }
        }
        /// <summary>
        /// The empty body drops whitespace and text between child tags, so only the mapped child
        /// elements are kept.
        /// </summary>
        public override void AppendLiteralString(string s)
        {
        }
    }
}
