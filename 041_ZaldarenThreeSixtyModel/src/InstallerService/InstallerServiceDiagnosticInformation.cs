/*
 * A diagnostic snapshot from the installer service; ToString prints the process id and then each
 * Data pair, so ProcessId 42 with entry a=1 prints InstallerServiceDiagnosticInformation
 * {ProcessId=42, a=1}.
 */
namespace Zaldaren.ThreeSixty.Model.InstallerService
{
    using System.Collections.Generic;
    using System.Linq;

    public sealed class InstallerServiceDiagnosticInformation
    {
        public Dictionary<string, string> Data { get; set; } = new Dictionary<string, string>();

        public int ProcessId { get; set; }

        public override string ToString()
        {
            return
                $"{nameof(InstallerServiceDiagnosticInformation)} {{" +
                $"{nameof(ProcessId)}={ProcessId}, " +
                $"{string.Join(", ", Data.Select(kvp => kvp.Key + '=' + kvp.Value))}}}";
        }
    }
}
