/*
 * A hotspot trigger for text-entry controls whose provider, action, operator, string event and
 * translation are all fixed. Its custom editor is reported only when ITrigger is an
 * ITextEntryBase. After deserialization it always resets Data.ChicoValueType to "id".
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Triggers;
using Zaldaren.Design.DataModel.Shapes.Controls;
using Zaldaren.Design.DataModel.Triggers;
using Zaldaren.Design.Shapes;
using ElbeLia.Shapes.Controls;

namespace ElbeLia.DataModel.Shapes.Controls
{
    [Serializable]
    public sealed class TextEntryBaseTrigger : Trigger<TextEntryBaseTriggerModel>, ITextEntryBaseTrigger
    {
        public override bool CanTranslate => false;

        public override bool HasCustomEditor
        {
            // True only when the trigger's target is a text-entry control.
            get { return ITrigger is ITextEntryBase; }
            set { base.HasCustomEditor = true; }
        }

        public override bool CanChangeProvider => false;
        public override bool CanChangeAction => false;
        public override bool CanChangeOperator => false;
        public override bool CanChangeOnStringEvent => false;

        /// <summary>
        /// A new trigger has an empty name, the HotSpot type and asks for a custom editor.
        /// </summary>
        public TextEntryBaseTrigger() : this(string.Empty, TriggerType.HotSpot, true)
        {
            
        }

        public TextEntryBaseTrigger(string name, TriggerType triggerType, bool hasCustomEditor) : base(name, triggerType)
        {
            HasCustomEditor = hasCustomEditor;
        }

        public TextEntryBaseTrigger(TextEntryBaseTriggerModel model) : base(model)
        {
        }

        private TextEntryBaseTrigger(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        public override void OnDeserializationComplete(EventArgs e)
        {
            // The base finishes restoring state first, so the assignment below overrides any
            // stored value.
            base.OnDeserializationComplete(e);
            Data.ChicoValueType = "id";
        }

    }
}
