/*
 * Builds the appearance for one shape state with interaction adornments such as hover or down
 * layered on, and acts as the appearance callback for every appearance it creates. The constructor
 * creates a base appearance through AppearanceCreator. For each adornment flag set, it appends a
 * new appearance copied from the matching named state of the slide shape, linking each to the
 * previous one through AdornmentAppearance. Picture shapes and other shapes walk the flags in
 * different orders, and picture shapes also copy one state's look straight into the base. Callback
 * queries from these appearances go to the slide shape, except default lookups and change
 * notifications, which this class answers itself.
 */
#nullable enable
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Drawing2D;
using System.Text;
using Enum = System.Enum;

namespace Zaldaren.Design;

public sealed class MetafileState : IAppearanceCallback
{
        public IShapeStateInfo ShapeState { get; private set; }

        public ShapeStateAdornment Adornment { get; private set; }

        public ITextHyperlink? Hyperlink { get; private set; }

        public PublishTextArgs? PublishTextArgs { get; private set; }

        /// <summary>
        /// With no adornment no chain is built, so the state's own appearance is returned.
        /// Otherwise the base of the built chain is returned; it is assigned in both constructor
        /// branches whenever Adornment is not None.
        /// </summary>
        public IAppearance Appearance
        {
            get
            {
                if (Adornment == ShapeStateAdornment.None) return ShapeState.Appearance;
                return appearance;
            }
        }

        /// <summary>
        /// A default lookup resolves to the next appearance down the chain when the asking
        /// appearance has one linked. For the last link, or an unlinked base, it falls back to the
        /// plain shape state's appearance. prop is not consulted.
        /// </summary>
        IAppearance IAppearanceCallback.GetDefaultAppearance(IAppearance sender, AppearanceDefault prop)
        {
            if (sender.AdornmentAppearance != null) return sender.AdornmentAppearance;
            return ShapeState.Appearance;
        }

        /// <summary>
        /// The slide shape viewed as an appearance callback. It is read afresh on every access, and
        /// each forwarded IAppearanceCallback member below goes through it.
        /// </summary>
        IAppearanceCallback ParentCallback
        {
            get
            {
                return ShapeState.ShapeOnSlide as IAppearanceCallback;
            }
        }

        /// <summary>
        /// Base of the adornment chain; it stays null when Adornment is None, which is why the
        /// Appearance getter tests the flag first.
        /// </summary>
        private IAppearance? appearance;

