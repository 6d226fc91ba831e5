/*
 * Says whether a result can be opened in Windows Explorer and which path to open. The two factory
 * methods set both values, and the private setters keep them fixed afterwards.
 */
using System.Diagnostics;
using Alvario.Common.Utilities;

namespace Alvario.Modules.MyComputer.Core.ResultModels.NavigationModels
{
    [DebuggerDisplay("Can go to source = {CanGoToSource}. System entry = {SourceSystemEntry}")]
    public class GoToSourceNavigationRule
    {
        public bool CanGoToSource { get; private set; }
        public string SourceSystemEntry { get; private set; }
        /// <summary>
        /// Pairs a false flag with an empty entry.
        /// </summary>
        public static GoToSourceNavigationRule FromCanNotNavigate()
        {
            return new GoToSourceNavigationRule()
            {
                CanGoToSource = false,
                SourceSystemEntry = string.Empty
            };
        }
        public static GoToSourceNavigationRule FromCanNavigateToSystemEntry(string systemEntry)
        {
            return new GoToSourceNavigationRule()
            {
                CanGoToSource = true,
                SourceSystemEntry = systemEntry
            };
        }
        /// <summary>
        /// Does nothing when CanGoToSource is false. Any exception raised while opening Explorer is
        /// caught and dropped, so callers never see a failure.
        /// </summary>
        public void NavigateToSourceIfPossible()
        {
            try
            {
                if (CanGoToSource)
                {
                    OpenInWindowsUtility.OpenInWindowsExplorer(SourceSystemEntry);
                }
            }
            catch { }
        }

    }


}
