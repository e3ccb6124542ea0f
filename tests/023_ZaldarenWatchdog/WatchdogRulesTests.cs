// These tests run the watchdog program (023's exe): the test project compiles them once it references
// that exe and defines ZALDAREN_WATCHDOG_EXE.
#if ZALDAREN_WATCHDOG_EXE
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Watchdog;
using Zaldaren.Watchdog.Inspection;

namespace Zaldaren.Tests.Watchdog
{
    public class WatchdogRulesTests : IDisposable
    {
        private readonly string dumpPath = Path.Combine(Path.GetTempPath(), "watchdog-rules-" + Guid.NewGuid().ToString("N") + ".dmp");

        public WatchdogRulesTests()
        {
            File.WriteAllText(dumpPath, "MDMP test dump");
        }

        public void Dispose() => File.Delete(dumpPath);

        [Theory]
        [InlineData(new[] { "--pipe", "p", "--parent-pid", "12", "--logs-dir", "d" }, true)]
        [InlineData(new[] { "--pipe", "p", "--parent-pid", "x" }, false)]
        [InlineData(new[] { "--pipe", "p", "--parent-pid" }, false)]
        [InlineData(new[] { "--parent-pid", "12" }, false)]
        public void ArgumentsNeedAPipeAndAParentPid(string[] args, bool valid)
        {
            var config = Program.ParseArgs(args);

            Assert.Equal(valid, config != null);
            if (valid)
            {
                Assert.Equal(new WatchdogConfig { PipeName = "p", ParentPid = 12, LogsDirectory = "d" }, config);
            }
        }

        [Fact]
        public void SignaturesIgnoreGenericArgumentsAndOverloadsAndShowUnsignedExitCodes()
        {
            InspectedThread Main(string frame) => new()
            {
                Kind = WatchdogThreadKind.Main,
                Frames = new[] { new InspectedFrame(StackFrameKind.Managed, frame) },
                SignatureFrames = new[] { new InspectedFrame(StackFrameKind.Managed, frame) },
            };

            var first = IncidentSignature.ForHang(new[] { Main("Cache`1[[System.Int32, mscorlib]].Get(Int32)") }, "3.1", "beta");
            var second = IncidentSignature.ForHang(new[] { Main("Cache`1[[System.String, mscorlib]].Get(String, Int32)") }, "3.1", "beta");

            Assert.Equal(first, second);
            Assert.StartsWith("hang|3.1|beta|", first);
            Assert.Equal("crash|unknown-version|beta|0xc0000005", IncidentSignature.ForCrash(null, null, -1073741819, null, "beta"));
        }

        [Fact]
        public async Task UploadIsSkippedBeforeAnyRequestWhenOptedOutDisabledOrMetadataInvalid()
        {
            var dump = new WerDump(new FileInfo(dumpPath), IsComplete: true);
            var context = new WatchdogUploadContext { InstallationId = "install-1" };

            Assert.Equal("opted-out", (await Upload(new Privacy(optedOut: true), context, dump, "beta", NoRequest)).Outcome);
            Assert.Equal("no-endpoint", (await Upload(new Privacy(), context with { IsEnabled = false }, dump, "beta", NoRequest)).Outcome);
            Assert.Equal("incomplete-dump", (await Upload(new Privacy(), context, dump with { IsComplete = false }, "beta", NoRequest)).Outcome);
            Assert.Equal("invalid-metadata", (await Upload(new Privacy(), context, dump, "nightly", NoRequest)).Outcome);
        }

        [Fact]
        public async Task UploadStopsWhenTheServiceDeclinesOrItsFormDoesNotPinThePayload()
        {
            var dump = new WerDump(new FileInfo(dumpPath), IsComplete: true);
            var context = new WatchdogUploadContext { InstallationId = "install-1" };

            var declined = await Upload(new Privacy(), context, dump, "beta", _ => new HttpResponseMessage(HttpStatusCode.NoContent));
            Assert.Equal("not-requested", declined.Outcome);
            Assert.Equal(204, declined.HttpStatus);

            var dumpId = Guid.NewGuid().ToString("D");
            var unpinned = await Upload(new Privacy(), context, dump, "beta", _ => new HttpResponseMessage(HttpStatusCode.Created)
            {
                Content = new StringContent(
                    "{\"dumpId\":\"" + dumpId + "\",\"expiresAt\":\"" + DateTimeOffset.UtcNow.AddMinutes(5).ToString("o") + "\"," +
                    "\"upload\":{\"url\":\"https://crash-dumps.example/\",\"fields\":{\"key\":\"dumps/x/" + dumpId + ".dmp.gz\"," +
                    "\"x-amz-checksum-sha256\":\"not-the-hash\",\"tagging\":\"t\",\"Policy\":\"p\"}}}",
                    Encoding.UTF8,
                    "application/json"),
            });
            Assert.Equal("invalid-response", unpinned.Outcome);
        }

        // The caller's cancellation while a mechanism runs ends the chain: the next one is not run.
        [Fact]
        public async Task CancellingTheCallerStopsTheInspectorChain()
        {
            var next = new Inspector(_ => Task.FromResult(InspectionResult.Failed("next", InspectionOutcome.Unavailable, "none")));
            var composite = new CompositeProcessInspector(
                new IProcessInspector[] { new Inspector(async token => { await Task.Delay(Timeout.Infinite, token); return null!; }), next },
                new Serilog.LoggerConfiguration().CreateLogger());
            using var caller = new CancellationTokenSource(100);

            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => composite.InspectAsync(InspectionTarget.Live(1), caller.Token));
            Assert.False(next.Ran);
        }

        private sealed class Inspector : IProcessInspector
        {
            private readonly Func<CancellationToken, Task<InspectionResult>> inspect;

            public Inspector(Func<CancellationToken, Task<InspectionResult>> inspect)
            {
                this.inspect = inspect;
            }

            public bool Ran { get; private set; }

            public string Mechanism => "test";

            public bool CanInspect(InspectionTarget target) => true;

            public Task<InspectionResult> InspectAsync(InspectionTarget target, CancellationToken cancellationToken)
            {
                Ran = true;
                return inspect(cancellationToken);
            }
        }

        private static HttpResponseMessage NoRequest(HttpRequestMessage request) =>
            throw new InvalidOperationException("No request was expected");

        private static Task<CrashDumpUploadResult> Upload(
            IPrivacySetting privacy,
            WatchdogUploadContext context,
            WerDump dump,
            string channel,
            Func<HttpRequestMessage, HttpResponseMessage> respond)
        {
            var uploader = new CrashDumpUploader(new NoProxy(), privacy, new CrashDumpUploadOptions(), () => new Handler(respond));
            return uploader.UploadAsync(new CrashDumpUploadRequest(context, dump, "crash|3.1|beta|0x1", channel, "3.1.2"), CancellationToken.None);
        }

        private sealed class Handler : HttpMessageHandler
        {
            private readonly Func<HttpRequestMessage, HttpResponseMessage> respond;

            public Handler(Func<HttpRequestMessage, HttpResponseMessage> respond)
            {
                this.respond = respond;
            }

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
                Task.FromResult(respond(request));
        }

        private sealed class NoProxy : IProxyProvider
        {
            public bool IsEnabled => false;

            public IWebProxy GetProxy() => null!;
        }

        private sealed class Privacy : IPrivacySetting
        {
            public Privacy(bool optedOut = false)
            {
                OptedOut = optedOut;
            }

            public event EventHandler? Changed;

            public bool OptedOut { get; set; }
        }
    }
}
#endif
