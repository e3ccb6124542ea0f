/*
 * Base class for units whose value is a media item. The getter asks the subclass for a media GUID
 * and resolves it through trigger.FindMedia.
 */
using System;
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits
{
    internal abstract class MediaTriggerUnitFactoryBase : TriggerUnitFactory<IMedia>
    {
        protected MediaTriggerUnitFactoryBase(TriggerUnit<IMedia>.Factory factory) : base(factory)
        {
        }

        protected override IMedia Getter(ITrigger trigger) => trigger.FindMedia(GetMediaGuid(trigger));

        protected abstract Guid GetMediaGuid(ITrigger trigger);
    }
}
