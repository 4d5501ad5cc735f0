// Stand-in for Microsoft's IE WebControls CssCollection (no registry serves that assembly):
// an ordered set of CSS name:value pairs, with only the members this library calls.
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Text;

namespace Microsoft.Web.UI.WebControls
{
    [TypeConverter(typeof(CssCollectionConverter))]
    public class CssCollection
    {
        private readonly OrderedDictionary _items = new OrderedDictionary(StringComparer.OrdinalIgnoreCase);

        public CssCollection()
        {
        }

        public CssCollection(string cssText)
        {
            CssText = cssText;
        }

        public string CssText
        {
            get
            {
                StringBuilder text = new StringBuilder();
                foreach (System.Collections.DictionaryEntry item in _items)
                {
                    text.Append(item.Key).Append(':').Append(item.Value).Append(';');
                }
                return text.ToString();
            }
            set
            {
                _items.Clear();
                foreach (string part in (value ?? "").Split(';'))
                {
                    int colon = part.IndexOf(':');
                    if (colon > 0)
                    {
                        Add(part.Substring(0, colon).Trim(), part.Substring(colon + 1).Trim());
                    }
                }
            }
        }

        public void Add(string name, string value)
        {
            _items[name] = value;
        }

        public void Clear()
        {
            _items.Clear();
        }

        public override string ToString()
        {
            return CssText;
        }
    }
}
