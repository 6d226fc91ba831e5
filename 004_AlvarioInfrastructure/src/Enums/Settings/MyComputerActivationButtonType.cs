/*
 * Button variants numbered 0 to 3; the member Default is 0 and is also the default value.
 */
namespace Alvario.Infrastructure.Enums.Settings
{
    public enum MyComputerActivationButtonType
    {
        Default,
        OrangeTest,
        FirstButton,
        SecondButton,
    }
}
