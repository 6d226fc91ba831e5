/*
 * Four notification kinds with implicit values 0 to 3; FirstChristmasNotification is the default.
 */
namespace Alvario.Infrastructure.Enums.Christmas
{
    public enum ChristmasNotificationsType
    {
        FirstChristmasNotification,
        SecondChristmasNotification,
        FirstNew,
        SecondNew,
    }
}
