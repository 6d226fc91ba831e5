/*
 * Hands out the user settings through a single GetUserSettings call.
 */
namespace Alvario.Infrastructure.Interfaces
{
    public interface ISettingsService
    {
        IUserSettings GetUserSettings();
    }
}
