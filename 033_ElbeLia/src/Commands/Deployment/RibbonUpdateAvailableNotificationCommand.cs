/*
 * Ribbon command that shows an update button, and once per instance a toast, when a self-update is
 * available and not frozen. It calls Update each time an update check completes. The toast action
 * runs OnExecuteAsync, which opens the options. The button widget is created lazily and is
 * released on disposal together with the message subscription.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Resources;
using ElbeLia.Deployment;
using ElbeLia.Forms;
using ElbeLia.Properties;
using Zaldaren.Toast;
using Zaldaren.Windows.Forms.Commands;
using Autofac;
using Zaldaren;
using Zaldaren.Design.Shapes;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.Commands.Deployment;

[SuppressMessage("Major Code Smell", "S110:Inheritance tree of classes should not be too deep", Justification = "Not sure how to handle this")]
public class RibbonUpdateAvailableNotificationCommand : RibbonChunkCommand, IRibbonWidgetCommand
{
    private Zaldaren.Windows.Forms.Ribbon.RibbonButton? _button;
    private IDisposable? _messagesSubscription;
    /// <summary>
    /// Set when the toast pops and never reset, so each instance shows the toast at most once.
    /// </summary>
    private bool        _hasShownToast;

    private readonly IStorylineSelfUpdate _storylineSelfUpdate;
    private readonly IToasterService      _toasterService;

    private class RibbonUpdateAvailableButton : Zaldaren.Windows.Forms.Ribbon.OutlineMetroRibbonButton
    {
        public RibbonUpdateAvailableButton(Zaldaren.Windows.Forms.ICommand command)
        {
            Command = command;
        }
    }

    /// <summary>
    /// Created on first access and cached; Dispose clears it, so a later access builds a new
    /// button.
    /// </summary>
    public Zaldaren.Ribbon.Items.WidgetBase? Widget => _button ?? (_button = new RibbonUpdateAvailableButton(this));
    public override string                     Text   => Resources.UpdateAvailablePersistentNotificationText;

    internal RibbonUpdateAvailableNotificationCommand()
    {
        _storylineSelfUpdate = ContainerFactoryBase.Container.Resolve<IStorylineSelfUpdate>();
        _toasterService      = ContainerFactoryBase.Container.Resolve<IToasterService>();

        // Starts hidden until OnUpdate finds an update.
        Visible = false;
        Enabled = true;
        Image   = StockResources.GetSharedImage(StockImages.Update16);
        Events  = ProjectEvent.None;
        // The subscription is kept so that Dispose can end it.
        _messagesSubscription = Zaldaren.ApplicationDispatcher.Messages.
                                                      Observe<StorylineDeploymentMessages.UpdateCheckComplete>().
                                                      Subscribe(_ => Update());
    }

    protected override void OnUpdate()
    {
        // With in-app updates off, the button is hidden and no toast is considered.
        if (!Features.InAppUpdatesInStoryline.IsAvailable(false))
        {
            Visible = false;
            return;
        }

        bool updateAvailable = _storylineSelfUpdate.IsUpdateAvailable && !_storylineSelfUpdate.IsFrozen;
        // The toast also needs an open project file. Without one the button can still show, and
        // the toast waits for a later update.
        if (!_hasShownToast && ProjectFile != null && updateAvailable)
        {
            _hasShownToast = true;
            // The toast action starts OnExecuteAsync without awaiting it.
            _toasterService.Pop(ToastType.AppUpdate, Resources.UpdateAvailableToastNotificationText, 5000, Resources.UpdateAvailableToastActionText, () => Zaldaren.JoinableTaskExtensions.Forget(OnExecuteAsync()), false);
        }

        Visible = updateAvailable;
    }

    protected override bool IsAsync => true;

    protected override async Task OnExecuteAsync(params object?[] values)
    {
        // Moves to the main thread before touching the form, whichever thread started the command.
        await ThreadHelper.JoinableTaskFactory.SwitchToMainThreadAsync();
        exMainForm.ShowOptions(MainFormBase);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            _button?.Dispose();
            _button = null;
            // Nulling the fields makes a repeated Dispose skip them.
            _messagesSubscription?.Dispose();
            _messagesSubscription = null;
        }

        base.Dispose(disposing);
    }
}
