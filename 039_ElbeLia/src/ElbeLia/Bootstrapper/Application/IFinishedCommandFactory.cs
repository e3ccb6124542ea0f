/*
 * Builds the command run when finishing, chosen by the launch action that was taken.
 */
using System.Windows.Input;
using WixToolset.BootstrapperApplicationApi;

namespace ElbeLia.Bootstrapper.Application;

internal interface IFinishedCommandFactory
{
    ICommand Create(LaunchAction actionTaken);
}
