/*
 * Exposes application and application-data lookups and inserts on one disposable object that also
 * carries Commit and Rollback, so a batch of inserts can be finished as a whole.
 */
using System;
using System.Collections.Generic;
using Alvario.Common.Uninstall.Data;

namespace Alvario.Data.LeftoversData
{
    public interface IUnitOfWorkLeftovers : IDisposable
    {
        void Commit();

        #region Apps
        IEnumerable<ApplicationEntity> GetAllApplications();

        ApplicationEntity GetApplicationEntity(string name);

        int InsertApplication(ApplicationEntity app);
        #endregion

        #region AppsData
        int InsertApplicationData(ApplicationDataEntity appData);

        /// <summary>
        /// Declared among the application-data members, yet like Commit it takes no arguments and
        /// is not tied to one entity.
        /// </summary>
        void Rollback();

        IEnumerable<ApplicationDataEntity> GetAllApplicationsDatas();

        ApplicationDataEntity GetApplicationDataEntity(string name);

        IEnumerable<ApplicationDataEntity> GetAllApplicationsDataByName(string name);

        /// <summary>
        /// Filters by the owning application's name, unlike GetAllApplicationsDataByName.
        /// </summary>
        IEnumerable<ApplicationDataEntity> GetAllApplicationDataEntityByApp(string applicationName);
        #endregion
    }
}
