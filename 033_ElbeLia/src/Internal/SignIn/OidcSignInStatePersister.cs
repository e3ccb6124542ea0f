using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Serilog;
using Zaldaren.Windows.Forms.Configuration;

namespace ElbeLia.Internal.SignIn;

/// <summary>
/// Keeps the pending sign-in state in a protected file of the product's local application data, so a
/// callback that starts a new process can resume the code exchange. A state older than
/// <see cref="MaximumAge"/>, or one that can't be read back, counts as none.
/// </summary>
public sealed class OidcSignInStatePersister : IOidcSignInStatePersister
{
    internal static readonly TimeSpan MaximumAge = TimeSpan.FromMinutes(15);

    private const string FileName = "oidc-sign-in-state.bin";

    private readonly IOidcSignInStateFileProtector protector;
    private readonly IFileEnvironmentSettings fileEnvironmentSettings;
    private readonly ILogger logger;

    public OidcSignInStatePersister(IOidcSignInStateFileProtector protector, IFileEnvironmentSettings fileEnvironmentSettings, ILogger logger)
    {
        this.protector = protector;
        this.fileEnvironmentSettings = fileEnvironmentSettings;
        this.logger = logger;
    }

    private string FilePath => Path.Combine(fileEnvironmentSettings.VersionIndependentProductLocalApplicationData, FileName);

    public void Save(string state, string codeVerifier, string redirectUri)
    {
        var json = JsonConvert.SerializeObject(new StoredState
        {
            State = state,
            CodeVerifier = codeVerifier,
            RedirectUri = redirectUri,
            SavedUtc = DateTime.UtcNow
        });
        Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
        File.WriteAllBytes(FilePath, protector.Protect(Encoding.UTF8.GetBytes(json)));
    }

    public PendingSignInState? TryLoad()
    {
        if (!File.Exists(FilePath))
        {
            return null;
        }

        try
        {
            var json = Encoding.UTF8.GetString(protector.Unprotect(File.ReadAllBytes(FilePath)));
            var stored = JsonConvert.DeserializeObject<StoredState>(json);
            if (stored == null || DateTime.UtcNow - stored.SavedUtc > MaximumAge)
            {
                logger.Information("Persisted OIDC sign-in state has expired");
                return null;
            }

            return new PendingSignInState(stored.State, stored.CodeVerifier, stored.RedirectUri);
        }
        catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is System.Security.Cryptography.CryptographicException || ex is JsonException)
        {
            logger.Warning(ex, "Persisted OIDC sign-in state could not be read");
            return null;
        }
    }

    public void Clear()
    {
        try
        {
            File.Delete(FilePath);
        }
        catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
        {
            logger.Warning(ex, "Persisted OIDC sign-in state could not be deleted");
        }
    }

    private sealed class StoredState
    {
        public string State { get; set; }

        public string CodeVerifier { get; set; }

        public string RedirectUri { get; set; }

        public DateTime SavedUtc { get; set; }
    }
}
