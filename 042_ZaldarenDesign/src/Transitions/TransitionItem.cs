/*
 * Static lookups that map a SlideTransition value to what the user interface and player need:
 * display text, tooltip, icon, player transition type, and flags for wipe, options and layers.
 * Most lookups are switches with one branch per value that throw NotImplementedException for
 * anything else. That means a new enum value needs a branch in each of them. HasOptions is the
 * only lookup that reads editor state, and only for Zoom.
 */
using Zaldaren.Enums;
using System;
using System.Linq;
using System.Drawing;

namespace Zaldaren.Design.Transitions;

public sealed class TransitionItem
{
    /// <summary>
    /// The None label comes from the shared Resources project, while every other label comes from
    /// Design resources.
    /// </summary>
    public static string GetText(SlideTransition transition)
    {
        string text = transition switch
        {
            SlideTransition.None => Resources.Properties.Resources.None,
            SlideTransition.Morph => Design.Properties.Resources.TransitionMorph,
            SlideTransition.Fade => Design.Properties.Resources.TransitionFade,
            SlideTransition.Uncover => Design.Properties.Resources.TransitionUncover,
            SlideTransition.Cover => Design.Properties.Resources.TransitionCover,
            SlideTransition.Newsflash => Design.Properties.Resources.TransitionNewsflash,
            SlideTransition.Push => Design.Properties.Resources.TransitionPush,
            SlideTransition.Dissolve => Design.Properties.Resources.TransitionDissolve,
            SlideTransition.Split => Design.Properties.Resources.TransitionSplit,
            SlideTransition.RandomBars => Design.Properties.Resources.TransitionRandomBars,
            SlideTransition.ShapeCircle => Design.Properties.Resources.TransitionCircle,
            SlideTransition.ShapeDiamond => Design.Properties.Resources.TransitionDiamond,
            SlideTransition.ShapePlus => Design.Properties.Resources.TransitionPlus,
            SlideTransition.ShapeIn => Design.Properties.Resources.TransitionIn,
            SlideTransition.ShapeOut => Design.Properties.Resources.TransitionOut,
            SlideTransition.Zoom => Design.Properties.Resources.TransitionZoom,
            SlideTransition.Checkerboard => Design.Properties.Resources.TransitionCheckerboard,
            SlideTransition.Blinds => Design.Properties.Resources.TransitionBlinds,
            SlideTransition.Clock => Design.Properties.Resources.TransitionClock,
            _ => throw new NotImplementedException()
        };
        return text;
    }

    /// <summary>
    /// Morph gets a dedicated tooltip only when disabled; every other case, including enabled
    /// Morph, falls back to the label from GetText.
    /// </summary>
    public static string GetToolTipText(SlideTransition transition, bool isEnabled)
    {
        if (!isEnabled && transition is SlideTransition.Morph)
            return Design.Properties.Resources.TransitionMorphDisabledTooltip;
        return GetText(transition);
    }

    /// <summary>
    /// Some image names differ from the enum names: Newsflash uses TransitionFlash, and ShapeIn and
    /// ShapeOut use TransitionBoxIn and TransitionBoxOut.
    /// </summary>
    public static Image GetImage(SlideTransition transition)
    {
        var image = transition switch
        {
            SlideTransition.None => Resources.Properties.Resources.TransitionNone,
            SlideTransition.Morph => Resources.Properties.Resources.TransitionMorph,
            SlideTransition.Fade => Resources.Properties.Resources.TransitionFade,
            SlideTransition.Uncover => Resources.Properties.Resources.TransitionUncover,
            SlideTransition.Cover => Resources.Properties.Resources.TransitionCover,
            SlideTransition.Newsflash => Resources.Properties.Resources.TransitionFlash,
            SlideTransition.Push => Resources.Properties.Resources.TransitionPush,
            SlideTransition.Dissolve => Resources.Properties.Resources.TransitionDissolve,
            SlideTransition.Split => Resources.Properties.Resources.TransitionSplit,
            SlideTransition.RandomBars => Resources.Properties.Resources.TransitionRandomBars,
            SlideTransition.ShapeCircle => Resources.Properties.Resources.TransitionCircle,
            SlideTransition.ShapeDiamond => Resources.Properties.Resources.TransitionDiamond,
            SlideTransition.ShapePlus => Resources.Properties.Resources.TransitionPlus,
            SlideTransition.ShapeIn => Resources.Properties.Resources.TransitionBoxIn,
            SlideTransition.ShapeOut => Resources.Properties.Resources.TransitionBoxOut,
            SlideTransition.Zoom => Resources.Properties.Resources.TransitionZoom,
            SlideTransition.Checkerboard => Resources.Properties.Resources.TransitionCheckerboard,
            SlideTransition.Blinds => Resources.Properties.Resources.TransitionBlinds,
            SlideTransition.Clock => Resources.Properties.Resources.TransitionClock,
            _ => throw new NotImplementedException()
        };
        return image;
    }

