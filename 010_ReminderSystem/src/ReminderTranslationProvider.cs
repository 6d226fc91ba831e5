using System;
using System.IO;
using Alvario.Modules.Language.Providers;

namespace ReminderSystem
{
    /// <summary>
    /// The reminders' texts: the main program's Locale files in the Languages folder beside the
    /// program.
    /// </summary>
    public class ReminderTranslationProvider : XmlTranslationProvider
    {
        public ReminderTranslationProvider() : base(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages"))
        {
        }
    }
}
