/*
 * Converter that accepts any source type and returns the incoming value unchanged. Conversion to
 * other types falls through to the base TypeConverter.
 */
using System;
using System.ComponentModel;

namespace ElvoVio.ORM.Base
{
    public class ReferenceObjectConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return true;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            return base.CanConvertTo(context, destType);
        }

        /// <summary>
        /// No parsing happens: a string passed in comes back as that same string, not as a
        /// reference object.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            return value;
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            return base.ConvertTo(context, culture, value, destType);
        }

    }
}
