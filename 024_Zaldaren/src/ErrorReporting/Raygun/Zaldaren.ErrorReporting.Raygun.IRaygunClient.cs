/*
 * Abstracts a Raygun4Net client. Callers can subscribe to SendingMessage to inspect outgoing
 * messages, and can send either a prebuilt RaygunErrorMessage or a raw exception, each with tags,
 * custom data and user identity.
 */
namespace Zaldaren.ErrorReporting.Raygun
{
    using Mindscape.Raygun4Net;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    internal interface IRaygunClient
    {
        event EventHandler<RaygunSendingMessageEventArgs> SendingMessage;
        Task SendAsync(RaygunErrorMessage message, IList<string> tags, IDictionary userCustomData, RaygunIdentifierMessage userInfo);
        Task SendAsync(Exception exception, IList<string> tags, IDictionary userCustomData, RaygunIdentifierMessage userInfo);
    }
}
