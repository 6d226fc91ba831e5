namespace Alvario.Common.Utilities
{
    using System.Media;
    using Alvario.Infrastructure.Interfaces;

    /// <summary>
    /// The sounds of the program, played only while the settings allow sounds.
    /// </summary>
    public class SoundPlayerUtility
    {
        /// <summary>
        /// Marks the end of a scan or a clean with the system's notification sound.
        /// </summary>
        public void PlayScanEndedSound(IUserSettings userSettings)
        {
            if (userSettings != null && userSettings.EnableSounds)
            {
                SystemSounds.Asterisk.Play();
            }
        }
    }
}
