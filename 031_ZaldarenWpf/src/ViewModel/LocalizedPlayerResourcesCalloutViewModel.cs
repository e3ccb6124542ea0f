/*
 * Places a new-feature callout's host window next to its base component, and gives the base class
 * a location function that always returns Point.Empty. UpdateLocation moves the window only when
 * the callout should be shown and the base location permits layout. It shifts the window left when
 * needed, so that its right edge stays inside the working area of the owner's screen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Enums;
using Zaldaren.IO;
using Zaldaren.Model;

namespace Zaldaren.Wpf.ViewModel
{
    public sealed class LocalizedPlayerResourcesCalloutViewModel : NewFeatureCalloutViewModel
    {
        public LocalizedPlayerResourcesCalloutViewModel(Func<Form> owner,
            Func<bool> shouldShow,
            ISettingPersistence settingPersistence,
            IAnalytics standardAnalytics)
            : base(owner,
                _ => Point.Empty,
                shouldShow,
                settingPersistence,
                standardAnalytics)
        {
        }

        public override void UpdateLocation(object sender, EventArgs e)
        {
            if (ShouldCalloutBeShown && IsBaseLocationSatisfiedForShowAndLayout())
            {
                var p = BaseLocationComponent.GetLocationFromCalloutPosition(CalloutPosition);
                var desiredX = p.X + Offset.X;
                var screen = Screen.FromHandle(Owner.Handle);
                // For example, with a working-area Right of 1920, a width of 300 and a desiredX of
                // 1700, desiredX becomes 1620. The left edge is not clamped.
                if (desiredX + HostWindow.ActualWidth > screen.WorkingArea.Right)
                    desiredX = (int)(screen.WorkingArea.Right - HostWindow.ActualWidth);
                HostWindow.Left = desiredX;
                HostWindow.Top = p.Y + Offset.Y;
            }
        }
    }
}
