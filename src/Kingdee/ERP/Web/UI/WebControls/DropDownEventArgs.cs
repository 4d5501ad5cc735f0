/*
 * Event data for a drop-down selection, carrying either a selected index or a key. Each
 * constructor fills the value it is given and leaves the other at 0 or an empty string, so a
 * handler cannot tell a supplied index 0 from the default one.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Resources;

namespace Kingdee.ERP.Web.UI.WebControls
{
    #region DropDownEventArgs

    public class DropDownEventArgs : EventArgs
    {
        private int __selectedIndex;
        private string __key;
        public DropDownEventArgs()
        {
            __selectedIndex = 0;
            __key = "";
        }
        public DropDownEventArgs(int selectedIndex)
        {
            __selectedIndex = selectedIndex;
            __key = "";
        }

        /// <summary>
        /// A null key passed here is stored as null.
        /// </summary>
        public DropDownEventArgs(string key)
        {
            __selectedIndex = 0;
            __key = key;
        }
        public int SelectedIndex
        {
            get
            {
                return __selectedIndex;
            }

            set
            {
                __selectedIndex = value;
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
    }
    #endregion
}
