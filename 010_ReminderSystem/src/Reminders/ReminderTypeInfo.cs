using System.Collections.Generic;
using System.Windows.Media;

namespace ReminderSystem.Reminders
{
    /// <summary>
    /// What the reminder types share on screen: the header colours, and which types are shown now,
    /// so a type is not shown twice at once.
    /// </summary>
    public static class ReminderTypeInfo
    {
        private static readonly HashSet<ReminderType> shownTypes = new HashSet<ReminderType>();

        public static Brush RedHeaderBrush { get; private set; }

        /// <summary>
        /// Called once at start; the brush is frozen so any thread may use it.
        /// </summary>
        public static void Init()
        {
            SolidColorBrush red = new SolidColorBrush(Color.FromRgb(0xE5, 0x39, 0x35));
            red.Freeze();
            RedHeaderBrush = red;
        }

        public static bool IsShown(ReminderType type)
        {
            lock (shownTypes)
                return shownTypes.Contains(type);
        }

        public static void SetShown(ReminderType type, bool isShown)
        {
            lock (shownTypes)
            {
                if (isShown)
                    shownTypes.Add(type);
                else
                    shownTypes.Remove(type);
            }
        }
    }
}
