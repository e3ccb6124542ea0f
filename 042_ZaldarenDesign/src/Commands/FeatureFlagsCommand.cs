/*
 * Opens the feature flag editor window. The command is available in debug builds, on the local,
 * canary or dev channels (ignoring case), or for internal staff when at least one flag has a value
 * set from somewhere other than its default. Availability is computed once in the constructor; the
 * update step does nothing and no events are subscribed. The editor form is created on demand and
 * shown non-modally. When it closes, it is disposed and cleared, so the next execution builds a
 * fresh one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Zaldaren.Configuration;
using static Zaldaren.Configuration.Instances;
using Zaldaren.Configuration.Internal;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Resources;
using Zaldaren.ThreeSixty.Remoting.Model;

using Autofac;

namespace Zaldaren.Design.Commands;

public sealed partial class FeatureFlagsCommand : BaseCommand
{
    private static readonly ISet<string> InternalChannels = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase)
                                                            {
                                                                "local",
                                                                "canary",
                                                                "dev"
                                                            };

    private static bool IsStaff
    {
        get
        {
            return ContainerFactoryBase.Container.Resolve<IIdentification>().IsInternal;
        }
    }

    private static bool CommandAvailable
    {
        get
        {
            List<IFeatureFlag<IMutability>> featureFlags = Features.Flags.ToList();
            // The flag list is materialized once, so the source of each flag is queried only until
            // a visible one is found.
            bool visibleFlagsExist = featureFlags.Count > 0 && featureFlags.Any(IsVisibleFlag);

            // Outside debug builds and internal channels, being staff is not enough: the user also
            // needs at least one flag that is not at its default.
            return (Zaldaren.Configuration.Instances.BuildConfiguration.IsDebug || InternalChannels.Contains(ContainerFactoryBase.Container.Resolve<ISubscriptionChannelInformation>().ChannelId)) ||
                   IsStaff && visibleFlagsExist;
        }
    }

    private static FeatureFlagSource GetFeatureFlagSource(IFeatureFlag<IMutability> featureFlag)
    {
        return Zaldaren.Configuration.Instances.FeatureFlagService.GetSource(featureFlag);
    }

    /// <summary>
    /// A flag shows for staff when something set it: its value does not come from its default.
    /// </summary>
    private static bool IsVisibleFlag(IFeatureFlag<IMutability> featureFlag)
    {
        return GetFeatureFlagSource(featureFlag) != FeatureFlagSource.DefaultValue;
    }

    /// <summary>
    /// Reuses the open editor if one exists, so repeated execution shows the same window instead of
    /// opening a second.
    /// </summary>
    private Form Editor
    {
        get
        {
            if (editor is not null)
            {
                return editor;
            }

            editor = new FeatureFlagEditor(
                Zaldaren.Configuration.Instances.FeatureFlagService,
                ContainerFactoryBase.Container.Resolve<IFeaturePrerequisiteCriteria>(),
                ContainerFactoryBase.Container.Resolve<ILocalizationTestOverrideRegistry>(),
                ContainerFactoryBase.Container.Resolve<IRemotingService>(),
                MainForm);
            // Clearing the field on close lets the next access create a new editor instead of
            // returning a disposed form.
            editor.FormClosed += (_, _) =>
            {
                editor.Dispose();
                editor = null;
            };

            return editor;
        }
    }

    private Form? editor;

    internal FeatureFlagsCommand()
    {
        Shortcut = Shortcut.None;
        Events = ProjectEvent.None;
        // Evaluated once here. Since OnUpdate is empty and Events is None, the state stays fixed
        // for this instance.
        Visible = Enabled = CommandAvailable;
    }

    public override string Text
    {
        get { return "Feature Flags"; }
    }

    public override string? ToolTipTitle
    {
        get { return string.Empty; }
    }

    protected override void OnExecute(params object?[]?values)
    {
        Editor.Show();
    }

    protected override void OnUpdate() {}
}
