/*
 * Declares the WCF contract a client uses to read and change settings, query and trigger update
 * checks, and follow error report submission, plus the two value types passed by value across it.
 */
using Instances.Contracts;
using System;
using System.ServiceModel;

namespace ZalbeRa.Whs.Contracts {

/// <summary>
/// Snapshot of submission state returned by GetErrorReportingStatus; Submitted and Unsubmitted are
/// separate counters.
/// </summary>
public struct ErrorReportingStatus {
    public bool IsSubmitting;
    public float Progress;
    public int Submitted;
    public int Unsubmitted;
}

public struct SettingsAll
{
    public bool ErrorReportsSubmissionEnabled;
}

[ServiceContract(Namespace = "http://whsfb.codeplex.com/SingletonService")]
public interface ISingletonService {

    [OperationContract]
    SettingsAll GetAllSettings();

    [OperationContract]
    void SetAllSettings(SettingsAll s);

    [OperationContract]
    DateTime GetLastUpdateCheck();
    
    [OperationContract]
    ReleaseInfo GetNewerVersion();
    
    [OperationContract]
    ReleaseInfo CheckNewerVersionNow();

    [OperationContract]
    bool IsErrorReportsSubmissionEnabled();

    [OperationContract]
    void SetErrorReportsSubmissionEnabled(bool enable);

    [OperationContract]
    ErrorReportingStatus GetErrorReportingStatus();
}

}
