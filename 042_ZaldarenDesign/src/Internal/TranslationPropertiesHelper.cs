/*
 * Maps translation tree nodes to display details by pattern matching on the interfaces each node
 * implements. It produces an outline heading level, a localized ID lock label, a per-kind tally in
 * a ProjectContentCounts accumulator, and a readable type label for text units, and it scales font
 * sizes to the current project. A node can match several interfaces, and only the first matching
 * arm applies, so the order of the arms decides the result.
 */
namespace Zaldaren.Design.Internal;

using System.Drawing;
using Zaldaren.Globalization;
using Zaldaren.Windows.Forms.Spelling;
using Zaldaren.Design.Publish.Player.Toc.Model;
using Zaldaren.Design.Triggers;

internal sealed class TranslationPropertiesHelper : ITranslationPropertiesHelper
{
    public Zaldaren.Globalization.OutlineLevel CalculateOutlineLevel(IDisplayedTranslationNode node)
    {
        // Arms are tested top to bottom, so ISubSlide must stay above ISlideBase; an object
        // implementing both would otherwise get the Slide level. Nodes matching no arm get Heading1 (the root).
        return node switch
        {
            ISubSlide => Zaldaren.Globalization.OutlineLevel.Heading4,
            ISlideBase => Zaldaren.Globalization.OutlineLevel.Heading3,
            IScene => Zaldaren.Globalization.OutlineLevel.Heading2,
            ITheme => Zaldaren.Globalization.OutlineLevel.Heading2,
            Publish.Player.IPlayerData => Zaldaren.Globalization.OutlineLevel.Heading2,
            ITableOfContents => Zaldaren.Globalization.OutlineLevel.Heading2,
            IVariables => Zaldaren.Globalization.OutlineLevel.Heading2,
            _ => Zaldaren.Globalization.OutlineLevel.Heading1,
        };
    }

    public string IdString(IDisplayedTranslationNode node)
    {
        // ISubSlide and IMasterSlide are tested before ISlideBase, so a layer or master that also
        // matches ISlideBase gets its own lock label rather than the slide one. Unmatched nodes
        // get the generic IdLock.
        return node switch
        {
            ISubSlide => Resources.Properties.Resources.LayerIdLock,
            IMasterSlide => Resources.Properties.Resources.SlideMasterIdLock,
            ISlideBase => Resources.Properties.Resources.SlideIdLock,
            IScene => Resources.Properties.Resources.SceneIdLock,
            ITheme => Resources.Properties.Resources.ThemeIdLock,
            Publish.Player.IPlayerData => Resources.Properties.Resources.PlayerDataIdLock,
            ITableOfContents => Resources.Properties.Resources.TocIdLock,
            IVariables => Resources.Properties.Resources.ProjectVariablesIdLock,
            _ => Resources.Properties.Resources.IdLock,
        };
    }

    public void CountNode(
        Zaldaren.Globalization.ITranslationNode node,
        Zaldaren.Globalization.ProjectContentCounts accumulator)
    {
        // Each node bumps at most one counter, chosen by the first matching case, so a layer is
        // never also counted as a slide. Nodes matching no case leave the accumulator unchanged.
        switch (node)
        {
            case ISubSlide:
                accumulator.Layers++;
                break;
            case IMasterSlide _:
            case ILayout _:
                accumulator.MastersAndLayouts++;
                break;
            case IScene _:
                accumulator.Scenes++;
                break;
            case ISlideBase _:
                accumulator.Slides++;
                break;
            case Zaldaren.Globalization.ITranslationTextUnit _:
                accumulator.Strings++;
                break;
        }
    }

    public float CorrectFontSize(float styleFontSize)
    {
        // The style size is multiplied by a scale built from the current project's size and its
        // font scaling flag, both read on each call. For example, a scale of 0.75 turns 24 into
        // 18.
        return styleFontSize
            * FontScaler.DocumentScale((SizeF)ProjectProvider.Current.Size, ProjectProvider.Current.UseNewFontScaling);
    }

    public string TypeString(Zaldaren.Globalization.ITranslationTextUnit item)
    {
        // A shape on a shape state slide is labelled with the state's local name, using its
        // display name or, when that is empty, its default type name in the ShapeXOnSlideXstate
        // format. An unnamed shape outside a state gets its default type name alone.
        if (item is IShape shape)
        {
            IShapeState shapeState = shape.Slide as IShapeState;

            if (shapeState != null && string.IsNullOrEmpty(shape.DisplayName))
            {
                return string.Format(
                    Properties.Resources.ShapeXOnSlideXstate,
                    shape.GetDefaultTypeName(),
                    new ShapeStateName(shapeState.Name).LocalName);
            }
            else if (shape.Slide is IShapeState state)
            {
                return string.Format(
                    Properties.Resources.ShapeXOnSlideXstate,
                    shape.DisplayName,
                    new ShapeStateName(state.Name).LocalName);
            }
            else if (string.IsNullOrEmpty(item.DisplayName))
            {
                return shape.GetDefaultTypeName();
            }
        }

        // Named shapes off a state slide and all other text units reach here, and an empty display
        // name falls back to the parent's display name.
        if (string.IsNullOrEmpty(item.DisplayName))
        {
            return item.ParentDisplayName;
        }

        return item.DisplayName;
    }
}
