/*
 * Builds a new dictionary on each call that maps eight fixed string keys to a
 * PlayerButtonConfiguration; the method is virtual, so a subclass can return a different table.
 */
using System.Collections.Generic;
using Zaldaren.Design.Publish.Player;
namespace ElbeLia;

public class PlayerButtonConfigurationsFactory
{
    public virtual IDictionary<string, IPlayerButtonConfiguration> Create()
    {
        // Keys are matched with the default case-sensitive string comparer. Because each call
        // returns a new instance, a caller can change its copy without affecting later calls.
        var playerButtonConfigurations = new Dictionary<string, IPlayerButtonConfiguration>
        {
            {"Content", new PlayerButtonConfiguration(true, true, false, false, false, true)},
            {"Quiz Questions Answered", new PlayerButtonConfiguration(true, true, false, false, false, true)},
            {"Survey Questions Answered", new PlayerButtonConfiguration(true, true, false, false, false, true)},
            {"Quiz Review", new PlayerButtonConfiguration(true, true, false, false, false, true)},
            {"Quiz Questions", new PlayerButtonConfiguration(false, false, true, false, false, true)},
            {"Survey Questions", new PlayerButtonConfiguration(false, false, true, false, false, true)},
            {"Quiz Complete", new PlayerButtonConfiguration(false, true, false, false, false, true)},
            {"Test Slides", new PlayerButtonConfiguration(false, false, false, false, false, true)},
        };

        return playerButtonConfigurations;
    }
}