        /// <summary>
        /// Adornment is a flag set, so several interaction states can be combined in one instance;
        /// the hyperlink and publish arguments are only stored here.
        /// </summary>
        public MetafileState(IShapeStateInfo shapeState, ShapeStateAdornment adornment, ITextHyperlink? hyperlink, PublishTextArgs? publishTextArgs = null)
        {
            this.ShapeState = shapeState;
            this.Adornment = adornment;
            this.Hyperlink = hyperlink;
            this.PublishTextArgs = publishTextArgs;
            
            // Every appearance in the chain gets this object as its callback, so their default and
            // parent lookups come back through the members of this class.
            IAppearance CreateAppearance()
            {
                return AppearanceCreator.Create(this);
            }

            if (Adornment != ShapeStateAdornment.None)
            {
                // Picture shapes take a path that, before building the chain, copies a single
                // state's look into the base appearance.
                if (shapeState.ShapeOnSlide is IPictureShape)
                {
                    appearance = CreateAppearance();

                    // Only the first matching flag in this order is copied into the base:
                    // Disabled, Down, Selected, Visited, Hover, Drag Over, Drop Correct, Drop
                    // Incorrect. With Hover and Down both set, the base receives the Down state's
                    // appearance. These strings must match the state names held in the shape's
                    // States.
                    if ((adornment & ShapeStateAdornment.Disabled) > 0)
                        appearance.CopyFrom(shapeState.ShapeOnSlide.States.GetState("Disabled").Appearance);
                    else if ((adornment & ShapeStateAdornment.Down) > 0)
                        appearance.CopyFrom(shapeState.ShapeOnSlide.States.GetState("Down").Appearance);
                    else if ((adornment & ShapeStateAdornment.Selected) > 0)
                        appearance.CopyFrom(shapeState.ShapeOnSlide.States.GetState("Selected").Appearance);
                    else if ((adornment & ShapeStateAdornment.Visited) > 0)
                        appearance.CopyFrom(shapeState.ShapeOnSlide.States.GetState("Visited").Appearance);
                    else if ((adornment & ShapeStateAdornment.Hover) > 0)
                        appearance.CopyFrom(shapeState.ShapeOnSlide.States.GetState("Hover").Appearance);
                    else if ((adornment & ShapeStateAdornment.DragOver) > 0)
                        appearance.CopyFrom(shapeState.ShapeOnSlide.States.GetState("Drag Over").Appearance);
                    else if ((adornment & ShapeStateAdornment.DropCorrect) > 0)
                        appearance.CopyFrom(shapeState.ShapeOnSlide.States.GetState("Drop Correct").Appearance);
                    else if ((adornment & ShapeStateAdornment.DropIncorrect) > 0)
                        appearance.CopyFrom(shapeState.ShapeOnSlide.States.GetState("Drop Incorrect").Appearance);


                    // Only the Disabled step assigns this unconditionally; each later step
                    // replaces it only once it already holds a state.
                    IShapeStateInfo? currentState = null;

                    // Tail of the chain. Each set flag hangs a fresh appearance on the tail's
                    // AdornmentAppearance and then moves the tail onto it, so the flags are
                    // layered in the order of the blocks below.
                    IAppearance currentAppearance = appearance;

                    // Picture order is Disabled, Hover, Down, Selected, Visited, Drag Over, Drop
                    // Correct, Drop Incorrect. With Hover and Down set, base.AdornmentAppearance
                    // is a copy of Hover, and that copy's AdornmentAppearance is a copy of Down.
                    if ((adornment & ShapeStateAdornment.Disabled) > 0)
                    {
                        currentState = shapeState.ShapeOnSlide.States.GetState("Disabled");
                        currentAppearance.AdornmentAppearance = CreateAppearance();
                        currentAppearance = currentAppearance.AdornmentAppearance;
                        currentAppearance.CopyFrom(shapeState.ShapeOnSlide.States.GetState("Disabled").Appearance);
                    }

                    if ((adornment & ShapeStateAdornment.Hover) > 0)
                    {
                        if (currentState != null) currentState = shapeState.ShapeOnSlide.States.GetState("Hover");
                        currentAppearance.AdornmentAppearance = CreateAppearance();
                        currentAppearance = currentAppearance.AdornmentAppearance;
                        currentAppearance.CopyFrom(shapeState.ShapeOnSlide.States.GetState("Hover").Appearance);
                    }

                    if ((adornment & ShapeStateAdornment.Down) > 0)
                    {
                        if (currentState != null) currentState = shapeState.ShapeOnSlide.States.GetState("Down");
                        currentAppearance.AdornmentAppearance = CreateAppearance();
                        currentAppearance = currentAppearance.AdornmentAppearance;
                        currentAppearance.CopyFrom(shapeState.ShapeOnSlide.States.GetState("Down").Appearance);
                    }

                    if ((adornment & ShapeStateAdornment.Selected) > 0)
                    {
                        if (currentState != null) currentState = shapeState.ShapeOnSlide.States.GetState("Selected");
                        currentAppearance.AdornmentAppearance = CreateAppearance();
                        currentAppearance = currentAppearance.AdornmentAppearance;
                        currentAppearance.CopyFrom(shapeState.ShapeOnSlide.States.GetState("Selected").Appearance);
                    }

                    if ((adornment & ShapeStateAdornment.Visited) > 0)
                    {
                        if (currentState != null) currentState = shapeState.ShapeOnSlide.States.GetState("Visited");
                        currentAppearance.AdornmentAppearance = CreateAppearance();
                        currentAppearance = currentAppearance.AdornmentAppearance;
                        currentAppearance.CopyFrom(shapeState.ShapeOnSlide.States.GetState("Visited").Appearance);
                    }

                    if ((adornment & ShapeStateAdornment.DragOver) > 0)
                    {
                        if (currentState != null) currentState = shapeState.ShapeOnSlide.States.GetState("Drag Over");
                        currentAppearance.AdornmentAppearance = CreateAppearance();
                        currentAppearance = currentAppearance.AdornmentAppearance;
                        currentAppearance.CopyFrom(shapeState.ShapeOnSlide.States.GetState("Drag Over").Appearance);
                    }

                    if ((adornment & ShapeStateAdornment.DropCorrect) > 0)
                    {
                        if (currentState != null) currentState = shapeState.ShapeOnSlide.States.GetState("Drop Correct");
                        currentAppearance.AdornmentAppearance = CreateAppearance();
                        currentAppearance = currentAppearance.AdornmentAppearance;
                        currentAppearance.CopyFrom(shapeState.ShapeOnSlide.States.GetState("Drop Correct").Appearance);
                    }

                    if ((adornment & ShapeStateAdornment.DropIncorrect) > 0)
                    {
                        if (currentState != null) currentState = shapeState.ShapeOnSlide.States.GetState("Drop Incorrect");
                        currentAppearance.AdornmentAppearance = CreateAppearance();
                        currentAppearance = currentAppearance.AdornmentAppearance;
                        currentAppearance.CopyFrom(shapeState.ShapeOnSlide.States.GetState("Drop Incorrect").Appearance);
                    }

                    // After the chain is built, the last recorded state's appearance is copied
                    // over the base as well.
                    if (currentState != null)
                    {
                        appearance.CopyFrom(currentState.Appearance);
                    }

                }
                else
                {
                    // Non-picture shapes start from a fresh base, without the single-state copy
                    // done for pictures.
                    appearance = CreateAppearance();
                    

                    IShapeStateInfo? currentState = null;

                    IAppearance currentAppearance = appearance;

                    // Order here is Down, Hover, Selected, Visited, Disabled, Drag Over, Drop
                    // Correct, Drop Incorrect, so Disabled sits after the pointer states in the
                    // chain.
                    if ((adornment & ShapeStateAdornment.Down) > 0)
                    {
                        if (currentState != null) currentState = shapeState.ShapeOnSlide.States.GetState("Down");
                        currentAppearance.AdornmentAppearance = CreateAppearance();
                        currentAppearance = currentAppearance.AdornmentAppearance;
                        currentAppearance.CopyFrom(shapeState.ShapeOnSlide.States.GetState("Down").Appearance);
                    }

                    if ((adornment & ShapeStateAdornment.Hover) > 0)
                    {
                        if (currentState != null) currentState = shapeState.ShapeOnSlide.States.GetState("Hover");
                        currentAppearance.AdornmentAppearance = CreateAppearance();
                        currentAppearance = currentAppearance.AdornmentAppearance;
                        currentAppearance.CopyFrom(shapeState.ShapeOnSlide.States.GetState("Hover").Appearance);
                    }

                    if ((adornment & ShapeStateAdornment.Selected) > 0)
                    {
                        if (currentState != null) currentState = shapeState.ShapeOnSlide.States.GetState("Selected");
                        currentAppearance.AdornmentAppearance = CreateAppearance();
                        currentAppearance = currentAppearance.AdornmentAppearance;
                        currentAppearance.CopyFrom(shapeState.ShapeOnSlide.States.GetState("Selected").Appearance);
                    }

                    if ((adornment & ShapeStateAdornment.Visited) > 0)
                    {
                        if (currentState != null) currentState = shapeState.ShapeOnSlide.States.GetState("Visited");
                        currentAppearance.AdornmentAppearance = CreateAppearance();
                        currentAppearance = currentAppearance.AdornmentAppearance;
                        currentAppearance.CopyFrom(shapeState.ShapeOnSlide.States.GetState("Visited").Appearance);
                    }

                    // This step assigns currentState directly. With Disabled and Drop Correct both
                    // set, currentState ends as the Drop Correct state, because that block runs
                    // later and sees a non-null value.
                    if ((adornment & ShapeStateAdornment.Disabled) > 0)
                    {
                        currentState = shapeState.ShapeOnSlide.States.GetState("Disabled");
                        currentAppearance.AdornmentAppearance = CreateAppearance();
                        currentAppearance = currentAppearance.AdornmentAppearance;
                        currentAppearance.CopyFrom(shapeState.ShapeOnSlide.States.GetState("Disabled").Appearance);
                    }

                    if ((adornment & ShapeStateAdornment.DragOver) > 0)
                    {
                        if (currentState != null) currentState = shapeState.ShapeOnSlide.States.GetState("Drag Over");
                        currentAppearance.AdornmentAppearance = CreateAppearance();
                        currentAppearance = currentAppearance.AdornmentAppearance;
                        currentAppearance.CopyFrom(shapeState.ShapeOnSlide.States.GetState("Drag Over").Appearance);
                    }

                    if ((adornment & ShapeStateAdornment.DropCorrect) > 0)
                    {
                        if (currentState != null) currentState = shapeState.ShapeOnSlide.States.GetState("Drop Correct");
                        currentAppearance.AdornmentAppearance = CreateAppearance();
                        currentAppearance = currentAppearance.AdornmentAppearance;
                        currentAppearance.CopyFrom(shapeState.ShapeOnSlide.States.GetState("Drop Correct").Appearance);
                    }

                    if ((adornment & ShapeStateAdornment.DropIncorrect) > 0)
                    {
                        if (currentState != null) currentState = shapeState.ShapeOnSlide.States.GetState("Drop Incorrect");
                        currentAppearance.AdornmentAppearance = CreateAppearance();
                        currentAppearance = currentAppearance.AdornmentAppearance;
                        currentAppearance.CopyFrom(shapeState.ShapeOnSlide.States.GetState("Drop Incorrect").Appearance);
                    }

                    // This is the same final copy as in the picture path, applying whichever state
                    // was recorded last.
                    if (currentState != null)
                    {
                        appearance.CopyFrom(currentState.Appearance);
                    }
                }

            }
        }
        
