/*
 * Configures the inherited avatar simulation with no forced failure and a 10-second debug delay,
 * labelled as a plain insert.
 */
using System;
using Zaldaren.Design;
using Zaldaren.Design.Shapes.AiAvatars;

namespace ElbeLia.Commands.AiAvatars
{
    public sealed class RibbonSimulateAiAvatarSuccessCommand : RibbonSimulateAiAvatarCommand
    {
        protected override AiAvatarFailureKind? ForcedFailure => null;

        protected override TimeSpan DebugDelay => TimeSpan.FromSeconds(10);

        protected override string CommandText => "Simulate Insert (10s -> success)";
    }
}
