/*
 * Extends the shared product library and two package-library contracts with completion-source
 * queries: a bool synchronization result, a version status string, and valid certificates for a
 * thumbprint as a string. The unqualified IPackageLibrary must be a different interface from the
 * qualified one, since C# rejects a repeated base interface.
 */
namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface IProductLibrary : 
        ThreeSixty.Model.IProductLibrary,
        ThreeSixty.Model.IPackageLibrary<ThreeSixty.Model.IProductMeta>,
        IPackageLibrary<ThreeSixty.Model.IProductMeta>,
        IEventSource
    {
        void GetSynchronizationTaskAsync(MarshalableCompletionSource<bool> marshalableCompletionSource);
        void GetVersionStatusAsync(MarshalableCompletionSource<string> marshalableCompletionSource);
        void GetValidCertificatesAsync(
            string thumbprint,
            MarshalableCompletionSource<string> marshalableCompletionSource);
    }
}
