/*
 * Builds a layered appearance for a shape state plus a set of adornment flags. A fresh root
 * appearance is created. Then, for each flag that is set, the appearance of the matching state on
 * the same shape is looked up through the supplied delegate and copied into a new layer. Each
 * layer hangs off the previous layer's AdornmentAppearance, in the fixed order Disabled, Down,
 * Hover, Checked, Visited, DragOver, DropCorrect, DropIncorrect.
 */
using System;

namespace Zaldaren.Design;

public sealed class ShapeStateAdornmentAppearanceBuilder
{
    private readonly IAppearanceCallback appearanceCallback;
    private readonly Func<IShapeStateInfo, IAppearance> appearanceLookupFunc;

    public ShapeStateAdornmentAppearanceBuilder(IAppearanceCallback appearanceCallback,
        Func<IShapeStateInfo,IAppearance> appearanceLookupFunc)
    {
        this.appearanceCallback = appearanceCallback;
        this.appearanceLookupFunc = appearanceLookupFunc;
    }

    public IAppearance BuildShapeStateAdornmentAppearance(IShapeStateInfo shapeState, ShapeStateAdornment adornment)
    {
        var appearance = AppearanceCreator.Create(appearanceCallback);
        // adornmentStateAppearance is the tail of the chain, and each copy call moves it forward
        // by ref. With Disabled|Hover, the root gets a Disabled layer, and that layer gets a Hover
        // layer beneath it.
        var adornmentStateAppearance = appearance;
        // Need to have the disabled state appearance as the first part of the adornment (if applicable).
        // This is because the disabled may need to be overlayed with other adornment states.
        if ((adornment & ShapeStateAdornment.Disabled) > 0)
        {
            CopyAdornmentAppearanceFromShapeState(shapeState.ShapeOnSlide.States, Constants.StateDisabled, 
                ref adornmentStateAppearance);
        }
        if ((adornment & ShapeStateAdornment.Down) > 0)
        {
            CopyAdornmentAppearanceFromShapeState(shapeState.ShapeOnSlide.States, Constants.StateDown, ref adornmentStateAppearance);
        }
        if ((adornment & ShapeStateAdornment.Hover) > 0)
        {
            CopyAdornmentAppearanceFromShapeState(shapeState.ShapeOnSlide.States, Constants.StateHover,ref adornmentStateAppearance);
        }
        if ((adornment & ShapeStateAdornment.Checked) > 0)
        {       
            CopyAdornmentAppearanceFromShapeState(shapeState.ShapeOnSlide.States, "Selected",
                ref adornmentStateAppearance);
        }
        if ((adornment & ShapeStateAdornment.Visited) > 0)
        {
            CopyAdornmentAppearanceFromShapeState(shapeState.ShapeOnSlide.States, Constants.StateVisited, 
                ref adornmentStateAppearance);
        }
        if ((adornment & ShapeStateAdornment.DragOver) > 0)
        {
            CopyAdornmentAppearanceFromShapeState(shapeState.ShapeOnSlide.States, Constants.StateDragOver, 
                ref adornmentStateAppearance);
        }
        if ((adornment & ShapeStateAdornment.DropCorrect) > 0)
        {
            CopyAdornmentAppearanceFromShapeState(shapeState.ShapeOnSlide.States, Constants.StateDropCorrect, 
                ref adornmentStateAppearance);
        }
        if ((adornment & ShapeStateAdornment.DropIncorrect) > 0)
        {
            CopyAdornmentAppearanceFromShapeState(shapeState.ShapeOnSlide.States, Constants.StateDropIncorrect, 
                ref adornmentStateAppearance);
        }
        // The head is returned, not the tail; with no flags set it is just the freshly created
        // appearance with no layers attached.
        return appearance;
    }

    /// <summary>
    /// Creates the next layer on the current tail, advances the ref to it, and only then copies the
    /// looked-up state appearance into it. The copy therefore lands in the new layer, and the next
    /// call attaches below this one instead of replacing it.
    /// </summary>
    private void CopyAdornmentAppearanceFromShapeState(IShapeStates shapeStates, string shapeStateName, 
        ref IAppearance adornmentStateAppearance)
    {
        var state = shapeStates.GetState(shapeStateName);
        var providedAppearance = appearanceLookupFunc.Invoke(state);
        adornmentStateAppearance.AdornmentAppearance = AppearanceCreator.Create(appearanceCallback);
        adornmentStateAppearance = adornmentStateAppearance.AdornmentAppearance;
        adornmentStateAppearance.CopyFrom(providedAppearance);
    }
}
