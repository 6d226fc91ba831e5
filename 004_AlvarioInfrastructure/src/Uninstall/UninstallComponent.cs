namespace Alvario.Infrastructure.Uninstall
{
    /// <summary>
    /// Parts of the uninstall view whose visibility or enabled state follows the program's
    /// uninstall state; the converters take one as their parameter.
    /// </summary>
    public enum UninstallComponent
    {
        UninstallButton,
        UninstallSuccessPanel,
        WaitingForText,
        SearchLeftoversButton,
        WaitForTextAndSearchLeftoversButtonPanel,
        ProgressBar,
        LeftoversList,
        CleanLeftoversButton,
        FullSuccessPanel,
        SuccessCompleteText,
        SelectLeftoverCheckBox,
        StepTwoHeader
    }
}
