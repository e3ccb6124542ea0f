using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Autofac;
using ElbeLia;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.Tests.DesktopService;
using Zaldaren.Tests.Foundation;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Publishing;

namespace Zaldaren.Tests.AuthoringStart
{
    /// <summary>
    /// The publish dialog's gate, as the Publish command's targets carry it, over the started
    /// desktop service and the 360 stand-in. (The dialog itself does not load under Mono, at its
    /// WPF header, Publish.cs:25; on Cancel it returns before the target publishes, Publish.cs:259.)
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class PublishGateTests : IClassFixture<StandInServiceFixture>
    {
        private readonly StandInServiceFixture service;
        private readonly ProductContainerFixture fixture;

        public PublishGateTests(StandInServiceFixture service, ProductContainerFixture fixture)
        {
            this.service = service;
            this.fixture = fixture;
        }

        // A translated story published by an author the 360 service does not know: the gate asks the
        // service to track the publish, the service refuses (401), and as a translation's tracking is
        // required, the error is shown and, once the author closes it, the publish is cancelled.
        [Fact]
        public async Task ATranslatedPublishThe360ServiceRefusesToTrackIsCancelledAfterTheErrorIsShown()
        {
            var saved = ContainerFactoryBase.Container;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            // The program's modules and the 360 client in one scope, as in the program's one container.
            using (var scope = await service.Service.BeginClientScopeAsync(fixture.Container, b =>
            {
                CreateStoryTests.RegisterProgramModules(b, fixture);
                b.RegisterModule<Zaldaren.Globalization.Module>();
                // As 033's module registers the factory, its uploader and the engagement window, and
                // 020's its message box.
                b.RegisterType<ElbeLia.Engagement.EngagementWindowLauncher>().AsImplementedInterfaces().SingleInstance();
                b.RegisterType<ElbeLia.Publish.ExPublishTargetsFactory>().SingleInstance();
                b.RegisterType<ElbeLia.Publish.BackfillSourceContentUploader>().As<Zaldaren.Design.Publish.Tracking.IBackfillSourceContentUploader>().SingleInstance();
                b.RegisterType<MessageBoxExService>().As<IMessageBoxExService>().SingleInstance();
            }))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                var file = new StoryFile();
                try
                {
                    Assert.Equal(Zaldaren.ThreeSixty.Model.ConnectionResult.Success, scope.Resolve<Zaldaren.ThreeSixty.Model.IFactory>().Connect());
                    ProjectFile.Current = file;
                    // The program's threads have the culture its setting picks (the product container's
                    // CultureStartUpModule sets the building thread's and the new threads' default), and
                    // a new story takes it as its primary language; this test's thread may be older.
                    var culture = Thread.CurrentThread.CurrentUICulture;
                    Thread.CurrentThread.CurrentUICulture = CultureInfo.DefaultThreadCurrentUICulture;
                    try
                    {
                        Assert.True(file.Create(null));
                    }
                    finally
                    {
                        Thread.CurrentThread.CurrentUICulture = culture;
                    }
                    // As a translation leaves the story.
                    file.Story.IsTranslated = true;
                    file.Story.TranslationTargetLanguageCode = "fr-FR";
                    file.Story.TranslationMemoryReportIds["fr-FR"] = new List<string> { "report" };
                    using (var targets = new ElbeLia.Commands.PublishCommand().CreatePublishTargets())
                    {
                        var web = targets.Targets.Cast<TargetContext>().Single(t => t.InvariantLanguageName == "Web");
                        string shown = null;
                        var decision = new TaskCompletionSource<Task<PublishGateDecision>>();
                        WindowsFormsThread.DialogFailure = null;
                        // On the UI thread, as the dialog's Publish button runs it.
                        WindowsFormsThread.Context.Post(_ =>
                        {
                            WindowsFormsThread.WhenOpen<MetroMessageBox>(box =>
                            {
                                shown = box.MessageText;
                                box.ResultButtons.Single(button => button.DialogResult == DialogResult.OK).PerformClick();
                            });
                            decision.SetResult(((IPublishTrackingHooks)targets).BeforePublishAsync(web, Guid.NewGuid()));
                        }, null);

                        Assert.Equal(PublishGateDecision.Cancel, await await decision.Task);
                        Assert.Null(WindowsFormsThread.DialogFailure);
                        Assert.Equal(ElbeLia.Properties.Resources.PublishTrackingGeneralErrorMessage, shown);
                        Assert.Contains(service.StandIn.Requests, request => request.StartsWith("POST ") && request.EndsWith("/publishing"));
                    }
                }
                finally
                {
                    file.Close();
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                }
            }
        }
    }
}
