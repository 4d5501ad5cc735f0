// Stand-in for Microsoft's IE WebControls CSS helpers (no registry serves that assembly): the
// converter between CssCollection and its CSS text, and the designer's editor type.
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;

namespace Microsoft.Web.UI.WebControls
{
    public class CssCollectionConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            return text != null ? new CssCollection(text) : base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
                return value == null ? "" : ((CssCollection)value).CssText;
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}

namespace Microsoft.Web.UI.WebControls.Design
{
    /// <summary>Named by the designer's Editor attributes; the property grid's default text editing applies.</summary>
    public class CssCollectionEditor : UITypeEditor
    {
    }
}
