/*
 * Pairs the shape that carries an action setting with that setting's info; ActionSettingTriggers
 * queues these entries in lists keyed by target slide.
 */
using Zaldaren.Design;
using ElbeLia.Import.PowerPoint.ObjectModel;

namespace ElbeLia.Import.PowerPoint
{
    internal class ActionSettingTriggerEntry
    {
        public IShape Shape { get; private set; }

        public ActionSettingInfo ActionSettingInfo { get; protected set; }

        public ActionSettingTriggerEntry(IShape shape, ActionSettingInfo actionSettingInfo)
        {
            Shape = shape;
            ActionSettingInfo = actionSettingInfo;
        }
    }
}
