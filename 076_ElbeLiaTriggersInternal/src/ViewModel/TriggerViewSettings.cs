/*
 * Holds trigger list view settings. The classic-view flag is stored as text in a workspace file
 * setting, while the collapsed state of object groups per slide is passed through to an
 * ICollapsedPersistence.
 */
using System;
using System.Globalization;
using Zaldaren.Design.Triggers;
using Zaldaren.Model;

namespace ElbeLia.Triggers.Internal.ViewModel;

/// <summary>
/// Stores trigger view settings that persist to the project file.
/// </summary>
internal sealed class TriggerViewSettings : ITriggerViewSettings {
    private const bool ClassicViewDefault = true;
    private readonly IWorkspace workspace;
    private readonly ICollapsedPersistence collapsedPersistence;

    private static class Keys {
        public const string ClassicViewWorkspaceSetting = "triggerslistClassicView";
    }

    public bool ClassicView {
        get {
            // A missing setting yields the default's text, and text that does not parse also falls
            // back to true, so the list starts in classic view.
            if (!Boolean.TryParse(workspace.GetFileSetting(Keys.ClassicViewWorkspaceSetting, ClassicViewDefault.ToString()), out bool value))
            {
                value = ClassicViewDefault;
            }
            return value;

        }
        set {
            // Skips the write when the stored value already matches, so an unchanged value causes
            // no setting change.
            if (ClassicView == value) {
                return;
            }
            // Invariant culture gives "True" or "False", which Boolean.TryParse reads back in the
            // getter.
            workspace.SetFileSetting(Keys.ClassicViewWorkspaceSetting, value.ToString(CultureInfo.InvariantCulture));
        }
    }

    public TriggerViewSettings(IWorkspace workspace, ICollapsedPersistence collapsedPersistence) {
        this.workspace = workspace;
        this.collapsedPersistence = collapsedPersistence;
    }

    public void SaveCollapsed(bool collapsed, IObjectGroupKey groupKey, ISlide slide)
        => collapsedPersistence.Save(collapsed, groupKey, slide);

    public bool GetCollapsed(IObjectGroupKey groupKey, ISlide slide) => collapsedPersistence.Get(groupKey, slide);
}
