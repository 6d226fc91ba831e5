/*
 * Formats a byte count as a two-decimal number followed by a localized unit caption. The static
 * Convert method picks the unit, and SafeConvert wraps it so that failures give an empty string.
 * The binding converters send their first value through Convert using the short captions.
 * Conversion back is not supported.
 */
namespace Common.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class BytesCountToStringConverter : IValueConverter, IMultiValueConverter
    {
        /// <summary>
        /// Backs the lazily created shared instance. The setter can replace it, and a null
        /// assignment makes the next read create a new one.
        /// </summary>
        private static BytesCountToStringConverter instance;

        public BytesCountToStringConverter()
        {
        }

        #region Public Properties

        public static BytesCountToStringConverter Instance {
            get {
                if (BytesCountToStringConverter.instance == null) {
                    BytesCountToStringConverter.instance = new BytesCountToStringConverter();
                }

                return BytesCountToStringConverter.instance;
            }
            set {
                BytesCountToStringConverter.instance = value;
            }
        }

        #endregion

        #region Public Methods

        ///<summary>
        ///Returns bytes size in valid units.
        ///</summary>
        public static string Convert(long size, bool useShortForm)
        {
            string result = string.Empty;

            // Units are chosen by decimal thresholds but sized by binary divisors. For example,
            // 1,000,000 takes the megabyte branch and shows 1000000 / 1048576 ≈ 0.95, and 1500
            // shows 1500 / 1024 ≈ 1.46 in kilobytes.
            if (size >= 1000000000)
            {
                // string.Format is called without a provider, so the N2 group and decimal
                // separators follow the current culture.
                result = string.Format("{0:N2} {1}", size / (1024 * 1024 * 1024.0), (!useShortForm)
                                ? Localization.CommonLocalization.Instance.GigabyteCaption
                                : Localization.CommonLocalization.Instance.GigabyteCaptionShort);
            }
            else if (size >= 1000000)
            {
                result = string.Format("{0:N2} {1}", size / (1024 * 1024.0), (!useShortForm)
                                ? Localization.CommonLocalization.Instance.MegabyteCaption
                                : Localization.CommonLocalization.Instance.MegabyteCaptionShort);
            }
            else if (size >= 1000)
            {
                result = string.Format("{0:N2} {1}", size / 1024.0, (!useShortForm)
                                ? Localization.CommonLocalization.Instance.KilobyteCaption
                                : Localization.CommonLocalization.Instance.KilobyteCaptionShort);
            }
            else if (size > 0)
            {
                result = string.Format("{0:N2} {1}", size, (!useShortForm)
                                ? Localization.CommonLocalization.Instance.ByteCaption
                                : Localization.CommonLocalization.Instance.ByteCaptionShort);
            }
            else
            {
                // Zero and negative sizes fall through to here and use the byte caption, so 0
                // gives "0.00" and -5 gives "-5.00".
                result = string.Format("{0:N2} {1}", size,
                                (!useShortForm)
                                        ? Localization.CommonLocalization.Instance.ByteCaption
                                        : Localization.CommonLocalization.Instance.
                                                          ByteCaptionShort);
            }

            return result;
        }

        public static string SafeConvert(long size, bool useShortForm)
        {
            try
            {
                // Exceptions can come only from the formatting or the localization lookups, and
                // each one becomes an empty string.
                return Convert(size, useShortForm);
            }
            catch
            {
                return string.Empty;
            }
        }

        #endregion

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Wrapping the value in a one-element array sends the call to the multi-value
            // overload, so both binding paths share its handling.
            return this.Convert(new [] { value }, targetType, parameter, culture);
        }

        #endregion

        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                string result = string.Empty;

                // Only the first value is used. The target type, parameter and culture are
                // ignored, and the short captions are always chosen.
                if (values.Length >= 1)
                {
                    // Convert.ToInt64 turns null into 0, so a null binding value gives the
                    // zero-byte text. A value that cannot be converted throws, and the catch turns
                    // that into an empty string.
                    return Convert(System.Convert.ToInt64(values[0]), true);
                }
                else return result;
            }
            catch
            {
                return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
