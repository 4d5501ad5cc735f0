/*
 * Holds named string parameters as name/value pairs in an ordered list. LedgerParameterCollection
 * adds pairs through its Add overloads, returns null for out-of-range indexes and ignores removals
 * it cannot perform. Nothing checks names for uniqueness, so two parameters with the same name are
 * both kept, in insertion order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Kingdee.ERP.Web.UI.WebControls
{
    #region LedgerParameter
    [Serializable()]
    [
    DefaultProperty("Name")
    ]
    public class LedgerParameter
    {
        /// <summary>
        /// Both strings start empty rather than null.
        /// </summary>
        public LedgerParameter()
        {
            _name = "";
            _value = "";
        }

        /// <summary>
        /// Stores both arguments as given, including null.
        /// </summary>
        public LedgerParameter(string Name, string Value)
        {
            _name = Name;
            _value = Value;
        }

        private string _name;
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        private string _value;
        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }
    }
    #endregion

    #region LedgerParameterCollection
    [Serializable()]
    public class LedgerParameterCollection : CollectionBase
    {
        int __recordCount;

        public LedgerParameterCollection()
        {
        }

        /// <summary>
        /// Sets the same empty strings the constructor already set, then appends the pair.
        /// </summary>
        public LedgerParameter Add()
        {
            LedgerParameter item = new LedgerParameter();

            item.Name = "";
            item.Value = "";
            List.Add(item);
            __recordCount += 1;
            return item;
        }

        public LedgerParameter Add(LedgerParameter Item)
        {
            if (Item == null) return null;
            List.Add(Item);
            __recordCount += 1;
            return Item;
        }

        /// <summary>
        /// Does not look for an existing parameter with this name; every call appends a new pair.
        /// </summary>
        public LedgerParameter Add(string Name, string Value)
        {
            LedgerParameter item = new LedgerParameter();
            item.Name = Name;
            item.Value = Value;
            List.Add(item);
            __recordCount += 1;
            return item;
        }

        /// <summary>
        /// Out-of-range indexes return null instead of throwing, so index -1 or Count gives null.
        /// </summary>
        public LedgerParameter this[int Index]
        {
            get
            {
                if (Index > List.Count - 1 | Index < 0)
                {
                    return null;
                }
                return (LedgerParameter)List[Index];
            }
        }

        public new void RemoveAll()
        {
            List.Clear();
        }

        /// <summary>
        /// LedgerParameter does not override Equals, so a different object with the same name and
        /// value is not removed.
        /// </summary>
        public void Remove(LedgerParameter Item)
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
    }
    #endregion
}
