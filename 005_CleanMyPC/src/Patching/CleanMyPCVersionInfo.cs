/*
 * Pairs an application Version with a predicate that takes a version info object and returns a
 * bool. Both are set once in the constructor and exposed read-only, and the class holds no logic
 * of its own.
 */
using System;
using System.Runtime.CompilerServices;

namespace CleanMyPC.Patching {
    public class CleanMyPCVersionInfo {
        private Version _cleanMyPCVersion;
        private Predicate<CleanMyPCVersionInfo> patchFromPreviouse;

        public CleanMyPCVersionInfo(Version version, Predicate<CleanMyPCVersionInfo> patchFromPreviouse) {
            _cleanMyPCVersion = version;
            this.patchFromPreviouse = patchFromPreviouse;
        }

        public Version CleanMyPCVersion {
            get {
                return _cleanMyPCVersion;
            }
        }

        public Predicate<CleanMyPCVersionInfo> PatchFromPreviouse {
            get {
                return patchFromPreviouse;
            }
        }
    }
}
