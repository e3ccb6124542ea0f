/*
 * Gallery button for one motion-path animation. The constructor loads the large stock image named
 * by the animation's attribute and uses the animation description as both text and tooltip.
 * Selecting the button reports the animation to the owning popup before normal selection handling
 * runs.
 */
using Zaldaren.Design.Animations;
using Zaldaren.Ribbon;
using Zaldaren.Windows.Forms.Ribbon;
using System;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class             ShapeMotionGalleryButton : RibbonGalleryButton
{
    private readonly ShapeMotionAnimation animation;
    private readonly AddMotionPathAnimationRibbonPopup popup;

        private void InitializeComponent()
        {
            ShowText = true;
            TextContentRelation = TextContentRelation.Vertical;
        }

        #region Protected Methods

        protected override System.Drawing.Size MeasureContent()
        {
            return new System.Drawing.Size(32, 28);
        }

        protected override System.Drawing.Size MeasureCore(Zaldaren.Ribbon.Rendering.RenderingContext context)
        {
            // Padding is taken off so the outer cell stays 82 by 53; the 32 by 28 content sits
            // above the text because the text relation is vertical.
            return new System.Drawing.Size(82 - base.Padding.Horizontal, 53 - base.Padding.Vertical);
        }

        /// <summary>
        /// The popup is told first, so it hears about the click whatever the base then returns.
        /// </summary>
        protected override bool OnSelected(ActivateEventArgs e)
        {
            // Notify that this button's motion path was clicked
            this.popup.NotifyMotionPathSelected(Animation);

            return base.OnSelected(e);
        }

        #endregion Protected Methods

        #region Properties

        public ShapeMotionAnimation Animation
        {
            get { return this.animation; }
        }

        public AddMotionPathAnimationRibbonPopup Popup
        {
            get { return this.popup; }
        }

        #endregion Properties

        #region Constructors

        public ShapeMotionGalleryButton(AddMotionPathAnimationRibbonPopup popup, ShapeMotionAnimation animation)
        {
            InitializeComponent();

            this.popup = popup;
            this.animation = animation;

            // The animation is passed as Enum to find its attribute, whose LargeStockImage names
            // the shared image used for the button.
            var attribute = ShapeAnimationAttribute.GetShapeMotionAnimation((Enum)animation);

            // Load the Image of the Button
            Image = Zaldaren.Resources.StockResources.GetSharedImage(attribute.LargeStockImage);

            // Set the Text of the Button to the description of the Animation
            Text = ShapeMotionAnimationInfo.GetDescription(animation);

            // Set the tooltip
            ToolTip = new Zaldaren.Ribbon.ToolTips.SuperToolTip(ShapeMotionAnimationInfo.GetDescription(animation));
        }
        #endregion Constructors
}
