/*
 * Groups ProductState values: transitional covers queued and running download, install and
 * uninstall states, while the narrower checks pick only running installs or uninstalls, or only
 * queued states.
 */
namespace Zaldaren.ThreeSixty.Model;

public static class ProductStateExtensions
{
    /// <summary>
    /// ProductBase.DetectState keeps the current state while this returns true, unless forced.
    /// </summary>
    public static bool IsTransitional(this ProductState state)
    {
        return state == ProductState.DownloadQueued
               || state == ProductState.Downloading
               || state == ProductState.InstallQueued
               || state == ProductState.Installing
               || state == ProductState.UninstallQueued
               || state == ProductState.Uninstalling;
    }

    public static bool IsInstallingOrUninstalling(this ProductState state)
    {
        return state == ProductState.Installing
               || state == ProductState.Uninstalling;
    }

    public static bool IsQueued(this ProductState state)
    {
        switch (state)
        {
            case ProductState.DownloadQueued:
            case ProductState.InstallQueued:
            case ProductState.UninstallQueued:
                return true;

            default:
                return false;
        }
    }
}
