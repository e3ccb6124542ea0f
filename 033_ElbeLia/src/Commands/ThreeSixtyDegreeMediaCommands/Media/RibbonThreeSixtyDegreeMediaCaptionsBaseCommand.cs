/*
 * Serves as the base for caption ribbon commands. At construction it subscribes to
 * ClosedCaptionsChanged messages and calls Update on each one. The command is enabled when media
 * is selected and no AI caption generation is running for MediaAsset. The generator manager is
 * resolved lazily from the container, and only while the AI Assistant subscription feature is
 * available.
 */
using static Zaldaren.Design.AssetMessages;
using Zaldaren.Configuration;
using Zaldaren.Design.Ai.Captions;
using Zaldaren.Design.Commands;
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Microsoft.Extensions.Logging;
using System.Reactive.Linq;
using Zaldaren.Ribbon;
using System;
using Zaldaren.Design;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media;

public abstract class RibbonThreeSixtyDegreeMediaCaptionsBaseCommand : ThreeSixtyDegreeMediaEditorCommand
{
    private readonly IDisposable aiGeneratorSubscription;

    protected RibbonThreeSixtyDegreeMediaCaptionsBaseCommand()
    {
        aiGeneratorSubscription = Zaldaren.ApplicationDispatcher.Messages
            .ObserveOnCurrent<ClosedCaptionsChanged>()
            .Subscribe(_ => Update());
    }

    private IAiCaptionGeneratorManager aiCaptionGeneratorManager;

    /// <summary>
    /// The resolved manager is cached by ??=. When the feature is off, the null result is not
    /// cached, so availability is checked again on every access.
    /// </summary>
    protected IAiCaptionGeneratorManager AiCaptionGeneratorManager =>
        this.aiCaptionGeneratorManager ??= FeatureExtensions.IsAvailable(Features.AiAssistantSubscription)
            ? Autofac.ResolutionExtensions.Resolve<IAiCaptionGeneratorManager>(ContainerFactoryBase.Container)
            : null;

    protected override void OnUpdate()
    {
        this.Visible = true;
        this.Enabled = CommandConditions.AreRequiredCommandsEnabled(
            CommandConditions.Requires.IsMediaSelected) && IsNotGenerating;
    }

    protected bool IsNotGenerating
    {
        get
        {
            if (FeatureExtensions.IsAvailable(Features.AiAssistantSubscription))
            {
                var status = this.AiCaptionGeneratorManager?.GetStatus(MediaAsset);
                // A null manager gives a null status, which counts as not generating.
                return status != AiCaptionGenerationStatus.Generating;
            }

            return true;
        }
    }    
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // The message subscription is released only on explicit disposal, which stops further
            // Update calls.
            aiGeneratorSubscription?.Dispose();
        }

        base.Dispose(disposing);
    }
}
