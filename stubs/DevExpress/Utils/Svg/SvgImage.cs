// Stands in for DevExpress (DevExpress.Utils.Svg.SvgImage): a vector image kept as its SVG text.
// A .resx holds one as <data name="..." type="DevExpress.Utils.Svg.SvgImage, DevExpress"> with the
// SVG text as its value; the converter below reads it back. The stand-in draws no SVG: an item with
// only an SvgImage shows its caption.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;

namespace DevExpress.Utils.Svg
{
    [TypeConverter(typeof(SvgImageConverter))]
    public class SvgImage
    {
        public SvgImage(string Svg)
        {
            this.Svg = Svg ?? "";
        }

        /// <summary>
        /// The SVG document.
        /// </summary>
        public string Svg { get; private set; }

        public static SvgImage FromBytes(byte[] Data)
        {
            return new SvgImage(Encoding.UTF8.GetString(Data));
        }
    }

    /// <summary>
    /// Reads an SvgImage from its SVG text (or bytes), as a .resx gives it.
    /// </summary>
    public class SvgImageConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || sourceType == typeof(byte[]) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                return new SvgImage((string)value);
            }
            if (value is byte[])
            {
                return SvgImage.FromBytes((byte[])value);
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