    /// <summary>
    /// Collapses the transitions into the player's smaller set of types, and None maps to null to
    /// mean no player transition. For example, Push gives fly, Clock gives tween and ShapeCircle
    /// gives grow.
    /// </summary>
    public static Bridgewater.Player.Actions.eTransType? GetTransType(SlideTransition transition)
    {
        return transition switch{
            SlideTransition.None => null,
            SlideTransition.Fade or SlideTransition.Morph => Bridgewater.Player.Actions.eTransType.fade,
            SlideTransition.Uncover or SlideTransition.Cover or SlideTransition.Push or SlideTransition.Split => Bridgewater.Player.Actions.eTransType.fly,
            SlideTransition.Newsflash => Bridgewater.Player.Actions.eTransType.spin,
            SlideTransition.Dissolve or SlideTransition.RandomBars or SlideTransition.Checkerboard or SlideTransition.Blinds or SlideTransition.Clock => Bridgewater.Player.Actions.eTransType.tween,
            SlideTransition.Zoom or SlideTransition.ShapeCircle or SlideTransition.ShapeDiamond or SlideTransition.ShapePlus or SlideTransition.ShapeIn or SlideTransition.ShapeOut => Bridgewater.Player.Actions.eTransType.grow,
            _ => throw new NotImplementedException()
        };
    }

    /// <summary>
    /// Cover returns false while Uncover and Push return true, so the three are not grouped
    /// together here.
    /// </summary>
    public static bool IsWipe(SlideTransition transition)
    {
        return transition switch
        {
            SlideTransition.None => false,
            SlideTransition.Morph => false,
            SlideTransition.Fade => false,
            SlideTransition.Cover => false,
            SlideTransition.Newsflash => false,
            SlideTransition.Uncover or SlideTransition.Push or SlideTransition.Dissolve or SlideTransition.Split or SlideTransition.RandomBars or SlideTransition.ShapeCircle or SlideTransition.ShapeDiamond or SlideTransition.ShapePlus or SlideTransition.ShapeIn or SlideTransition.ShapeOut or SlideTransition.Zoom or SlideTransition.Checkerboard or SlideTransition.Blinds or SlideTransition.Clock => true,
            _ => throw new NotImplementedException()
        };
    }

    /// <summary>
    /// Zoom has options only when FormatterContext.Slides is non-null and at least one current
    /// slide is an ISlide. With null Slides it returns false without calling GetCurrentSlides.
    /// </summary>
    public static bool HasOptions(SlideTransition transition) => transition switch
    {
        SlideTransition.None => false,
        SlideTransition.Morph => false,
        SlideTransition.Dissolve => false,
        SlideTransition.ShapeCircle or SlideTransition.ShapeDiamond or SlideTransition.ShapePlus or SlideTransition.ShapeIn or SlideTransition.ShapeOut => false,
        SlideTransition.Clock => false,
        SlideTransition.Fade => true,
        SlideTransition.Uncover or SlideTransition.Cover or SlideTransition.Push or SlideTransition.Newsflash or SlideTransition.Split or SlideTransition.RandomBars => true,
        SlideTransition.Checkerboard or SlideTransition.Blinds => true,
        SlideTransition.Zoom => UI.Ribbon.FormatterContext.Slides != null && UI.Ribbon.TransitionContext.GetCurrentSlides(UI.Ribbon.FormatterContext.Slides).Any(slide => slide is ISlide),
        _ => throw new NotImplementedException()
    };

    /// <summary>
    /// Unlike the switches above, this accepts any value without throwing; only Morph reports no
    /// layer support.
    /// </summary>
    public static bool SupportsLayers(SlideTransition transition) => transition is not SlideTransition.Morph;
}
