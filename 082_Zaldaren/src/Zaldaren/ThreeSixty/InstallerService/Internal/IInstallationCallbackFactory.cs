/*
 * Builds an installation callback around a supplied integer progress reporter.
 */
namespace Zaldaren.ThreeSixty.InstallerService.Internal;

using System;

internal interface IInstallationCallbackFactory
{
    IInstallationCallback Create(IProgress<int> progress);
}
