/*
 * View model for a publish failure: error detail, failure point, user resolution, visibility
 * flags, two commands, and a write-only UserDetails.
 */
using System.Windows.Input;

namespace Zaldaren.Design.Publish
{
    public interface IPublishFailureViewModel
    {
        string ErrorDetailMessage { get; }
        string FailurePoint { get; }
        ICommand ExportAndOpen { get; }
        ICommand OpenFailurePoint { get; }
        string UserResolution { get; }
        string UserDetails { set; }
        bool ShowCollectDetails { get; }
        bool ShowFailurePoint { get; }
        bool ShowUserResolution { get; }
    }
}
