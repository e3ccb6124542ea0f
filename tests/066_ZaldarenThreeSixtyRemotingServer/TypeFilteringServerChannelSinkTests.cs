using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using Xunit;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Remoting.Server.Internal;

namespace Zaldaren.Tests.RemotingServer
{
    /// <summary>
    /// The service's channel sink that lets through only the calls on its own types.
    /// </summary>
    public class TypeFilteringServerChannelSinkTests
    {
        [Fact]
        public void ACallOnATypeThatDoesNotResolveIsRefusedAndNotPassedOn()
        {
            var savedReporter = ThreeSixty.Model.Instances.ErrorReporter;
            var generator = new ProxyGenerator();
            var calls = new Recording();
            ThreeSixty.Model.Instances.ErrorReporter = generator.CreateInterfaceProxyWithoutTarget<IErrorReporter>(calls);
            try
            {
                var sink = new TypeFilteringServerChannelSink(generator.CreateInterfaceProxyWithoutTarget<IServerChannelSink>(calls));

                sink.ProcessMessage(null, new Request(), null, null, out var response, out _, out _);

                Assert.Equal(new[] { nameof(IErrorReporter.SendSilentlyAsync) }, calls.Names);
                Assert.IsType<NotSupportedException>(((ReturnMessage)response).Exception);
            }
            finally
            {
                ThreeSixty.Model.Instances.ErrorReporter = savedReporter;
            }
        }

        private sealed class Request : IMessage
        {
            public IDictionary Properties { get; } = new Hashtable { ["__TypeName"] = "Zaldaren.ThreeSixty.Model.NoSuchService, Zaldaren" };
        }

        private sealed class Recording : IInterceptor
        {
            public List<string> Names { get; } = new List<string>();

            public void Intercept(IInvocation invocation)
            {
                Names.Add(invocation.Method.Name);
                invocation.ReturnValue = invocation.Method.ReturnType == typeof(Task) ? Task.CompletedTask : (object)ServerProcessing.Complete;
            }
        }
    }
}
