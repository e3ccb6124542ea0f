/*
 * A list that takes actions and user actions through separate calls and checks for user actions.
 */
using Zaldaren.Bridgewater.Player.Actions;

namespace Zaldaren.Bridgewater.Player.Events
{
    public interface IActionList
    {
        void AddAction(bwAction action);
        void AddUserAction(bwAction action);
        bool ContainsUserAction(bwAction action);
    }
}
