/*
 * A two-state switch where Off is 0 and therefore the default.
 */
namespace Alvario.Infrastructure.Enums.Settings
{
    public enum LorritraSurveyState
    {
        Off,
        On
    }
}
