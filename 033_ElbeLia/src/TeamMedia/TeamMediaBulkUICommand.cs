/*
 * Routed UI command type that adds nothing to TeamMediaUICommand beyond a parameterless
 * constructor.
 */
namespace ElbeLia.TeamMedia
{
    public class TeamMediaBulkUICommand : TeamMediaUICommand
    {
        public TeamMediaBulkUICommand()
        {
        }
    }
}
