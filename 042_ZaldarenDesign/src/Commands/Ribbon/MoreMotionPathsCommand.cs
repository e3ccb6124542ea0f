namespace Zaldaren.Design.Commands.Ribbon
{
    using Zaldaren.Design.Animations;
    using Zaldaren.Design.Properties;
    using Zaldaren.Design.UI.Ribbon;
    using Zaldaren.Design.UI.Ribbon.Popups;
    using Zaldaren.Resources;

    /// <summary>
    /// A command that draws a motion path of the author's own beyond the gallery's presets: a
    /// freeform path for the shapes to animate, made as the add motion path gallery makes it.
    /// </summary>
    public sealed class MoreMotionPathsCommand : RibbonAnimationBase
    {
        internal MoreMotionPathsCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.MotionPathCustom);
        }

        /// <summary>
        /// Gets a value representing the text that appears on the control.
        /// </summary>
        public override string Text
        {
            get { return Resources.MoreMotionPathsCommandText; }
        }

        /// <summary>
        /// Gets a value representing the title displayed in the tooltip.
        /// </summary>
        public override string ToolTipTitle
        {
            get { return Resources.MoreMotionPathsCommandToolTipTitle; }
        }

        /// <summary>
        /// Starts drawing on the stage; the path is added, in one undo step, when the drawing ends.
        /// </summary>
        /// <param name="values">The values passed to the command.</param>
        protected override void OnExecute(params object[] values)
        {
            var gallery = (AddMotionPathAnimationRibbonPopup)GetCommand<RibbonShapeMotionPathAnimation>().Popup;
            gallery.NotifyMotionPathSelected(ShapeMotionAnimation.Freeform);
        }

        /// <summary>
        /// Enabled while the selected shapes can take a motion path.
        /// </summary>
        protected override void OnUpdate()
        {
            base.OnUpdate();
            Enabled = Enabled && AnimationContext.ShapeSupportsMotionPathAnimation;
        }
    }
}
