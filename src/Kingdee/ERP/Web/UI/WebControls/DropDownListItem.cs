/*
 * A plain serializable holder for one drop-down entry: display text, value, tag and key, all
 * strings. Every constructor sets the fields it is not given to an empty string, so a new item has
 * no null field unless a null is passed in or assigned later. DefaultProperty marks Text as the
 * property a designer selects first.
 */
using System;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

using System.Windows.Forms;

namespace Kingdee.ERP.Web.UI.WebControls
{
    /// <summary>
    /// Together with the collection's own Serializable attribute, this lets a whole item list go
    /// through binary serialization.
    /// </summary>
    [Serializable()]
    [DefaultProperty("Text")]
    public class DropDownListItem
    {
        public DropDownListItem()
        {
            __text = "";
            __value = "";
            __tag = "";
            __key = "";
        }
        public DropDownListItem(string aText)
        {
            __text = aText;
            __value = "";
            __tag = "";
            __key = "";
        }
        public DropDownListItem(string aText, string aValue)
        {
            __text = aText;
            __value = aValue;

            __tag = "";
            __key = "";
        }
        /// <summary>
        /// The three-argument form takes a key, not a tag; the tag stays empty.
        /// </summary>
        public DropDownListItem(string aText, string aValue, string aKey)
        {
            __text = aText;
            __value = aValue;
            __tag = "";
            __key = aKey;
        }
        public DropDownListItem(string aText, string aValue, string aTag, string aKey)
        {
            __text = aText;
            __value = aValue;
            __tag = aTag;
            __key = aKey;
        }
        private string __key;
        private string __value;
        private string __tag;
        private string __text;
        public string Text
        {
            get
            {
                return __text;
            }
            set
            {
                __text = value;
            }
        }
        public string Value
        {
            get
            {
                return __value;
            }
            set
            {
                __value = value;
            }
        }
        public string Key
        {
            get
            {
                return __key;
            }
            set
            {
                __key = value;
            }
        }
        public string Tag
        {
            get
            {
                return __tag;
            }
            set
            {
                __tag = value;
            }
        }
    }

}
