namespace Zaldaren.ThreeSixty.Design.ViewModel
{
    /// <summary>
    /// An entry of a menu: a command, a sub menu or a separator.
    /// </summary>
    public interface IMenuItem
    {
    }
}
