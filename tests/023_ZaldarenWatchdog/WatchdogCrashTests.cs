// These tests run the watchdog program (023's exe): the test project compiles them once it references
// that exe and defines ZALDAREN_WATCHDOG_EXE.
#if ZALDAREN_WATCHDOG_EXE
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Zaldaren.Tests.Watchdog
{
    public class WatchdogCrashTests
    {
        [Fact]
        public async Task CrashWritesReportAndUploadsDump()
        {
            using var service = new CrashDumpServiceStandIn();
            using var harness = new WatchdogHarness(standInParent: true);
            harness.Runner.Environment["ZALDAREN_CRASH_DUMP_SERVICE"] = service.Address;
            harness.StartWithStalledHeartbeats();
            harness.SendContext();

            // The dump Windows Error Reporting would write for the parent, newer than its last heartbeat.
            Thread.Sleep(1100);
            Directory.CreateDirectory(harness.CrashDumpsPath);
            File.WriteAllBytes(
                Path.Combine(harness.CrashDumpsPath, $"Storyline.exe.{harness.Parent!.Id}.dmp"),
                Encoding.ASCII.GetBytes("MDMP not a real dump, but a dump to upload"));
            harness.Parent.Kill();

            Assert.True(harness.Runner.WaitForExit(120_000));
            Assert.Equal(0, harness.Runner.ExitCode);
            Assert.NotNull(harness.WaitForLogFileContaining("Storyline process terminated unexpectedly", TimeSpan.FromSeconds(10)));

            var admission = await service.Admission.Task;
            Assert.Equal("beta", (string)admission["channel"]!);
            Assert.Equal("install-1234", (string)admission["installationId"]!);
            var upload = await service.Upload.Task;
            Assert.Contains("crash.dmp.gz", upload.Text);
            // The file part is the gzip-compressed dump.
            Assert.Contains("\u001f\u008b", upload.Text);
        }

        /// <summary>
        /// The crash-dump service on 127.0.0.1: admits a dump at /crash-dumps/dumps with a signed
        /// form for its own root, then takes the upload there.
        /// </summary>
        private sealed class CrashDumpServiceStandIn : IDisposable
        {
            private readonly HttpListener listener = new();

            public CrashDumpServiceStandIn()
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                var port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Address = $"http://127.0.0.1:{port}/";
                listener.Prefixes.Add(Address);
                listener.Start();
                _ = Task.Run(ServeAsync);
            }

            public string Address { get; }

            public TaskCompletionSource<JObject> Admission { get; } = new();

            public TaskCompletionSource<(string Text, int Length)> Upload { get; } = new();

            public void Dispose() => listener.Close();

            private async Task ServeAsync()
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = await listener.GetContextAsync();
                    }
                    catch (Exception)
                    {
                        return;
                    }

                    using var body = new MemoryStream();
                    await context.Request.InputStream.CopyToAsync(body);
                    if (context.Request.Url!.AbsolutePath == "/crash-dumps/dumps")
                    {
                        var metadata = JObject.Parse(Encoding.UTF8.GetString(body.ToArray()));
                        Admission.TrySetResult(metadata);
                        var dumpId = Guid.NewGuid().ToString("D");
                        var answer = new JObject
                        {
                            ["dumpId"] = dumpId,
                            ["expiresAt"] = DateTimeOffset.UtcNow.AddMinutes(10).ToString("o"),
                            ["upload"] = new JObject
                            {
                                ["url"] = Address,
                                ["fields"] = new JObject
                                {
                                    ["key"] = $"dumps/beta/{dumpId}.dmp.gz",
                                    ["x-amz-checksum-sha256"] = metadata["sha256"],
                                    ["tagging"] = "channel=beta",
                                    ["Policy"] = "policy",
                                },
                            },
                        };
                        await RespondAsync(context, 201, answer.ToString());
                    }
                    else
                    {
                        Upload.TrySetResult((Encoding.GetEncoding("ISO-8859-1").GetString(body.ToArray()), (int)body.Length));
                        await RespondAsync(context, 204, null);
                    }
                }
            }

            private static async Task RespondAsync(HttpListenerContext context, int status, string? json)
            {
                context.Response.StatusCode = status;
                if (json != null)
                {
                    var bytes = Encoding.UTF8.GetBytes(json);
                    context.Response.ContentType = "application/json";
                    context.Response.ContentLength64 = bytes.Length;
                    await context.Response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
                }

                context.Response.Close();
            }
        }
    }
}
#endif
