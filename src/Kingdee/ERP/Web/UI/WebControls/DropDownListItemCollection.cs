/*
 * An ordered list of DropDownListItem objects built on CollectionBase. Every Add overload appends
 * at the end and raises a running counter, and an item added with null or empty text is named
 * "Item" plus that counter. The indexer and the Remove overloads that take an index, or no
 * argument, return null or do nothing on out-of-range input or an empty list instead of throwing.
 */
using System;

using System.Collections;

namespace Kingdee.ERP.Web.UI.WebControls
{
    [Serializable]
    public class DropDownListItemCollection : CollectionBase
    {
        /// <summary>
        /// Counts successful Add calls over the collection's life; Remove and Clear never lower it,
        /// so after adding Item0 and Item1 and removing one, the next blank item is named Item2.
        /// </summary>
        private int __recordCount;
        public DropDownListItemCollection()
        {

        }
        /// <summary>
        /// Always uses the generated name, giving Item0 on a new collection.
        /// </summary>
        public DropDownListItem Add()
        {
            string itemText = "Item" + __recordCount.ToString();

            DropDownListItem aItem = new DropDownListItem ();
            aItem.Key = "";
            aItem.Text = itemText;
            aItem.Value = "";
            aItem.Tag = "";

            this.List.Add(aItem);
            __recordCount ++;

            return aItem;
        }
        /// <summary>
        /// A null item returns null and is not counted. The caller's instance itself is stored and
        /// returned, so blank text is filled in on that object.
        /// </summary>
        public DropDownListItem Add(DropDownListItem Item)
        {
            if(Item == null)
                return null;

            if(Item.Text == null || Item.Text == "")
            {
                string itemText = "Item" + __recordCount.ToString();
                Item.Text = itemText;
            }
            this.List.Add(Item);
            __recordCount ++;

            return Item;
        }
        /// <summary>
        /// This and the overloads below build a new item from the given strings; fields not passed
        /// become empty strings, while null arguments for value, tag or key are stored as null.
        /// </summary>
        public DropDownListItem Add(string ItemText)
        {
            DropDownListItem aItem = new DropDownListItem ();
            aItem.Key = "";
            aItem.Text = ItemText;
            aItem.Value = "";
            aItem.Tag = "";

            if(aItem.Text == null || aItem.Text == "")
            {
                string itemText = "Item" + __recordCount.ToString();
                aItem.Text = itemText;
            }
            this.List.Add(aItem);
            __recordCount ++;

            return aItem;
        }
        public DropDownListItem Add(string ItemText, string ItemValue)
        {
            DropDownListItem aItem = new DropDownListItem ();
            aItem.Key = "";
            aItem.Text = ItemText;
            aItem.Value = ItemValue;
            aItem.Tag = "";

            if(aItem.Text == null || aItem.Text == "")
            {
                string itemText = "Item" + __recordCount.ToString();
                aItem.Text = itemText;
            }
            this.List.Add(aItem);
            __recordCount ++;

            return aItem;
        }
        public DropDownListItem Add(string ItemText, string ItemValue, string ItemTag)
        {
            DropDownListItem aItem = new DropDownListItem ();
            aItem.Key = "";
            aItem.Text = ItemText;
            aItem.Value = ItemValue;
            aItem.Tag = ItemTag;

            if(aItem.Text == null || aItem.Text == "")
            {
                string itemText = "Item" + __recordCount.ToString();
                aItem.Text = itemText;
            }
            this.List.Add(aItem);
            __recordCount ++;

            return aItem;
        }

        public DropDownListItem Add(string ItemText, string ItemValue, string ItemTag, string ItemKey)
        {
            DropDownListItem aItem = new DropDownListItem ();
            aItem.Key = ItemKey;
            aItem.Text = ItemText;
            aItem.Value = ItemValue;
            aItem.Tag = ItemTag;

            if(aItem.Text == null || aItem.Text == "")
            {
                string itemText = "Item" + __recordCount.ToString();
                aItem.Text = itemText;
            }
            this.List.Add(aItem);
            __recordCount ++;

            return aItem;
        }
        /// <summary>
        /// Read-only; any index outside 0 to Count-1 yields null, so callers must check for null.
        /// </summary>
        public DropDownListItem this[int Index]
        {
            get
            {
                if(Index > this.List.Count - 1 || Index < 0)
                    return null;
                else
                    return (DropDownListItem)(this.List[Index]);
            }
        }

        /// <summary>
        /// Returns early on a null item or an empty list; otherwise removes the first entry equal
        /// to the item.
        /// </summary>
        public void Remove(DropDownListItem Item)
        {
            if(Item == null || this.List.Count == 0)
                return;

            this.List.Remove(Item);
        }
        /// <summary>
        /// Out-of-range indexes are ignored.
        /// </summary>
        public void Remove(int Index)
        {
            if(Index < 0 || Index > this.List.Count - 1)
                return;

            this.List.RemoveAt(Index);
        }
        /// <summary>
        /// Drops the last item, so repeated calls empty the list from the end.
        /// </summary>
        public void Remove()
        {
            if(this.List.Count == 0)
                return;

            this.List.RemoveAt(this.List.Count - 1);
        }

    }
}
