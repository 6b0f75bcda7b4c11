/*
 * Reads the server's disks through QSMMgr and copies each disk's fields into a WhsDiskInfo list.
 * It sends that list, with the local instance id, to the web service's disk update call and
 * returns the list to the base submitter. A single instance is built in the static constructor,
 * and the private constructor stops others from being made.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Microsoft.HomeServer.Controls.QSM;
using ZalbeRa.Net.Contracts;

namespace ZalbeRa.Whs.Service.Submitters
{
    public sealed class DisksSubmitter : InfoSubmitter<IEnumerable<WhsDiskInfo>>
    {
        #region Singleton

        public static DisksSubmitter Instance { get; private set; }

        static DisksSubmitter()
        {
            Instance = new DisksSubmitter();
        }

        #endregion Singleton

        #region Virtual methods overriding

        /// <summary>
        /// Exceptions from reading the disks or from the service call are not caught here. The list
        /// is returned only after the update call completes.
        /// </summary>
        protected override IEnumerable<WhsDiskInfo> DoSubmitInternal()
        {
            // Get WHS disks
            var disks = QSMMgr.GetDisks();

            var whsInfo = new List<WhsDiskInfo>();

            // Add disks
            foreach (var disk in disks)
            {
                // The bus type and role enums are sent as their names, through ToString.
                whsInfo.Add(new WhsDiskInfo
                {
                    BusType = disk.BusType.ToString(),
                    Capacity = disk.Capacity,
                    DiskId = disk.ID,
                    DiskModel = disk.Name,
                    DiskRole = disk.Role.ToString(),
                    FreeSpace = disk.FreeSpace,
                    IsExternal = disk.IsExternal,
                    Location = disk.Location,
                    UsedSpace = disk.UsedSpace,
                    WhsDiskInfoId = disk.SystemId
                });
            }

            // Submit to web service
            using (var client = new ZalbeRaServiceClientFactory())
            {
                // The factory is disposed when the block ends, after the update call returns.
                client.CreateChannel().UpdateDisks(ZalbeRaRegistry.GetInstanceId(), whsInfo);
            }

            return whsInfo;
        }

        #endregion Virtual methods overriding

        #region Constructors

        private DisksSubmitter()
        {
        }

        #endregion Constructors
    }
}
