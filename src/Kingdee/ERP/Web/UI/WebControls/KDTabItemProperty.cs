/*
 * Holds key/value properties for tab items in a CollectionBase list. Items are added either as
 * ready objects or built from a key and a value, and they are looked up by position or by key.
 * Duplicate keys are allowed.
 */
using System;

namespace Kingdee.ERP.Web.UI.WebControls
{
    /// <summary>
    /// KDTabItemPropertyCollection 的摘要说明。
    /// </summary>
    [
    Serializable
    ]
    public class KDTabItemPropertyCollection : System.Collections.CollectionBase
    {
        public KDTabItemPropertyCollection()
        {
        }

        public KDTabItemProperty Add(KDTabItemProperty Item)
        {
            
            // A null item is not added, and null is returned instead of the item.
            if (Item == null)
                return null;

            this.List.Add(Item);
            return Item;
        }

        /// <summary>
        /// No duplicate check is made. A repeated key adds another entry, and the string indexer
        /// never reaches it because the first match wins.
        /// </summary>
        public KDTabItemProperty Add(string Key, object Value)
        {
            KDTabItemProperty myItem = new KDTabItemProperty();
            myItem.Key = Key;
            myItem.Value = Value;
            this.List.Add(myItem);
            return myItem;
        }

        public KDTabItemProperty this[int Index]
        {
            get
            {
                // An out-of-range index returns null rather than throwing. For example, with 3
                // items both 3 and -1 give null.
                if (Index > this.List.Count - 1 || Index<0)
                    return null;                

                return (KDTabItemProperty)this.List[Index];
            }
        }

        public KDTabItemProperty this[string key]
        {
            get
            {
                // The scan runs in insertion order and compares keys with string ==, which is
                // case-sensitive and ordinal. A null key matches an item whose Key is null. Null
                // is returned when no key matches.
                for (int i = 0; i < this.List.Count; i++)
                {
                    KDTabItemProperty item = (KDTabItemProperty)this.List[i];
                    if (item.Key == key)
                    {
                        return item;
                    }
                }

                return null;
            }
        }
    }


    [
    Serializable
    ]
    public class KDTabItemProperty
    {
        /// <summary>
        /// 键
        /// </summary>
        private string __key;

        /// <summary>
        /// 值
        /// </summary>
        private object __value;

        #region 构造函数

        public KDTabItemProperty()
        {
            __key="";
            __value=null;
        }

        /// <summary>
        /// 构造函数，设置参数
        /// </summary>
        /// <param name="sKey"></param>
        /// <param name="oValue"></param>
        public KDTabItemProperty(string sKey,object oValue)
        {
            __key=sKey;
            __value=oValue;
        }

        #endregion
        #region 属性
        public string Key
        {
            get{return __key;}
            set{this.__key=value;}
        }

        /// <summary>
        /// 选项卡的值
        /// </summary>
        public object Value
        {
            get
            {
                return this.__value;
            }

            set
            {
                this.__value=value;
            }
        }

        #endregion
    }
}
