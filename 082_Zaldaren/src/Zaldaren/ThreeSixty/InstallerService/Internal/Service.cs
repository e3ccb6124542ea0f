/*
 * Runs an installer for a caller after checking it. The public ExecuteAsync wraps the progress
 * sink in an installation callback and queues ExecuteInstall on one scheduler shared by every
 * instance. ExecuteInstall resolves the installer arguments, validates the given path, copies the
 * file into the protected directory, and checks the copy's signature against the current
 * trusted-certificate set and that the copy is an installer. It then starts the copy, in the given
 * desktop session when running as SYSTEM or as a child process otherwise, and returns its exit
 * code or an error code. The trusted set starts empty and is replaced only by
 * SetValidCertificates, which accepts a PEM list only when its RSA SHA-256 signature verifies
 * against the embedded certificate's key.
 */
namespace Zaldaren.ThreeSixty.InstallerService.Internal;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Diagnostics;
using Zaldaren.Doubles.Diagnostics;
using Zaldaren.Doubles.IO;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Threading.TaskSchedulers;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.InstallerService;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Serilog;
using ILogger = Serilog.ILogger;

/// <inheritdoc />
/// <remarks>
/// This class should be agnostic of AppControl so that the installer service
/// can be used by Updater/setup.exe
/// </remarks>
internal sealed class Service : IJsonRpcService
{
    /// <summary>
    /// Returned when the copied file fails signature validation, and in place of any other status
    /// when a CryptographicException escapes ExecuteInstall.
    /// </summary>
    private const uint ErrorMessage80096005 = 0x80096005;
    private const uint ErrorCodeErrorSuccess = 0;
    /// <summary>
    /// All bits set (0xFFFFFFFF). A process exit code or Win32 error of -1 cast to uint gives this
    /// same value, so callers cannot tell them apart from an internal failure.
    /// </summary>
    private const uint ErrorCodeCritical = unchecked((uint) -1);
    /// <summary>
    /// Placeholders used in log messages until the real values are known. DeleteFile compares
    /// against UntrustedPath so that failures before a path is validated delete nothing.
    /// </summary>
    private const string UnresolvedArguments = "<unresolved arguments>";
    private const string UntrustedPath = "<untrusted path>";

    private static ILogger? logger;

    /// <summary>
    /// Static, so installs started through any Service instance are queued on this same scheduler;
    /// the ordering they get is defined by OrderedTaskScheduler.
    /// </summary>
    private static readonly OrderedTaskScheduler TaskScheduler = new();

    private readonly IBootstrapperService bootstrapperService;
    private readonly IProcessFactory processFactory;
    private readonly IInstallationCallbackFactory installationCallbackFactory;
    private readonly IFileSystemCleaner fileSystemCleaner;
    private readonly ISignedFileValidator signedFileValidator;
    private readonly ILocalSystem localSystem;
    private readonly IInstallerArgumentResolver installerArgumentResolver;
    private readonly IInstallerServiceConfiguration installerServiceConfiguration;
    private readonly IProtectedDirectory protectedDirectory;
    private readonly IInstallerDetector installerDetector;
    /// <summary>
    /// The trusted signer certificates. Reads and writes lock on this set: SetValidCertificates
    /// replaces its contents and ExecuteInstall copies it before each signature check. It stays
    /// empty until the first verified SetValidCertificates call.
    /// </summary>
    private readonly HashSet<X509Certificate2> certificates;
    /// <summary>
    /// Parsed from the embedded PEM. Its RSA public key verifies SetValidCertificates payloads and
    /// its thumbprint is what GetThumbprint reports.
    /// </summary>
    private readonly X509Certificate2 clientCertificate;

    private static ILogger Logger
    {
        get
        {
            // Created on first use and cached in the static field for every later call.
            return logger ??= Log.ForContext<Service>();
        }
    }

