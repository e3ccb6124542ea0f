/*
 * Names each result a project's push attempt can end with.
 */
namespace Zaldaren.CloudProjects;

internal enum CloudPushStatus
{
    NothingPending,
    Synced,
    Deferred,
    Rejected,
    Queued,
    AccountNotSignedIn,
    NeedsNewerVersion,
}
