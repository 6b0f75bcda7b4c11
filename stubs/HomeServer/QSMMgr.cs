// Stand-in for the home-server SDK's Microsoft.HomeServer.Controls.QSM (QSMMgr and its disks):
// every value is computed from this machine. The disks are its fixed and removable drives; the
// server's folders are "Windows Home Server/Shares", "Backups" and "Applications" under the
// program's folder (absent folders have size 0); shared folders count as duplicated when there
// is more than one disk, as the home server keeps a second copy on another disk.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.HomeServer.Controls.QSM
{
    public enum DiskBusType
    {
        Unknown,
        Usb
    }

    public enum DiskRole
    {
        System,
        Storage
    }

    public class QSMDisk
    {
        public int SystemId { get; internal set; }
        public string ID { get; internal set; }
        public string Name { get; internal set; }
        public string Location { get; internal set; }
        public DiskBusType BusType { get; internal set; }
        public DiskRole Role { get; internal set; }
        public bool IsExternal { get; internal set; }
        public long Capacity { get; internal set; }
        public long FreeSpace { get; internal set; }
        public long UsedSpace { get; internal set; }
    }

    public static class QSMMgr
    {
        public static List<QSMDisk> GetDisks()
        {
            string systemRoot = Path.GetPathRoot(typeof(object).Assembly.Location);
            return DriveInfo.GetDrives()
                .Where(d => d.IsReady && (d.DriveType == DriveType.Fixed || d.DriveType == DriveType.Removable))
                .Select((d, i) => new QSMDisk
                {
                    SystemId = i,
                    ID = d.Name,
                    Name = d.VolumeLabel,
                    Location = d.RootDirectory.FullName,
                    BusType = d.DriveType == DriveType.Removable ? DiskBusType.Usb : DiskBusType.Unknown,
                    Role = d.Name == systemRoot ? DiskRole.System : DiskRole.Storage,
                    IsExternal = d.DriveType == DriveType.Removable,
                    Capacity = d.TotalSize,
                    FreeSpace = d.TotalFreeSpace,
                    UsedSpace = d.TotalSize - d.TotalFreeSpace
                })
                .ToList();
        }

        public static long GetStorageSize()
        {
            return GetDisks().Sum(d => d.Capacity);
        }

        public static long GetStorageFreeSpace()
        {
            return GetDisks().Sum(d => d.FreeSpace);
        }

        public static long GetStorageUsedSpace()
        {
            return GetDisks().Sum(d => d.UsedSpace);
        }

        public static long GetOperatingSystemSize()
        {
            return GetDisks().Where(d => d.Role == DiskRole.System).Sum(d => d.UsedSpace);
        }

        public static long GetAppFoldersSize()
        {
            return FolderSize("Applications");
        }

        public static long GetBackupSize()
        {
            return FolderSize("Backups");
        }

        public static void GetSharedFoldersSize(ref long size, ref long duplicatedSize)
        {
            size = FolderSize("Shares");
            duplicatedSize = GetDisks().Count > 1 ? size : 0;
        }

        private static long FolderSize(string name)
        {
            DirectoryInfo folder = new DirectoryInfo(Path.Combine(Path.Combine(
                AppDomain.CurrentDomain.BaseDirectory, "Windows Home Server"), name));
            return folder.Exists ? folder.GetFiles("*", SearchOption.AllDirectories).Sum(f => f.Length) : 0;
        }
    }
}
