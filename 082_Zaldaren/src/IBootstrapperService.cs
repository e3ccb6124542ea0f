using System.ServiceModel;

/// <summary>
/// Defines the Bootstrapper service.
/// </summary>
[ServiceContract(Namespace = "Zaldaren.BootstrapperService", SessionMode = SessionMode.Required)]
public interface IBootstrapperService
{
    /// <summary>
    /// Reports Bootstrapper installation progress.
    /// </summary>
    /// <param name="progressPercent">The percent completed.</param>
    [OperationContract]
    void ReportProgress(int progressPercent);
}
