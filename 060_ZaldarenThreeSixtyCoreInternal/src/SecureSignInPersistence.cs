using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Zaldaren.Diagnostics;
using Zaldaren.Security;
using Zaldaren.ThreeSixty.Api;
using Microsoft.Extensions.Logging;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// An standard implementation of ISignInPersistence which stores the values in encrypted form.
    /// </summary>
    internal sealed class SecureSignInPersistence : ISignInPersistence
    {
        static readonly Encoding Encoding = new UTF8Encoding(false);
        const string Password = "PLACEHOLDER_SIGN_IN_ENCRYPTION_PASSWORD";
        
        readonly ISignInPersistence signInPersistence;
        readonly IMachineId machineId;
        readonly IMachineIdComparer machineIdComparer;
        readonly ICryptor cryptor;
        
        public SecureSignInPersistence(ISignInPersistence signInPersistence, ICryptorFactory cryptorFactory, IMachineId machineId, IMachineIdComparer machineIdComparer)
        {
            this.signInPersistence = signInPersistence;
            this.machineId = machineId;
            this.machineIdComparer = machineIdComparer;
            // A single cryptor is built once with a fixed password and reused for every load and
            // save.
            this.cryptor = cryptorFactory.Create(Password);
        }

        /// <summary>
        /// Reads a value stored by SaveAsync; on a decrypt, parse or machine mismatch the stored
        /// entry is deleted and an IOException is thrown.
        /// </summary>
        public async Task<string> LoadAsync(string name)
        {
            var encryptedValue = await signInPersistence.LoadAsync(name).ConfigureAwait(false);
            try
            {
                // The payload is base64 of encrypted UTF-8 JSON of a (value, machineId) tuple, the
                // reverse of SaveAsync's encoding.
                var savedValue = Newtonsoft.Json.JsonConvert.DeserializeObject<(string savedValue, string savedMachineId)>(Encoding.GetString(cryptor.Decrypt(Convert.FromBase64String(encryptedValue))));
                var (value, savedMachineId) = savedValue;
                // A missing machine id counts as a mismatch, but it is only logged when an id was
                // actually present.
                if (savedMachineId == null || !machineIdComparer.AreMatch(machineId.Id, savedMachineId))
                {
                    if (savedMachineId != null)
                    {
                        Loggers.ThreeSixtySignIn.LogError("Machine id mismatch detected. is: " + machineId.Id +
                                                        " expected: " + savedMachineId);
                    }
                    // Delete the value so it is not always persisted like this
                    signInPersistence.Delete(name);
                    // Turn the Exception into the well known exception type for failed disk access so all the code can handle it
                    throw new IOException($"Machine ID mismatch while loading {name}");
                }
                return value;
            }
            catch (Exception ex)
            {
                // Delete the value so it is not always persisted like this
                signInPersistence.Delete(name);
                // Turn the Exception into the well known exception type for failed disk access so all the code can handle it
                throw new IOException($"Exception while loading {name}", ex);
            }
        }

        public async Task SaveAsync(string name, string value)
        {
            // The current machine id is stored with the value, so data copied to another machine
            // fails to load.
            var encryptedValue = Convert.ToBase64String(cryptor.Encrypt(Encoding.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject((value, machineId.Id)))));
            await signInPersistence.SaveAsync(name, encryptedValue).ConfigureAwait(false);
        }
        
        public bool Exists(string name)
        {
            return signInPersistence.Exists(name);
        }

        public void Delete(string name)
        {
            signInPersistence.Delete(name);
        }

        public void Clear()
        {
            signInPersistence.Clear();
        }
    }
}
