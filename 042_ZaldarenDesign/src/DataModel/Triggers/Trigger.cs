/*
 * A sealed, concrete trigger over TriggerModel whose constructors all forward directly to the
 * generic base. The XmlRoot attribute names its XML element "trigger".
 */
using System;
using Zaldaren.DataModel.Triggers;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Triggers;
using Zaldaren.DataModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

// ReSharper disable once CheckNamespace
namespace Zaldaren.Design.DataModel.Triggers
{
    [Serializable]
    [XmlRoot("trigger")]
    public sealed class Trigger : Trigger<TriggerModel>
    {
        public Trigger() { }

        public Trigger(TriggerModel model)
            : base(model) { }

        public Trigger(string name, TriggerType triggerType)
            : base(name, triggerType) { }

        public Trigger(string name, TriggerType triggerType, Guid guid)
            : base(name, triggerType, guid) { }

        public Trigger(string name, TriggerType triggerType, Guid guid,
                       TriggerGroup triggerGroupParam)
            : base(name, triggerType, guid, triggerGroupParam) { }

        /// <summary>
        /// This deserialization constructor is public, unlike the private ones on the other trigger
        /// data classes, so any code can call it.
        /// </summary>
        public Trigger(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
