/*
 * A new-feature callout that is not suppressed for localization demo files and can be shown and
 * positioned once a base location component exists. CloseForProjectChange closes the current host
 * window and resets tracking. It then hooks the update, move, resize and view-change events again,
 * so a later project can bring the callout back. DismissCalloutWindow turns ShouldCalloutBeShown
 * off and leaves the events unhooked.
 */
using System;
using System.Windows;
using Zaldaren.Enums;
using Zaldaren.IO;
using Zaldaren.Model;

namespace Zaldaren.Wpf.ViewModel;

public sealed class LocalizationPlgCalloutViewModel : NewFeatureCalloutViewModel
{
    public LocalizationPlgCalloutViewModel(
        Func<System.Windows.Forms.Form?> owner,
        Func<CalloutPositions, System.Drawing.Point> offset,
        Func<bool> shouldShow,
        ISettingPersistence settingPersistence,
        IStandardAnalytics standardAnalytics)
        : base(owner, offset, shouldShow, settingPersistence, standardAnalytics)
    {
    }

    protected override bool ShouldSuppressForLocalizationDemoFile()
    {
        return false;
    }

    protected override bool IsBaseLocationSatisfiedForShowAndLayout()
    {
        return BaseLocationComponent is not null;
    }

    public void CloseForProjectChange()
    {
        if (hostWindow is null)
        {
            return;
        }

        // The close runs synchronously on the window's dispatcher thread before HostWindow is
        // cleared.
        hostWindow.Dispatcher.Invoke(hostWindow.Close);
        HostWindow = null;
        ResetTooltipTracking();
        UnsubscribeEvents();

        if (BaseLocationComponent is not null)
        {
            BaseLocationComponent.UpdateCallout += DisplayHostWindow;
        }

        var ownerForm = Owner;
        if (ownerForm is not null)
        {
            ownerForm.Move += UpdateLocation;
            ownerForm.Resize += UpdateLocation;
        }

        if (ownerForm is IViewChangedSource viewChangedSource)
        {
            viewChangedSource.ViewChanged += DisplayHostWindow;
        }
    }

    private bool HasCalloutHostInstance => hostWindow is not null;

    public override void DismissCalloutWindow()
    {
        if (!HasCalloutHostInstance)
        {
            return;
        }

        // Clearing this flag is what sets a dismissal apart from a project-change close, which
        // leaves the flag as it was.
        if (ShouldCalloutBeShown)
        {
            ShouldCalloutBeShown = false;
        }

        HostWindow!.Dispatcher.Invoke(HostWindow.Close);
        HostWindow = null;
        ResetTooltipTracking();
        UnsubscribeEvents();
    }
}
