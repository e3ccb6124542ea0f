namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal sealed partial class TriggerUnit<TValue>
    {
        /// <summary>
        /// Writes the value through the setter inside a change of the rules service, so the trigger
        /// changed rules run once the write is done.
        /// </summary>
        private void SetAndApplyChanges(TValue value, ITrigger trigger)
        {
            using (triggerChangedRulesService.BeginChange(trigger))
            {
                setter(value, trigger);
            }
        }
    }
}
