using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Windows.Forms;
using Autofac;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Licensing;
using Zaldaren.Model;
using Zaldaren.Model.Licensing;
using Zaldaren.Tests.Foundation;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using IMessageBox = Zaldaren.Windows.Forms.IMessageBox;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Tests.Licensing
{
    /// <summary>
    /// The licensor comes from the product container with the licensing module and the toolkit's
    /// registrations it needs, as the authoring program's ContainerFactory joins them; the session
    /// never has a subscription.
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public class SubscriptionEnforcerTests
    {
        private readonly ProductContainerFixture fixture;
        private readonly TestApplication application = new TestApplication();
        private readonly RecordingSignInLauncher signInLauncher = new RecordingSignInLauncher();
        private readonly RecordingProductLauncher productLauncher = new RecordingProductLauncher();
        private readonly RecordingAnalytics analytics = new RecordingAnalytics();
        private readonly List<MetroMessageBox> boxes = new List<MetroMessageBox>();
        private readonly List<string[]> boxTexts = new List<string[]>();

        public SubscriptionEnforcerTests(ProductContainerFixture fixture) => this.fixture = fixture;

        /// <summary>
        /// Initializes the licensor for a session without a subscription and runs
        /// <paramref name="check"/> on a UI thread of its own; each box that opens is recorded and
        /// handed to <paramref name="press"/>, which acts on it like the user.
        /// </summary>
        private T WithLicensor<T>(Func<ILicensor, ILicensee, T> check, Action<MetroMessageBox> press)
        {
            T result = default;
            Exception error = null;
            Action body = () =>
            {
                using (var scope = BeginLicensingScope())
                using (var sessions = new BehaviorSubject<ISession>(new NoSubscriptionSession()))
                using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
                {
                    timer.Tick += (_, _) =>
                    {
                        var box = Application.OpenForms.OfType<MetroMessageBox>().FirstOrDefault(form => form.Visible);
                        if (box == null)
                            return;
                        if (!boxes.Contains(box))
                        {
                            boxes.Add(box);
                            boxTexts.Add(new[] { box.Text, box.MessageText }.Concat(box.ResultButtons.Select(button => button.Text)).ToArray());
                        }
                        press(box);
                    };
                    timer.Start();
                    try
                    {
                        Factory.Initialize(application, sessions, scope.Resolve<IIdentification>(), () => application.LicenseStateChanges++);
                        result = check(Zaldaren.Licensing.Instances.Licensor, new Licensee(scope.Resolve<IProductInformation>()));
                    }
                    catch (Exception exception)
                    {
                        error = exception;
                    }
                    finally
                    {
                        Factory.Dispose();
                    }
                }
            };
            using (var done = new ManualResetEventSlim())
            {
                // Mono's Windows Forms serve every form of the process from the tests' one thread.
                WindowsFormsThread.Context.Post(_ => { body(); done.Set(); }, null);
                Assert.True(done.Wait(TimeSpan.FromSeconds(30)), "The signed-out box did not close.");
            }
            if (error != null)
                throw new Exception("The licence check failed.", error);
            return result;
        }

        private ILifetimeScope BeginLicensingScope() => fixture.Container.BeginLifetimeScope(builder =>
        {
            builder.RegisterType<MessageBoxWrapper>().As<IMessageBox>();
            // The toolkit's static streams outlive each test's scope.
            builder.Register(static _ => CommandBase.WhenActiveCommandCountChanged).As<IObservable<ActiveCommandCount>>().ExternallyOwned();
            builder.Register(static _ => MetroForm.WhenActiveDialogCountChanged).As<IObservable<ActiveDialogCount>>().ExternallyOwned();
            builder.RegisterInstance(signInLauncher).As<ISignInLauncher>();
            builder.RegisterInstance(productLauncher).As<IProductLauncher>();
            builder.RegisterInstance(analytics).As<ILegacyAnalytics>();
            builder.RegisterModule<Zaldaren.Licensing.Module>();
        });

        private static void Press(MetroMessageBox box, DialogResult result) =>
            box.ResultButtons.Single(button => button.DialogResult == result).PerformClick();

        [Fact]
        public void WithoutASubscriptionTheSignedOutBoxIsShownAndTheCheckRefuses()
        {
            application.SignedOutActionResults.Enqueue(true);

            var (valid, silentlyValid) = WithLicensor((licensor, licensee) => (licensor.Validate(null, licensee), licensor.ValidateSilently(licensee)),
                                                      box => Press(box, DialogResult.No));

            Assert.False(valid);
            Assert.False(silentlyValid);
            Assert.Equal(new[] { "Not Signed In", "You must sign in to Zaldaren 360 to use Storyline.", "Sign In", "Exit" }, boxTexts.Single());
            Assert.Equal(1, application.SignedOutActions);
            Assert.Equal(1, application.LicenseStateChanges);
            Assert.Equal(new[] { "sign-in-dialog-shown" }, analytics.Events);
            Assert.Equal(0, signInLauncher.SignIns);
            Assert.Empty(productLauncher.Launched);
        }

        [Fact]
        public void TheBoxComesBackUntilTheApplicationsSignedOutActionEndsIt()
        {
            application.SignedOutButtons = SignedOutMessageBoxButtons.SignInCancel;
            application.SignedOutActionResults.Enqueue(false);
            application.SignedOutActionResults.Enqueue(true);

            bool valid = WithLicensor((licensor, licensee) => licensor.Validate(null, licensee), box => Press(box, DialogResult.Cancel));

            Assert.False(valid);
            Assert.Equal(2, boxes.Count);
            Assert.Equal(2, application.SignedOutActions);
        }

        [Fact]
        public void SignInStartsTheSignInFlowAndKeepsTheBoxOpen()
        {
            application.SignedOutActionResults.Enqueue(true);
            int pressed = 0;

            bool valid = WithLicensor((licensor, licensee) => licensor.Validate(null, licensee),
                                      box => Press(box, pressed++ == 0 ? DialogResult.Yes : DialogResult.No));

            Assert.False(valid);
            Assert.Equal(2, pressed);
            Assert.Single(boxes);
            // Signing in from the program itself, or else through the desktop app.
            if (Features.StorylineSignIn.IsAvailable())
                Assert.Equal(1, signInLauncher.SignIns);
            else
                Assert.Equal(Product.DesktopApp, Assert.Single(productLauncher.Launched));
        }

        [Fact]
        public void NoBoxIsShownWhileTheApplicationIsNotReadyAndTheCheckStillRefuses()
        {
            application.IsReady = false;

            bool valid = WithLicensor((licensor, licensee) => licensor.Validate(null, licensee), box => Press(box, DialogResult.Cancel));

            Assert.False(valid);
            Assert.Empty(boxes);
            Assert.Equal(0, application.SignedOutActions);
        }

        [Fact]
        public void TheLicensorRefusesToBeUsedBeforeItIsInitialized()
        {
            using (var scope = BeginLicensingScope())
            {
                var licensor = Zaldaren.Licensing.Instances.Licensor;
                var licensee = new Licensee(scope.Resolve<IProductInformation>());

                Assert.False(licensor.IsInitialized);
                Assert.Throws<InvalidOperationException>(() => licensor.Validate(null, licensee));
                Assert.Throws<InvalidOperationException>(() => licensor.ValidateSilently(licensee));
            }
        }

        private sealed class TestApplication : ISubscriptionApplication
        {
            public Queue<bool> SignedOutActionResults { get; } = new Queue<bool>();

            public int SignedOutActions { get; private set; }

            public int LicenseStateChanges { get; set; }

            public string ProductName => "Storyline";

            public SignedOutMessageBoxButtons SignedOutButtons { get; set; } = SignedOutMessageBoxButtons.SignInExit;

            public bool IsReady { get; set; } = true;

            public bool ExecuteSignedOutAction()
            {
                SignedOutActions++;
                return SignedOutActionResults.Dequeue();
            }

            public IWin32Window GetParentWindow() => null;
        }

        private sealed class RecordingSignInLauncher : ISignInLauncher
        {
            public int SignIns { get; private set; }

            public void BeginSignIn() => SignIns++;
        }

        private sealed class RecordingAnalytics : ILegacyAnalytics
        {
            public List<string> Events { get; } = new List<string>();

            public void Track(string eventName, IDictionary<string, object> eventData = null) => Events.Add(eventName);

            public object BeginTrack(string eventName, IDictionary<string, object> eventData = null) => throw new NotSupportedException();

            public void EndTrack(object state, IDictionary<string, object> eventData = null) => throw new NotSupportedException();
        }

        private sealed class RecordingProductLauncher : IProductLauncher
        {
            public List<Product> Launched { get; } = new List<Product>();

            public bool Launch(Product product, string productChannel = "", System.Runtime.InteropServices.Architecture launchArchitecture = System.Runtime.InteropServices.Architecture.X86)
            {
                Launched.Add(product);
                return true;
            }
        }

        private sealed class NoSubscriptionSession : ISession
        {
            public string EmailAddress => "user@example.com";
            public string UserId => "user";
            public string MachineId => "machine";
            public bool IsTeamSlidesEnabled => false;
            public bool IsTeamMediaEnabled => false;
            public bool IsPublishToReviewEnabled => false;
            public bool IsReachEnabled => false;
            public bool IsRiseEnabled => false;
            public bool IsTextToSpeechEnabled => false;
            public string IdToken => string.Empty;
            public SignInResult SignInResult => SignInResult.SignedOutInvalidSubscription;
            public string SubscriptionId => string.Empty;
            public SubscriptionRegion SubscriptionRegion => SubscriptionRegion.Unknown;
            public SubscriptionState SubscriptionState => SubscriptionState.Unknown;
            public SubscriptionType SubscriptionType => SubscriptionType.Unknown;
            public bool IsTeamAdmin => false;
            public DateTimeOffset? TrialExpiration => null;
            public DateTimeOffset? RateLimitReset => null;
            public Version ServiceVersion => null;
        }
    }
}
