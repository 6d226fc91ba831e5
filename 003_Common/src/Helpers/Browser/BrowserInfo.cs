/*
 * Describes a supported browser by display name, process name and install folder, built from a
 * KnownBrowsers value. GetInfo fills the names from fixed strings and reads the install folder
 * through SystemUninstallListHelper, querying the local-machine and all-users scopes together.
 * GetAllKnownInfos calls GetInfo once for every KnownBrowsers value, so each call repeats one
 * uninstall-list lookup per browser.
 */
using Common.Helpers.UninstallList;
using System;
using System.Collections.Generic;

namespace Common.Helpers.Browser
{

  public class BrowserInfo
  {

    public string Name { get; private set; }
    /// <summary>
    /// Process name without extension. Opera and Opera Developer both use "opera", so this name
    /// alone does not identify the edition.
    /// </summary>
    public string ProcessName { get; private set; }
    public string InstallLocation { get; private set; }
    public KnownBrowsers KnownBrowser { get; private set; }

    /// <summary>
    /// Only GetInfo creates instances, and the private setters keep them unchanged for callers.
    /// </summary>
    private BrowserInfo() { }


    public static BrowserInfo GetInfo(KnownBrowsers browser)
    {
      BrowserInfo info = new BrowserInfo();
      info.KnownBrowser = browser;
      switch (browser)
      {
        case KnownBrowsers.InternetExplorer:
          {
            info.ProcessName = "iexplore";
            info.Name = "Internet Explorer";
            info.InstallLocation = SystemUninstallListHelper.GetBrowserInfo(BrowserName.InternetExplorer, UninstallListScopeType.LocalMachine | UninstallListScopeType.AllUsers).InstallLocation;
            break;
          }
        case KnownBrowsers.MozillaFirefox:
          {
            info.ProcessName = "firefox";
            info.Name = "Mozilla Firefox";
            info.InstallLocation = SystemUninstallListHelper.GetBrowserInfo(BrowserName.Firefox, UninstallListScopeType.LocalMachine | UninstallListScopeType.AllUsers).InstallLocation;
            break;
          }
        case KnownBrowsers.GoogleChrome:
          {
            info.ProcessName = "chrome";
            info.Name = "Google Chrome";
            info.InstallLocation = SystemUninstallListHelper.GetBrowserInfo(BrowserName.Chrome, UninstallListScopeType.LocalMachine | UninstallListScopeType.AllUsers).InstallLocation;
            break;
          }
        case KnownBrowsers.Opera:
          {
            info.ProcessName = "opera";
            info.Name = "Opera";
            info.InstallLocation = SystemUninstallListHelper.GetBrowserInfo(BrowserName.Opera, UninstallListScopeType.LocalMachine | UninstallListScopeType.AllUsers).InstallLocation;
            break;
          }
        case KnownBrowsers.Safari:
          {
            info.ProcessName = "safari";
            info.Name = "Safari";
            info.InstallLocation = SystemUninstallListHelper.GetBrowserInfo(BrowserName.Safari, UninstallListScopeType.LocalMachine | UninstallListScopeType.AllUsers).InstallLocation;
            break;
          }
        case KnownBrowsers.MicrosoftEdge:
          {
            info.ProcessName = "MicrosoftEdge";
            info.Name = "Microsoft Edge";
            info.InstallLocation = SystemUninstallListHelper.GetBrowserInfo(BrowserName.MicrosoftEdge, UninstallListScopeType.LocalMachine | UninstallListScopeType.AllUsers).InstallLocation;
            break;
          }
        case KnownBrowsers.OperaDeveloper:
          {
            info.ProcessName = "opera";
            info.Name = "Opera Developer";
            info.InstallLocation = SystemUninstallListHelper.GetBrowserInfo(BrowserName.OperaDeveloper, UninstallListScopeType.LocalMachine | UninstallListScopeType.AllUsers).InstallLocation;
            break;
          }
        // Any value without a case here throws ArgumentOutOfRangeException rather than returning a
        // partly filled object.
        default:
          throw new ArgumentOutOfRangeException(nameof(browser), browser, null);
      }
      return info;
    }

    public static List<BrowserInfo> GetAllKnownInfos()
    {
      List<BrowserInfo> info = new List<BrowserInfo>();

      // Every enum member must have a case in GetInfo. Otherwise this method throws for the whole
      // list instead of skipping that browser.
      foreach (var browser in (KnownBrowsers[])Enum.GetValues(typeof(KnownBrowsers)))
        info.Add(GetInfo(browser));

      return info;
    }

  }
}
