using System;

namespace Alvario.Infrastructure.DeviceUtilities.Interfaces
{
    /// <summary>
    /// Contract for receiving information about connected devices
    /// </summary>
    public interface IUsbDeviceManager
    {
        /// <summary>
        /// Getting drivers removed from another partition
        /// </summary>
        /// <returns>Array with traits from removed devices</returns>
        string[] GetRemovedDriverLoaded(string driverLoad);
        /// <summary>
        /// Check pre conditions and start scanner, if start condition is true
        /// </summary>
        /// <param name="pnpId">PNP Device id</param>
        /// <param name="driveName">Name disks for searching</param>
        void StartScan(string pnpId, string driveName);
        /// <summary>
        /// Stops a scan started by StartScan.
        /// </summary>
        void CancelScan();
        /// <summary>
        /// Cleans what the last scan found, so StartScan has to come first.
        /// </summary>
        void StartClean();
        void CancelClean();
    }
}
