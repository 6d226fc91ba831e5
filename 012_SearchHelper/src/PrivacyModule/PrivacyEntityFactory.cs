/*
 * Builds PrivacyEntity objects that describe where a browser, or the Windows shell, keeps history,
 * cache, cookies, sign-in data and session state, with patterns grouped by PrivacyInfoType so
 * other code can look them up by key. MakePrivacyEntity first asks SystemUninstallListHelper for
 * the browser's install location, version and installed flag. It then dispatches on the
 * BrowserName to a private builder, which pairs that data with a fixed map from info type to
 * search patterns and a registry base path. MakeExplorerPrivacyEntity needs no install record and
 * reads a version from a file on disk instead. The factory has no fields, and each call builds a
 * new dictionary and entity, so no two calls share a result.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

using Common.Helpers.UninstallList;

using SearchHelper.PrivacyFinder;

namespace SearchHelper.PrivacyModule
{
    /// <summary>
    /// Has no fields and no constructor logic, so one instance can serve any number of calls, and
    /// no builder depends on another having run first.
    /// </summary>
    public class PrivacyEntityFactory
    {
        /// <summary>
        /// Returns the entity for one browser, or null when the BrowserName value has no case
        /// below, so callers must check for null before use. Each builder passes the record's
        /// InstallLocation, Version and IsInstalled straight into the entity. None of them checks
        /// IsInstalled, so a browser that is absent still gets a fully populated pattern map.
        /// </summary>
        public PrivacyEntity MakePrivacyEntity(BrowserName browser)
        {
            // Looked up before the switch, so the uninstall list is queried even for a BrowserName
            // that falls to the default case and returns null. The same scope,
            // UninstallListScopeType.All, is used for every browser.
            BrowserInfo browserInfo = SystemUninstallListHelper.GetBrowserInfo(browser, UninstallListScopeType.All);

            // Each case hands the same BrowserInfo to exactly one builder. The Opera case goes to
            // MakeOperaPrivacyEntity, and no case here calls MakeOperaDeveloperPrivacyEntity.
            switch (browser)
            {
                case BrowserName.InternetExplorer:
                    return MakeInternetExplorerPrivacyEntity(browserInfo);
                case BrowserName.Firefox:
                    return MakeFirefoxPrivacyEntity(browserInfo);
                case BrowserName.Chrome:
                    return MakeChromePrivacyEntity(browserInfo);
                case BrowserName.Opera:
                    return MakeOperaPrivacyEntity(browserInfo);
                case BrowserName.Safari:
                    return MakeSafariPrivacyEntity(browserInfo);
                case BrowserName.MicrosoftEdge:
                    return MakeMicrosoftEdgePrivacyEntity(browserInfo);
                // Any other value, including enum members without a builder, yields null rather
                // than an exception.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds the entity for the Windows shell rather than a browser, so it takes no
        /// BrowserInfo and does not consult the uninstall list. Its location, version and installed
        /// flag are filled in locally, and History is the only category it registers.
        /// </summary>
        public PrivacyEntity MakeExplorerPrivacyEntity()
        {
            // Maps each info type to the patterns that locate it. Dictionary.Add throws
            // ArgumentException on a repeated key, so each builder may add each type only once;
            // adding a second History list here would fail at run time.
            Dictionary<PrivacyInfoType, List<PrivacySearchPattern>> privacyPatterns_01 =
                new Dictionary<PrivacyInfoType, List<PrivacySearchPattern>>();

            // History mixes one Path pattern with three Registry patterns. These use the
            // two-argument PrivacySearchPattern constructor, while every browser builder passes a
            // third bool.
            privacyPatterns_01.Add(
                PrivacyInfoType.History,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=q0zm1ttLA7WBb21s#"),
                    new PrivacySearchPattern(PrivacySearchPatternType.Registry, "#=qXJ8zq3ATv04hE8Ns8$SEj85MzPIqRPDqBMG2vmDalmM=#"),
                    new PrivacySearchPattern(PrivacySearchPatternType.Registry, "#=qZSJh2_6_uAbNwAlIV5kW2hN3T11pjoC5i5gB2DS919s=#"),
                    new PrivacySearchPattern(PrivacySearchPatternType.Registry, "#=q8hUwznkB2KgL7zwZPcnmFBc6cjMHjNafqzB1pWSPVfY=#"),
                });

            // The file whose version is read sits under the Windows folder, and the same full path
            // is also given to the entity as its location.
            string path_01 = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "#=q9lXMoflK47RkxZJMByZmVKNUAE8cMrIqRuSl_NwCeROIIGmFnKoCQg9LzCuzb4m7#");
            // Starts empty so that a failed version read below leaves an empty string in the
            // entity instead of null.
            string version_01 = "";
            try
            {
                // GetVersionInfo throws when the file is missing or the path is invalid. The empty
                // catch swallows any such exception and keeps the empty default. If the file
                // exists but carries no version resource, ProductVersion can be null, and that
                // null is passed on as is.
                version_01 = FileVersionInfo.GetVersionInfo(path_01).ProductVersion;
            }
            catch { }
            // Registry root stored on the entity; the Registry patterns above are kept separately
            // in the dictionary and are not joined to this root here.
            string registryBasePath_01 = "#=q71gRgCsSu5QnEXtdrLNv1e4s0HoHOJlOperyXqZTQvQ=#";

            // The empty second argument fills the position where the browser builders pass a
            // second literal. True fills the installed-flag position unconditionally, so this
            // entity reports itself installed even when the version read above failed.
            return new PrivacyEntity("#=qG1RRHFgwmLnpvdLAjXldHZNrYPd3g8ymcST9JOFxvjU=#", "", path_01, version_01, true, registryBasePath_01, privacyPatterns_01);
        }

        /// <summary>
        /// Builds the Internet Explorer entity. Unlike the other browser builders, its Path
        /// patterns are absolute paths built at run time from Environment special folders, and each
        /// passes true as the third constructor argument. Most locations are listed twice, once
        /// under the roaming ApplicationData folder and once under LocalApplicationData, with
        /// identical segments after the root, so the set covers either root.
        /// </summary>
        private PrivacyEntity MakeInternetExplorerPrivacyEntity(BrowserInfo browserInfo)
        {
            Dictionary<PrivacyInfoType, List<PrivacySearchPattern>> privacyPatterns_01 = new Dictionary<PrivacyInfoType, List<PrivacySearchPattern>>();

            // Used in three roles: as the entity's first constructor argument, and as a directory
            // segment inside the Cookies and Session paths below. Changing it changes all of these
            // together.
            string script_00 = "#=qjkP4EtWJvI6zAs45iKoagA==#";
            // History holds the shell's History special folder plus one nested location repeated
            // under ApplicationData and LocalApplicationData. Path.Combine joins the five segments
            // in order under each root.
            privacyPatterns_01.Add(
              PrivacyInfoType.History,
              new List<PrivacySearchPattern>()
              {
                  new PrivacySearchPattern(PrivacySearchPatternType.Path, Environment.GetFolderPath(Environment.SpecialFolder.History), true),
                  new PrivacySearchPattern(PrivacySearchPatternType.Path, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "#=qiJ1uvdD0HJd7lzdwGr9wtg==#", "#=q1JGszBV81Wti2ky214BIV3bOfXl7NIQwhg3JlGE4tXPRnsWtlFKMkR4krabtCPeh#", "#=qoJUp9w9327N4OQMK4EfaXcLsG8hyIl79Xmg2Glnq_gQ=#", "#=q6CbFAo15_8GjY_G0TNNWxRpmTfNsX1RRnhNXNN6VmNQ=#", "#=qOAP8knKSh4RqFDgnYGtoVXboRrfsqww11XIfVSofwLo=#"), true),
                  new PrivacySearchPattern(PrivacySearchPatternType.Path, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "#=qiJ1uvdD0HJd7lzdwGr9wtg==#", "#=q1JGszBV81Wti2ky214BIV3bOfXl7NIQwhg3JlGE4tXPRnsWtlFKMkR4krabtCPeh#", "#=qoJUp9w9327N4OQMK4EfaXcLsG8hyIl79Xmg2Glnq_gQ=#", "#=q6CbFAo15_8GjY_G0TNNWxRpmTfNsX1RRnhNXNN6VmNQ=#", "#=qOAP8knKSh4RqFDgnYGtoVXboRrfsqww11XIfVSofwLo=#"), true),
              });

            // Cache holds the InternetCache special folder followed by ten combined paths. They
            // come in root pairs: each tail appears once under LocalApplicationData and once under
            // ApplicationData, though not always in the same order within the pair. Every tail
            // ends in the same final segment.
            privacyPatterns_01.Add(
                PrivacyInfoType.Cache,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, Environment.GetFolderPath(Environment.SpecialFolder.InternetCache), true),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "#=qcR08QYN9Ef7Y3CwNIvHnaEQ=#", "#=qCr5u1vzIOvPt7q5UT1guONcFL18r818LDKnUsGGF8jE=#", "#=qsi34y1fxFG3pOqcxWlgPJz_6ZE013iCoptdQx5RXizo=#", "#=qOAP8knKSh4RqFDgnYGtoVXboRrfsqww11XIfVSofwLo=#"), true),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "#=qcR08QYN9Ef7Y3CwNIvHnaEQ=#", "#=qCr5u1vzIOvPt7q5UT1guONcFL18r818LDKnUsGGF8jE=#", "#=qsi34y1fxFG3pOqcxWlgPJz_6ZE013iCoptdQx5RXizo=#", "#=qOAP8knKSh4RqFDgnYGtoVXboRrfsqww11XIfVSofwLo=#"), true),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "#=qcR08QYN9Ef7Y3CwNIvHnaEQ=#", "#=qCr5u1vzIOvPt7q5UT1guONcFL18r818LDKnUsGGF8jE=#", "#=qFkZJRq4iu8rRlCazfyYRMYJH4biSh46bAhBtb1ck0zs=#", "#=qOAP8knKSh4RqFDgnYGtoVXboRrfsqww11XIfVSofwLo=#"), true),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "#=qcR08QYN9Ef7Y3CwNIvHnaEQ=#", "#=qCr5u1vzIOvPt7q5UT1guONcFL18r818LDKnUsGGF8jE=#", "#=q4ahSeXZSyGf_Lxc9q2gHVnAAGA_9kOU95PLh1j8UqoM=#", "#=qOAP8knKSh4RqFDgnYGtoVXboRrfsqww11XIfVSofwLo=#"), true),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "#=qcR08QYN9Ef7Y3CwNIvHnaEQ=#", "#=qCr5u1vzIOvPt7q5UT1guONcFL18r818LDKnUsGGF8jE=#", "#=q4ahSeXZSyGf_Lxc9q2gHVnAAGA_9kOU95PLh1j8UqoM=#", "#=qOAP8knKSh4RqFDgnYGtoVXboRrfsqww11XIfVSofwLo=#"), true),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "#=qcR08QYN9Ef7Y3CwNIvHnaEQ=#", "#=qCr5u1vzIOvPt7q5UT1guONcFL18r818LDKnUsGGF8jE=#", "#=qFkZJRq4iu8rRlCazfyYRMYJH4biSh46bAhBtb1ck0zs=#", "#=qOAP8knKSh4RqFDgnYGtoVXboRrfsqww11XIfVSofwLo=#"), true),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "#=qiJ1uvdD0HJd7lzdwGr9wtg==#", "#=q1JGszBV81Wti2ky214BIV3bOfXl7NIQwhg3JlGE4tXPRnsWtlFKMkR4krabtCPeh#", "#=qoJUp9w9327N4OQMK4EfaXcLsG8hyIl79Xmg2Glnq_gQ=#", "#=qbp64Yrv3naAIFy79rL7B_i_f2GAMFivTlVUwUvrhdiI=#", "#=qOAP8knKSh4RqFDgnYGtoVXboRrfsqww11XIfVSofwLo=#"), true),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "#=qiJ1uvdD0HJd7lzdwGr9wtg==#", "#=q1JGszBV81Wti2ky214BIV3bOfXl7NIQwhg3JlGE4tXPRnsWtlFKMkR4krabtCPeh#", "#=qoJUp9w9327N4OQMK4EfaXcLsG8hyIl79Xmg2Glnq_gQ=#", "#=qbp64Yrv3naAIFy79rL7B_i_f2GAMFivTlVUwUvrhdiI=#", "#=qOAP8knKSh4RqFDgnYGtoVXboRrfsqww11XIfVSofwLo=#"), true),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "#=qcR08QYN9Ef7Y3CwNIvHnaEQ=#", "#=qCr5u1vzIOvPt7q5UT1guONcFL18r818LDKnUsGGF8jE=#", "#=qo0PYNId3ba5nVcv3SBmvmWzNtYlLwLil_ax8F87M40o=#", "#=qOAP8knKSh4RqFDgnYGtoVXboRrfsqww11XIfVSofwLo=#"), true),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "#=qcR08QYN9Ef7Y3CwNIvHnaEQ=#", "#=qCr5u1vzIOvPt7q5UT1guONcFL18r818LDKnUsGGF8jE=#", "#=qo0PYNId3ba5nVcv3SBmvmWzNtYlLwLil_ax8F87M40o=#", "#=qOAP8knKSh4RqFDgnYGtoVXboRrfsqww11XIfVSofwLo=#"), true),
                });

            privacyPatterns_01.Add(
                PrivacyInfoType.Cookies,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, Environment.GetFolderPath(Environment.SpecialFolder.Cookies), true),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "#=qcR08QYN9Ef7Y3CwNIvHnaEQ=#", script_00, "#=qWYFq9sE1Dx2WoCRJYJZlafQnk7uBMylLEl2l5hSa4Js=#"), true),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "#=qcR08QYN9Ef7Y3CwNIvHnaEQ=#", script_00, "#=qWYFq9sE1Dx2WoCRJYJZlafQnk7uBMylLEl2l5hSa4Js=#"), true),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, Path.Combine(Path.GetDirectoryName(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)), "#=qxe9wm12HYC6UOiq6Hc0VIw==#", "#=qcR08QYN9Ef7Y3CwNIvHnaEQ=#", script_00, "#=qWYFq9sE1Dx2WoCRJYJZlafQnk7uBMylLEl2l5hSa4Js=#"), true),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "#=qiJ1uvdD0HJd7lzdwGr9wtg==#", "#=q1JGszBV81Wti2ky214BIV3bOfXl7NIQwhg3JlGE4tXPRnsWtlFKMkR4krabtCPeh#", "#=qoJUp9w9327N4OQMK4EfaXcLsG8hyIl79Xmg2Glnq_gQ=#", "#=q3nYwdI0fuoSgj7ZsA9JeIL1fc5b2SaqDF7FxoYAH_xs=#"), true),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "#=qiJ1uvdD0HJd7lzdwGr9wtg==#", "#=q1JGszBV81Wti2ky214BIV3bOfXl7NIQwhg3JlGE4tXPRnsWtlFKMkR4krabtCPeh#", "#=qoJUp9w9327N4OQMK4EfaXcLsG8hyIl79Xmg2Glnq_gQ=#", "#=q3nYwdI0fuoSgj7ZsA9JeIL1fc5b2SaqDF7FxoYAH_xs=#"), true),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "#=qcR08QYN9Ef7Y3CwNIvHnaEQ=#", "#=qCr5u1vzIOvPt7q5UT1guONcFL18r818LDKnUsGGF8jE=#", "#=qenYYhNy4AuhxfeHZ4Nj5i7lMC4FwwChkd5cHWKaRiqw=#"), true),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "#=qcR08QYN9Ef7Y3CwNIvHnaEQ=#", "#=qCr5u1vzIOvPt7q5UT1guONcFL18r818LDKnUsGGF8jE=#", "#=qenYYhNy4AuhxfeHZ4Nj5i7lMC4FwwChkd5cHWKaRiqw=#"), true),
                });

            // Session holds one tail built around script_00, listed under each of the two app-data
            // roots.
            privacyPatterns_01.Add(
                PrivacyInfoType.Session,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "#=qcR08QYN9Ef7Y3CwNIvHnaEQ=#", script_00, "#=qlYvoWWkjLPy80RaG_pBtdK2iPPIKawaLh4n9DMA0RoACR7c3ywN8vbOhUp263feY#", "#=qOAP8knKSh4RqFDgnYGtoVXboRrfsqww11XIfVSofwLo=#"), true),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "#=qcR08QYN9Ef7Y3CwNIvHnaEQ=#", script_00, "#=qlYvoWWkjLPy80RaG_pBtdK2iPPIKawaLh4n9DMA0RoACR7c3ywN8vbOhUp263feY#", "#=qOAP8knKSh4RqFDgnYGtoVXboRrfsqww11XIfVSofwLo=#"), true),
                });

            // Authorization here uses Registry patterns only. It is the one Internet Explorer
            // category located in the registry rather than on disk, while the other browser
            // builders locate the same type by path.
            privacyPatterns_01.Add(
                PrivacyInfoType.Authorization,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Registry, "#=qAYGowTZHXKhF_HemBgTQ3qB4QSyKeohOyrQ6b6v1rYhhlF7RBI5Lgccw5SucwdhFIILyV9LaYJ1gfOYERqlaP31NEp8voxKD_WL3TU_0BMA=#"),
                    new PrivacySearchPattern(PrivacySearchPatternType.Registry, "#=qh2iMwFb4VZm8kbChu1UY1a6gBrVCemNtpXFzKedIEG1crTasKF$jpIF$xmRTu664el82fj9InlcJi9msk5fHBqKb2PYb1vjXFo8PD9HiVWc=#"),
                });

            // Registry root for Internet Explorer, stored on the entity next to the Registry
            // patterns registered above.
            string registryBasePath_01 = "#=qwA3brXWzD52_x8nRPdx9guRaD7J83GZERmzLN7knFhw=#";

            // Location, version and installed flag come directly from the uninstall-list record
            // looked up in MakePrivacyEntity; the second argument is a literal specific to this
            // builder.
            return new PrivacyEntity(
                script_00,
                "#=qnkanJWAHTypvyWQyVKEAvg==#",
                browserInfo.InstallLocation,
                browserInfo.Version,
                browserInfo.IsInstalled,
                registryBasePath_01,
                privacyPatterns_01);
        }

        /// <summary>
        /// Builds the Microsoft Edge entity from fixed pattern strings. No path here is joined to a
        /// special folder, and each pattern passes false as its third argument, unlike the Internet
        /// Explorer patterns.
        /// </summary>
        private PrivacyEntity MakeMicrosoftEdgePrivacyEntity(BrowserInfo browserInfo)
        {
            Dictionary<PrivacyInfoType, List<PrivacySearchPattern>> privacyPatterns_01 =
                new Dictionary<PrivacyInfoType, List<PrivacySearchPattern>>();

            // Cache is the largest Edge category, with eleven path patterns.
            privacyPatterns_01.Add(PrivacyInfoType.Cache,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Path,"#=qXepJ_A0oj8f2PaTQ1UyH7A==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qhXcZNm2tKNfVh7chg_dfSw==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qzFYyCLzMkud31TLkuBgxaw==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=q7VTuNZfQFAmRGCu3EElR__07T7RGyoAuhiif4MsaCAU=#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=q79jDqr5wFJivBj3ZIlunLk8=#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qAkeYPEJ_8vXebm6Fi7AXQGIuk8if5vXrgBanXFGzt9k=#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=q5n2v0WLhRzj_E0CR3GMcJA==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qOfFx6NeRbMYbeKowJgOQVg==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qP8_WY6MGdIo9F8wKTOV1iLjfGbn7UPrgHkkaq9tzf4o=#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qCspQm6cW5fafrxy_uKNYs4v1p4jUDWIK3xuJLoKBv1U=#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=q7OKrEQyzSa8mlQ0Wr_ruZOpNmaBgqOgmkxAzT2sSLSU=#", false),
                });

            // History holds two patterns. Downloads are kept in a separate DownloadsHistory
            // category, which only this builder and the Chrome builder register.
            privacyPatterns_01.Add(PrivacyInfoType.History,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Path,"#=qxusGWi2kxR_4vxVlDQSPyw==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=q8s6cPQrO7oW6ZXBNzQ1mzD50SBKFhHE7pz4zOofydoY=#",false),
                });

            // Kept apart from History, so a lookup by PrivacyInfoType can reach download records
            // without also getting browsing history, and the reverse.
            privacyPatterns_01.Add(PrivacyInfoType.DownloadsHistory,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Path,"#=qbUjjxaU_lHjn4_cwQoMnZIly8GNljinVEi6Bv6pR_Eo=#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qPaOtuipeXE8Abbb61OfqjTSPgJHnIQk1AniBgwso9qM=#",false),
                });

            // Edge and Opera each register three cookie patterns, more than the other fixed-string
            // builders.
            privacyPatterns_01.Add(PrivacyInfoType.Cookies,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Path,"#=qrCBrppHRzK_DTWgksCg0Sa3Oot5f1ALI2h91CaS_0EM=#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qe54Mes2zRah20pNh_ncgqEkcDKgZm_x7aSlJcjODIr8=#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=ql2P2k6E5di7sTlOwHz8wH2P4c7LEbhqCsLZLzQonJfg=#",false),
                });

            // Html5Storage is added only in this builder, so no other entity made by this factory
            // has a key for that type.
            privacyPatterns_01.Add(PrivacyInfoType.Html5Storage,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Path,"#=quvevBHTPChfmzwwctIZ8HX4g8YoilUrr1Neh5YEBX0U=#", false),
                });

            // Session holds two patterns, and neither repeats a pattern from another Edge
            // category.
            privacyPatterns_01.Add(PrivacyInfoType.Session,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Path,"#=qMWchS8OsGpXkCaOUKfrKfmW2RSXr5KxGPgsBS88qyjQ=#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=q9QIGXihJxhB2NeAqKCzwnqn7h1aMIUrkJ4zoJD74LJI=#",false),
                });

            // Registry root for Edge. The local's name differs from registryBasePath_01 in the
            // Internet Explorer and shell builders, but it fills the same constructor position.
            string privacyRegistryBasePath = "#=qifKcZuwgLx__LvpKDYGj51UFAkN4hD3a2HZO5TdLyZU=#";

            // Install data passes through from BrowserInfo unchanged, as in the other browser
            // builders.
            return new PrivacyEntity("#=qAEHD9DnAO1JZJkxo_I7icTsbEleYRhbkWGly4R_khiI=#", "#=qFETghmkcF6HrGuPG1o_EiQ==#", browserInfo.InstallLocation, browserInfo.Version, browserInfo.IsInstalled, privacyRegistryBasePath, privacyPatterns_01);

        }

        /// <summary>
        /// Builds the Safari entity with four categories: Cache, Cookies, History and
        /// Authorization. It has no Session or DownloadsHistory key, so a lookup of those types on
        /// this entity finds nothing.
        /// </summary>
        private PrivacyEntity MakeSafariPrivacyEntity(BrowserInfo browserInfo)
        {
            Dictionary<PrivacyInfoType, List<PrivacySearchPattern>> privacyPatterns_01 =
                new Dictionary<PrivacyInfoType, List<PrivacySearchPattern>>();

            // Cache holds a single pattern, the smallest cache list among the browser builders.
            privacyPatterns_01.Add(PrivacyInfoType.Cache,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Path,"#=q8l1YsBQL0ypzaJMHEkCV7g==#", false),
                });

            // Cookies holds a single pattern.
            privacyPatterns_01.Add(PrivacyInfoType.Cookies,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Path,"#=qTMhM7XbGvYH3DYerEKFUJA==#", false),
                });

            // History carries six patterns, the largest list in this entity.
            privacyPatterns_01.Add(PrivacyInfoType.History,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Path,"#=qCKMQeM7lxJJRlLSOKBivWUk=#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qerOmKh38HSLI9hPwEBhMTA==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qJ6BgM8OgA3Uxbhkls2BqXA==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qHmXSEjiFpaEuSgxF9INqXw==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qfY2BEA_3eAuxrnYai_EydQ==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qKxz09heuNyL0DNX3wcElUw==#", false),
                });

            // Authorization is located here by path, while Internet Explorer uses registry
            // patterns for the same type.
            privacyPatterns_01.Add(PrivacyInfoType.Authorization,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Path,"#=qt_4OKlz_j0alSxd3FJnpHrw==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qrlwQzPoxRwd7P0fTMqtfSg==#", false),
                });

            // Registry root for Safari, passed in the same constructor position as in the other
            // builders.
            string privacyRegistryBasePath = "#=qlPuANZ_L0_lSkOKf6zI8Fq1wrYb7bXoBCM_0toed0Nc=#";

            // As elsewhere, the installed flag is taken from the uninstall list and not checked
            // before the patterns are built.
            return new PrivacyEntity("#=qDyI8IoPM_XJRaPUMuXNal_aP616oGMBontK1gNYKRG4=#", "#=qnQHuAELjbU4xlvSrF81ZDw==#", browserInfo.InstallLocation, browserInfo.Version, browserInfo.IsInstalled, privacyRegistryBasePath, privacyPatterns_01);
        }

        /// <summary>
        /// Builds an Opera entity with its own patterns and registry root. Its first two
        /// constructor arguments are the same two strings MakeOperaPrivacyEntity passes, so the two
        /// entities share those values and differ only in patterns, registry root and the
        /// BrowserInfo supplied.
        /// </summary>
        private PrivacyEntity MakeOperaDeveloperPrivacyEntity(BrowserInfo browserInfo)
        {
            // Fresh dictionary per call, so the entity returned never shares its pattern lists
            // with an entity from another call.
            Dictionary<PrivacyInfoType, List<PrivacySearchPattern>> privacyPatterns_01 = new Dictionary<PrivacyInfoType, List<PrivacySearchPattern>>();

            // Cache lists seventeen path patterns.
            privacyPatterns_01.Add(PrivacyInfoType.Cache,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Path,"#=qRCfTLDYZeP935QGKU5YFOA==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qKRLCH4OH64wlD1p7EKOKpw==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=q9H2HuhmZQG591ybnbjUsmA==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=q6y6ZwQgdrGK7oGf9HksA8g==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=q9mdTUaJ82MqjK82TshL5SNrcQXYvirCwP7wuQHkEnC4=#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qdOKelFeZiDJZUH49uGW0sIA=#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qrjbtjRAVXysOVrsCNFlt7ejrZ0EHOCQSlLEWK8kmildsO23_qfc3yS3V4FRpHZPB#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=q6ksnO852kXaQ6ksEo$R3q1eFDzUlrMnpRtFoYW1Kh14qWgl1RO6HbpVtSHSL4Wus#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=q901gRXdlYgs_KRLe0GN8$G1GQP6sFA8Z_ynN2G_HUVoqU$9$GwNhV$90YcH$SrO$>#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qhrVITbYBfCZv7T8su5f7vzpj7lcCaUIg5yJUI6DEZsgPr1$cKLc0BMkpvmFHcoZQ==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=q0vpBMZkCYBNWNd5lyIniZ7leoC3I2QYXH8bcKmD23Cc=#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=q7NbaV_yVH8xzp$updGh2XA==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=q4Zg3MF6kCu8mlwxMsERNkw==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qlxKkgU_OCG6ZBx0QeEtlpuGFxmdfNHOJ_K1ynmQL$_8=#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qoZ7OoovA3BuaeQde6ElIgA==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qKZzG9yU7fnG_kYr9SSXJTQ==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qFiMK9Qqg8hNQqh_KhkNT$Ylian$9VH7YF$1u13l5P_SRP9AVz1hhnDqOhEuKUHto=#", false),
                });

            // History holds six patterns. One of them is also listed under Session below, so code
            // that walks each category in turn will meet that pattern twice.
            privacyPatterns_01.Add(PrivacyInfoType.History,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Path,"#=qKTQTyfDskJRqw4bmPEs$qpeVyVsxX4xtXslO3N1zwWM=#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qZypziyRjW7kl0BS2IssCxbddlrhe4xCttpCKDl7aOKI=#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qC3ubTH9kdPr3G2wSyvhY_yU7aptyp9lJlf8DUrietV4=#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=q9gZCmD8C11FlgDvFCICXgjxlB4DOWqD0mdscbfMgubc=#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qbZumc9y6KHwpzjuJWU1JeOxkVVipws6AXQVAOj7O33k=#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qJlbnzcpbrxCivcbm0JRpHg==#",false),
                });

            // Cookies holds two patterns.
            privacyPatterns_01.Add(PrivacyInfoType.Cookies,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Path,"#=q5BMEPIG$s32JNCeskuaB16Saw3pWs8v$$s90dPQoExk=#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=quQd9QBjDUP0ML0wmMX0ML6S0TF0VUzrWcsyTiNkTvhc=#",false),
                });

            // Authorization holds three path patterns.
            privacyPatterns_01.Add(PrivacyInfoType.Authorization,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Path,"#=qna2uIGO9Nl1lzvrHp$UEMQ==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qTVCKTzigb_a$KbhMaeiFfA==",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=q98arTh$nq0DtZTcTJ$KMkg==#", false),
                });

            // Session holds five patterns, including the one shared with History above.
            privacyPatterns_01.Add(PrivacyInfoType.Session,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Path,"#=q5PNruqOG0JfPyteBoSZD7w==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qbZumc9y6KHwpzjuJWU1JeOxkVVipws6AXQVAOj7O33k=#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qrJTt3gzQe7XemR$YsIFrIw==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=q42n$y4tebhnOX_CIBPCGIA==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qc6wn7WANP5Yp6tifZzgwlg==#", false),
                });

            // Registry root that differs from the one MakeOperaPrivacyEntity uses, even though the
            // two builders pass the same leading strings.
            string privacyRegistryBasePath = "#=qc0Dg4dRMEM7XxPIsseBmraEOLnbIWqaqfT08gsPsPiw=#";

            // The first two arguments match those in MakeOperaPrivacyEntity; install data comes
            // from the BrowserInfo handed in.
            return new PrivacyEntity("#=qLVZkVtY3116XwC69Q8eZZeOWXmy0d7o9VjyIUnl1GsM=#", "#=qA36HtV8O7pqtclxGMNbQFA==#",
                browserInfo.InstallLocation, browserInfo.Version, browserInfo.IsInstalled,
                privacyRegistryBasePath, privacyPatterns_01);
        }

        /// <summary>
        /// Builds the Opera entity that MakePrivacyEntity returns for BrowserName.Opera. It
        /// registers Cache, History, Cookies, Authorization and Session, all as fixed path strings
        /// with false as the third argument.
        /// </summary>
        private PrivacyEntity MakeOperaPrivacyEntity(BrowserInfo browserInfo)
        {
            // Each call allocates a new map, so nothing built here is reused between calls.
            Dictionary<PrivacyInfoType, List<PrivacySearchPattern>> privacyPatterns_01 = new Dictionary<PrivacyInfoType, List<PrivacySearchPattern>>();

            // Cache lists nineteen patterns, the longest list of any category in this factory.
            privacyPatterns_01.Add(PrivacyInfoType.Cache,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Path,"#=qUb31caQ0hrysZZOobULOwg==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qe8H7zw2vGAWJfA9UEGIS2w==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=q8YcJMklMMw08kok_Y8ESyg==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=q8_cRaP7qmo_$LvMe00k0tQ==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qVnjReM_MG4L2b7SfptCCTA==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qOlr3LsZslr7jOVZitwFmRw==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qP3tAQttGuW3HHD1RHvtqhw==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qPRr9EtLyZ8W9msJNHMgFeg==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=q$fZrl2FYccaCN_jOVwzV_A==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qQAHs47kEhTuDbXh4uDHLrQ==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=q5CCdIWhQUb0vZ2Rf5w_2fg==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qbypyN1KPBDSRMXucFbIptw==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=q9MG1bWi69kcLL3yzHop$eQ==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qTOfIE5fcS13e8TFbtGU_OA==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qJIcLzeRIKgcNz$fpYiEPTQ==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qghjoE751Hz3fx0vll8pW$A==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qMvOFfKhJLAxl1WOCTQ7TQw==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qGmlFQcKxNcKrexNE6a1pMg==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qZHJpvvB5S5v3_r9sm080dw==#",false),
                });

            // History holds eight patterns. One of them is repeated under Session below, so the
            // same location is reachable through both keys.
            privacyPatterns_01.Add(PrivacyInfoType.History,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Path,"#=qO3MpX1NeyvXYRxkJWLOPdA==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qWNrx$lkOLc$WIRT1mzWK8A==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qSm$WrT_E86RKTbTrAQtbcg==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qwtsPnYrRDT7qjrzJGDVIbw==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qfLI6QD$7hLbfGFc2GKs47A==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qYmUhOBivC9Ha1qo60Vf00$$GwNhV$90YcH$SrO$>#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qNJosdJi$_hHIFb3LVNan$wleDioPYlvOqYTC_kDE1CI=#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qQ8Qp2Y8dW5u4XpJkwv2sLg==#", false),
                });

            // Cookies holds three patterns.
            privacyPatterns_01.Add(PrivacyInfoType.Cookies,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Path,"#=qKrPjq2vdYfAH4Q8WJbfl3Q==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qu1LTOLQP1ghC1etr5R_7_w==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qpaE9k0P3ETIuJduUFgxvzw==#",false),
                });

            // Authorization holds four path patterns.
            privacyPatterns_01.Add(PrivacyInfoType.Authorization,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Path,"#=qcTklonK7_ZNcphWD2XCkAA==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qE$L3bhAeXsPm__CKwktnQg==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=q5UsYBYJIO2pnfkfP4KGLeQ==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=q$3blytM0DHnIMxFGhkor2w==#",false),
                });

            // Session holds five patterns, one of them shared with History above.
            privacyPatterns_01.Add(PrivacyInfoType.Session,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Path,"#=qZ3UbSgHJZFZFa9lJ633S1Q==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qKzJMZ7hPkiT$YJuYEBOW1Q==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qNJosdJi$_hHIFb3LVNan$wleDioPYlvOqYTC_kDE1CI=#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=q0W8USeXnqsoNyob4G9V6Ew==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qFRQs35i9rw3OASiCdaRWaQ==#", false),
                });

            // Registry root for this Opera entity, distinct from the one used by
            // MakeOperaPrivacyEntity's sibling builder.
            string privacyRegistryBasePath = "#=qizNvfrpb6tnBNtKs9SNWjdJwpl_MhwwoJP7iAwJU59s=#";

            // Same leading strings as MakeOperaDeveloperPrivacyEntity; only the install data,
            // registry root and patterns tell the two entities apart.
            return new PrivacyEntity("#=qLVZkVtY3116XwC69Q8eZZeOWXmy0d7o9VjyIUnl1GsM=#", "#=qA36HtV8O7pqtclxGMNbQFA==#", browserInfo.InstallLocation, browserInfo.Version, browserInfo.IsInstalled, privacyRegistryBasePath, privacyPatterns_01);
        }

        /// <summary>
        /// Builds the Firefox entity with five categories: Cache, Cookies, Authorization, Session
        /// and History, and no DownloadsHistory key. History is added last; the order of Add calls
        /// does not affect lookup by key.
        /// </summary>
        private PrivacyEntity MakeFirefoxPrivacyEntity(BrowserInfo browserInfo)
        {
            // New dictionary per call, filled only by the Add calls below.
            Dictionary<PrivacyInfoType, List<PrivacySearchPattern>> privacyPatterns_01 =
                new Dictionary<PrivacyInfoType, List<PrivacySearchPattern>>();

            // Cache holds seven patterns.
            privacyPatterns_01.Add(PrivacyInfoType.Cache,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Path,"#=qHFomR60t6SYn22EpSlE60w==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qoc0GKlFiz_ZWya$IyHR7fQ==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=q8EcJMklMMw08kok_Y8ESyg==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qqWme2lwBZfKicwV0dMm3lQ==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=q1lbh9C3GmqFqXVM0$KAYhweJ$97JhBW31Zbc1oGsFcQ=#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qN_tOyY63dzg9iSE5edjxHQ==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qEfJTYOHIleuu44Vd1from==#",false),
                });

            // Cookies holds a single pattern.
            privacyPatterns_01.Add(PrivacyInfoType.Cookies,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Path,"#=q9QoByuAOalmqOufAVuvJSA==#", false),
                });

            // Authorization holds four path patterns.
            privacyPatterns_01.Add(PrivacyInfoType.Authorization,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Path,"#=qpW8Rvu__tm_cu4Vf7Yka1w==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qxSdF4YwAm1Sb2mlSETVIkA==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qjw1DFJPSmQAD4DFSoOWMMQ==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qu$_FU8a8T5L6kYYmDSR_ag==#",false),
                });

            // Session holds four patterns, none of them repeated from another Firefox category.
            privacyPatterns_01.Add(PrivacyInfoType.Session,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Path,"#=q5n3ZU_7ct0XEIzZE1l3qDg==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qZnw5golGh7iveUbXtim$kjxPwsCNhEVq2OE9Pf96ctc=#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qfcIN4ghCPgYFR5BNcwWo7Q==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=q1VJTLhXD$lObR_gYBgcmgg==#",false),
                });

            // History holds a single pattern, fewer than any other browser builder registers for
            // this type.
            privacyPatterns_01.Add(PrivacyInfoType.History,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Path,"#=qMTX5dOu8NLMhHhCwDJzaZFqnPTCbvyRSG29Y8wHvF5Q=#", false),
                });

            // Registry root for Firefox, the longest such literal in this factory; it fills the
            // same position as in the other builders.
            string privacyRegistryBasePath = "#=qK6s7Dh$IWxskACY$BbrtX$t_0I7jT4B66U9VYDKgLSHOVynBUGeYX72NevhE3mE3BwCpr0mTFdKzMlajT$gJUQw==#";

            // Install location, version and installed flag are passed through from the
            // uninstall-list record without checks.
            return new PrivacyEntity("#=qJwraRPbCDbD9PIdnBpGcRw==#", "#=qoS9SwL2ePya5L$g4htQqcA==#", browserInfo.InstallLocation, browserInfo.Version, browserInfo.IsInstalled, privacyRegistryBasePath, privacyPatterns_01);
        }

        /// <summary>
        /// Builds the Chrome entity with six categories, including DownloadsHistory, which only
        /// this builder and the Edge builder register.
        /// </summary>
        private PrivacyEntity MakeChromePrivacyEntity(BrowserInfo browserInfo)
        {

            // Maps info type to patterns; each key below is added once, as Dictionary.Add
            // requires.
            Dictionary<PrivacyInfoType, List<PrivacySearchPattern>> privacyPatterns_01 = new Dictionary<PrivacyInfoType, List<PrivacySearchPattern>>();

            // Cache holds thirteen path patterns.
            privacyPatterns_01.Add(PrivacyInfoType.Cache,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Path,"#=qk$99e118PISBa33Zrl3qntQ==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=q$lAOHenTPJ3DiIV7FJQuB6g==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qYmsZ5fpJ1kwrvg7r9JV1Xw==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qd8fghklTRKxGs6ZdmEvEfQ==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qfXlrHAQkIQVwtuk0vLVLFg==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=q$4FSY_CftdJgpg$bd8$eyA==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qYCNiJWckbUbAEXf3dUNT2A==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=q_rWxR6REd0c9OlYP8iOWUA==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qxrZK7gCs6YZO0Vb_RZR_OQ==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=q4UWCroU9doB8_nahJTJgEQ==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qD8n$EZIWDYTEvAtXUA4r8Q==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qx4EPuYdlh_11zwOON5gAzg==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qe_zF0aMtZ2SrJ3Ziqo4bk_XJRINW5Lzdn_8wNQAL8SI=#", false),
                });

            // History holds nine patterns. One of them is also listed under Session below, so
            // per-category processing will reach that pattern twice.
            privacyPatterns_01.Add(PrivacyInfoType.History,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Path,"#=q4Hmgx0AkXtprnnl1l0_3Gw==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qCNt3pg6OaLYNRs1$nc4_Vg==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qdscBT1B_QrFVeDENMFTPLQ==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=q9j0Zs67dPGMtr6kTJiuWkA==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qvD48MKcQ2q8BVDH3LiNEEA==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qo3BL52fKMT6H6YVJoBcwLw==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qRf1G_ndJEyq3FezyFPfWHA==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qU7J7TulrMX9Hl8goGz8VEg==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qxLBaaUOVFG44bNdnSp$Sbw==#", false),
                });

            // Cookies holds a single pattern.
            privacyPatterns_01.Add(PrivacyInfoType.Cookies,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Path,"#=q6VmzyJlli0j5bTyzpEZ20A==#", false),
                });

            // Authorization holds a single path pattern.
            privacyPatterns_01.Add(PrivacyInfoType.Authorization,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Path,"#=qKwyzogyZkc_XKOcAQ1uftQ==#", false),
                });

            // DownloadsHistory holds a single pattern, kept apart from the History list above.
            privacyPatterns_01.Add(PrivacyInfoType.DownloadsHistory,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Path,"#=qDhYEWDxAghk943XXeRrwsA==#", false),
                });

            // Session holds four patterns, including the one shared with History.
            privacyPatterns_01.Add(PrivacyInfoType.Session,
                new List<PrivacySearchPattern>()
                {
                    new PrivacySearchPattern(PrivacySearchPatternType.Path,"#=qYtyZbbfDdsvoivLf$ODrYw==#", false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qBc$MhLVJFVEKM5PelHuaaA==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qo3BL52fKMT6H6YVJoBcwLw==#",false),
                    new PrivacySearchPattern(PrivacySearchPatternType.Path, "#=qfilhm9fzpGCNtvfgYNaTBg==#", false),
                });

            // Registry root for Chrome, passed in the same position as the other builders' roots.
            string privacyRegistryBasePath = "#=qAu72ckOK7jFwCabKO8aHPoXd1Css0M_iU5X7HurqoWA5J1KnjaMaRN5fNOsql1OqX0f63Qw==#";

            // Entity fields after the two leading literals come from the BrowserInfo looked up in
            // MakePrivacyEntity, then the registry root and the pattern map built above.
            return new PrivacyEntity("#=qtvwMxdh42Qe9XIRtutlffQ#", "#=qvFqhfEmwNrGVcwRT_qbkBA==#", browserInfo.InstallLocation,
                browserInfo.Version, browserInfo.IsInstalled,
                privacyRegistryBasePath, privacyPatterns_01);
        }
    }
}
