using System.Collections;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests.Programs
{
    public class ImageResourcesTests
    {
        [Theory]
        [InlineData("CleanMyPC",
            "pack://application:,,,/Skins/Icons/eraser_24.png", "../Skins/Icons/splash_clean_files.png", "../Skins/Icons/splash_clean_trash.png",
            "pack://application:,,,/Images/Uninstaller/win.ico", "pack://application:,,,/Images/Uninstaller/Windows10.ico",
            "/Images/memoryBoosters/Maximus_90alpha.png", "/Images/memoryBoosters/Fanatical_90alpha.png", "/Images/memoryBoosters/Memory_90alpha.png",
            "/Images/memoryBoosters/Cleaner_90alpha.png", "/Images/memoryBoosters/Insane_90alpha.png", "/Images/memoryBoosters/Tabs_90alpha.png",
            "/Images/memoryBoosters/Optimizer_90alpha.png", "pack://application:,,,/CleanMyPC;component/Themes/alpha_shop.ico",
            "Images/Icons/Panels/QuickErase.png", "Images/CommonContent/UninstallIcon.png", "Images/CommonContent/MyComputerIcon.png",
            "Images/CommonContent/HibernationIcon.png", "/CleanMyPC;component/Resources/Images/LeftMenu/AutorunLeftMenu.png",
            "pack://application:,,,/Resources/AlvarioSW.ico", "/Resources/cmpc_icon.ico", "/Resources/AutomaticCleanUp/Trash.png",
            "/Resources/AutomaticCleanUp/Ok.png", "/Resources/AutomaticCleanUp/flash.png", "/Components/Views/MainViews/arrowDownListHeader.png",
            "/Components/Views/MainViews/arrowUpListHeader.png", "/CleanMyPC;Component/Images/ProgressIndicatorFixSizeNormal.png",
            "/CleanMyPC;Component/Images/ProgressIndicatorFixSizeBig.png", "Images/sortdown.png", "Images/sortup.png", "/Sprites/appsmall.ico")]
        [InlineData("SecureEraseDropAgentApp", "/SecureEraseDropAgentApp;component/dropagent.ico", "/Images/multi_selection.png")]
        [InlineData("CmpReminders", "Images/ConsoleCode.png")]
        public void EveryImageTheWindowsLoad_IsAResourceOfTheAssemblyItNames(string assemblyName, params string[] uris)
        {
            Assembly assembly = Assembly.Load(assemblyName);
            string[] names;
            using (var reader = new ResourceReader(assembly.GetManifestResourceStream(assemblyName + ".g.resources")))
            {
                names = reader.Cast<DictionaryEntry>().Select(entry => (string)entry.Key).ToArray();
            }

            // A WPF resource is kept under its path in lower case; the URI names it from the
            // application's root, the assembly's component or a page one folder down.
            string[] missing = uris
                .Select(uri => Regex.Replace(uri, @"^(pack://application:,,,)?/?(\.\./)?(" + assemblyName + ";component/)?", "", RegexOptions.IgnoreCase).ToLowerInvariant())
                .Where(path => !names.Contains(path))
                .ToArray();
            Assert.Empty(missing);
        }
    }
}
