/*
 * Configures the inherited avatar simulation to force a VideoProcessingFailed failure after a
 * 1-second debug delay, with matching menu text.
 */
using System;
using Zaldaren.Design;
using Zaldaren.Design.Shapes.AiAvatars;

namespace ElbeLia.Commands.AiAvatars
{
    public sealed class RibbonSimulateAiAvatarVideoProcessingFailedCommand : RibbonSimulateAiAvatarCommand
    {
        protected override AiAvatarFailureKind? ForcedFailure => AiAvatarFailureKind.VideoProcessingFailed;

        protected override TimeSpan DebugDelay => TimeSpan.FromSeconds(1);

        protected override string CommandText => "Simulate Failure: Video Processing Failed";
    }
}
