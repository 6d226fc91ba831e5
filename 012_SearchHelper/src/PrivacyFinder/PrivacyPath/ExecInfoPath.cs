/*
 * A removable location with no path: Pattern always reads null and ignores writes, and Remove only
 * runs the supplied action, doing nothing when it is null.
 */
using System;

namespace SearchHelper.PrivacyFinder.PrivacyPath
{
    public class ExecInfoPath : BaseInfoPath
    {
        public ExecInfoPath(Common.Action removeAction)
        {
            RemoveAction = removeAction;
        }

        public override string Pattern { get => null; set { } }

        public Common.Action RemoveAction { get; set; }

        public override void Remove()
        {
            RemoveAction?.Invoke();
        }

        public override string ToString()
        {
            return string.Format("RemoveAction");
        }
    }
}
