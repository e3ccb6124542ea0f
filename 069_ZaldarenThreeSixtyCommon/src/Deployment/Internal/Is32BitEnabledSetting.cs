/*
 * Persists whether 32-bit product support is enabled and notifies listeners when the stored value
 * actually changes. On construction, an enabled setting is checked against the machine: it stays
 * enabled only if a stable x86 Storyline version is detected, and is otherwise written back as
 * false.
 */
using System;
using Zaldaren.Configuration;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Common.Deployment.Internal
{
    internal sealed class Is32BitEnabledSetting :
        IIs32BitEnabledSetting
    {
        private const string Is32BitEnabledKey = "Is32BitEnabled";
        private readonly ISettings settings;

        public event EventHandler<bool> Is32BitEnabledChanged;

        public bool Is32BitEnabled
        {
            get
            {
                // A missing value is read through the default string for false, so it yields
                // false; a stored value that is not a valid boolean falls through and yields true.
                if (bool.TryParse(
                        settings.Read(settingName: Is32BitEnabledKey, defaultValue: false.ToString())?.ToString(),
                        result: out bool is32BitEnabled))
                {
                    return is32BitEnabled;
                }

                return true;
            }
            set
            {
                // Writes happen and the event is raised only on a real change, so setting the same
                // value again is silent.
                if (Is32BitEnabled == value)
                {
                    return;
                }

                settings.Write(settingName: Is32BitEnabledKey, value: value);
                Is32BitEnabledChanged?.Invoke(sender: this, e: value);
            }
        }

        public Is32BitEnabledSetting(ISettings settings,
                                     IProductStateDetector productStateDetector)
        {
            this.settings = settings;

            // Only an enabled value is re-checked, so this can turn true into false but never
            // false into true; no handler can be attached yet, so that change raises no event
            // anyone sees.
            if (Is32BitEnabled)
            {
                Is32BitEnabled = productStateDetector.DetectVersion(family: ProductFamily.Storyline,
                                                                    channel: ProductChannel.Stable,
                                                                    architecture: System.Runtime.InteropServices.Architecture.X86) != null;
            }
        }
    }
}
