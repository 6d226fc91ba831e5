using System.Xml.Serialization;

namespace ReminderSystem.Reminders
{
    /// <summary>
    /// Whether reminders of one type are shown; the user turns them off.
    /// </summary>
    public class ReminderSettingsForType
    {
        [XmlAttribute]
        public ReminderType CurrentType { get; set; }

        [XmlAttribute]
        public bool IsShow { get; set; } = true;
    }
}
