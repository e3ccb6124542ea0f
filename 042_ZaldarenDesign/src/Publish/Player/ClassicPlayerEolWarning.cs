/*
 * Decides whether to show a prompt steering a project away from the classic player, and records
 * the user's choice. WarnClassicPlayerEol first checks an opt-out version persisted through
 * IProductChannelSettings and a per-session list of project GUIDs. Only if both checks pass and
 * the project is classic, or is being switched to classic, does it show a Yes/No dialog with a
 * "don't ask again" checkbox. Ticking the box stores the current major.minor assembly version,
 * which silences the prompt until that version changes. Each shown prompt is reported to
 * analytics, and the Yes answer is returned to the caller.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Design.Properties;
using Zaldaren.Model.Player;
using Zaldaren.Windows.Forms;
using Autofac;
using static Zaldaren.Instances;

namespace Zaldaren.Design.Publish.Player;

using Resources = Zaldaren.Design.Properties.Resources;

internal static class ClassicPlayerEolWarning
{
    private const string LastOptOutVersionPropertyName = "ClassicEOLWarningOptOutVersion";
    private const string DefaultLastOptOutVersion = "0.0";
    private const int VersionFieldCount = 2;

    private const string ChangingToClassicContext = "ChangingToClassic";
    private const string KeepingClassicContext = "KeepingClassic";

    /// <summary>
    /// Process-wide record of projects already considered this session; it is static and nothing in
    /// this class clears it.
    /// </summary>
    private static readonly List<Guid> checkedProjectGuids = [];

    private static IProductChannelSettings settings;

    private static IProductChannelSettings Settings => settings ??= ContainerFactoryBase.Container.Resolve<IProductChannelSettings>();

    // e.g., 6.124
    private static string currentVersionValue;

    private static string CurrentVersionValue => currentVersionValue ??= typeof(ClassicPlayerEolWarning).Assembly.GetName().Version.ToString(VersionFieldCount);

    private static string LastOptOutVersion
    {
        // A missing value or a non-string setting falls back to "0.0".
        get => Settings.Read(LastOptOutVersionPropertyName, DefaultLastOptOutVersion) as string ?? DefaultLastOptOutVersion;
        set => Settings.Write(LastOptOutVersionPropertyName, value);
    }

    public static bool WarnClassicPlayerEol(IWin32Window parentWindow, bool changingToClassic = false)
    {
        // Order matters: because of the short-circuit, a project is recorded only when the user
        // has not opted out, and it is recorded even when it is not classic, so switching it to
        // classic later in the same session shows no prompt.
        if (HasOptedOutThisVersion() || HasCheckedProjectThisSession())
        {
            // Don't prompt if the user has opted out, or we've already previously checked this project
            return false;
        }

        if (ProjectFile.Current.Project.PlayerData.PlayerType == "classic" || changingToClassic)
        {
            var checkDoNotAskAgain = false;
            var useModern = MessageBoxEx.Show(
                owner: parentWindow ?? Form.ActiveForm,
                message: changingToClassic
                    ? Resources.ClassicPlayerWarningTextKeepModern
                    : Resources.ClassicPlayerWarningTextSwitchToModern,
                buttons: MessageBoxButtons.YesNo,
                icon: MessageBoxIcon.Question,
                isChecked: ref checkDoNotAskAgain,
                checkBoxText: Resources.DontAskAgainThisUpdate) == DialogResult.Yes;

            // The checkbox state comes back through the ref argument, and the opt-out is stored
            // whichever button was pressed.
            if (checkDoNotAskAgain)
            {
                LastOptOutVersion = CurrentVersionValue;
            }

            var changingToClassicContext = changingToClassic ? ChangingToClassicContext : KeepingClassicContext;
            Zaldaren.Instances.Analytics.Track(
                eventName: "classic-player-eol-warning",
                eventData: new Dictionary<string, object>
                {
                    { "project-id", ProjectFile.Current?.Project.Guid.ToString() },
                    { "classic-player-eol-warning-context", changingToClassicContext },
                    { "classic-player-eol-warning-use-modern", useModern }
                });

            // True only for Yes; every path that shows no dialog returns false.
            return useModern;
        }

        return false;
    }

    private static bool HasCheckedProjectThisSession()
    {
        if (checkedProjectGuids.Contains(ProjectFile.Current.Project.Guid))
        {
            return true;
        }

        checkedProjectGuids.Add(ProjectFile.Current.Project.Guid);
        return false;
    }

    private static bool HasOptedOutThisVersion()
    {
        // No stored value at all means the user has never opted out.
        if (!Settings.Exists(LastOptOutVersionPropertyName))
        {
            return false;
        }

        var currentVersion = LastOptOutVersion;
        // A stored value equal to the "0.0" default is treated as opted out for every version.
        if (currentVersion.Equals(DefaultLastOptOutVersion, StringComparison.Ordinal))
        {
            return true;
        }

        // Otherwise the stored text must parse as a Version whose major.minor equals the current
        // one; e.g. "6.124" matches 6.124 but not 6.125, and unparsable text never matches.
        return Version.TryParse(currentVersion, out var result) && result.ToString(VersionFieldCount) == CurrentVersionValue;
    }
}