        /// <summary>
        /// Produces the state name, then "+Name" for each enum value that shares a bit with
        /// Adornment. If a hyperlink is set, it then adds "+" and the hyperlink's text.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(this.ShapeState.Name);
            foreach (ShapeStateAdornment value in Enum.GetValues(typeof(ShapeStateAdornment)))
            {
                // A zero-valued member never passes this test. An enum member that combines
                // several flags would pass whenever any of its bits is set, and would be listed
                // alongside its parts.
                if ((this.Adornment & value) > 0)
                {
                    builder.Append("+");
                    builder.Append(Enum.GetName(typeof(ShapeStateAdornment), value));
                }
            }

            if (this.Hyperlink != null)
            {
                builder.Append("+");
                builder.Append(this.Hyperlink.ToString());
            }

            return builder.ToString();

        }

        /// <summary>
        /// These members forward to the slide shape, so the created appearances take undo, assets,
        /// theme, slide size and effect support from it.
        /// </summary>
        Zaldaren.Undo.IUndoManager IAppearanceCallback.UndoManager => ParentCallback.UndoManager;
        IAssets IAppearanceCallback.Assets => ParentCallback.Assets;
        IAppearance IAppearanceCallback.SlideAppearance => ParentCallback.SlideAppearance;
        System.Drawing.Size IAppearanceCallback.SlideSize => ParentCallback.SlideSize;
        Zaldaren.Drawing.Theme.IThemeColors IAppearanceCallback.ThemeColors => ParentCallback.ThemeColors;
        bool IAppearanceCallback.SupportsEffect(VisualEffect effect) => ParentCallback.SupportsEffect(effect);
        ThemeColorScheme IAppearanceCallback.ColorScheme => ParentCallback.ColorScheme;
        PenAlignment IAppearanceCallback.PenAlignment => ParentCallback.PenAlignment;
        bool IAppearanceCallback.IsShapeStateAppearance => ParentCallback.IsShapeStateAppearance;
        /// <summary>
        /// Unlike the explicit members around it, this member is public, so Slide can be read on
        /// MetafileState directly.
        /// </summary>
        public ISlideBase Slide => ParentCallback.Slide;
        CapType IAppearanceCallback.GetCapType(CapType capType) => ParentCallback.GetCapType(capType);
        /// <summary>
        /// Change notifications from the created appearances stop here and are not passed to the
        /// slide shape.
        /// </summary>
        void IAppearanceCallback.OnAppearanceChanging(AppearanceChangeEventArgs e)
        {
        }

        void IAppearanceCallback.OnAppearanceChanged(AppearanceChangeEventArgs e)
        {
        }

    }
