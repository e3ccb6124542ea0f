using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xunit;
using Zaldaren.ThreeSixty.Core.Internal;

namespace Zaldaren.Tests.ThreeSixtyCore
{
    /// <summary>
    /// The sign-in data as the service keeps it (the secure persistence over the sign-in
    /// persistence over the file-system persistence): stored encrypted and bound to this machine,
    /// read back by the next start, refused and dropped when it was stored for another machine.
    /// </summary>
    public sealed class SignInStorageTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "zaldaren-sign-in-" + Guid.NewGuid().ToString("N"));

        private ISignInPersistence Start(IMachineId machineId)
        {
            var paths = new PersistencePathFactory();
            var files = new SignInPersistence(new FileSystemPersistence(new Workspace(root), paths), paths);
            return new SecureSignInPersistence(files, new CryptorFactory(), machineId, new MachineIdComparer());
        }

        [Fact]
        public async Task TokenIsStoredEncryptedAndReadBackAtTheNextStart()
        {
            await Start(new MachineId()).SaveAsync(SignInPersistenceKeys.RefreshToken, "refresh-token-of-the-author");

            var stored = Directory.GetFiles(root, "*", SearchOption.AllDirectories).Select(File.ReadAllBytes).ToList();
            Assert.Single(stored);
            Assert.DoesNotContain("refresh-token-of-the-author", Encoding.UTF8.GetString(stored[0]));
            Assert.Equal("refresh-token-of-the-author", await Start(new MachineId()).LoadAsync(SignInPersistenceKeys.RefreshToken));
        }

        [Fact]
        public async Task TokenStoredForAnotherMachineIsRefusedAndDropped()
        {
            await Start(new OtherMachine()).SaveAsync(SignInPersistenceKeys.RefreshToken, "copied-token");
            var persistence = Start(new MachineId());

            await Assert.ThrowsAsync<IOException>(() => persistence.LoadAsync(SignInPersistenceKeys.RefreshToken));
            Assert.False(persistence.Exists(SignInPersistenceKeys.RefreshToken));
        }

        public void Dispose()
        {
            if (Directory.Exists(root))
            {
                Directory.Delete(root, true);
            }
        }

        private sealed class Workspace : IWorkspace
        {
            public Workspace(string rootPath)
            {
                RootPath = rootPath;
            }

            public string RootPath { get; }
        }

        private sealed class OtherMachine : IMachineId
        {
            public string Id => "0000-0000-0000-0000-0000";
        }
    }
}
