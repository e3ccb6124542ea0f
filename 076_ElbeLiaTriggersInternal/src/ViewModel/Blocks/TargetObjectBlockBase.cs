/*
 * Base for combo-box blocks whose target is a trigger object. It supplies the display text from
 * the object component and the object font colors. It also provides a shared option that creates a
 * new layer and assigns it through a slide trigger unit.
 */
using Zaldaren.Design;
using ElbeLia.Triggers.Properties;
using System.Drawing;
using Legacy = Zaldaren.Design;
using Enums = Zaldaren.Enums;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks
{
    internal abstract class TargetObjectBlockBase : ComboBoxBlock
    {
        private readonly ITriggerObject targetObjectComponent;
        /// <summary>
        /// Subclasses decide IsAssigned. When it is false the Unassigned resource text is shown
        /// instead of the component's BlockText.
        /// </summary>
        public override string DisplayText => IsAssigned ? targetObjectComponent.BlockText : Legacy.Properties.Resources.Unassigned;

        protected override Color AssignedColor => TriggersListStyles.ObjectFontColor;
        protected override Color AssignedSelectedColor => TriggersListStyles.SelectedObjectFontColor;

        protected TargetObjectBlockBase(ITrigger trigger, ITriggerObject targetObjectComponent)
            : base(trigger)
        {
            this.targetObjectComponent = targetObjectComponent;
        }

        protected TriggerOption InsertNewLayerOption(ITriggerUnit<ISlide> triggerUnit)
        {
            return new TriggerOption(
                displayName: global::Zaldaren.Design.Properties.Resources.InsertANewLayer,
                editorGroup: string.Empty, isSelected: false,
                selectedAction: () => {
                    // Builds the SubSlide from the SubSlides of the current embedded slide's root
                    // when one exists, otherwise from the current slide's SubSlides.
                    SubSlide model = new SubSlide(
                        ((ProjectProvider.CurrentEmbeddedSlide != null) ?
                        ((ISlideBase)ProjectProvider.CurrentEmbeddedSlide).RootSlide :
                            ProjectProvider.CurrentSlide).SubSlides);
                    // The new model is wrapped through the trigger's SlideWrapperService before it
                    // is stored, since the unit holds ISlide values.
                    triggerUnit.SetValue(Trigger, Trigger.SlideWrapperService.Get(model));
                }, true);
        }
    }
}
