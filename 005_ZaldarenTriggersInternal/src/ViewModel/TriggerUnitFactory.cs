/*
 * Base for factories that build TriggerUnit instances from a subclass's Getter and Setter. Every
 * write goes through SetAndApplyRules, so the rules service runs on the trigger after the value is
 * stored. Create uses that setter directly. CreateGrouped lets the modification behavior build the
 * setter from the group keys and this factory's Grouping, with SetAndApplyRules as the inner
 * setter.
 */
namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal abstract class TriggerUnitFactory<T> : ITriggerUnitFactory<T>
    {
        private readonly ITriggerUnitRulesService triggerUnitRulesService;

        protected abstract Grouping Grouping { get; }

        protected TriggerUnitFactory(ITriggerUnitRulesService triggerUnitRulesService)
        {
            this.triggerUnitRulesService = triggerUnitRulesService;
        }

        protected abstract T Getter(ITrigger trigger);

        protected abstract void Setter(T value, ITrigger trigger);

        public ITriggerUnit<T> Create()
        {
            return new TriggerUnit<T>(this.Getter, this.SetAndApplyRules);
        }

        public ITriggerUnit<T> CreateGrouped(
            IObjectGroupKey objectGroupKey,
            ITriggerGroupKey triggerGroupKey,
            ITriggerModificationBehavior modificationBehavior)
        {
            return new TriggerUnit<T>(
                this.Getter,
                modificationBehavior.CreateSetter<T>(
                    objectGroupKey, triggerGroupKey, this.Grouping, this.SetAndApplyRules));
        }

        private void SetAndApplyRules(T value, ITrigger trigger)
        {
            this.Setter(value, trigger);
            this.triggerUnitRulesService.Apply(trigger);
        }
    }
}
