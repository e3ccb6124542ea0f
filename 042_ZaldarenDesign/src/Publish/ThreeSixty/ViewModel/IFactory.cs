/*
 * Exposes the current target context and connection-status button, together with an Updated event
 * that announces changes.
 */
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Publish.ThreeSixty.Model;
using Zaldaren.Design.Publish.ThreeSixty.View;
using System;

namespace Zaldaren.Design.Publish.ThreeSixty.ViewModel
{
    internal interface IFactory
    {
        event EventHandler Updated;

        ITargetContext TargetContext { get; }
        IConnectionStatusButton ConnectionStatusButton { get; }
    }
}
