using CleanMyPC.Common;
using Alvario.Infrastructure.Interfaces;

namespace CleanMyPC.Service
{
    /// <summary>
    /// Hands out the program's user settings.
    /// </summary>
    public class SettingsService : ISettingsService
    {
        public IUserSettings GetUserSettings()
        {
            return UserSettings.Current;
        }
    }
}
