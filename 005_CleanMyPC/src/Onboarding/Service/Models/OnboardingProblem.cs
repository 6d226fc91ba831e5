namespace CleanMyPC.Onboarding.Service.Models
{
    /// <summary>
    /// The problem the user picks on the tour's welcome page; it decides which tutorial pages
    /// follow.
    /// </summary>
    public enum OnboardingProblem
    {
        MoreSpeedProblem,
        MoreSpaceProblem,
        ReduceClutterProblem
    }
}
