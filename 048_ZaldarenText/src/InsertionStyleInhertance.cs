/*
 * Names three inheritance choices: none, from the previous, from the following.
 */
namespace Zaldaren.Text
{
    public enum InsertionStyleInhertance
    {
        None,
        FromPrevious,
        FromFollowing,
    }
}
