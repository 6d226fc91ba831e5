using System.Linq;
using Alvario.Infrastructure.MainModules.Enums;
using Xunit;

namespace Tests.CleanMyPC.Screens
{
    /// <summary>
    /// My Computer's view model and its state helper name the screen's states and views each in
    /// their own words. Mono cannot run the helper (it sets WPF's taskbar state and reads the WPF
    /// App), so this checks the names it switches on: every state the view model sets is one the
    /// helper's SetState handles, and every view the helper sets is one the view model's
    /// RaiseIsChecked and NavigateMethod handle.
    /// </summary>
    public class MyComputerStatesTests
    {
        // MyComputerStateHelper.SetState's cases, and the views its branches set.
        private static readonly CompleteState[] HelperStates =
        {
            CompleteState.NeedSearch, CompleteState.Search, CompleteState.SearchStoppedResultZero,
            CompleteState.NothingToClean, CompleteState.NeedClean, CompleteState.SearchCompleted,
            CompleteState.Cleaning, CompleteState.Cleaned, CompleteState.CleaningStoppedResultNothing,
            CompleteState.CleaningStoppedResultNothingManually, CompleteState.ShowDetails,
            CompleteState.NeedCleanManually
        };

        private static readonly MyComputerModuleView[] HelperViews =
        {
            MyComputerModuleView.NeedSearchView, MyComputerModuleView.SearchingView, MyComputerModuleView.CleanView,
            MyComputerModuleView.CleaningView, MyComputerModuleView.CleanedView, MyComputerModuleView.MainDetailView,
            MyComputerModuleView.ManualSearchView
        };

        [Fact]
        public void EveryStateTheViewModelSetsIsOneTheHelperHandles()
        {
            // MyComputerViewModel: the constructor, Scan, Clean, the manual clean and the details.
            var set = new[]
            {
                CompleteState.Begin, CompleteState.ScanBegin, CompleteState.ScanCompleted,
                CompleteState.ScanNothingFound, CompleteState.ScanNothingFoundStoped, CompleteState.Progress,
                CompleteState.Success, CompleteState.HaveNothingToClean, CompleteState.CleanManually,
                CompleteState.ShowDetails
            };

            Assert.All(set, state => Assert.Contains(state, HelperStates));
            // The helper picks its transitions by the state it leaves, which the view model names too.
            Assert.Equal(CompleteState.SearchCompleted, CompleteState.ScanCompleted);
            Assert.Equal(CompleteState.Cleaning, CompleteState.Progress);
            Assert.Equal(CompleteState.NeedCleanManually, CompleteState.CleanManually);
        }

        [Fact]
        public void EveryViewTheHelperSetsIsOneTheViewModelHandles()
        {
            // MyComputerViewModel.RaiseIsChecked's and NavigateMethod's cases.
            var handled = new[]
            {
                MyComputerModuleView.Start, MyComputerModuleView.ResultZeroSize, MyComputerModuleView.Result,
                MyComputerModuleView.ResultWithCustomScan, MyComputerModuleView.ScanIcoming,
                MyComputerModuleView.ManuallyResultZeroSize, MyComputerModuleView.ManuallyResult
            };

            Assert.All(HelperViews, view => Assert.Contains(view, handled));
            Assert.Equal(HelperViews.Length, HelperViews.Distinct().Count());
            // The results view's navigate button ("ShowDetails") opens the details (Start's branch),
            // the details' ("GoBack") returns to the results (Result's branch).
            Assert.Equal(MyComputerModuleView.CleanView, MyComputerModuleView.Start);
            Assert.Equal(MyComputerModuleView.MainDetailView, MyComputerModuleView.Result);
        }
    }
}
