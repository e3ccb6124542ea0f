using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ElbeLia.Agent;
using ElbeLia.Agent.Mcp;
using ElbeLia.Agent.Transport;
using Xunit;
using Zaldaren.Configuration;

namespace Zaldaren.Tests.AuthoringStart
{
    // The agent server as the module registers it: 127.0.0.1:39600/mcp, behind its feature flag.
    public sealed class AuthoringAgentMcpTransportTests
    {
        private const string Endpoint = "http://127.0.0.1:39600/mcp";

        [Fact]
        public async Task AToolCallAndTheToolListOverLocalHttpAreAnsweredFromTheHostsTools()
        {
            var host = new SnapshotHost();
            using (var transport = new HttpMcpAuthoringAgentTransport(
                       new MinimalFeatureService(new HashSet<string> { Features.AuthoringAgentAutomation.FeatureName }),
                       new IAuthoringAgentMcpTool[] { new GetEditorSnapshotMcpTool(host) }))
            {
                transport.TryStart();

                var body = await PostWhenListeningAsync(
                    "{\"jsonrpc\":\"2.0\",\"id\":7,\"method\":\"tools/call\",\"params\":{\"name\":\"storyline_get_editor_snapshot\",\"arguments\":{}}}");

                Assert.StartsWith("event: message", body);
                Assert.Contains("\"id\":7", body);
                Assert.Contains("no_project_open", body);
                Assert.Equal(1, host.Calls);

                // The tool list names the tool with its definition.
                var list = await PostWhenListeningAsync("{\"jsonrpc\":\"2.0\",\"id\":8,\"method\":\"tools/list\"}");
                Assert.Contains("\"id\":8", list);
                Assert.Contains("\"name\":\"storyline_get_editor_snapshot\"", list);
            }
        }

        // A call that fails is answered with an error under the request's id.
        [Fact]
        public async Task AFailedCallIsAnsweredUnderItsRequestId()
        {
            using (var transport = new HttpMcpAuthoringAgentTransport(
                       new MinimalFeatureService(new HashSet<string> { Features.AuthoringAgentAutomation.FeatureName }),
                       new IAuthoringAgentMcpTool[] { new GetEditorSnapshotMcpTool(new SnapshotHost()) }))
            {
                transport.TryStart();

                var body = await PostWhenListeningAsync(
                    "{\"jsonrpc\":\"2.0\",\"id\":9,\"method\":\"tools/call\",\"params\":{\"name\":\"storyline_no_such_tool\",\"arguments\":{}}}");

                Assert.Contains("\"error\"", body);
                Assert.Contains("\"id\":9", body);
            }
        }

        [Fact]
        public void WithTheFeatureOffNothingListens()
        {
            using (var transport = new HttpMcpAuthoringAgentTransport(
                       new MinimalFeatureService(new HashSet<string>()),
                       new IAuthoringAgentMcpTool[] { new GetEditorSnapshotMcpTool(new SnapshotHost()) }))
            {
                transport.TryStart();

                using (var client = new TcpClient())
                {
                    Assert.ThrowsAny<SocketException>(() => client.Connect("127.0.0.1", 39600));
                }
            }
        }

        /// <summary>
        /// The transport starts listening on a task of its own: the call is repeated while the
        /// connection is refused, up to a deadline.
        /// </summary>
        private static async Task<string> PostWhenListeningAsync(string json)
        {
            using (var client = new HttpClient())
            {
                var deadline = Stopwatch.StartNew();
                while (true)
                {
                    try
                    {
                        using (var response = await client.PostAsync(Endpoint, new StringContent(json, Encoding.UTF8, "application/json")))
                        {
                            return await response.Content.ReadAsStringAsync();
                        }
                    }
                    catch (HttpRequestException) when (deadline.Elapsed < TimeSpan.FromSeconds(60))
                    {
                        await Task.Delay(50);
                    }
                }
            }
        }

        private sealed class SnapshotHost : IAuthoringAgentHost
        {
            public int Calls { get; private set; }

            public Task<AgentOperationResult> ExecuteOperationAsync(AgentOperationRequest request, CancellationToken cancellationToken = default)
                => throw new NotSupportedException();

            public Task<SnapshotResponse> GetEditorSnapshotAsync(CancellationToken cancellationToken = default)
            {
                Calls++;
                return Task.FromResult(new SnapshotResponse { FailureCode = "no_project_open" });
            }
        }
    }
}
