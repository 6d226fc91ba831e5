/*
 * Gives debug-mode state and options. The Load* properties are read-write options, several of them
 * paired as a flag and a value, such as LoadIsUseGaCode with LoadGaCode and
 * LoadIsUseFakeMyComputerResults with LoadFakeMyComputerResultsSize.
 */
using System;
using Alvario.Infrastructure.GoogleAnalytics;

namespace Alvario.Infrastructure.Interfaces
{
    public interface IDebugModeOperation : IController
    {
        event EventHandler<GALogEventArgs> GALogStatusChange;

        /// <summary>
        /// IsDebugMode and IsDebugModeVisible are read-only here, unlike the Load* options.
        /// </summary>
        bool IsDebugMode { get; }
        bool IsDebugModeVisible { get; }
        bool LoadIsUseGaCode { get; set; }
        string LoadGaCode { get; set; }
        bool LoadIsUseMixPanelCode { get; set; }
        string LoadMixPanelCode { get; set; }
        bool LoadIsEnableGaLog { get; set; }
        bool LoadIsEnableMixpanelLog { get; set; }
        bool LoadIsEnableDataHubLog { get; set; }
        bool LoadIsCrashMe { get; set; }
        bool LoadIsTestUpdate { get; set; }
        bool LoadIsFakeClean { get; set; }
        bool LoadIsDebugRemoteConfiguration { get; set; }
        bool LoadIsUseFakeMyComputerResults { get; set; }
        long LoadFakeMyComputerResultsSize { get; set; }
        bool LoadIsDetailedOutputOnMyComputerClean { get; set; }

        void ShowDebugModeWindow();
        bool CheckActivation();
        void SetGaLog(bool value);
    }
}
