/*
 * Ribbon gallery listing the emphasis animation types that all selected shapes have in common,
 * with at most one button marked current. Update rebuilds the buttons from AnimationContext and
 * picks the type to highlight. NotifyAnimationSelected marks that button and raises
 * EmphasisAnimationSelected. The viewport is 58 pixels high and its width moves between 114 and
 * 280 as the ribbon shrinks or expands it.
 */
using System;
using System.Linq;

using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Design.Animations;
using Zaldaren.Design.UI.Ribbon.Popups;
using Size = System.Drawing.Size;

namespace Zaldaren.Design.UI.Ribbon.Widgets;

internal sealed class EmphasisAnimationsGallery : RibbonGallery
{
    const int Height = 58;
    const int MaxWidth = 280;
    const int MinWidth = 114;

    public EmphasisAnimationsGallery()
    {
        InitializeComponent();
    }

    public void Update()
    {
        Items.Clear();

        var animations = Zaldaren.Design.UI.Ribbon.AnimationContext.GetCommonSelectedEmphasisAnimationTypes();

        foreach (var categoryType in animations)
        {
            Items.Add(new EmphasisAnimationGalleryButton(this, categoryType));
        }

        ShapeEmphasisAnimation? typeToNotify;

        // The context's selected type is kept only if it is among the offered types; otherwise the
        // first offered type is used.
        if (!Zaldaren.Design.UI.Ribbon.AnimationContext.SelectedEmphasisAnimationType.HasValue || !animations.Contains(Zaldaren.Design.UI.Ribbon.AnimationContext.SelectedEmphasisAnimationType.Value))
        {
            // If the list is empty, FirstOrDefault yields the enum's default value; no button
            // matches it, so the event below then carries null.
            typeToNotify = animations.FirstOrDefault();
        }
        else
        {
            typeToNotify = Zaldaren.Design.UI.Ribbon.AnimationContext.SelectedEmphasisAnimationType;
        }
        
        NotifyAnimationSelected(typeToNotify);
    }

    internal event EventHandler<ShapeEmphasisAnimationSelectedEventArgs> EmphasisAnimationSelected;

    internal void NotifyAnimationSelected(ShapeEmphasisAnimation? emphasisType)
    {
        var somethingIsSelected = false;

        foreach (var button in Items.OfType<EmphasisAnimationGalleryButton>())
        {
            button.Current = (button.EmphasisType == emphasisType);
            // Records whether any button matched, so that a type with no button is reported as
            // null.
            somethingIsSelected |= button.Current;
        }

        EmphasisAnimationSelected?.Invoke(this, new ShapeEmphasisAnimationSelectedEventArgs(somethingIsSelected ? emphasisType : null));
    }

    protected override WidgetBase ShowDropDown(bool keyboard)
    {         
        var widget = base.ShowDropDown(keyboard);         
        
        if (widget is EmphasisAnimationGalleryButton button)
        {
            NotifyAnimationSelected(button.EmphasisType);            
        }

        return widget;
    }

    public override void Shrink()
    {
        base.Shrink();

        ViewportSize = new Size(MinWidth, Height);
    }

    public override bool Expand(int extraSpace)
    {
        if (extraSpace <= 0) return false;

        // The width is extra space plus the minimum, capped at the maximum: extraSpace 100 gives
        // 214, and 500 gives 280.
        var width = Math.Max(Math.Min(extraSpace + MinWidth, MaxWidth), MinWidth);
        ViewportSize = new Size(width, Height);
        return true;
    }

    private void InitializeComponent()
    {
        Stretch = false;
        ViewportSize = new Size(MinWidth, Height);
    }
}
