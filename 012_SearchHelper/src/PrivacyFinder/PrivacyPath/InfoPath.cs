/*
 * A removable location described by a pattern and a type; Remove passes the pattern to the
 * RemovingHelper call that matches the type, then runs the optional extra action.
 */
using System;

namespace SearchHelper.PrivacyFinder.PrivacyPath
{
    public class InfoPath : BaseInfoPath
    {
        public InfoPath(InfoPathType type, string pattern, Action removeAction = null)
        {
            Type = type;
            Pattern = pattern;
            RemoveAction = removeAction;
        }

        /// <summary>
        /// Sealed, so in any subclass Remove and ToString use the pattern stored here.
        /// </summary>
        public sealed override string Pattern { get; set; }

        public Action RemoveAction { get; set; }

        public InfoPathType Type { get; set; }

        public override void Remove()
        {
            if (Type == InfoPathType.FileRecursive)
            {
                RemovingHelper.DeleteFile(Pattern);
            }
            else if (Type == InfoPathType.FileDirect)
            {
                RemovingHelper.DeleteFileInRoot(Pattern);
            }
            else if (Type == InfoPathType.Registry)
            {
                RemovingHelper.DeleteRegKey(Pattern);
            }

            // The action runs after the deletion for every type, including a type that has no
            // deletion branch above.
            RemoveAction?.Invoke();
        }

        public override string ToString()
        {
            return string.Format("Type: {0}, Pattern: {1}", Type, Pattern);
        }
    }
}
