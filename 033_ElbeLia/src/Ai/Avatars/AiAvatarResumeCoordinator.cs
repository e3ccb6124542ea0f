/*
 * Resumes AI avatar generation and reconciles selected attempts in response to dispatcher
 * messages. The constructor subscribes to four message types, each observed on the given
 * scheduler. A project ready for background processing resumes every in-progress avatar, added
 * shapes resume only the avatar shapes among them, and undo and redo both reconcile selected
 * attempts. The generator manager is reached through Lazy, so it is created only when a handled
 * message first needs it. Dispose ends all four subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Collections;
using static Zaldaren.Design.Project.Messages;
using Zaldaren.Design.Shapes.AiAvatars;
using static Zaldaren.Design.SlideBase.Messages;
using Zaldaren.Undo;

namespace ElbeLia.Ai.Avatars;

// AI avatar resume coordinator: subscribes to project and shape messages (ProjectReadyForBackgroundProcessing,
// ShapeAdded) to resume in-progress avatars, and to undo/redo to reconcile selected attempts.
// Consumes the generator manager lazily.
sealed class AiAvatarResumeCoordinator : IDisposable
{
    readonly Lazy<IAiAvatarGeneratorManager> generatorManager;
    readonly IDisposable readyForInteractionSubscription;
    readonly IDisposable shapeAddedSubscription;
    readonly IDisposable afterUndoSubscription;
    readonly IDisposable afterRedoSubscription;

    public AiAvatarResumeCoordinator(
        IMessageDispatcher messageDispatcher,
        IScheduler scheduler,
        Lazy<IAiAvatarGeneratorManager> generatorManager)
    {
        this.generatorManager = generatorManager;

        readyForInteractionSubscription = messageDispatcher.GetObservable<ProjectReadyForBackgroundProcessing>()
            .ObserveOn(scheduler)
            .Subscribe(_ => generatorManager.Value.ResumeAllInProgressAvatars());
        shapeAddedSubscription = messageDispatcher.GetObservable<ShapeAdded>()
            .ObserveOn(scheduler)
            .Subscribe(OnShapesAdded);
        afterUndoSubscription = messageDispatcher.GetObservable<AfterUndo>()
            .ObserveOn(scheduler)
            .Subscribe(_ => generatorManager.Value.ReconcileSelectedAttempts());
        afterRedoSubscription = messageDispatcher.GetObservable<AfterRedo>()
            .ObserveOn(scheduler)
            .Subscribe(_ => generatorManager.Value.ReconcileSelectedAttempts());
    }

    public void Dispose()
    {
        readyForInteractionSubscription?.Dispose();
        shapeAddedSubscription?.Dispose();
        afterUndoSubscription?.Dispose();
        afterRedoSubscription?.Dispose();
    }

    void OnShapesAdded(ShapeAdded? message)
    {
        // Filtering happens before the lazy manager is touched, so a message with no avatar shapes
        // never causes the manager to be created.
        if (message?.Shapes is null) return;

        // Copies the avatar shapes into a list for the manager. For example, three added shapes of
        // which one is an avatar give a one-item list.
        List<IAiAvatarShape> avatarShapes = message.Shapes.OfType<IAiAvatarShape>().ToList();
        if (avatarShapes.Count == 0) return;

        generatorManager.Value.ResumeAvatars(avatarShapes);
    }
}
