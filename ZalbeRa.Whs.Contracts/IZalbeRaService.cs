/*
 * Declares the web service's operations and the data contract classes they carry, which WCF's data
 * contract serializer fills from the members marked DataMember. The system and storage info carry
 * their instance id inside. Disks, add-ins and error reports take the id as a separate argument,
 * since those classes have no such field. Member names are the names that travel on the wire, so
 * renaming one changes what the service receives.
 */
using Instances.Contracts;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace ZalbeRa.Net.Contracts {

/// <summary>
/// The ZalbeRa web service: update checks, the server's information and error reports.
/// </summary>
[ServiceContract(Namespace = "http://whsfb.codeplex.com/ZalbeRaService")]
public interface IZalbeRaService {

    /// <summary>
    /// The query names the product, the release id the caller runs now, and the caller's instance.
    /// </summary>
    [OperationContract]
    ReleaseInfo GetLatestVersion(LatestVersionQuery query);

    [OperationContract]
    void UpdateSystemInfo(WhsSystemInfo info);

    [OperationContract]
    void UpdateStorageInfo(WhsStorageInfo info);

    /// <summary>
    /// The whole list goes in one call, and each WhsDiskInfo is tied to the server only by
    /// instanceId.
    /// </summary>
    [OperationContract]
    void UpdateDisks(Guid instanceId, List<WhsDiskInfo> disks);

    [OperationContract]
    void UpdateInstalledAddins(Guid instanceId, List<WhsAddinInfo> addins);

    /// <summary>
    /// ErrorReportingSingleton calls this once per saved report, each time on a new channel, and
    /// deletes the report's file only after the call returns; a throwing call ends the pass and
    /// leaves that report and the later ones for the next pass.
    /// </summary>
    [OperationContract]
    void SubmitErrorReport(Guid instanceId, WhsErrorReport report);
}

[DataContract]
public class LatestVersionQuery {
    [DataMember] public Guid ProductId { get; set; }
    [DataMember] public int CurrentVersionId { get; set; }
    [DataMember] public Guid InstanceId { get; set; }
}

[DataContract]
public class WhsSystemInfo {
    [DataMember] public Guid InstanceId { get; set; }
    [DataMember] public int Locale { get; set; }
    [DataMember] public string OsVersion { get; set; }
    [DataMember] public string SystemManufacturer { get; set; }
    [DataMember] public string SystemModel { get; set; }
    /// <summary>Offset from UTC in minutes.</summary>
    [DataMember] public int TimeZone { get; set; }
    [DataMember] public long TotalRam { get; set; }
    [DataMember] public string WhsDomain { get; set; }
    [DataMember] public string WhsVersion { get; set; }
}

/// <summary>
/// Sizes in bytes. The shared folder sizes are fields, since QSMMgr fills them by ref.
/// </summary>
[DataContract]
public class WhsStorageInfo {
    [DataMember] public Guid InstanceId { get; set; }
    [DataMember] public long AppFoldersSize { get; set; }
    [DataMember] public long BackupSize { get; set; }
    [DataMember] public long OperatingSystemSize { get; set; }
    [DataMember] public long StorageFreeSpace { get; set; }
    [DataMember] public long StorageSize { get; set; }
    [DataMember] public long StorageUsedSpace { get; set; }
    /// <summary>
    /// These are public fields rather than properties; DataMember on a field serializes it just as
    /// it does on a property.
    /// </summary>
    [DataMember] public long SharedFoldersSize;
    [DataMember] public long SharedFoldersDupSize;
}

[DataContract]
public class WhsDiskInfo {
    [DataMember] public int WhsDiskInfoId { get; set; }
    [DataMember] public string DiskId { get; set; }
    [DataMember] public string DiskModel { get; set; }
    [DataMember] public string DiskRole { get; set; }
    [DataMember] public string BusType { get; set; }
    [DataMember] public string Location { get; set; }
    [DataMember] public bool IsExternal { get; set; }
    [DataMember] public long Capacity { get; set; }
    [DataMember] public long FreeSpace { get; set; }
    [DataMember] public long UsedSpace { get; set; }
}

[DataContract]
public class WhsAddinInfo {
    [DataMember] public Guid ProductCode { get; set; }
    [DataMember] public string Author { get; set; }
    [DataMember] public string Title { get; set; }
    [DataMember] public string Version { get; set; }
}

/// <summary>
/// One error report: an ERROR or FATAL logging event of the product.
/// </summary>
[DataContract]
public class WhsErrorReport {
    /// <summary>
    /// Copied from the logging event's timestamp when the report is built.
    /// </summary>
    [DataMember] public DateTime Time { get; set; }
    [DataMember] public string Level { get; set; }
    [DataMember] public string Logger { get; set; }
    [DataMember] public string Message { get; set; }
    [DataMember] public string Exception { get; set; }
}

}
