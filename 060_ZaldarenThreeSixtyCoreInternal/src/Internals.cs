/*
 * Wraps the hardware profile library. MachineId hashes the default machine profile and caches the
 * hash. MachineIdComparer treats two hashes as the same machine when CompareHash scores them below
 * Tolerance.
 */
using System.Windows.Forms;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class MachineId : IMachineId
    {
        private readonly object lockObject = new object();

        private string id;

        public string Id
        {
            get
            {
                lock (this.lockObject)
                {
                    // An empty hash is not cached, so the next read asks the profile again.
                    if (string.IsNullOrEmpty(this.id))
                    {
                        this.id = Hardware.MachineProfile.GetDefaultProfile().Hash;
                    }

                    return this.id;
                }
            }
        }
    }

    internal sealed class MachineIdComparer : IMachineIdComparer
    {
        private const int Tolerance = 5;

        private readonly object lockObject = new object();

        public bool AreMatch(string firstId, string secondId)
        {
            lock (this.lockObject)
            {
                return Hardware.MachineProfile.CompareHash(firstId, secondId, false, Hardware.MachineProfile.GetDefaultProfile().HardwareList) < Tolerance;
            }
        }
    }
}
