using System.Runtime.Serialization;

namespace Instances.Contracts {

/// <summary>
/// A release of the product as the web service knows it; null where there is no newer release.
/// </summary>
[DataContract]
public class ReleaseInfo {

    [DataMember]
    public int ReleaseId { get; set; }

    [DataMember]
    public string VersionString { get; set; }
}

}
