/*
 * A new-feature callout that stays eligible when a localization demo file is open and needs only a
 * base location component to show and lay out. Closing for a project change tears down the host
 * window like a dismissal. It then subscribes again to the base component, owner move and resize,
 * and view-change events, so the callout can appear again. Dismissing instead clears
 * ShouldCalloutBeShown and leaves the events unsubscribed.
 */
using System;
using System.Windows;
using Zaldaren.Enums;
using Zaldaren.IO;
using Zaldaren.Model;

namespace Zaldaren.Wpf.ViewModel;

public sealed class LocalizationDemoCalloutViewModel : NewFeatureCalloutViewModel
{
    public LocalizationDemoCalloutViewModel(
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

    public void CloseLocalizationDemoCalloutForProjectChange()
    {
        if (hostWindow is null)
        {
            return;
        }

        // Invoke runs Close synchronously on the window's own dispatcher thread, so the window is
        // closed before the reference is cleared.
        hostWindow.Dispatcher.Invoke(hostWindow.Close);
        HostWindow = null;
        ResetTooltipTracking();
        UnsubscribeEvents();

        // These subscriptions follow UnsubscribeEvents so the callout keeps reacting to
        // repositioning and view changes after the project changes.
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
