using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autofac;
using Castle.DynamicProxy;
using ElbeLia;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Tests.Design;
using Zaldaren.Tests.AuthoringStart;
using Zaldaren.Tests.Foundation;
using Zaldaren.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace Zaldaren.Tests.Authoring
{
    /// <summary>
    /// The project jobs as the main window runs them: a failed open (OpenProject: StoryFile.LoadFromFile)
    /// checked as InternalOpenProject checks it (Command.CheckOpenResult); a story saved and opened
    /// again; the main window's auto-recover. A story's save stops under Mono at its theme part (the
    /// masters' colours are WPF's Color): what it wrote before, the project element, is opened.
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class ProjectJobsTests
    {
        private readonly ProductContainerFixture fixture;

        public ProjectJobsTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // A file that is no story package fails to open, and the author is told.
        [Fact]
        public void AFailedOpenIsReportedToTheAuthor()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".story");
            File.WriteAllText(path, "not a story");
            var shown = new List<string>();
            try
            {
                InProgram(b => b.RegisterInstance(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IMessageBoxExService>(new Recorded(shown))), _ =>
                {
                    var result = new StoryFile().LoadFromFile(path);
                    Assert.False(Zaldaren.Design.Commands.Command.CheckOpenResult(result, path));
                    Assert.Equal(Zaldaren.Resources.Properties.Resources.ErrorOpeningProject, Assert.Single(shown));
                });
            }
            finally
            {
                File.Delete(path);
            }
        }

        // New, then Save, then Open: the story opened again has the title, slide size and publish
        // settings it was saved with (the project element's property list).
        [Fact]
        public void ASavedStoryOpenedAgainKeepsItsTitleSlideSizeAndPublishSettings()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".story");
            try
            {
                StoryModelTests.WithStory(fixture, (file, slide) =>
                {
                    file.Story.Title = "Reopened";
                    file.Story.Size = new System.Drawing.Size(1024, 576);
                    file.Story.PublishSettings = "<state><lms type=\"scorm12\" /></state>";
                    Save(file, path);

                    var opened = new StoryFile();
                    Assert.Equal(OpenResult.Success, opened.LoadFromFile(path));
                    try
                    {
                        Assert.Equal("Reopened", opened.Story.Title);
                        Assert.Equal(new System.Drawing.Size(1024, 576), opened.Story.Size);
                        Assert.Equal(file.Story.PublishSettings, opened.Story.PublishSettings);
                    }
                    finally
                    {
                        opened.Close();
                    }
                });
            }
            finally
            {
                File.Delete(path);
            }
        }

        // The story's own values (font scaling, default radio and check styles, words to ignore,
        // default captions) saved and opened again are kept.
        [Fact]
        public void ASavedStoryOpenedAgainKeepsItsProjectValues()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".story");
            try
            {
                StoryModelTests.WithStory(fixture, (file, slide) =>
                {
                    file.Story.DefaultRadioStyle = Zaldaren.Enums.RadioButtonStyle.Style2;
                    file.Story.DefaultCheckStyle = Zaldaren.Enums.CheckBoxStyle.Style3;
                    file.Story.IgnoreWord("Zaldaren");
                    file.Story.DefaultGenerateCaptions = false;
                    Save(file, path);

                    var opened = new StoryFile();
                    Assert.Equal(OpenResult.Success, opened.LoadFromFile(path));
                    try
                    {
                        Assert.True(opened.Story.UseNewFontScaling);
                        Assert.Equal(Zaldaren.Enums.RadioButtonStyle.Style2, opened.Story.DefaultRadioStyle);
                        Assert.Equal(Zaldaren.Enums.CheckBoxStyle.Style3, opened.Story.DefaultCheckStyle);
                        Assert.True(opened.Story.ShouldIgnoreWord("Zaldaren"));
                        Assert.False(opened.Story.DefaultGenerateCaptions);
                    }
                    finally
                    {
                        opened.Close();
                    }
                });
            }
            finally
            {
                File.Delete(path);
            }
        }

        // The main window's auto-recover, as it starts: a saved story with unsaved changes gets a
        // recovery copy on the set minutes (under Mono its save stops at the theme part, the copy
        // written up to there); the next start offers the copies the session left and lets them go;
        // closing the story lets its copies go.
        [Fact]
        public void AChangedStoryGetsRecoveryCopiesOnTheSetMinutesWhichTheNextStartOffers()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".story");
            Exception failure = null;
            WindowsFormsThread.Context.Send(_ =>
            {
                var savedCommands = Zaldaren.Windows.Forms.Instances.UICommands;
                var savedView = Zaldaren.Design.Commands.Command.View;
                try
                {
                    StoryModelTests.WithStory(fixture, (file, slide) =>
                    {
                        var settings = Zaldaren.Windows.Forms.Instances.EnvironmentSettings;
                        var (autoRecover, minutes) = (settings.AutoRecover, settings.AutoRecoverMinutes);
                        var instance = new Instance();
                        Zaldaren.Windows.Forms.Instances.EnvironmentSettings = new ProxyGenerator().CreateInterfaceProxyWithTarget(settings, instance);
                        Zaldaren.Windows.Forms.Instances.UICommands = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<Zaldaren.Windows.Forms.Commands.IUICommands>(new NoCommands());
                        // The story as its save leaves it (the save stops under Mono), then changed.
                        Save(file, path);
                        (file.FileName, file.IsNew) = (path, false);
                        file.Story.Title = "Changed";
                        file.MakeDirty();
                        try
                        {
                            settings.AutoRecover = true;
                            settings.AutoRecoverMinutes = 3;
                            using (var window = new StartingWindow(slide))
                            {
                                window.Show();
                                Application.DoEvents();
                                var timer = (Timer)typeof(Zaldaren.Design.UI.MainForm).GetField("autoRecoveryTimer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window);
                                Assert.True(timer.Enabled);
                                Assert.Equal(3 * 60000, timer.Interval);
                                Assert.ThrowsAny<Exception>(() => typeof(Timer).GetMethod("OnTick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(timer, new object[] { EventArgs.Empty }));
                                var copy = Assert.Single(Assert.Single(ProjectFile.GetAutoRecoveryFiles(), files => files.FileName == path).Copies);
                                settings.AutoRecover = false;
                                Assert.False(timer.Enabled);

                                // A second instance, started while this one runs, leaves its copies to it.
                                instance.First = false;
                                using (var second = new StartingWindow(slide))
                                {
                                    second.Show();
                                    Application.DoEvents();
                                    Assert.Empty(second.Offered);
                                    Assert.Contains(ProjectFile.GetAutoRecoveryFiles(), files => files.FileName == path);
                                }

                                instance.First = true;
                                using (var next = new StartingWindow(slide))
                                {
                                    next.Show();
                                    Application.DoEvents();
                                    var offered = Assert.Single(next.Offered, files => files.FileName == path);
                                    Assert.Equal(copy.FullName, Assert.Single(offered.Copies).FullName);
                                    Assert.DoesNotContain(ProjectFile.GetAutoRecoveryFiles(), files => files.FileName == path);
                                }
                            }

                            File.Copy(path, ProjectFile.NewAutoRecoveryFileName(path));
                            file.Close();
                            Assert.DoesNotContain(ProjectFile.GetAutoRecoveryFiles(), files => files.FileName == path);
                        }
                        finally
                        {
                            (settings.AutoRecover, settings.AutoRecoverMinutes) = (autoRecover, minutes);
                            Zaldaren.Windows.Forms.Instances.EnvironmentSettings = settings;
                            ProjectFile.DeleteAutoRecoveryFiles(path);
                        }
                    });
                }
                catch (Exception e)
                {
                    failure = e;
                }
                finally
                {
                    Zaldaren.Windows.Forms.Instances.UICommands = savedCommands;
                    Zaldaren.Design.Commands.Command.View = savedView;
                    File.Delete(path);
                }
            }, null);
            if (failure != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
            }
        }

        // New, told not to save the changed story: the story let go takes its recovery copies with
        // it. (The new story is then exMainForm's to make, which Mono can't load: the test window's throws.)
        [Fact]
        public void ADiscardedStoryLetsGoOfItsRecoveryCopies()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".story");
            CommandTests.InStory(fixture, (file, window) =>
            {
                (file.FileName, file.IsNew) = (path, false);
                file.MakeDirty();
                File.WriteAllText(ProjectFile.NewAutoRecoveryFileName(path), "copy");
                var outer = ContainerFactoryBase.Container;
                try
                {
                    using (var scope = outer.BeginLifetimeScope(b => b.RegisterInstance(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IMessageBoxExService>(new DontSave()))))
                    {
                        ContainerFactoryBase.UpdateContainerForTests(scope);
                        var command = Zaldaren.Design.Commands.Command.GetCommand<ElbeLia.Commands.NewCommand>();
                        command.Update();
                        Assert.Throws<NotSupportedException>(() => command.Execute(Array.Empty<object>()));
                    }

                    Assert.Null(ProjectFile.Current);
                    Assert.DoesNotContain(ProjectFile.GetAutoRecoveryFiles(), files => files.FileName == path);
                }
                finally
                {
                    ContainerFactoryBase.UpdateContainerForTests(outer);
                    ProjectFile.DeleteAutoRecoveryFiles(path);
                }
            });
        }

        // What the save writes of a story up to the theme part, where it stops under Mono (the
        // masters' colours are WPF's Color), as a package on the file; its theme part holds the
        // theme without its masters.
        private static void Save(StoryFile file, string path)
        {
            using (var package = StoryPackage.Create(path))
            {
                Assert.ThrowsAny<Exception>(() => file.Story.SaveToPackage(package, XContextState.File));
                using (var writer = new Zaldaren.Design.Document.XWriter(package, package.MainPart, new Zaldaren.Design.Document.XStreamingContext(package, XContextState.File), file.Story.Assets))
                {
                    new Theme(file.Story.DefaultTheme.Name, Array.Empty<IMasterSlide>()).WriteXDocument(writer);
                }

                package.Save();
            }
        }

        /// <summary>
        /// The main window at the program's start, standing in for exMainForm (whose WPF fields Mono can't
        /// load) past its licence check; its WPF recovery form records what it was shown.
        /// </summary>
        private sealed class StartingWindow : TestMainForm
        {
            public StartingWindow(Zaldaren.Design.IShapeContainer slide) : base(slide)
            {
            }

            public List<(string FileName, FileInfo[] Copies)> Offered { get; } = new List<(string FileName, FileInfo[] Copies)>();

            protected override bool CheckLicensing() => true;

            protected override OpenResult ShowAutoRecoveryForm(string fileName, FileInfo[] copies)
            {
                Offered.Add((fileName, copies));
                return OpenResult.Unknown;
            }
        }

        /// <summary>The author's answer to the save prompt: Don't save.</summary>
        private sealed class DontSave : IInterceptor
        {
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = DialogResult.No;
        }

        /// <summary>Whether this instance of the program is the first (the named mutex's answer at Host.Load).</summary>
        private sealed class Instance : IInterceptor
        {
            public bool First { get; set; } = true;

            public void Intercept(IInvocation invocation)
            {
                if (invocation.Method.Name == "get_" + nameof(IEnvironmentSettings.IsFirstInstance))
                {
                    invocation.ReturnValue = First;
                }
                else
                {
                    invocation.Proceed();
                }
            }
        }

        private sealed class NoCommands : IInterceptor
        {
            public void Intercept(IInvocation invocation) =>
                invocation.ReturnValue = invocation.Method.Name == "ToArray" ? Array.Empty<Zaldaren.Windows.Forms.ICommand>() : null;
        }

        private void InProgram(Action<ILifetimeScope> test) => InProgram(_ => { }, test);

        private void InProgram(Action<ContainerBuilder> register, Action<ILifetimeScope> test)
        {
            var saved = ContainerFactoryBase.Container;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            using (var scope = fixture.Container.BeginLifetimeScope(b =>
            {
                CreateStoryTests.RegisterProgramModules(b, fixture);
                register(b);
            }))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                try
                {
                    test(scope);
                }
                finally
                {
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                }
            }
        }

        private sealed class Recorded : IInterceptor
        {
            private readonly List<string> shown;

            public Recorded(List<string> shown) => this.shown = shown;

            public void Intercept(IInvocation invocation)
            {
                shown.Add((string)invocation.Arguments[2]);
                invocation.ReturnValue = System.Windows.Forms.DialogResult.OK;
            }
        }
    }
}
