/*
 * Routed UI command with an Icon string that defaults to empty rather than null.
 */
using System.Windows.Input;

namespace ElbeLia.TeamMedia
{
    public class TeamMediaUICommand : RoutedUICommand
    {
        public string Icon { get; set; } = string.Empty;
    }
}
