// Stand-in for the maker's Common.UI library, which can't be had: only the members Birds' Score calls.
// It loads the image as it is, at the size the image has.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Media.Imaging;

namespace Common.UI.Converters.TypeConverters
{
    /// <summary>
    /// Converts a pack path such as "/Assembly;component/Folder/image.png" to the image.
    /// </summary>
    public class DPIAwareImageSourceConverter : TypeConverter
    {
        private static readonly DPIAwareImageSourceConverter _Current = new DPIAwareImageSourceConverter();

        /// <summary>
        /// Gets the shared converter.
        /// </summary>
        public static DPIAwareImageSourceConverter Current
        {
            get { return _Current; }
        }

        /// <summary>
        /// Returns true for strings.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Loads the image that the pack path names.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string path = value as string;
            if (path == null)
            {
                return base.ConvertFrom(context, culture, value);
            }

            return new BitmapImage(new Uri("pack://application:,,," + path));
        }
    }
}
