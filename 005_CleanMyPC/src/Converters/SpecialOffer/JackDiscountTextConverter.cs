/*
 * Builds the promotional description text for the Jack offer through the plural formatting
 * converter. Nothing is shown unless the second bound value converts to true. The first value is a
 * promotion id, and one specific id is passed on as the only argument. Any other id is replaced by
 * a new-user or old-user id, chosen from the total cleaned so far. That id is sent with the days
 * since installation and the formatted cleaned size.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using CleanMyPC.Common;
using CleanMyPC.Converters.ICUConverters;
using JetBrains.Annotations;

namespace CleanMyPC.Converters.SpecialOffer
{
    [UsedImplicitly]
    public class JackDiscountTextConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Convert.ToBoolean turns null into false, so an unset flag hides the text. A
                // value it cannot convert throws and also yields an empty string.
                if (!System.Convert.ToBoolean(values[1]))
                {
                    return String.Empty;
                }

                string promotionId = System.Convert.ToString(values[0]);

                // A case-insensitive match on this id skips the user statistics entirely.
                if (promotionId.Equals("spring-sale-0", StringComparison.InvariantCultureIgnoreCase))
                {
                    return PluralFormatConverter.Instance.Convert(new object[]
                                                                      {
                                                                          App.CurrentApp.Locale
                                                                             .SpecialOfferForJackDescription,
                                                                          "backup",
                                                                          promotionId
                                                                      },
                                                                  targetType,
                                                                  parameter,
                                                                  culture);
                }
                else
                {
                    // The install date is nullable, so Value throws when it is unset and the catch
                    // returns an empty string. The result has a fractional part, e.g. 36 hours
                    // gives 1.5.
                    double daysSinceInstallation = (DateTime.Now - UserSettings.Current.CMPCInstallDate).Value.TotalDays;
                    long cleanedSoFar = UserSettings.Current.TotalCleaned;
                    // 1,073,741,824 bytes or more selects the old-user id. E.g. 500,000,000 bytes
                    // stays below that and selects the new-user id.
                    if (cleanedSoFar < Math.Pow(1024, 3)) // 1Gb
                    {
                        promotionId = "new-user-promotionId";
                    }
                    else
                    {
                        promotionId = "old-user-promotionId";
                    }

                    // The cleaned total is passed as text produced by SizeToStringConverter, not
                    // as a raw number.
                    return PluralFormatConverter.Instance.Convert(new object[]
                                                                      {
                                                                          App.CurrentApp.Locale
                                                                             .SpecialOfferForJackDescription,
                                                                          "backup",
                                                                          promotionId,
                                                                          "days",
                                                                          daysSinceInstallation,
                                                                          "cleaned",
                                                                          new SizeToStringConverter().Convert(
                                                                              cleanedSoFar,
                                                                              targetType,
                                                                              parameter,
                                                                              culture)
                                                                      },
                                                                  targetType,
                                                                  parameter,
                                                                  culture);
                }
            }
            catch
            {
                return String.Empty;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
