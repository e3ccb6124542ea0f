using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using ElbeLia.Ai.Avatars;
using Xunit;
using Zaldaren.Design.Shapes.AiAvatars;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Tests.AI
{
    /// <summary>
    /// An AI avatar job followed by the program's polling client over the AI Connect avatar route (a
    /// stand-in that answers from a list). Avatar shapes themselves need the text engine, which the
    /// test run lacks.
    /// </summary>
    public sealed class AiAvatarGenerationTests
    {
        // The service reports the job pending, then processing, then complete: the client asks until the
        // job is no longer in progress and hands back the finished video's address.
        [Fact]
        public void AJobIsPolledUntilTheServiceReportsItDone()
        {
            var service = new AvatarRoute(
                new AiConnectAvatarVideoResponse { Id = "job-1", Status = "pending" },
                new AiConnectAvatarVideoResponse { Id = "job-1", Status = "processing" },
                new AiConnectAvatarVideoResponse { Id = "job-1", Status = "complete", VideoUrl = "https://video.invalid/job-1.mp4", GenerationRequestId = "request-1" });
            var aiConnect = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IAiConnect>(service);
            var client = new AiMediaPollingClient(aiConnect, TimeSpan.FromMilliseconds(10));

            var status = client.PollUntilDoneAsync("job-1", CancellationToken.None).GetAwaiter().GetResult();

            Assert.Equal(new[] { "job-1", "job-1", "job-1" }, service.Requests.ToArray());
            Assert.Equal(AiAvatarGenerationStatus.Success, status.StatusEnum);
            Assert.Equal("https://video.invalid/job-1.mp4", status.VideoUrl);
            Assert.Equal("request-1", status.GenerationRequestId);
        }

        // A failed job ends the polling with the service's failure code, which names the failure shown.
        [Fact]
        public void AFailedJobEndsThePollingWithTheServicesFailure()
        {
            var service = new AvatarRoute(
                new AiConnectAvatarVideoResponse { Id = "job-2", Status = "processing" },
                new AiConnectAvatarVideoResponse { Id = "job-2", Status = "error", FailureCode = "audio_duration_too_long" });
            var aiConnect = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IAiConnect>(service);
            var client = new AiMediaPollingClient(aiConnect, TimeSpan.FromMilliseconds(10));

            var status = client.PollUntilDoneAsync("job-2", CancellationToken.None).GetAwaiter().GetResult();

            Assert.Equal(2, service.Requests.Count);
            Assert.Equal(AiAvatarGenerationStatus.Error, status.StatusEnum);
            Assert.Equal(AiAvatarFailureKind.AudioTooLong, AiAvatarFailureHelper.GetFailureKindForCode(status.FailureCode));
        }

        /// <summary>
        /// The avatar video route of AI Connect: answers each status request with the next response
        /// of its list; any other call is not served.
        /// </summary>
        private sealed class AvatarRoute : IInterceptor
        {
            private readonly ConcurrentQueue<AiConnectAvatarVideoResponse> responses;

            public AvatarRoute(params AiConnectAvatarVideoResponse[] responses)
            {
                this.responses = new ConcurrentQueue<AiConnectAvatarVideoResponse>(responses);
            }

            public ConcurrentQueue<string> Requests { get; } = new ConcurrentQueue<string>();

            public void Intercept(IInvocation invocation)
            {
                if (invocation.Method.Name != nameof(IAiConnect.GetAvatarVideoAsync))
                {
                    throw new NotSupportedException(invocation.Method.Name);
                }

                Requests.Enqueue((string)invocation.Arguments[0]);
                if (!responses.TryDequeue(out var response))
                {
                    throw new InvalidOperationException("no more responses");
                }

                invocation.ReturnValue = Task.FromResult(response);
            }
        }
    }
}
