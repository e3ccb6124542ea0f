/*
 * Guards a .NET Remoting server channel by checking the "__TypeName" property of each incoming
 * message before passing it on. The named type is resolved and accepted if its namespace is in one
 * allow list or its full name is in another. Accepted names are cached so later messages skip
 * resolution. A rejected or unresolvable name is answered at once with a NotSupportedException
 * return message, and the next sink never sees it. The provider builds this sink around the sink
 * made by the next provider, so that provider must be present.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Remoting.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal sealed class TypeFilteringServerChannelSink : BaseChannelSinkWithProperties, IServerChannelSink
    {
        /// <summary>
        /// Matching is by exact namespace string, so a child namespace such as
        /// "Zaldaren.ThreeSixty.Model.Sub" is not covered by its parent.
        /// </summary>
        private readonly HashSet<string> allowedNamespaces = new HashSet<string>
                                                             {
                                                                 "Zaldaren.ThreeSixty.Model",
                                                                 typeof(Zaldaren.ThreeSixty.Remoting.Model.IContentLibraryPackageLibrary<>).Namespace
                                                             };

        /// <summary>
        /// Only these exact system types are let through. For example,
        /// List&lt;Zaldaren.ThreeSixty.Model.X&gt; has namespace System.Collections.Generic and is
        /// not listed here, so it is rejected.
        /// </summary>
        private readonly HashSet<string> allowedSystemTypes = new HashSet<string>
                                                              {
                                                                  typeof(MarshalByRefObject).FullName,
                                                                  typeof(System.Runtime.Remoting.Lifetime.ILease).FullName,
                                                                  typeof(System.Runtime.Remoting.Lifetime.ISponsor).FullName
                                                              };

        /// <summary>
        /// Keyed by the raw type name string as received, and the byte value is unused. The
        /// concurrent dictionary lets simultaneous ProcessMessage calls share the cache.
        /// </summary>
        private readonly ConcurrentDictionary<string, byte> allowedTypes = new ConcurrentDictionary<string, byte>();

        public TypeFilteringServerChannelSink(IServerChannelSink nextChannelSink)
        {
            NextChannelSink = nextChannelSink ?? throw new ArgumentNullException(nameof(nextChannelSink), $"{nameof(TypeFilteringServerChannelSink)} requires a next channel sink.");
        }

        public IServerChannelSink NextChannelSink { get; }

        public ServerProcessing ProcessMessage(IServerChannelSinkStack sinkStack, IMessage requestMessage, ITransportHeaders requestHeaders, Stream requestStream, out IMessage responseMessage, out ITransportHeaders responseHeaders, out Stream responseStream)
        {
            // A message without a type name is forwarded with no check at all.
            if (requestMessage.Properties.Contains("__TypeName"))
            {
                try
                {
                    var typeName = (string)requestMessage.Properties["__TypeName"];
                    if (!allowedTypes.ContainsKey(typeName))
                    {
                        // Passing true makes an unknown or malformed name throw. The catch below
                        // then turns that into a rejection.
                        var type = Type.GetType(typeName, true);
                        if (allowedNamespaces.Contains(type.Namespace) || allowedSystemTypes.Contains(type.FullName))
                        {
                            // If another thread already added the name, TryAdd returns false,
                            // which is ignored because the outcome is the same.
                            allowedTypes.TryAdd(typeName, 0);
                        }
                        else
                        {
                            ThreeSixty.Model.Instances.Analytics.Track("unknown-remoting-type", new Dictionary<string, object>
                            {
                                { "remoting-type", typeName }
                            });

                            // Returning Complete with this message ends processing here and sends
                            // the exception back to the caller.
                            responseMessage = new ReturnMessage(new NotSupportedException(), null);
                            responseHeaders = null;
                            responseStream = null;
                            return ServerProcessing.Complete;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The error report is started but not awaited, so the reply is not delayed by
                    // it.
                    JoinableTaskExtensions.Forget(ThreeSixty.Model.Instances.ErrorReporter.SendSilentlyAsync(ex));

                    responseMessage = new ReturnMessage(new NotSupportedException(), null);
                    responseHeaders = null;
                    responseStream = null;
                    return ServerProcessing.Complete;
                }
            }

            return NextChannelSink.ProcessMessage(sinkStack, requestMessage, requestHeaders, requestStream, out responseMessage, out responseHeaders, out responseStream);
        }

        public void AsyncProcessResponse(IServerResponseChannelSinkStack sinkStack, object state, IMessage message, ITransportHeaders headers, Stream stream)
        {
            // ProcessMessage never pushes this sink onto the sink stack, so only the synchronous
            // path is supported.
            throw new NotSupportedException();
        }

        public Stream GetResponseStream(IServerResponseChannelSinkStack sinkStack, object state, IMessage message, ITransportHeaders headers)
        {
            throw new NotSupportedException();
        }
    }

    internal sealed class TypeFilteringServerChannelSinkProvider : IServerChannelSinkProvider
    {
        public IServerChannelSinkProvider Next { get; set; }

        public void GetChannelData(IChannelDataStore channelDataStore)
        {
        }

        public IServerChannelSink CreateSink(IChannelReceiver channelReceiver)
        {
            // A null Next yields a null inner sink, which the constructor rejects with
            // ArgumentNullException.
            return new TypeFilteringServerChannelSink(Next?.CreateSink(channelReceiver));
        }

    }
}
