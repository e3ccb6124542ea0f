/*
 * Classifies slide layers by their role string and the kind of slide they sit on, and sets or
 * clears a layer's background fill when it is shown as a layer or a dialog. GetType produces the
 * SlideLayerType that the feedback and base-layer checks build on, so changing its mapping changes
 * those checks too.
 */
using System;
using System.Drawing;
using Zaldaren.Enums;
using Zaldaren.Timeline.Interfaces.Model;

namespace Zaldaren.Design.UI.SlideLayers;

public static class SlideLayerHelper
{
    #region Methods

    /// <summary>
    /// Black at alpha 204 of 255, about 80% opaque; UpdateBackgroundColor matches fills against
    /// this exact value to tell its own dialog fill from a user fill.
    /// </summary>
    public static readonly ThemeColor DialogBackgroundColor = ThemeColor.FromColor(Color.FromArgb(204, 0, 0, 0), 100000);

    public static SlideLayerType GetType(IHasRole hasRole)
    {
        // Named roles decide first; other roles, and empty or Blank roles that no case claims,
        // fall through to the SlideBase type checks below.
        switch (hasRole.Role)
        {      
            case "":
                // An empty role on an ISubSlide skips every case here and falls through to the
                // checks after the switch.
                if (hasRole.SlideBase is not (ILayout or ISubSlide))
                {
                    return SlideLayerType.SlideBaseLayer;
                }
                
                if (hasRole.SlideBase is ILayout { MasterSlide.Role: "Feedback" })
                {
                    return SlideLayerType.FeedbackLayout;
                }
                
                if (hasRole.SlideBase is ILayout layout && layout.MasterSlide?.Role != "Feedback")
                {
                    return SlideLayerType.SlideMasterLayout;
                }
                
                break;
            case "Blank":
                
                if (hasRole.SlideBase is ILayout { MasterSlide.Role: "Feedback" })
                {
                    return SlideLayerType.FeedbackLayout;
                }
                
                if (hasRole.SlideBase is ILayout blankLayout && blankLayout.MasterSlide?.Role != "Feedback")
                {
                    return SlideLayerType.SlideMasterLayout;
                }
                
                break;
            case "Feedback":
                
                return SlideLayerType.FeedbackMaster;
            
            case "TryAgain" or "ThankYou" or "Correct" or "Incorrect" or "Review":
                return SlideLayerType.FeedbackLayout;
        }
        if (hasRole.SlideBase is IMasterSlide)
        {
            return SlideLayerType.SlideMaster;
        }
        
        if (hasRole.SlideBase is ILayout)
        {
            return SlideLayerType.SlideMasterLayout;
        }
        
        return SlideLayerType.SubSlide;

    }

    public static bool IsFeedbackMasterOrLayout(IHasRole slide) => IsFeedbackMasterOrLayout(GetType(slide));

    public static bool IsFeedbackMasterOrLayout(ISlideLayer slideLayer) => IsFeedbackMasterOrLayout(slideLayer.Type);

    /// <summary>
    /// Short-circuits, so the cast only runs when both arguments are the same object; manager must
    /// then implement IHasRole or the cast throws.
    /// </summary>
    public static bool IsBaseLayer(ITimeManager manager, ITimeManagerController slide)
        => ReferenceEquals(manager, slide) && !IsFeedbackMasterOrLayout((IHasRole)manager);

    internal static bool IsFeedbackMasterOrLayout(SlideLayerType type)
    {
        return type is SlideLayerType.FeedbackLayout or SlideLayerType.FeedbackMaster;
    }
    
    internal static bool IsSlideBaseLayerOrSubSlide(SlideLayerType type)
    {
        return type is SlideLayerType.SlideBaseLayer or SlideLayerType.SubSlide;
    }


    public static void UpdateBackgroundColor(SlideLayerPresentAs presentAs, IAppearance appearance)
    {
        switch (presentAs)
        {
            case SlideLayerPresentAs.Layer:
                // Only the exact dialog color is cleared, so a solid fill the user picked survives
                // switching to Layer.
                if (appearance.FillType == FillType.Solid && appearance.SolidFill.Color == DialogBackgroundColor)
                {
                    appearance.FillType = FillType.None;
                }
                
                break;
            case SlideLayerPresentAs.Dialog:
                // An existing fill is kept and only an empty background gets the dialog color, so
                // Dialog then Layer restores None.
                if (appearance.FillType != FillType.None)
                {
                    break;
                }
                
                appearance.FillType = FillType.Solid;
                appearance.SolidFill.Color = DialogBackgroundColor;
                
                break;
            default:
                throw new NotImplementedException("presentAs not implemented");
        }
    }

    #endregion Methods
}
