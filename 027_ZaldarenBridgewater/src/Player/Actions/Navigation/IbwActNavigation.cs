namespace Zaldaren.Bridgewater.Player.Actions.Navigation
{
    /// <summary>
    /// Marks an action that navigates (to a slide, a layer or out of the player).
    /// </summary>
    public interface IbwActNavigation
    {
    }
}
