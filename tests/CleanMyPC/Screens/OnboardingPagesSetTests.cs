using CleanMyPC.Onboarding.Service.Models;
using Xunit;

namespace Tests.CleanMyPC.Screens
{
    /// <summary>
    /// The onboarding tour hands its pages out once each, in the order they were added.
    /// </summary>
    public class OnboardingPagesSetTests
    {
        [Fact]
        public void PagesComeOutInOrderOnceEach()
        {
            var set = new OnboardingPagesSet();
            set.AddPage(OnboardingPageType.WelcomePage);
            set.AddPage(OnboardingPageType.AutorunTutorialPage);

            Assert.Equal(OnboardingPageType.WelcomePage, set.GetNextPageType(out int first));
            Assert.Equal(1, first);
            Assert.False(set.IsLastOne);
            Assert.Equal(OnboardingPageType.AutorunTutorialPage, set.GetNextPageType(out int second));
            Assert.Equal(2, second);
            Assert.True(set.IsLastOne);
            Assert.Equal(OnboardingPageType.None, set.GetNextPageType(out int none));
            Assert.Equal(-1, none);
        }
    }
}
