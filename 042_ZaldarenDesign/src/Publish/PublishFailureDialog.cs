/*
 * Shows the publish-failure dialog and its view model, which turns a failure into either a
 * resolution hint or a request to send an error report. The dialog builds the view model from the
 * course name and publish arguments and lets it close the window through OnRequestClose. At
 * construction the view model resolves its reporting services from the global container, creates
 * the error report and derives the flags and button text the view binds to. Its commands export
 * the report, navigate to the failing slide, or send and close.
 */
using System;
using System.Windows.Input;
using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using Zaldaren.Model;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Wpf.View;
using Autofac;
using Microsoft.Extensions.Logging;

namespace Zaldaren.Design.Publish;

public sealed partial class PublishFailureDialog : DialogWindow, IPublishFailureDialog, IDisposable
{
    public PublishFailureDialog(string courseName, PublishArgs publishArgs)
    {
        InitializeComponent();

        var vm = new PublishFailureDialogViewModel(courseName, publishArgs)
        {
            OnRequestClose = Close
        };
        DataContext = vm;
    }

    void IDisposable.Dispose()
    {
        //do nothing
    }
}

public class PublishFailureDialogViewModel : IPublishFailureViewModel
{
    private readonly string courseName;
    private readonly IErrorReportExporter errorReportExporter;
    private readonly IErrorReportingClient errorReportingClient;
    private readonly IErrorReport errorReport;
    private readonly ISlide slide;

    public PublishFailureDialogViewModel(string courseName, PublishArgs publishArgs)
    {
        this.courseName = courseName;
        errorReportExporter = ContainerFactoryBase.Container.Resolve<IErrorReportExporter>();
        errorReportingClient = ContainerFactoryBase.Container.Resolve<IErrorReportingClient>();
        // GetException substitutes a placeholder when the failure exception is null, so the report
        // always has one. A null failure with Cancelled set gives an OperationCanceledException.
        errorReport = ContainerFactoryBase.Container.Resolve<IErrorReport>(new NamedParameter("exception", GetException(publishArgs.FailureException, publishArgs)));
        slide = GetSlide(publishArgs.FailureException);
        FailurePoint = slide?.DisplayName;
        // The classifier gets the raw exception, not the substitute, so a null failure gives no
        // resolution and the dialog falls back to collecting details.
        var userResolution = PublishExceptionClassifier.GetUserResolution(publishArgs.FailureException);
        UserResolution = userResolution;
        var showUserResolution = !string.IsNullOrWhiteSpace(userResolution);
        // The modes are exclusive. With a resolution, the dialog shows it and a Close button.
        // Without one, it shows the details box, the failing slide name if present, and a Send
        // button.
        ShowCollectDetails = !showUserResolution;
        ShowFailurePoint = !showUserResolution && !string.IsNullOrWhiteSpace(FailurePoint);
        ShowUserResolution = showUserResolution;
        ButtonText = showUserResolution
            ? Resources.Properties.Resources.CloseButtonText
            : Wpf.Properties.Resources.Send;
        ExportAndOpen = new Wpf.Command(OnExportAndOpen);
        OpenFailurePoint = new Wpf.Command(OnOpenFailurePoint);
        SendOrClose = new Wpf.Command(() =>
        {
            OnSendOrClose(!showUserResolution);
        });
    }

    public string ErrorDetailMessage => string.Format(Wpf.Properties.Resources.PublishFailedSecondMessageUnableToPublish, courseName);

    public string FailurePoint { get; }
    public string UserResolution { get; }

    public string UserDetails { private get; set; }

    public string ButtonText { get; }

    public ICommand ExportAndOpen { get; }

    public ICommand OpenFailurePoint { get; }

    public ICommand SendOrClose { get; }

    public bool ShowCollectDetails { get; }

    public bool ShowFailurePoint { get; }

    public bool ShowUserResolution { get; }

    public Action OnRequestClose { private get; set; }

    public void OnSendOrClose(bool sendErrorDetails)
    {
        // A report is sent only when sending is requested and the user typed details; otherwise
        // the dialog just closes. Errors thrown while starting the send are logged, and the close
        // still happens.
        if (sendErrorDetails && !string.IsNullOrWhiteSpace(UserDetails))
        {
            try
            {
                errorReport.AddTag(ErrorReportTag.UserActionable);
                errorReport.Details = UserDetails;
                errorReportingClient.SendAsync(errorReport).Forget();
            }
            catch (Exception unhandledException)
            {
                Loggers.ErrorReporting.LogError(unhandledException, "Error sending the error report asynchronously {ExceptionMessage}", unhandledException.Message);
            }
        }

        OnRequestClose?.Invoke();
    }

    private void OnExportAndOpen()
    {
        errorReportExporter.ExportAndOpen(errorReport);
    }

    private void OnOpenFailurePoint()
    {
        if (slide != null)
        {
            ProjectNavigator.ShowSlide(slide, true, false);
            OnRequestClose?.Invoke();
        }
    }

    private static ISlide GetSlide(Exception ex)
    {
        return ex switch
        {
            PublishHtmlSlideException htmlSlideException => htmlSlideException.SlideReference.Tag as ISlide,
            PublishWordSlideException wordSlideException => wordSlideException.SlideReference,
            _ => null
        };
    }

    private static Exception GetException(Exception lastException, PublishArgs publishArgs)
    {
        Exception ex = lastException;
        if (lastException == null)
        {
            ex = new Exception("An unknown exception occurred while publishing.");
            if (publishArgs.Cancelled)
            {
                ex = new OperationCanceledException("The publish operation was cancelled by the user.");
            }
        }

        return ex;
    }
}
