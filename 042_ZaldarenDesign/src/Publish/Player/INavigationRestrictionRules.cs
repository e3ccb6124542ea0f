namespace Zaldaren.Model.Player
{
    /// <summary>The player's navigation restriction.</summary>
    public interface INavigationRestrictionRules
    {
        MenuFlow MenuFlow { get; }
    }
}
