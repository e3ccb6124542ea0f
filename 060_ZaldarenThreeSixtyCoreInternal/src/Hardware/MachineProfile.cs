using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace Zaldaren.ThreeSixty.Core.Internal.Hardware
{
    /// <summary>
    /// A fingerprint of this machine: a short hash of each of a few hardware and system traits
    /// (machine name, operating system, processor, processor count, network adapters), joined in
    /// a fixed order, so that two fingerprints can be compared trait by trait and a machine
    /// stays recognised when one or two of them change.
    /// </summary>
    internal sealed class MachineProfile
    {
        private const char Separator = '-';

        private static readonly Lazy<MachineProfile> DefaultProfile = new Lazy<MachineProfile>(() => new MachineProfile(ReadTraits()));

        private MachineProfile(IReadOnlyList<KeyValuePair<string, string>> traits)
        {
            HardwareList = traits.Select(trait => trait.Key).ToList();
            Hash = string.Join(Separator.ToString(), traits.Select(trait => ShortHash(trait.Value)));
        }

        /// <summary>The names of the traits, in the order of the hash's parts.</summary>
        public IReadOnlyList<string> HardwareList { get; }

        public string Hash { get; }

        public static MachineProfile GetDefaultProfile() => DefaultProfile.Value;

        /// <summary>
        /// How many of the listed traits differ between two hashes (a part missing from either
        /// counts as differing); with stopAtFirstDifference, at most one.
        /// </summary>
        public static int CompareHash(string firstHash, string secondHash, bool stopAtFirstDifference, IReadOnlyList<string> hardwareList)
        {
            var first = (firstHash ?? string.Empty).Split(Separator);
            var second = (secondHash ?? string.Empty).Split(Separator);
            var differences = 0;
            for (var index = 0; index < hardwareList.Count; index++)
            {
                var firstPart = index < first.Length ? first[index] : null;
                var secondPart = index < second.Length ? second[index] : null;
                if (firstPart == null || !string.Equals(firstPart, secondPart, StringComparison.OrdinalIgnoreCase))
                {
                    differences++;
                    if (stopAtFirstDifference)
                    {
                        break;
                    }
                }
            }

            return differences;
        }

        private static IReadOnlyList<KeyValuePair<string, string>> ReadTraits()
        {
            return new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("MachineName", System.Environment.MachineName),
                new KeyValuePair<string, string>("OperatingSystem", System.Environment.OSVersion.Platform + " " + System.Environment.OSVersion.Version),
                new KeyValuePair<string, string>("Processor", System.Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER") ?? string.Empty),
                new KeyValuePair<string, string>("ProcessorCount", System.Environment.ProcessorCount.ToString()),
                new KeyValuePair<string, string>("NetworkAdapters", ReadNetworkAdapters())
            };
        }

        private static string ReadNetworkAdapters()
        {
            try
            {
                return string.Join(",", NetworkInterface.GetAllNetworkInterfaces()
                    .Where(adapter => adapter.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .Select(adapter => adapter.GetPhysicalAddress().ToString())
                    .Where(address => address.Length > 0)
                    .OrderBy(address => address, StringComparer.Ordinal));
            }
            catch (NetworkInformationException)
            {
                return string.Empty;
            }
        }

        private static string ShortHash(string value)
        {
            using (var sha = SHA256.Create())
            {
                var digest = sha.ComputeHash(Encoding.UTF8.GetBytes(value));
                return digest[0].ToString("x2") + digest[1].ToString("x2");
            }
        }
    }
}
