/*
 * A timeline contract made of an absolute id, timed action insertion, and AddEvent inherited from
 * IPlayerEvents.
 */
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object.Slide;
using System.Collections.Generic;
using Zaldaren.Translation;

namespace Zaldaren.Bridgewater.Player.Objects
{
    public interface IPlayerTimeline: IPlayerEvents
    {
        string AbsoluteId { get; }

        /// <summary>
        /// variantTimes defaults to null, so callers with one time per action can leave it out.
        /// </summary>
        bwEvtTimeline AddAction(int time, bwAction action, Dictionary<ILanguage, int> variantTimes = null);
    }

    public interface IPlayerEvents
    {
        void AddEvent(bwEvent action);
    }
}
