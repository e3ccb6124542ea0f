/*
 * Declares the session-based service contract through which progress percentages are sent to the
 * bootstrapper.
 */
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;

[SuppressMessage("Microsoft.Design", "CA1050:DeclareTypesInNamespaces")]
[ServiceContract(Namespace = "Zaldaren.BootstrapperService", SessionMode = SessionMode.Required)]
public interface IBootstrapperService
{
    [OperationContract]
    void ReportProgress(int progressPercent);
}
