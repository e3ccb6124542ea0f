/*
 * Ribbon gallery that lists slide transitions as buttons, marks the one applied to the current
 * slide, and raises TransitionSelected for clicks in the gallery or its drop-down popup. The list
 * is fixed, apart from Push and Uncover, which appear only when the current slide base is an
 * ISlide. A change in that condition rebuilds the items.
 */
using System.ComponentModel;
using System.Drawing;
using Zaldaren.ContentLibrary.ViewModel.Internal;
using Zaldaren.Design.Transitions;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Widgets;

public sealed class TransitionGallery : RibbonGallery, ITransitionGallery
{
    private void InitializeComponent() {
        Stretch = true;

        ViewportSize = new Size(114, 58);

        LoadTransitions();

        PopupWidget = new Design.UI.Ribbon.Popups.TransitionRibbonPopup();
        var popup = PopupWidget as Design.UI.Ribbon.Popups.TransitionRibbonPopup;
        popup.TransitionSelected += TransitionGallery_TransitionSelected;
    }

    private void TransitionGallery_TransitionSelected(object sender, TransitionSelectedEventArgs e) {
        NotifyTransitionSelected(e.Transition);
    }

    private void AddGalleryButton(SlideTransition transition) {
        Items.Add(new TransitionGalleryButton(this, transition));
    }

    /// <summary>
    /// The order is fixed. Push and Uncover are added only while SupportWipes holds, giving 19
    /// buttons with them and 17 without.
    /// </summary>
    private void LoadTransitions() {
        Items.Clear();
        using (new WaitCursor()) {

            AddGalleryButton(SlideTransition.None);

            AddGalleryButton(SlideTransition.Morph);

            AddGalleryButton(SlideTransition.Fade);
            if (SupportWipes) {
                AddGalleryButton(SlideTransition.Push);
            }
            AddGalleryButton(SlideTransition.Split);
            AddGalleryButton(SlideTransition.RandomBars);
            AddGalleryButton(SlideTransition.ShapeCircle);
            AddGalleryButton(SlideTransition.ShapeDiamond);
            AddGalleryButton(SlideTransition.ShapePlus);
            AddGalleryButton(SlideTransition.ShapeIn);
            AddGalleryButton(SlideTransition.ShapeOut);
            if (SupportWipes) {
                AddGalleryButton(SlideTransition.Uncover);
            }
            AddGalleryButton(SlideTransition.Cover);
            AddGalleryButton(SlideTransition.Newsflash);
            AddGalleryButton(SlideTransition.Dissolve);
            AddGalleryButton(SlideTransition.Checkerboard);
            AddGalleryButton(SlideTransition.Blinds);
            AddGalleryButton(SlideTransition.Clock);
            AddGalleryButton(SlideTransition.Zoom);

            UpdateSelection();
        }
    }

    private bool _supportswipes = true;
    /// <summary>
    /// Setting a new value rebuilds the list at once. That rebuild's UpdateSelection call assigns
    /// the same value again, which is a no-op, so the recursion stops.
    /// </summary>
    private bool SupportWipes {
        get => _supportswipes;
        set {
            if (_supportswipes != value) {
                _supportswipes = value;
                LoadTransitions();
            }
        }
    }

    /// <summary>
    /// With no current slide base, the previous SupportWipes value is kept. Only the first button
    /// equal to TransitionContext.SlideTransition is marked current, and a null current transition
    /// marks none.
    /// </summary>
    public void UpdateSelection() {
        ISlideBase? slide = ProjectProvider.CurrentSlideBase;
        if (slide is not null) SupportWipes = slide is ISlide;
        SlideTransition? current = TransitionContext.SlideTransition;
        bool found = false;
        // ReSharper disable once LoopCanBeConvertedToQuery
        foreach (WidgetBase widgetBase in Items) {
            if (widgetBase is TransitionGalleryButton tgb) {
                if (!found && tgb.Transition == current) {
                    tgb.Current = true;
                    found = true;
                } else {
                    tgb.Current = false;
                }
            }
        }
        InvalidateDrawing();
    }

    public event TransitionSelectedEventHandler? TransitionSelected;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    private void OnTransitionSelected(TransitionSelectedEventArgs e) {
        if (TransitionSelected != null) {
            TransitionSelected(null, e);
        }
    }

    /// <summary>
    /// Raises the event with a null sender, then reads the current transition again to update which
    /// button is marked.
    /// </summary>
    public void NotifyTransitionSelected(SlideTransition transition) {
       OnTransitionSelected(new TransitionSelectedEventArgs(transition));
        UpdateSelection();
        InvalidateDrawing();
    }

    public TransitionGallery() {
        InitializeComponent();
    }
}
