/*
 * Maps a memory booster name to its bundled icon. The bound value's text is matched exactly and
 * case-sensitively against the MemoryBoosters name constants. A match returns a BitmapFrame loaded
 * from a relative image path, and any other name returns null, so no image is shown.
 */
using CleanMyPC.Encouragement;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace CleanMyPC.Converters
{
    public class ApplicationNameToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Nothing here catches exceptions, so a null value throws from ToString.
            var name = value.ToString();
            // C# case labels must be constants, so each MemoryBoosters member used here is a
            // compile-time string. Placing the default label first doesn't change which case
            // matches.
            switch (name)
            {
                default:
                    return null;
                case MemoryBoosters.Maximus:
                    return BitmapFrame.Create(new Uri("/Images/memoryBoosters/Maximus_90alpha.png", UriKind.Relative));
                case MemoryBoosters.Fanatical:
                    return BitmapFrame.Create(new Uri("/Images/memoryBoosters/Fanatical_90alpha.png", UriKind.Relative));
                case MemoryBoosters.Memory:
                    return BitmapFrame.Create(new Uri("/Images/memoryBoosters/Memory_90alpha.png", UriKind.Relative));
                case MemoryBoosters.Cleaner:
                    return BitmapFrame.Create(new Uri("/Images/memoryBoosters/Cleaner_90alpha.png", UriKind.Relative));
                case MemoryBoosters.Insane:
                    return BitmapFrame.Create(new Uri("/Images/memoryBoosters/Insane_90alpha.png", UriKind.Relative));
                case MemoryBoosters.Tabs:
                    return BitmapFrame.Create(new Uri("/Images/memoryBoosters/Tabs_90alpha.png", UriKind.Relative));
                case MemoryBoosters.Optimizer:
                    return BitmapFrame.Create(new Uri("/Images/memoryBoosters/Optimizer_90alpha.png",UriKind.Relative));
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
