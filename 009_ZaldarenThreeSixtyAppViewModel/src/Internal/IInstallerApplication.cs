/*
 * Disposable installer application handle that deletes logs, reporting a bool, and can exit.
 */
using System;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

interface IInstallerApplication : IDisposable
{
    Task<bool> DeleteLogsAsync();

    Task ExitAsync();
}
