/*
 * Base for ribbon animation commands whose execution does nothing. They refresh on view, slide,
 * shape selection and shape animation changes. They stay visible but are enabled only when the
 * formatter context holds at least one shape to animate.
 */
namespace Zaldaren.Design.Commands.Ribbon
{
    public abstract class RibbonAnimationBase : BaseCommand
    {
        #region Constructor

        protected RibbonAnimationBase()
        {
            Visible = true;
            // The command starts disabled until the first OnUpdate counts the shapes.
            Enabled = false;
            Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.ShapeSelectionChanged | ProjectEvent.ShapeAnimationChanged;
        }

        #endregion Constructor

        #region Methods

        /// <inheritdoc />
        protected override void OnExecute(params object[] values)
        {
            //dont implement
        }

        /// <inheritdoc />
        protected override void OnUpdate()
        {
            Visible = true;
            Enabled = UI.Ribbon.FormatterContext.ShapesToAnimate.Count > 0;
        }

        #endregion Methods
    }
}
