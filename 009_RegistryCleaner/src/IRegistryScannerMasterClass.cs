/*
 * Declares what a scanner needs from its coordinating object: a way to report the path now being
 * scanned and a way to block while the run is paused. It also declares delegate types for the
 * scanning, cleaning and restoring progress events, each carrying a working state, the current
 * item, or completion.
 */
using Common;

namespace RegistryCleaner{
    public interface IRegistryScannerMasterClass {
        void InvokeScaningPathChanged(string path);
        /// <summary>
        /// The scanners in this document call this once per registry value or subkey, so a pause
        /// takes effect between items and not partway through one.
        /// </summary>
        void WaitWhilePause();
    }

    public delegate void ScaningStateChangedDelegate(bool IsOnWorkingState);
    public delegate void ScaningScanerChangedDelegate(ScanersEnum CurrentWorkingScaner);
    public delegate void ScaningPathChangedDelegate(string Path);
    public delegate void ScaningComplitedDelegate();
    public delegate void ScaningComplitedWithCountDelegate(int count);

    public delegate void CleaningStateChangedDelegate(bool IsOnWorkingState);
    public delegate void CleaningRegKeyChangedDelegate(string KeyPath);
    public delegate void CleaningComplitedDelegate();

    public delegate void RestoringStateChangedDelegate(bool IsOnWorkingState);
    public delegate void RestoringRegKeyChangedDelegate(string KeyPath);
    public delegate void RestoringComplitedDelegate();
}
