namespace Zaldaren.Design
{
    /// <summary>
    /// Whether a network connection is available, asked through an interface so the start page's
    /// choice between its web and local content can be tested.
    /// </summary>
    public interface INetworkInterface
    {
        bool GetIsNetworkAvailable();
    }

    /// <summary>The system's answer (any network interface up and not a loopback or tunnel).</summary>
    public sealed class SystemNetworkInterface : INetworkInterface
    {
        public bool GetIsNetworkAvailable() => System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
    }
}
