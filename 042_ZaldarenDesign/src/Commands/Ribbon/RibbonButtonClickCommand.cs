/*
 * Ribbon command that opens the trigger wizard for a shape's click behaviour. With no OnClick
 * trigger yet it launches creation, otherwise it edits the first existing OnClick trigger. The
 * wizard launcher is resolved from the Autofac container. The command is enabled only when the
 * selected shape state can hold triggers and the current shape container is not itself a shape
 * state.
 */
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;
using Zaldaren.Ribbon;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using Autofac;
using System.Windows.Forms;


namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonButtonClickCommand : BaseCommand
    {
        private RibbonButtonClickCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.mouseCursor16x16);
            // The |= keeps any events already set by the base class while adding view, slide,
            // selection and time-manager changes.
            Events |= ProjectEvent.ViewChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.ShapeSelectionChanged | ProjectEvent.TimeManagerChanged;
            Enabled = false;
            QuickAccessKey = "C";
        }

        public override string Text
        {
            get
            {
                return Zaldaren.Design.Properties.Resources.WhenNewLineClicked;
            }
        }
        public override string ToolTipTitle
        {
            get
            {
                return Zaldaren.Design.Properties.Resources.WhenClickedToolTipTitle;
            }
        }

        protected override void OnExecute(params object[] values)
        {
            var shapestate = UI.Ribbon.FormatterContext.ShapeState;

            // With no shape state in the formatter context there is nothing to attach a trigger
            // to, so execution stops.
            if (shapestate == null)
                return;

            var triggers = shapestate.ShapeOnSlide.Triggers.GetTriggersByEventType("OnClick");

            ITriggerBase firstTrigger = null;

            // Only the first OnClick trigger is considered; a null or empty list counts as having
            // none.
            if (triggers != null && triggers.Count > 0)
                firstTrigger = triggers[0];

            // No existing trigger leads to the create wizard, and an existing one opens the edit
            // wizard on it.
            if (firstTrigger == null)
            {
                Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<ITriggerWizardLauncher>().LaunchCreate();
            }
            else
            {
                Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<ITriggerWizardLauncher>().LaunchEdit(firstTrigger);
            }
        }

        protected override void OnUpdate()
        {
            // Starts as disabled when the current shape container is a shape state, and the check
            // below can only narrow it further.
            Enabled = !(ProjectProvider.CurrentShapeContainer is IShapeState);
            var tp = UI.Ribbon.FormatterContext.ShapeState as ITriggerProvider;

            if (tp != null)
            {
                Enabled &= tp.CanHaveTriggers;
            }
            else
            {
                // A shape state that is not a trigger provider, or no shape state at all, disables
                // the command.
                Enabled = false;
            }

            Visible = true;
        }
    }
}
