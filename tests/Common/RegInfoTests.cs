using System.Runtime.CompilerServices;
using System.Windows;
using Common;
using HarmonyLib;
using Xunit;

namespace Tests.Common
{
    /// <summary>
    /// The registry cleaner's result tree, filled as HelpfulClass.AddResult fills it. Mono's
    /// WindowsBase rejects null for a reference-typed property and lacks DependencyObject's Equals
    /// and GetHashCode; they are given .NET's behaviour here so that the tree can be built.
    /// </summary>
    public class RegInfoTests
    {
        static RegInfoTests()
        {
            var harmony = new Harmony("Tests.Common.RegInfoTests");
            harmony.Patch(AccessTools.Method(typeof(DependencyProperty), "IsValidType"), new HarmonyMethod(typeof(RegInfoTests), nameof(AcceptNull)));
            harmony.Patch(AccessTools.Method(typeof(DependencyObject), nameof(Equals), new[] { typeof(object) }), new HarmonyMethod(typeof(RegInfoTests), nameof(SameObject)));
            harmony.Patch(AccessTools.Method(typeof(DependencyObject), nameof(GetHashCode)), new HarmonyMethod(typeof(RegInfoTests), nameof(ObjectHash)));
        }

        private static bool AcceptNull(DependencyProperty __instance, object value, ref bool __result)
        {
            if (value != null || __instance.PropertyType.IsValueType)
                return true;
            __result = true;
            return false;
        }

        private static bool SameObject(object __instance, object obj, ref bool __result)
        {
            __result = ReferenceEquals(__instance, obj);
            return false;
        }

        private static bool ObjectHash(object __instance, ref int __result)
        {
            __result = RuntimeHelpers.GetHashCode(__instance);
            return false;
        }

        [Fact]
        public void GroupNamedAsAPermanentItem_IsListedAndCountedOnce()
        {
            var root = new RegInfo("RegistryCleaner");

            root.FindOrCreate("Class:KeyFile").Add(new RegInfo("leaf", 1) { EnableParent = true, Size = 1 });

            Assert.Single(root.Child);
            Assert.Equal(1, root.Count);
            Assert.Equal(1, root.Size);
        }
    }
}
