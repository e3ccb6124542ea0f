using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.VisualStudio.Threading;
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI;
using Zaldaren.Enums;
using Zaldaren.Undo;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.Animations.Args;
using ElbeLia.AI.Chat.Tools.Animations.Results;
using ElbeLia.AI.Utils;
using Action = Zaldaren.Design.Triggers.Action;
using ToolResult = ElbeLia.AI.Chat.Tools.ToolResults.ToolResult;

namespace ElbeLia.AI.Chat.Tools.Animations;

/// <summary>
/// Creates, changes or deletes a motion path animation of a shape, as the ribbon's motion paths do:
/// the path is one of the shape's motion paths and a Move trigger plays it (by default when the
/// timeline starts). A path of another type replaces the old one, and its triggers follow it.
/// </summary>
[Description("Creates, updates or deletes a motion path animation on a shape and the trigger that plays it. Report everything in the args for this tool and DO NOT add any assistant message.")]
sealed class CreateOrUpdateMotionPathTool(
    IStorylineContext storylineContext,
    ProjectModelHelper projectModelHelper,
    PreviewHelper previewHelper,
    JoinableTaskFactory joinableTaskFactory) : AnimationToolBase<CreateOrUpdateMotionPathToolArgs>(storylineContext, projectModelHelper, previewHelper, joinableTaskFactory)
{
    protected override async Task<IToolResult> ExecuteAsync(string toolCallId, CreateOrUpdateMotionPathToolArgs args, IUndoGroup undoGroup, CancellationToken cancellationToken)
    {
        IShape? shape = await GetShapeAsync(args.TargetShapeId, cancellationToken).ConfigureAwait(true);
        if (shape is null)
        {
            return ToolResult.Failure(Format(ToolFailureMessages.MotionPathTargetShapeNotFoundFormat, args.TargetShapeId));
        }

        if (!shape.SupportsMotionPathAnimation)
        {
            return ToolResult.Failure(Format(ToolFailureMessages.MotionPathTargetShapeDoesNotSupportFormat, args.TargetShapeId));
        }

        IMotionPath? motionPath = shape.Animations.MotionPaths.FirstOrDefault(path =>
            string.Equals(path.Guid.GetUniqueKey(), args.MotionPathShapeId, StringComparison.OrdinalIgnoreCase) ||
            string.Equals(path.UniqueKey, args.MotionPathShapeId, StringComparison.OrdinalIgnoreCase));

        if (args.Delete)
        {
            if (motionPath is null)
            {
                return ToolResult.Failure(Format("Shape '{0}' has no motion path with id '{1}'.", args.TargetShapeId, args.MotionPathShapeId));
            }

            undoGroup.Add(shape);
            using (BeginAnimationBatch())
            {
                foreach (var trigger in TriggersOf(shape, motionPath).ToList())
                {
                    trigger.Owner?.Remove(trigger);
                }

                shape.Animations.MotionPaths.Remove(motionPath);
            }

            return Success(shape.Slide.UniqueKey, [Result(args, true)]);
        }

        var type = args.MotionPathType ?? (motionPath is null ? KnownMotionPathType.Line : KindOf(motionPath));
        if (type is KnownMotionPathType.Freeform or KnownMotionPathType.Scribble or KnownMotionPathType.Curve)
        {
            return ToolResult.Failure(Format("{0} motion paths are not supported; use Line, Arc, Turn, Circle, Square, EqualTriangle or Trapezoid.", type));
        }

        if (args.MotionPathDirection is KnownMotionPathDirection.DownRight or KnownMotionPathDirection.UpRight &&
            type is KnownMotionPathType.Line or KnownMotionPathType.Arc)
        {
            return ToolResult.Failure(Format(type == KnownMotionPathType.Line
                ? ToolFailureMessages.MotionPathLineInvalidDirectionFormat
                : ToolFailureMessages.MotionPathArcInvalidDirectionFormat, args.MotionPathDirection));
        }

        ITriggerBase? namedTrigger = null;
        if (args.Trigger?.Id is { } triggerId && (namedTrigger = ProjectModelHelper.GetTriggerFromId(triggerId, shape.Slide.RootSlide)) is null)
        {
            return ToolResult.Failure(Format(ToolFailureMessages.MotionPathTriggerNotFoundFormat, triggerId));
        }

        undoGroup.Add(shape);
        using (BeginAnimationBatch())
        {
            if (motionPath is null || KindOf(motionPath) != type)
            {
                var replaced = motionPath;
                // A new path gets the default timeline-start trigger unless the call brings its own.
                motionPath = Create(type, shape, addDefaultTrigger: replaced is null && args.Trigger is null);
                shape.Animations.MotionPaths.Add(motionPath);
                if (replaced is not null)
                {
                    foreach (var trigger in TriggersOf(shape, replaced).ToList())
                    {
                        trigger.Data.MotionPathGuid = motionPath.Guid;
                    }

                    shape.Animations.MotionPaths.Remove(replaced);
                }
            }

            SetProperties(motionPath, args);

            if (args.Trigger is not null)
            {
                var trigger = namedTrigger ?? TriggersOf(shape, motionPath).FirstOrDefault();
                if (trigger is null)
                {
                    trigger = ProjectModelHelper.CreateTrigger(null);
                    trigger.Data.OnStringEvent = TriggerEvents.OnStart;
                }

                trigger.Data.Action = Action.Move;
                trigger.Data.MoveShapeGuid = shape.Guid;
                trigger.Data.MotionPathGuid = motionPath.Guid;
                ProjectModelHelper.SetTriggerProperties(args.Trigger, trigger);
                if (trigger.Owner is null)
                {
                    shape.Triggers.Add(trigger);
                }
            }
        }

        return Success(shape.Slide.UniqueKey, [Result(args, true)]);
    }

    private AnimationToolResult Result(CreateOrUpdateMotionPathToolArgs args, bool isSuccess) =>
        new(isSuccess, args.TargetShapeId, args.ActionTitle, args.ActionDescription, ResponseType);

    private static string Format(string format, params object?[] values) => string.Format(CultureInfo.InvariantCulture, format, values);

    private static System.Collections.Generic.IEnumerable<ITriggerBase> TriggersOf(IShape shape, IMotionPath motionPath) =>
        (shape.Slide?.RootSlide.GetAllTriggers() ?? shape.Triggers.ToList()).Where(trigger =>
            trigger.Data.Action == Action.Move && trigger.Data.MotionPathGuid == motionPath.Guid);

    private static KnownMotionPathType KindOf(IMotionPath motionPath) => motionPath switch
    {
        ILineMotionPath => KnownMotionPathType.Line,
        IArcMotionPath => KnownMotionPathType.Arc,
        ITurnMotionPath => KnownMotionPathType.Turn,
        IShapeMotionPath { ShapeType: ShapeMotionPathType.Circle } => KnownMotionPathType.Circle,
        IShapeMotionPath { ShapeType: ShapeMotionPathType.Square } => KnownMotionPathType.Square,
        IShapeMotionPath { ShapeType: ShapeMotionPathType.EqualTriangle } => KnownMotionPathType.EqualTriangle,
        IShapeMotionPath { ShapeType: ShapeMotionPathType.Trapezoid } => KnownMotionPathType.Trapezoid,
        _ => KnownMotionPathType.Freeform,
    };

    private static IMotionPath Create(KnownMotionPathType type, IShape shape, bool addDefaultTrigger) => type switch
    {
        KnownMotionPathType.Arc => ShapeFactory.CreateShape<IArcMotionPath>(path => path.Initialize(shape, addDefaultTrigger)),
        KnownMotionPathType.Turn => ShapeFactory.CreateShape<ITurnMotionPath>(path => path.Initialize(shape, addDefaultTrigger)),
        KnownMotionPathType.Circle => ShapeFactory.CreateShape<IShapeMotionPath>(path => path.Initialize(shape, ShapeMotionPathType.Circle, addDefaultTrigger)),
        KnownMotionPathType.Square => ShapeFactory.CreateShape<IShapeMotionPath>(path => path.Initialize(shape, ShapeMotionPathType.Square, addDefaultTrigger)),
        KnownMotionPathType.EqualTriangle => ShapeFactory.CreateShape<IShapeMotionPath>(path => path.Initialize(shape, ShapeMotionPathType.EqualTriangle, addDefaultTrigger)),
        KnownMotionPathType.Trapezoid => ShapeFactory.CreateShape<IShapeMotionPath>(path => path.Initialize(shape, ShapeMotionPathType.Trapezoid, addDefaultTrigger)),
        _ => ShapeFactory.CreateShape<ILineMotionPath>(path => path.Initialize(shape, addDefaultTrigger)),
    };

    /// <summary>
    /// The easing speeds are the ribbon's: slow = sine, medium = linear, fast = quadratic, very
    /// fast = quartic.
    /// </summary>
    private static void SetProperties(IMotionPath motionPath, CreateOrUpdateMotionPathToolArgs args)
    {
        if (!string.IsNullOrWhiteSpace(args.Name))
        {
            ((Zaldaren.Timeline.Model.ITimeCollectionItem)motionPath).Name = args.Name;
        }

        ProjectModelHelper.SetProperty(args.AnimationDurationMs, v => motionPath.AnimationDuration = TimeSpan.FromMilliseconds(v.GetValueOrDefault()));
        if (motionPath is IDirectionMotionPath directional)
        {
            ProjectModelHelper.SetProperty(args.MotionPathDirection, v => directional.Direction = (MotionPathDirection)Enum.Parse(typeof(MotionPathDirection), v.ToString()));
        }

        ProjectModelHelper.SetProperty(args.LockedOrigin, v => motionPath.OriginLocked = v.GetValueOrDefault());
        ProjectModelHelper.SetProperty(args.EasingDirection, v => motionPath.EasingDirection = (EasingDirection)Enum.Parse(typeof(EasingDirection), v.ToString()));
        motionPath.EasingType = args.EasingSpeed switch
        {
            KnownEasingSpeed.Slow => EasingType.Sine,
            KnownEasingSpeed.Fast => EasingType.Quadratic,
            KnownEasingSpeed.VeryFast => EasingType.Quartic,
            KnownEasingSpeed.Bounce => EasingType.Bounce,
            _ => EasingType.Linear,
        };
        ProjectModelHelper.SetProperty(args.ReversePath, v => motionPath.ReversePathDirection = v.GetValueOrDefault());
        ProjectModelHelper.SetProperty(args.RelativeStartPoint, v => motionPath.RelativeStartPoint = v.GetValueOrDefault());
        ProjectModelHelper.SetProperty(args.OrientShapeToPath, v => motionPath.OrientShapeToPath = v.GetValueOrDefault());
    }
}