    /// <summary>
    /// Builds the default collaborators, so only the bootstrapper service, configuration, logs
    /// directory and protected directory come from the caller.
    /// </summary>
    public Service(
        IBootstrapperService bootstrapperService,
        IInstallerServiceConfiguration installerServiceConfiguration,
        ILogsDirectory logsDirectory,
        IProtectedDirectory protectedDirectory)
        : this(
            bootstrapperService,
            new ProcessFactory(),
            new InstallationCallbackFactory(),
            new FileSystemCleaner(),
            new SignedFileValidator(),
            LocalSystem.Instance,
            new InstallerArgumentResolver(
                new PathWrapper(),
                logsDirectory,
                new InstallLocationResolver()),
            installerServiceConfiguration,
            protectedDirectory,
            new InstallerDetector())
    {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    private Service(
        IBootstrapperService bootstrapperService,
        IProcessFactory processFactory,
        IInstallationCallbackFactory installationCallbackFactory,
        IFileSystemCleaner fileSystemCleaner,
        ISignedFileValidator signedFileValidator,
        ILocalSystem localSystem,
        IInstallerArgumentResolver installerArgumentResolver,
        IInstallerServiceConfiguration installerServiceConfiguration,
        IProtectedDirectory protectedDirectory,
        IInstallerDetector installerDetector)
    {
        this.bootstrapperService = bootstrapperService;
        this.processFactory = processFactory;
        this.installationCallbackFactory = installationCallbackFactory;
        this.fileSystemCleaner = fileSystemCleaner;
        this.signedFileValidator = signedFileValidator;
        this.localSystem = localSystem;
        this.installerArgumentResolver = installerArgumentResolver;
        this.installerServiceConfiguration = installerServiceConfiguration;
        this.protectedDirectory = protectedDirectory;
        this.installerDetector = installerDetector;
        this.certificates = new();

        // Parsing runs during construction, so a PEM or certificate error here makes the
        // constructor throw.
        this.clientCertificate = FromPem(GetApiCertificate());
        Logger.Information("Service(...) ctor running with thumbprint {Thumbprint}", this.clientCertificate.Thumbprint);
    }

    /// <inheritdoc/>
    public Task<uint> ExecuteAsync(
        string untrustedFilePath,
        uint desktopSessionId,
        ProductFamily family,
        ProductChannel channel,
        ProductInstallOperation operation,
        ProductInstallMode mode,
        Architecture platformArchitecture,
        IProgress<int> progress,
        string installLocation = "")
    {
        // The constant placeholder is logged instead of the caller's path, so the path is logged
        // only after it has been validated.
        Logger.Information(
            "Service.ExecuteAsync({UntrustedPath}, {DesktopSessionId}, {Family}, {Channel}, {Operation}, {Mode}, {PlatformArchitecture})",
                            UntrustedPath,
                            desktopSessionId,
                            family,
                            channel,
                            operation,
                            mode,
                            platformArchitecture);
        // The callback is created on the calling thread before the work is queued, so a null
        // callback throws here rather than inside the task.
        return this.ExecuteAsync(
            untrustedFilePath,
            desktopSessionId,
            family,
            channel,
            operation,
            mode,
            platformArchitecture,
            this.GetInstallationCallback(progress),
            installLocation);
    }

    private IInstallationCallback GetInstallationCallback(
        IProgress<int>? progress = null)
    {
        Logger.Information("Service.GetInstallationCallback()");
        // The progress sink may be null; how the factory handles that is up to the factory.
        var callback = this.installationCallbackFactory.Create(progress);

        if (callback is null)
        {
            Logger.Error("Service callback creation returned null");
            throw new InvalidOperationException("Service callback creation returned null!");
        }

        return callback;
    }

    private Task<uint> ExecuteAsync(
        string untrustedFilePath,
        uint desktopSessionId,
        ProductFamily family,
        ProductChannel channel,
        ProductInstallOperation operation,
        ProductInstallMode mode,
        Architecture platformArchitecture,
        IInstallationCallback installationCallback,
        string installLocation)
    {
        // No cancellation is possible, and failures inside ExecuteInstall come back as status
        // codes rather than as a faulted task.
        return Task.Factory.StartNew(
                          () => this.ExecuteInstall(untrustedFilePath, desktopSessionId, family, channel, operation, mode, platformArchitecture, installationCallback, installLocation),
                          CancellationToken.None,
                          TaskCreationOptions.None,
                          TaskScheduler);
    }

    private uint ExecuteInstall(
        string untrustedFilePath,
        uint desktopSessionId,
        ProductFamily family,
        ProductChannel channel,
        ProductInstallOperation operation,
        ProductInstallMode mode,
        Architecture platformArchitecture,
        IInstallationCallback installationCallback,
        string installLocation)
    {
        // These start as placeholders so the catch block can log and clean up safely however far
        // the try block got.
        var arguments = UnresolvedArguments;
        var filePath = UntrustedPath;

        try
        {
            // Registered before anything else, so the bootstrapper service holds this call's
            // callback for the rest of the run.
            this.bootstrapperService.SetInstallationCallback(
                installationCallback);

            // The configuration flag alone decides the family passed as the resolver's second
            // argument: the bundled-app family when set, the other family otherwise. The caller's
            // own family is passed separately.
            var resolvedProductFamily = this.installerServiceConfiguration.IsBundledWithThreeSixtyApp
                ? ProductFamily.Article360App
                : ProductFamily.Lectora;

            // The service assembly's version is passed along with the caller's product settings;
            // the resolved Arguments are used for logging and the command line, and
            // EmbeddedArguments for the embedded runner.
            var installerArguments = this.installerArgumentResolver.GetArguments(
                typeof(Service).Assembly.GetName().Version,
                resolvedProductFamily,
                family,
                channel,
                operation,
                mode,
                platformArchitecture,
                installLocation);

            arguments = installerArguments.Arguments;

            // On failure filePath is an empty string, which is what the following error log shows.
            if (!TryValidate(untrustedFilePath, out filePath!))
            {
                Logger.Error(
                    "Failed to validate file path for {FilePath} with arguments {Arguments}",
                    filePath,
                    arguments);
                return ErrorCodeCritical;
            }

            Logger.Information(
                "Service copying file {FilePath} to privileged directory",
                filePath);

            try
            {
                // CreateNew runs before each copy. From here on filePath names the copy, so the
                // signature and installer checks and the launch all use the same file.
                protectedDirectory.CreateNew();
                filePath = this.protectedDirectory.CopyFile(filePath);

                Logger.Information(
                    "Service copied file to privileged directory {FilePath}",
                    filePath);
            }
            catch (Exception ex)
            {
                Logger.Error(
                    ex,
                    "Failed to copy file with exception for {FilePath} with arguments {Arguments}",
                    filePath,
                    arguments);
                return ErrorCodeCritical;
            }

            Logger.Information("Service checking signature of {FilePath}", filePath);

            List<X509Certificate2> trustedCertificates;
            lock (this.certificates)
            {
                // Taken under the lock so a concurrent SetValidCertificates cannot change the set
                // while the validator reads it.
                trustedCertificates = this.certificates.ToList();
            }

            var hasValidSignature = this.signedFileValidator.HasValidSignature(
                filePath,
                trustedCertificates
                    .AsReadOnly());

            Logger.Information(
                "Service returned result {HasValidSignature} after checking signature of {FilePath}",
                hasValidSignature,
                filePath);

            if (!hasValidSignature)
            {
                Logger.Error(
                    "Failed signature validation for {FilePath} with arguments {Arguments}",
                    filePath,
                    arguments);
                return ErrorMessage80096005;
            }

            Logger.Information("Service checking if {FilePath} is installer", filePath);
            if (!this.installerDetector.IsInstaller(filePath))
            {
                Logger.Error(
                    "File not recognized as installer for {FilePath} with arguments {Arguments}",
                    filePath,
                    arguments);
                return ErrorCodeCritical;
            }

            Logger.Information(
                "Service executing {FilePath} with arguments {Arguments}",
                filePath,
                arguments);

            // SYSTEM has to start the installer in the caller's desktop session; any other account
            // starts it as a direct child process.
            var exitCode = this.localSystem.IsSystem()
                ? this.ShowBootstrapperAsLoggedInUser(desktopSessionId, filePath, installerArguments, installationCallback)
                : this.ShowBootstrapper(filePath, installerArguments, installationCallback);

            // Start and exit-code failures inside the launch helpers have already been logged and
            // the copy deleted, so the code goes straight back without the exit log.
            if (exitCode == ErrorCodeCritical)
            {
                return ErrorCodeCritical;
            }

            Logger.Information(
                "Returning exit code {ExitCode:x8} for {FilePath} with arguments {Arguments} due to process exit",
                exitCode,
                filePath,
                arguments);
            return exitCode;
        }
        catch (Exception ex)
        {
            // Defaults to the critical code, but a Win32Exception passes its native error through.
            // For example, NativeErrorCode 5 is returned as 5.
            var statusCode = ErrorCodeCritical;

            if (ex is Win32Exception win32Exception)
            {
                statusCode = (uint)win32Exception.NativeErrorCode;
            }

            Logger.Error(
                ex,
                "Service encountered exception when executing {FilePath} with arguments {Arguments}, ErrorCode=0x{ErrorCode:x8}",
                filePath,
                arguments,
                statusCode);

            // The copied file is kept when a CryptographicException is caught and deleted for any
            // other exception, as long as a path was reached.
            if (ex is CryptographicException)
            {
                statusCode = ErrorMessage80096005;
            }
            else
            {
                this.DeleteFile(filePath);
            }

            // A CommunicationException is reported to the caller as ErrorCodeErrorSuccess, after
            // the cleanup above.
            if (ex is CommunicationException)
            {
                return ErrorCodeErrorSuccess;
            }

            Logger.Information(
                "Returning error code {ErrorCode:x8} from {MethodName}",
                statusCode,
                nameof(this.ExecuteInstall));
            return statusCode;
        }
    }
    
    /// <summary>
    /// The check runs on the raw string and the result is trimmed afterwards. For example, "
    /// C:\a\setup.exe " passes the check if PathHelper accepts it and comes back as
    /// "C:\a\setup.exe".
    /// </summary>
    private static bool TryValidate(string filePath, [NotNullWhen(true)] out string? validFilePath)
    {
        if (!PathHelper.IsValidFilePath(filePath))
        {
            validFilePath = string.Empty;
            return false;
        }

        validFilePath = filePath.Trim();
        return true;
    }

    private uint ShowBootstrapperAsLoggedInUser(
        uint desktopSessionId,
        string filePath,
        InstallerArguments installerArguments,
        IInstallationCallback installationCallback)
    {
        var arguments = installerArguments.Arguments;
        // The command line is the path, quoted if needed, plus a space and the arguments. For
        // example, C:\My Dir\s.exe with /quiet becomes "C:\My Dir\s.exe" /quiet.
        if (!this.localSystem.TryCreateProcessAsUser(
                QuotePathIfNecessary(filePath) + " " + arguments,
                desktopSessionId, out var handle))
        {
            Logger.Error(
                "Service failed to start impersonated bootstrapper process for {FilePath} with arguments {Arguments} while running as SYSTEM",
                filePath,
                arguments);
            this.DeleteFile(filePath);
            return ErrorCodeCritical;
        }

        // The using disposes the process handle on every exit path, including the early return
        // when the exit code cannot be read.
        using (handle)
        {
            Logger.Information(
                "Service waiting for impersonated bootstrapper process to exit for {FilePath} with arguments {Arguments} while running as SYSTEM",
                filePath,
                arguments);

            // Runs after the process has started and before the wait, so the embedded runner works
            // while the bootstrapper is alive.
            RunBurnEmbeddedInstaller(installerArguments.EmbeddedArguments, installationCallback);

            // Blocks with no timeout until the process exits.
            handle.WaitOne();

            if (!this.localSystem.GetExitCodeProcess(handle, out var exitCode))
            {
                Logger.Error(
                    "Failed to get impersonated process exit code while running as SYSTEM for {FilePath} with arguments {Arguments}",
                    filePath,
                    arguments);
                this.DeleteFile(filePath);
                return ErrorCodeCritical;
            }

            // On success the copied file is not deleted here.
            return exitCode;
        }
    }

    private uint ShowBootstrapper(
        string filePath,
        InstallerArguments installerArguments,
        IInstallationCallback installationCallback)
    {
        var arguments = installerArguments.Arguments;

        // UseShellExecute is false, so the file is started directly rather than through the shell.
        var processStartInfo = new ProcessStartInfo
        {
            FileName = QuotePathIfNecessary(filePath),
            Arguments = arguments,
            UseShellExecute = false,
        };

        using (var process = this.processFactory.Create(processStartInfo))
        {
            if (!process.Start())
            {
                Logger.Error(
                    "Service failed to start bootstrapper process for {FilePath} with arguments {Arguments}",
                    filePath,
                    arguments);
                this.DeleteFile(filePath);
                return ErrorCodeCritical;
            }

            Logger.Information(
                "Service waiting for bootstrapper process to exit for {FilePath} with arguments {Arguments}",
                filePath,
                arguments);

            // As in the SYSTEM path, this runs between start and wait so it overlaps the running
            // bootstrapper.
            RunBurnEmbeddedInstaller(installerArguments.EmbeddedArguments, installationCallback);

            process.WaitForExit();
            // The signed exit code is reinterpreted as unsigned. For example, -1 becomes
            // 0xFFFFFFFF, which equals ErrorCodeCritical and takes the early return in
            // ExecuteInstall.
            return (uint) process.ExitCode;
        }
    }

    /// <summary>
    /// Does nothing when the resolved arguments carry no embedded part.
    /// </summary>
    private static void RunBurnEmbeddedInstaller(BurnEmbeddedArguments? embeddedArguments, IInstallationCallback installationCallback)
    {
        if (embeddedArguments is null)
        {
            return;
        }

        var runner = new BurnEmbeddedRunner(embeddedArguments, installationCallback);
        runner.Run();
    }

    private static string QuotePathIfNecessary(string filePath)
    {
        // Only a space triggers quoting, and a path that already has quotes is quoted again. For
        // example, C:\Temp\a.exe is left as is, while C:\My Files\a.exe becomes "C:\My
        // Files\a.exe".
        return filePath.Contains(' ') ? '"' + filePath + '"' : filePath;
    }

    private void DeleteFile(string filePath)
    {
        if (filePath == UntrustedPath)
        {
            return;
        }

        Logger.Information("Service deleting bootstrapper: {FilePath}", filePath);

        // The result is only logged; a failed delete does not change the status returned to the
        // caller.
        var deleted = this.fileSystemCleaner.TryDeleteFile(filePath);
        Logger.Information(
            "Service was able to delete bootstrapper: {FilePath}? {Deleted}",
            filePath,
            deleted);
    }

    /// <summary>
    /// Reports the embedded certificate's thumbprint, not that of any certificate in the trusted
    /// set.
    /// </summary>
    public string GetThumbprint()
    {
        Logger.Information("Service.GetThumbprint() returned {Thumbprint}", this.clientCertificate.Thumbprint);
        return this.clientCertificate.Thumbprint;
    }

    /// <inheritdoc />
    public void SetValidCertificates(string signedJson)
    {
        // The payload is JSON with base64 message and signature fields; the message decodes to a
        // UTF-8 JSON array of PEM certificate strings.
        var serializer = new RubyCaseJsonConvertSerializer();
        // Malformed JSON gives an empty object, so both fields are null and empty byte arrays go
        // to the verifier.
        var obj = FromJson(serializer, signedJson);
        var messageBytes = Convert.FromBase64String(obj.message ?? string.Empty);
        var signatureBytes = Convert.FromBase64String(obj.signature ?? string.Empty);

        // The signature is checked over the raw decoded message bytes with the embedded
        // certificate's RSA public key. A failed check only logs and leaves the current trusted
        // set unchanged.
        var signer = SignerUtilities.GetSigner("SHA-256withRSA");
        signer.Init(false, GetRsaPublicKey(this.clientCertificate));
        signer.BlockUpdate(messageBytes, 0, messageBytes.Length);
        if (!signer.VerifySignature(signatureBytes))
        {
            Logger.Error("Service.SetValidCertificates(signedJson) could not verify signature of {SignedJson}", signedJson);
            return;
        }

        var certsPem = serializer.Deserialize<List<string>>(Encoding.UTF8.GetString(messageBytes));
        lock (this.certificates)
        {
            // The set is cleared before the PEM strings are parsed. Because Select is lazy, a
            // FromPem failure inside UnionWith leaves the set empty or only partly filled.
            // Duplicate certificates collapse under X509Certificate2 equality.
            this.certificates.Clear();
            this.certificates.UnionWith(certsPem.Select(FromPem));
        }
    }

    /// <summary>
    /// Supplies the fixed PEM that the constructor parses into clientCertificate.
    /// </summary>
    private static string GetApiCertificate()
    {
        return
"""
-----BEGIN CERTIFICATE-----
MIIEGjCCAwICCQC5uXoVDStwAzANBgkqhkiG9w0BAQsFADCBzjELMAkGA1UEBhMC
VVMxETAPBgNVBAgMCE5ldyBZb3JrMREwDwYDVQQHDAhOZXcgWW9yazEgMB4GA1UE
CgwXQXJ0aWN1bGF0ZSBHbG9iYWwsIEluYy4xHTAbBgNVBAsMFFBsYXRmb3JtIEVu
Z2luZWVyaW5nMSQwIgYDVQQDDBszNjAtcHJvZHVjdHMuYXJ0aWN1bGF0ZS5jb20x
MjAwBgkqhkiG9w0BCQEWI3BsYXRmb3JtKzM2MHByb2R1Y3RzQGFydGljdWxhdGUu
Y29tMB4XDTIxMDEwNzE4NTYzMFoXDTIyMDMxOTE4NTYzMFowgc4xCzAJBgNVBAYT
AlVTMREwDwYDVQQIDAhOZXcgWW9yazERMA8GA1UEBwwITmV3IFlvcmsxIDAeBgNV
BAoMF0FydGljdWxhdGUgR2xvYmFsLCBJbmMuMR0wGwYDVQQLDBRQbGF0Zm9ybSBF
bmdpbmVlcmluZzEkMCIGA1UEAwwbMzYwLXByb2R1Y3RzLmFydGljdWxhdGUuY29t
MTIwMAYJKoZIhvcNAQkBFiNwbGF0Zm9ybSszNjBwcm9kdWN0c0BhcnRpY3VsYXRl
LmNvbTCCASIwDQYJKoZIhvcNAQEBBQADggEPADCCAQoCggEBAJxyybn9IJsUro2G
1L67yQ+XP4dxeEgMK7VL9huRqthgqKN7xvfF3dpTS3UVzmacCMSCvgbPDGYB/X+M
ajVh9UWUhM4/7mG/8VdaXggm7qTs3n0bu9loVA8SvCaulKvZaYUgILFFsEDxWahG
DlI8AwX4IHD2kEcrYbA6ImqVpTRT3ToKe/rAgQejm0r0LmuwbwpOT/73NYIjNDnx
j+ZtdR4ivabiILTMy3JcNqGiG05R3AjujLOj2NCuqdmjwjInHZuBW5TzVGqD1YjP
uvntzGKiMgEu991o9HGrBV6blI0ZO6iI7Dz2Xcpym+wGEseMX1ebJRHN6t3p5PzB
yxUncQcCAwEAATANBgkqhkiG9w0BAQsFAAOCAQEAgjP/ySgEiMajvdEh8ikLYEiZ
1D6nHI2ZBhEY3303LzhNgPVyuCsjcfH1w8znLtfPjH5WCNA5iASLvLFMHeZTvhHw
Nl+nmJsSPUi75yfQoV02YbRKow2bkZc6zUKYsdz38yNRNtvVOdoJsf0s8y0t8DF0
/O8dnqJNFtO8PLSyrxudTHiCoQN+bBHUtMjc8PeI5XYnYvrNDM/f+II1/dErhGXk
uD/N/O61DaOA2wV03eaP74H41FNJLnngkl4SmqgqW2PpwvwlzDb37WrZboMiSUJf
m4TItgpSLRcCZfoR7tYfEsUtju2JCRDk1hN/+THbsj02MYNtiydSiE+UF6yLMw==
-----END CERTIFICATE-----
"""
        ;
    }

    private static ValidCertsJson FromJson(ISerializer serializer, string json)
    {
        try
        {
            // Only SerializationException is caught; any other deserializer exception reaches the
            // caller of SetValidCertificates.
            return serializer.Deserialize<ValidCertsJson>(json);
        }
        catch (System.Runtime.Serialization.SerializationException)
        {
            return new ValidCertsJson();
        }
    }

    /// <summary>
    /// The lowercase property names are what the serializer maps to the payload's keys.
    /// </summary>
    private sealed class ValidCertsJson
    {
        public string? message { get; set; }

        public string? signature { get; set; }
    }

    private static X509Certificate2 FromPem(string pem)
    {
        // The Singleline pattern lets the capture span line breaks; all whitespace is removed and
        // the rest is base64-decoded into DER bytes. The greedy capture runs from the first BEGIN
        // marker to the last END marker, so a string holding several certificates yields text with
        // inner markers and will not decode. A string without markers yields empty input.
        return new X509Certificate2(
            Convert.FromBase64String(
                Regex.Replace(
                    Regex.Match(pem, "-----BEGIN CERTIFICATE-----(.*)-----END CERTIFICATE-----", RegexOptions.Singleline).Groups[1].Value,
                    @"\s+", string.Empty)));
    }

    private static RsaKeyParameters GetRsaPublicKey(X509Certificate2 certificate)
    {
        // A certificate without an RSA key throws here, which SetValidCertificates does not catch.
        using var rsa = certificate.GetRSAPublicKey()
            ?? throw new CryptographicException("Certificate using unexpected algorithm.");
        RSAParameters parameters = rsa.ExportParameters(false);
        // Sign 1 reads the big-endian bytes as a positive magnitude, so a modulus whose top byte
        // is 0x80 or above is not taken as negative by BouncyCastle.
        var modulus = new BigInteger(1, parameters.Modulus!);
        var exponent = new BigInteger(1, parameters.Exponent!);
        // The first argument false marks these as public-key parameters, as signer.Init(false,
        // ...) needs for verification.
        return new RsaKeyParameters(false, modulus, exponent);
    }
}
