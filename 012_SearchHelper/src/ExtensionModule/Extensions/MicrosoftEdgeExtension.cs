using System;
using System.IO;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Runtime.InteropServices;
using System.Security.Policy;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Newtonsoft.Json;
using SearchHelper.ExtensionModule.Finders;

namespace SearchHelper.ExtensionModule.Extensions
{
    public class MicrosoftEdgeExtension : Extension
    {
        [GetSpecialExtensionNames("Name", "DisplayName")]
        public string PackageName { get; set; }
        /// <summary>
        /// Fills the icon, size and name from the package folder in Path. Each step catches its own
        /// exceptions, so one failure does not stop the others.
        /// </summary>
        public void Initialize()
        {
            var isIconPathFound = AddIconPath();
            var isSizeSet = InitializeSize();
            var isNameSet = InitializeName();
        }
        public bool InitializeName()
        {
            try
            {
                if (Path != null)
                {
                    string manifestPath = System.IO.Path.Combine(this.Path, "AppxManifest.xml");
                    if (File.Exists(manifestPath))
                    {
                        // The Windows 10 manifest namespace is tried first. Packages that use the
                        // older 2010 schema fall back to the second namespace below.
                        var ns = (XNamespace)"http://schemas.microsoft.com/appx/manifest/foundation/windows10";
                        var manifestXml = XDocument.Load(manifestPath);
                        var displayNameElement = manifestXml.Descendants(ns + "DisplayName").FirstOrDefault();
                        if (displayNameElement == null)
                        {
                            // From here on, ns stays on the 2010 namespace, so the Identity lookup
                            // below searches the same schema that held DisplayName.
                            ns = (XNamespace)"http://schemas.microsoft.com/appx/2010/manifest";
                            displayNameElement = manifestXml.Descendants(ns + "DisplayName").FirstOrDefault();
                        }
                        if (displayNameElement != null)
                        {
                            // The raw manifest value is kept as the name unless it turns out to be
                            // a resource reference that can be resolved.
                            this.Name = displayNameElement.Value;
                            // A display name starting with "ms-resource:" is not literal text. It
                            // points to a string inside the package's resources.pri.
                            string pattern = @"^ms\-resource\:";
                            if (Regex.IsMatch(displayNameElement.Value, pattern))
                            {
                                // The package identity Name is needed to build the fully qualified
                                // resource URI that GetName resolves.
                                var identityName = manifestXml.Descendants(ns + "Identity").Attributes().FirstOrDefault(e => e.Name == "Name");
                                if (identityName != null)
                                {
                                    // GetName returns an empty string when neither URI form
                                    // resolves, and that empty string replaces the raw value.
                                    Name = GetName(Path, displayNameElement.Value, identityName.Value);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // Any failure while loading or parsing the manifest is swallowed, so a bad manifest
            // leaves Name unchanged or only partly set.
            return false;
        }

        public bool InitializeSize()
        {
            try
            {
                // Size is set only when the package folder exists, so a missing folder leaves Size
                // at its previous value.
                if (Directory.Exists(Path))
                {
                    Size = Helper.GetSize(Path);
                }
            }
            catch (Exception)
            {
            }
            return false;
        }
        /// <summary>
        /// Treats this package as an extension only when the fixed subfolder exists under Path.
        /// Path must not be null here, because Path.Combine throws on null.
        /// </summary>
        public bool IsExtension()
        {
            string ASSEMBLY_INFO_KIND_NAMESPACE = "Extensions/uBlock0@raymondhill.net";
            return Directory.Exists(System.IO.Path.Combine(this.Path, ASSEMBLY_INFO_KIND_NAMESPACE));
        }

        /// <summary>
        /// Removal is judged by a second query rather than by the remove call itself. With
        /// ErrorAction SilentlyContinue, a failed Remove-AppxPackage produces no exception.
        /// </summary>
        public override bool Remove()
        {
            try
            {
                Runspace runspace = RunspaceFactory.CreateRunspace();
                runspace.Open();

                using (PowerShell powerShell = PowerShell.Create())
                {
                    powerShell.Runspace = runspace;
                    powerShell.AddCommand("Remove-AppxPackage").AddParameter("Package", PackageName).AddParameter("ErrorAction", "SilentlyContinue");
                    var results = powerShell.Invoke().ToList();
                }
                runspace.Close();

                // A fresh runspace is used for the check. Get-AppxPackage with AllUsers returning
                // nothing is the only case that yields true.
                runspace = RunspaceFactory.CreateRunspace();
                runspace.Open();
                using (PowerShell powerShell = PowerShell.Create())
                {
                    powerShell.Runspace = runspace;
                    powerShell.AddCommand("Get-AppxPackage").AddParameter("AllUsers").AddParameter("Name", PackageName);

                    if (powerShell.Invoke().ToList().Count == 0) return true;
                }
                runspace.Close();
            }
            catch (Exception)
            {
            }
            return false;
        }
        /// <summary>
        /// The icon comes from the manifest Logo element, whose value is a path relative to the
        /// package folder.
        /// </summary>
        private bool AddIconPath()
        {
            try
            {
                if (Path != null)
                {
                    string manifestPath = System.IO.Path.Combine(Path, "AppxManifest.xml");
                    if (File.Exists(manifestPath))
                    {
                        var ns = (XNamespace)"http://schemas.microsoft.com/appx/manifest/foundation/windows10";
                        XDocument manifestXml = XDocument.Load(manifestPath);
                        var logoElement = manifestXml.Descendants(ns + "Logo").FirstOrDefault();
                        if (logoElement != null)
                        {
                            string logoPath = System.IO.Path.Combine(Path, logoElement.Value);
                            if (File.Exists(logoPath))
                            {
                                // The exact file named in the manifest wins when it exists.
                                IconPath = IconPath = logoPath;
                                return true;
                            }
                            else
                            {
                                // The manifest often names a logo that exists on disk only as
                                // variants. For example, "Assets\Logo.png" may be stored as
                                // "Logo.scale-100.png" and "Logo.scale-200.png". Files starting
                                // with the base name are matched, and the largest by byte length
                                // is picked.
                                string dir = System.IO.Path.GetDirectoryName(logoPath);
                                if (dir != null)
                                {
                                    DirectoryInfo directoryInfo = new DirectoryInfo(dir);
                                    if (directoryInfo.Exists)
                                    {
                                        string nameOfLogoFile = System.IO.Path.GetFileNameWithoutExtension(logoElement.Value);
                                        var firstMatchWithBiggestSize = directoryInfo.GetFiles(nameOfLogoFile + "*")
                                        .OrderByDescending(it => it.Length).FirstOrDefault();
                                        if (firstMatchWithBiggestSize != null)
                                        {
                                            IconPath = firstMatchWithBiggestSize.FullName;
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception)
            {
            }
            return false;
        }
        /// <summary>
        /// Resolves an ms-resource display name through resources.pri. Two URI forms are tried, and
        /// an empty string is returned when both fail.
        /// </summary>
        private string GetName(string installPath, string name, string identity)
        {
            var result = new StringBuilder(1024);
            string resourceName;
            // A name that already contains the identity is taken as already fully qualified and is
            // passed through unchanged.
            if (name.ToLower().Contains(identity.ToLower()))
            {
                resourceName = name;
            }
            else
            {
                resourceName = $"ms-resource://{identity}/{name.Split(':')[1].TrimStart('/')}";
            }
            // SHLoadIndirectString expects the form "@{<pri path>? <resource uri>}". A return of 0
            // (S_OK) means result holds the text, up to 1024 characters.
            var t = SHLoadIndirectString($"@{{{System.IO.Path.Combine(installPath, "resources.pri")}? {resourceName}}}",
                result, result.Capacity, IntPtr.Zero);
            if (t == 0)
            {
                return result.ToString();
            }
            // The second form has no slashes after the scheme. Example: "ms-resource:Pkg/AppName".
            resourceName = $"ms-resource:{identity}/{name.Split(':')[1].TrimStart('/')}";
            t = SHLoadIndirectString($"@{{{System.IO.Path.Combine(installPath, "resources.pri")}? {resourceName}}}",
                result, result.Capacity, IntPtr.Zero);
            if (t == 0)
            {
                return result.ToString();
            }
            return string.Empty;
        }

        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode, ExactSpelling = true, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        public static extern int SHLoadIndirectString(string pszSource,
        StringBuilder pszOutBuf,
        int cchOutBuf,
        IntPtr ppvReserved);
    }
}
