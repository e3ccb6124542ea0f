/*
 * Unit for a slide stored by GUID in CustomActionGuid. The getter scans every slide of every scene
 * in the project. The setter stores the slide's GUID, and null clears it.
 */
using System;
using System.Linq;
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits
{
    internal sealed class ResultsSlideUnitFactory : TriggerUnitFactory<ISlide>
    {
        protected override bool IsEventUnit => false;

        public ResultsSlideUnitFactory(TriggerUnit<ISlide>.Factory factory) : base(factory)
        {
        }

        protected override ISlide Getter(ITrigger trigger) => trigger.Project.Scenes.SelectMany(scene => scene.Slides)
            .SingleOrDefault(slide => slide.Guid.Equals(trigger.CustomActionGuid));

        protected override void Setter(ISlide value, ITrigger trigger)
        {
            trigger.CustomActionGuid = value != null ? value.Guid : Guid.Empty;
        }
    }
}
