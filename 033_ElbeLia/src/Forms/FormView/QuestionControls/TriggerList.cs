/*
 * Exposes a caller-supplied trigger list through ITriggerList. The list is not copied, so adds and
 * removes change the caller's list. Find returns the first trigger with a matching Guid, or null.
 */
namespace ElbeLia.Forms.FormView.QuestionControls
{
    using System;
    using System.Collections.Generic;

    using Zaldaren.Design;
    using Zaldaren.Design.Triggers;

    internal sealed class TriggerList : ITriggerList
    {
        #region Fields

        private readonly List<ITriggerBase> triggers;

        #endregion

        #region Methods

        #region Public

        void ITriggerList.Add(ITriggerBase trigger)
        {
            triggers.Add(trigger);
        }

        void ITriggerList.Remove(ITriggerBase trigger)
        {
            triggers.Remove(trigger);
        }

        ITriggerBase ITriggerList.Find(Guid triggerId)
        {
            return triggers.Find(trigger => trigger.Guid == triggerId);
        }

        #endregion

        #region Constructor

        public TriggerList(List<ITriggerBase> triggers)
        {
            this.triggers = triggers;
        }

        #endregion

        #endregion
    }
}
