/*
 * Creates the NamedPipeClientStream and NamedPipeServerStream instances, keeping pipe setup behind
 * one interface.
 */
using Zaldaren.Model;
using System.IO.Pipes;

namespace Zaldaren.ThreeSixty.Model.InstallerService
{
    public interface INamedPipeStreamFactory
    {
        NamedPipeClientStream CreateClientStream();

        NamedPipeServerStream CreateServerStream();
    }
}
