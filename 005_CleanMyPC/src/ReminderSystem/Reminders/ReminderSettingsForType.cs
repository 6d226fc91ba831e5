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

        /// <summary>
        /// The same setting as the preferences name it: the user turned this type off.
        /// </summary>
        [XmlIgnore]
        public bool IsDisabledByUser
        {
            get { return !IsShow; }
            set { IsShow = !value; }
        }
    }
}
