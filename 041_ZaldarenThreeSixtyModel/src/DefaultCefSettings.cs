/*
 * Builds the Chromium settings for the embedded browser: the constructor fixes paths, logging,
 * user agent and a set of command-line switches, and the public toggles later add or remove single
 * switches. Switch values come from one static table, so setting a switch twice leaves one entry
 * and clearing an absent one does nothing.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.IO;
using Zaldaren.Model;

namespace Zaldaren.ThreeSixty.Model
{
    public sealed class DefaultCefSettings : CefSharp.CefSettingsBase
    {
        /// <summary>
        /// Port used when remote debugging is turned on; 0 in RemoteDebuggingPort means off.
        /// </summary>
        private const int DefaultRemoteDebuggingPort = 8088;
        private const string DisableGpuCommandLineArgKey = "disable-gpu";
        private const string DisableGpuCompositingCommandLineArgKey = "disable-gpu-compositing";
        private const string DisableShaderDiskCacheCommandLineKey = "disable-gpu-shader-disk-cache";
        private const string DisableComponentUpdateCommandLineArgKey = "disable-component-update";
        private const string AllowFileAccessFromFilesCommandLineArgKey = "allow-file-access-from-files";
        private const string DisableAutoplayPolicyCommandLineArgKey = "autoplay-policy";
        private const string DisableAutoplayPolicyCommandLineArgValue = "no-user-gesture-required";
        private const string DisableRendererAccessibility = "disable-renderer-accessibility";
        private const string DisableMDNS = "WebRtcHideLocalIpsWithMdns";
        private const string DisableLocalNetworkAccessChecks = "LocalNetworkAccessChecks";
        private const string DisableFeatures = "disable-features";
        private const string ForceLightMode = "force-light-mode";
        /// <summary>
        /// Value written for each switch by SetCommandLineArg, where an empty value means a bare
        /// switch. Any key passed there must appear here, or the lookup throws
        /// KeyNotFoundException.
        /// </summary>
        private static readonly IDictionary<string, string> CommandLineArgumentValues = new Dictionary<string, string>
        {
            {DisableGpuCommandLineArgKey, string.Empty},
            {DisableGpuCompositingCommandLineArgKey, string.Empty},
            {DisableShaderDiskCacheCommandLineKey, string.Empty},
            {DisableAutoplayPolicyCommandLineArgKey, DisableAutoplayPolicyCommandLineArgValue},
            {DisableComponentUpdateCommandLineArgKey, string.Empty},
            {AllowFileAccessFromFilesCommandLineArgKey, string.Empty},
            {DisableRendererAccessibility, string.Empty},
            { ForceLightMode, string.Empty}
        };

        /// <summary>
        /// Derived from the port, not stored: any nonzero port reads as true, even one other than
        /// 8088, and setting false writes 0.
        /// </summary>
        public bool EnableRemoteDebugging
        {
            get => RemoteDebuggingPort != 0;
            set => RemoteDebuggingPort = value ? DefaultRemoteDebuggingPort : 0;
        }

        /// <summary>
        /// Tracks only the disable-gpu switch; turning the GPU on removes it but leaves the
        /// compositing and shader-cache switches in place.
        /// </summary>
        public bool EnableGpu
        {
            get => !CefCommandLineArgs.ContainsKey(DisableGpuCommandLineArgKey);
            set => SetOrClearCommandLineArgument(DisableGpuCommandLineArgKey, !value);
        }

        public bool EnableAccessibility
        {
            get => !CefCommandLineArgs.ContainsKey(DisableRendererAccessibility);
            set => SetOrClearCommandLineArgument(DisableRendererAccessibility, !value);
        }

        /// <summary>
        /// The setter registers each scheme in turn and never clears earlier ones, so assigning
        /// twice accumulates schemes.
        /// </summary>
        public IEnumerable<CefSharp.CefCustomScheme> CustomSchemes
        {
            get => CefCustomSchemes;
            set
            {
                foreach (var scheme in value)
                {
                    RegisterScheme(scheme);
                }
            }
        }

        /// <summary>
        /// Comma-separated list for disable-features: a debug build with AllowLocalNetworkAccess
        /// available gets both feature names, any other build only the mDNS one.
        /// </summary>
        private static string DisableFeaturesValue
        {
            get
            {
                if (BuildConfiguration.IsDebug && Features.AllowLocalNetworkAccess.IsAvailable())
                {
                    return $"{DisableMDNS},{DisableLocalNetworkAccessChecks}";
                }

                return DisableMDNS;
            }
        }

        public DefaultCefSettings(IProductInformation productInformation, string logFilePath)
        {
            // These are static CefSharpSettings, so the zero WCF timeout applies process-wide, not
            // just to this instance.
            CefSharp.CefSharpSettings.WcfEnabled = true;
            CefSharp.CefSharpSettings.WcfTimeout = TimeSpan.Zero;

            LocalesDirPath = ChromiumHelper.ChromiumFolderPath;

            // Chrome runtime style does not still work in WPF-OSR mode
            // since Chrome is still rendered in a real OS window under OSR mode.
            CefSharp.CefSharpSettings.RuntimeStyle = CefSharp.CefRuntimeStyle.Alloy;

            // So that Cef doesn't initialise a primary GL context, allowing us to choose what we need.
            WindowlessRenderingEnabled = true;

            // Necessary because we are using different caches for each profile and this is necessary to differentiate
            // This has to be unique per profile (or there has to be some other method to identify different cache path)
            RootCachePath = PathHelper.GetTempFolder().FullName;

            LogFile = logFilePath;

            LogSeverity = Features.VerboseChromiumLogging.IsAvailable()
              ? CefSharp.LogSeverity.Verbose
              : CefSharp.LogSeverity.Default;

            // Only the product part loses spaces: a product named "Foo Bar" at version 1.2.3 gives
            // "Chrome/<version> FooBar/1.2.3", keeping the space between the two parts.
            string userAgent = $"Chrome/{CefSharp.Cef.ChromiumVersion} " + $"{productInformation.ProductName}/{productInformation.AssemblyVersion}".Replace(" ", string.Empty);

            UserAgentProduct = userAgent;
            SetCommandLineArg(DisableAutoplayPolicyCommandLineArgKey);
            SetCommandLineArg(DisableGpuCommandLineArgKey);
            SetCommandLineArg(DisableGpuCompositingCommandLineArgKey);
            SetCommandLineArg(DisableShaderDiskCacheCommandLineKey);
            SetCommandLineArg(DisableComponentUpdateCommandLineArgKey);
            SetCommandLineArg(AllowFileAccessFromFilesCommandLineArgKey);
            EnableAccessibility = false;
            // Added directly because its value is computed, not taken from the static table.
            CefCommandLineArgs.Add(DisableFeatures, DisableFeaturesValue);
            SetCommandLineArg(ForceLightMode);
            // The single-argument Add puts in a switch with no value, outside the table and the
            // toggles.
            CefCommandLineArgs.Add("do-not-de-elevate");
        }

        /// <summary>
        /// Routes the boolean toggles: true adds the switch with its table value, false removes it.
        /// </summary>
        private void SetOrClearCommandLineArgument(string commandLineKey, bool shouldSet)
        {
            if (shouldSet)
            {
                SetCommandLineArg(commandLineKey);
            }
            else
            {
                ClearCommandLineArg(commandLineKey);
            }
        }

        /// <summary>
        /// Returns early when the switch already exists, so a value already present, even one set
        /// elsewhere, is kept, not overwritten.
        /// </summary>
        private void SetCommandLineArg(string argumentKey)
        {
            if (this.CefCommandLineArgs.ContainsKey(argumentKey))
            {
                return;
            }

            this.CefCommandLineArgs.Add(argumentKey, CommandLineArgumentValues[argumentKey]);
        }

        /// <summary>
        /// Returns early when the switch is absent, so repeated clears change nothing.
        /// </summary>
        private void ClearCommandLineArg(string argumentKey)
        {
            if (!this.CefCommandLineArgs.ContainsKey(argumentKey))
            {
                return;
            }

            this.CefCommandLineArgs.Remove(argumentKey);
        }
    }
}
