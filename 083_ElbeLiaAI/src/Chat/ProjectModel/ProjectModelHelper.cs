using ToolResult = ElbeLia.AI.Chat.Tools.ToolResults.ToolResult;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;
using ElbeLia.AI.Chat.Tools;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Autofac;
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI;
using Zaldaren.Enums;

namespace ElbeLia.AI.Chat.ProjectModel;

/// <summary>
/// Finds the objects of the current project by the ids that the assistant's project model gives them
/// (their unique keys), and applies model values to them.
/// </summary>
internal class ProjectModelHelper(IStorylineContext storylineContext)
{
    private const string FeedbackRole = "Feedback";

    private IProject Project => storylineContext.Project;

    /// <summary>
    /// Sets a value that the model supplied: a null value, or one that <paramref name="canSet"/> refuses, is left alone.
    /// </summary>
    public static bool SetProperty<TPropertyType>(TPropertyType value, Action<TPropertyType> setter, Func<bool>? canSet = null)
    {
        if (value is null || (canSet != null && !canSet()))
        {
            return false;
        }

        setter(value);
        return true;
    }

    public static TValue GetNullableValue<TValue>(TValue? nullableType) where TValue : struct =>
        nullableType.GetValueOrDefault();

    /// <summary>
    /// Applies a model's entrance or exit animation values to the animation: the duration and every
    /// option the animation's type has (the write side of <see cref="AnimationModel"/>). Values the
    /// model leaves out, and options the type lacks, are left alone.
    /// </summary>
    /// <summary>
    /// Applies emphasis animation models to the shape: a model whose id names one of the shape's
    /// emphasis animations updates it (a new type replaces it under the same guid, so its triggers
    /// still find it), any other model updates the shape's animation of that type or adds one.
    /// Values the model leaves out are left alone.
    /// </summary>
    public static void SetEmphasisAnimationProperties(IShape shape, EmphasisAnimationModel[] models)
    {
        foreach (EmphasisAnimationModel model in models)
        {
            var animations = shape.Animations.EmphasisAnimations;
            var animation = model.Id is null ? null : animations.FirstOrDefault(a => CommonUtils.GetUniqueKey(a.Guid) == model.Id);
            if (animation is not null && animation.EmphasisType != model.EmphasisType)
            {
                var replacement = Zaldaren.Design.Animations.Emphasis.EmphasisAnimationFactory.CreateEmphasisAnimation(model.EmphasisType);
                replacement.Guid = animation.Guid;
                animations.Remove(animation);
                animations.Add(replacement);
                animation = replacement;
            }

            animation ??= animations.FirstOrDefault(a => a.EmphasisType == model.EmphasisType);
            if (animation is null)
            {
                animation = Zaldaren.Design.Animations.Emphasis.EmphasisAnimationFactory.CreateEmphasisAnimation(model.EmphasisType);
                animations.Add(animation);
            }

            SetProperty(model.DurationMs, v => animation.Duration = TimeSpan.FromMilliseconds(v.GetValueOrDefault()));
            SetProperty(model.Easing, v => animation.Easing = v.GetValueOrDefault());
            SetProperty(model.EmphasisAmount, v => animation.EmphasisAmount = v.GetValueOrDefault());
            if (animation is Zaldaren.Design.Animations.IDirectionalEmphasisAnimation directional)
            {
                SetProperty(model.Direction, v => directional.Direction = v.GetValueOrDefault());
            }
        }
    }

    /// <summary>
    /// Removes the emphasis animation and every Emphasize trigger of the slide that plays it, as the
    /// ribbon's remove does.
    /// </summary>
    public static void RemoveEmphasisAnimation(IShape shape, Zaldaren.Design.Animations.IShapeEmphasisAnimation animation) =>
        Zaldaren.Design.UI.Ribbon.AnimationContext.RemoveEmphasisAnimation(shape, animation, removeAllTriggers: true);

    /// <summary>
    /// Writes the model's colours (HTML colours, as ThemeColorsModel reads them) and name into the
    /// theme colours; slots the model leaves out keep their colour.
    /// </summary>
    public void PopulateThemeColors(ThemeColorsModel model, ThemeColors themeColors)
    {
        static void Set(string? html, Action<System.Drawing.Color> setter)
        {
            if (!string.IsNullOrWhiteSpace(html))
            {
                setter(System.Drawing.ColorTranslator.FromHtml(html!.Trim()));
            }
        }

        SetProperty(model.Name, v => themeColors.Name = v, () => !string.IsNullOrWhiteSpace(model.Name));
        Set(model.Dark1, c => themeColors.Dark1 = c);
        Set(model.Light1, c => themeColors.Light1 = c);
        Set(model.Dark2, c => themeColors.Dark2 = c);
        Set(model.Light2, c => themeColors.Light2 = c);
        Set(model.Accent1, c => themeColors.Accent1 = c);
        Set(model.Accent2, c => themeColors.Accent2 = c);
        Set(model.Accent3, c => themeColors.Accent3 = c);
        Set(model.Accent4, c => themeColors.Accent4 = c);
        Set(model.Accent5, c => themeColors.Accent5 = c);
        Set(model.Accent6, c => themeColors.Accent6 = c);
        Set(model.Hyperlink, c => themeColors.Hyperlink = c);
        Set(model.FollowedHyperlink, c => themeColors.FollowedHyperlink = c);
        Set(model.Control, c => themeColors.Control1 = c);
        Set(model.Custom1, c => themeColors.Custom1 = c);
        Set(model.Custom2, c => themeColors.Custom2 = c);
        Set(model.Correct, c => themeColors.Correct = c);
        Set(model.Incorrect, c => themeColors.Incorrect = c);
    }

    public static void SetEntranceOrExitAnimationProperties(Zaldaren.Design.Animations.IShapeAnimation? animation, AnimationModel? model)
    {
        if (animation is null || model is null)
        {
            return;
        }

        if (model.DurationMs is double duration)
        {
            animation.Duration = TimeSpan.FromMilliseconds(duration);
        }

        if (model.Direction is AnimationDirection direction && animation is Zaldaren.Design.Animations.IShapeDirectionAnimation directional)
        {
            directional.Direction = direction.ToDirection();
        }

        if (model.FloatDirection is { } floatDirection && animation is Zaldaren.Design.Animations.IShapeFloatAnimation floating)
        {
            floating.FloatDirection = floatDirection;
        }

        if (model.ZoomVanishingPoint is { } vanishingPoint && animation is Zaldaren.Design.Animations.IShapeZoomAnimation zoom)
        {
            zoom.VanishingPoint = vanishingPoint;
        }

        if (animation is Zaldaren.Design.Animations.IShapeSpinAnimation spin)
        {
            SetProperty(model.SpinDirection, v => spin.SpinDirection = v.GetValueOrDefault());
            SetProperty(model.SpinAmount, v => spin.SpinAmount = v.GetValueOrDefault());
        }

        if (model.SplitDirection is { } splitDirection && animation is Zaldaren.Design.Animations.IShapeSplitAnimation split)
        {
            split.SplitDirection = splitDirection;
        }

        if (model.WipeDirection is { } wipeDirection && animation is Zaldaren.Design.Animations.IShapeWipeAnimation wipe)
        {
            wipe.WipeDirection = wipeDirection;
        }

        if (animation is Zaldaren.Design.Animations.IShapeMaskAnimation mask)
        {
            SetProperty(model.ShapeMaskDirection, v => mask.MaskDirection = v.GetValueOrDefault());
            SetProperty(model.ShapeMask, v => mask.Mask = v.GetValueOrDefault());
        }

        if (model.WheelSpokeCount is { } spokeCount && animation is Zaldaren.Design.Animations.IShapeWheelAnimation wheel)
        {
            wheel.SpokeCount = spokeCount;
        }

        if (model.RandomBarsDirection is { } randomBarsDirection && animation is Zaldaren.Design.Animations.IShapeRandomBarsAnimation randomBars)
        {
            randomBars.RandomBarsDirection = randomBarsDirection;
        }
    }

    /// <summary>
    /// The theme color a model color names: its theme color type when it has one, else its hex color.
    /// </summary>
    public ThemeColor? GetThemeColor(ThemeColorModel? model)
    {
        if (model == null)
        {
            return null;
        }

        if (model.ThemeColorType is { } themeColorType && themeColorType != ThemeColorType.None)
        {
            return ThemeColor.FromTheme(themeColorType);
        }

        if (string.IsNullOrWhiteSpace(model.Color))
        {
            return null;
        }

        var color = model.Color!.Trim();
        return ThemeColor.FromColor(System.Drawing.ColorTranslator.FromHtml(color.StartsWith("#", StringComparison.Ordinal) ? color : "#" + color));
    }

    public static SlideKind GetSlideKind(ISlideBase slideBase) => slideBase switch
    {
        IMasterSlide => SlideKind.Master,
        IBaseLayout => SlideKind.Layout,
        ISlide => SlideKind.Slide,
        _ => SlideKind.Layer
    };

    public static bool IsFeedbackMaster(IMasterSlide master) => master.Role == FeedbackRole;

    /// <summary>
    /// A master or layout of the content masters, the ones that feedback layers do not use.
    /// </summary>
    public static bool IsContentMasterOrLayout(ISlideBase slideBase) => slideBase switch
    {
        IMasterSlide master => !IsFeedbackMaster(master),
        IBaseLayout layout => layout.MasterSlide is { } master && !IsFeedbackMaster(master),
        _ => false
    };

    public static IEnumerable<IMasterSlide> GetContentMasters(IProject project) =>
        GetMasters(project).Where(master => !IsFeedbackMaster(master));

    public static IEnumerable<IMasterSlide> GetFeedbackMasters(IProject project) =>
        GetMasters(project).Where(IsFeedbackMaster);

    public IEnumerable<IMasterSlide> GetContentMasters() => GetContentMasters(Project);

    private static IEnumerable<IMasterSlide> GetMasters(IProject project) =>
        project?.DefaultTheme?.MasterSlides ?? Enumerable.Empty<IMasterSlide>();

    /// <summary>
    /// Every slide of every scene with its layers, then (with <paramref name="baseLayoutSlides"/>) every
    /// master and its layouts.
    /// </summary>
    public static IEnumerable<ISlideBase> EnumerateSlideBases(IProject project, bool baseLayoutSlides = false)
    {
        if (project == null)
        {
            yield break;
        }

        foreach (var scene in project.GetAllScenes())
        {
            foreach (ISlide slide in scene.Slides)
            {
                yield return slide;
                if (slide.HasSubSlides)
                {
                    foreach (ISubSlide layer in slide.SubSlides)
                    {
                        yield return layer;
                    }
                }
            }
        }

        if (!baseLayoutSlides)
        {
            yield break;
        }

        foreach (var master in GetMasters(project))
        {
            yield return master;
            foreach (var layout in master.GetAllLayouts())
            {
                yield return layout;
            }
        }
    }

    public static ISlideBase? GetSlideBaseFromGuid(IProject project, Guid guid) =>
        guid == Guid.Empty ? null : EnumerateSlideBases(project, true).FirstOrDefault(slideBase => slideBase.Guid == guid);

    public static Guid? GetSlideGuidFromUniqueKey(IProject? project, string? id) =>
        string.IsNullOrEmpty(id) || project == null
            ? null
            : EnumerateSlideBases(project, true).FirstOrDefault(slideBase => slideBase.UniqueKey == id)?.Guid;

    /// <summary>
    /// The unique key of the shape with <paramref name="guid"/> on the slide, or null when the slide has none.
    /// </summary>
    public static string? GetShapeUniqueKeyOnSlide(ISlideBase slideBase, Guid guid) =>
        GetShapes(slideBase).FirstOrDefault(shape => shape.Guid == guid)?.UniqueKey;

    /// <summary>
    /// The slide's shapes with the shapes of its groups.
    /// </summary>
    public static IEnumerable<IShape> GetShapes(ISlideBase? slideBase)
    {
        if (slideBase?.Shapes == null)
        {
            return Enumerable.Empty<IShape>();
        }

        return slideBase.Shapes.SelectMany(shape => shape is IGroup group
            ? new[] { shape }.Concat(group.GetAllChildren(true))
            : new[] { shape });
    }

    public ITriggerBase CreateTrigger(ITriggerCollection? triggers)
    {
        var trigger = new Trigger();
        triggers?.Add(trigger);
        return trigger;
    }

    /// <summary>
    /// The id of the slide, layer or object whose triggers hold <paramref name="trigger"/>.
    /// </summary>
    public string? GetTriggerSourceId(ITriggerBase trigger) =>
        Triggers.TriggerModel.GetSourceId(trigger);

    /// <summary>
    /// The id of what the trigger's action acts on; null for an action that has no target.
    /// </summary>
    public string? GetTriggerTargetId(ITriggerBase trigger) =>
        Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<Triggers.TriggerTargetHelper>().GetTargetId(trigger);

    /// <summary>
    /// Writes the assistant's trigger model onto <paramref name="trigger"/>: the values the model sets (name,
    /// event, action, script, target, hover restore, lightbox navigation), then the event's and the action's
    /// own fields, its conditions and its else action. False with the error when the conditions or the else
    /// action can't be applied (the trigger may then be partly written).
    /// </summary>
    public bool TrySetTriggerProperties(Triggers.TriggerModel triggerModel, ITriggerBase trigger, ISlideBase slideBase, out string? error)
    {
        var triggerTargetHelper = Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<Triggers.TriggerTargetHelper>();
        var data = trigger.Data;
        var actionChanging = triggerModel.Action.HasValue && triggerModel.Action.Value != data.Action;
        // A Move that names no target keeps the one the trigger had before its action changed.
        var targetBefore = triggerTargetHelper.GetTargetId(trigger);

        if (triggerModel.TriggerName != null)
        {
            data.TriggerName = triggerModel.TriggerName;
        }

        if (!string.IsNullOrEmpty(triggerModel.OnStringEvent))
        {
            data.OnStringEvent = triggerModel.OnStringEvent;
        }

        if (triggerModel.Action.HasValue)
        {
            data.Action = triggerModel.Action.Value;
        }

        if (triggerModel.JavaScript != null)
        {
            data.JavaScript = triggerModel.JavaScript;
        }

        if (!string.IsNullOrEmpty(triggerModel.TargetId))
        {
            triggerTargetHelper.SetTargetId(trigger, triggerModel.TargetId, slideBase);
        }

        if (triggerModel.RestoreOnMouseLeave.HasValue)
        {
            data.RestoreOnMouseLeave = triggerModel.RestoreOnMouseLeave.Value;
        }

        if (triggerModel.LightBoxShowNavigation.HasValue)
        {
            data.LightBoxShowNavigation = triggerModel.LightBoxShowNavigation.Value;
        }

        return Triggers.TriggerModelApplicator.TryApplySpecializedFields(
            triggerModel, trigger, slideBase, actionChanging, this, triggerTargetHelper, targetBefore, out error);
    }

    /// <summary>
    /// <see cref="TrySetTriggerProperties"/> on the slide of the trigger's source, for the tools that write a
    /// trigger beside a shape's other changes and report no trigger error of their own; no model changes nothing.
    /// </summary>
    public void SetTriggerProperties(Triggers.TriggerModel? triggerModel, ITriggerBase trigger)
    {
        if (triggerModel is null)
        {
            return;
        }

        TrySetTriggerProperties(triggerModel, trigger, trigger.ITrigger as ISlideBase ?? (trigger.ITrigger as IShape)?.Slide, out _);
    }

    public void DeleteTrigger(ITriggerBase trigger)
    {
        trigger.BeforeDeleteTrigger();
        (trigger.Owner as ITriggerCollection)?.Remove(trigger);
    }

    /// <summary>
    /// The trigger with <paramref name="id"/> among the triggers of the slide and of its shapes.
    /// </summary>
    public ITriggerBase? GetTriggerFromId(string? id, ISlideBase? slideBase)
    {
        if (string.IsNullOrEmpty(id) || slideBase == null)
        {
            return null;
        }

        return GetTriggerCollections(slideBase)
            .SelectMany(triggers => triggers)
            .FirstOrDefault(trigger => trigger.UniqueKey == id);
    }

    public bool TryGetTriggerOnSlide(string? id, ISlideBase slideBase, out ITriggerBase? trigger, out string? error)
    {
        trigger = GetTriggerFromId(id, slideBase);
        error = trigger == null ? $"No trigger with ID '{id}' was found on slide '{slideBase?.UniqueKey}'." : null;
        return trigger != null;
    }

    /// <summary>
    /// The triggers of the slide when <paramref name="sourceId"/> is the slide's id, else those of its shape with that id.
    /// </summary>
    public bool TryResolveTriggerCollection(ISlideBase slideBase, string? sourceId, out ITriggerCollection? triggers, out string? error)
    {
        triggers = null;
        error = null;
        if (string.IsNullOrEmpty(sourceId) || sourceId == slideBase.UniqueKey)
        {
            triggers = slideBase.Triggers;
        }
        else if (GetShapes(slideBase).FirstOrDefault(shape => shape.UniqueKey == sourceId) is { } shape)
        {
            triggers = shape.Triggers;
        }

        if (triggers == null)
        {
            error = $"No slide or object with ID '{sourceId}' was found on slide '{slideBase.UniqueKey}'.";
        }

        return triggers != null;
    }

    private static IEnumerable<ITriggerCollection> GetTriggerCollections(ISlideBase slideBase) =>
        new[] { slideBase.Triggers }
            .Concat(GetShapes(slideBase).Select(shape => shape.Triggers))
            .Where(triggers => triggers != null);

    /// <summary>
    /// The root slides' guids of the slides, layers, masters or layouts named by their ids (unknown ids are skipped).
    /// </summary>
    public IList<Guid> GetRootSlideGuidsFromSlideBaseIds(IEnumerable<string>? ids) =>
        (ids ?? Enumerable.Empty<string>())
            .Select(id => GetSlideBaseFromId(id))
            .Where(slideBase => slideBase != null)
            .Select(slideBase => (slideBase!.RootSlide ?? slideBase).Guid)
            .Distinct()
            .ToList();

    /// <summary>
    /// The slide, layer or (with <paramref name="includeSlideMaster"/>) master or layout whose id is
    /// <paramref name="id"/>. With <paramref name="recurse"/>, an object's id gives the slide it is on;
    /// with <paramref name="tryChildByName"/>, a slide's name is taken when no id matches.
    /// </summary>
    public ISlideBase? GetSlideBaseFromId(string? id, bool includeSlideMaster = true, bool recurse = false, bool tryChildByName = false)
    {
        if (string.IsNullOrEmpty(id))
        {
            return null;
        }

        var slideBases = EnumerateSlideBases(Project, includeSlideMaster).ToList();
        var slideBase = slideBases.FirstOrDefault(candidate => candidate.UniqueKey == id);
        if (slideBase == null && recurse)
        {
            slideBase = slideBases.FirstOrDefault(candidate => GetShapes(candidate).Any(shape => shape.UniqueKey == id));
        }

        if (slideBase == null && tryChildByName)
        {
            slideBase = slideBases.FirstOrDefault(candidate => string.Equals(candidate.DisplayName, id, StringComparison.OrdinalIgnoreCase));
        }

        return slideBase;
    }

    /// <summary>
    /// A slide, master or layout of the given project (not the current one) by its id.
    /// </summary>
    public ISlideBase? GetSlideBaseFromId(IProject? project, string? id) =>
        string.IsNullOrEmpty(id) ? null : EnumerateSlideBases(project, true).FirstOrDefault(candidate => candidate.UniqueKey == id);

    /// <summary>
    /// The master or layout a slide base belongs to (a layer counts as its root slide); null for a
    /// slide of a scene.
    /// </summary>
    public IBaseLayout? GetLayoutFromSlideBase(ISlideBase? slideBase) => slideBase?.RootSlide as IBaseLayout;

    /// <summary>
    /// The first slide in Story View order that uses the layout (for a master, any of its layouts).
    /// </summary>
    public ISlide? GetFirstSlideUsingLayout(IBaseLayout layout) =>
        EnumerateSlideBases(Project).OfType<ISlide>().FirstOrDefault(slide => slide is not IBaseLayout
            && slide.Layout is { } used
            && (used == layout || (layout is IMasterSlide master && used.MasterSlide == master)));

    public ISlide? GetSlideFromId(string? id) => GetSlideBaseFromId(id, includeSlideMaster: false) as ISlide;

    /// <summary>
    /// The name a grouped result's header shows for its group: the display name of the slide, layer,
    /// master or layout whose id is the group key (null when none has that id).
    /// </summary>
    public string? GetGroupDisplayName(string? groupKey) => GetSlideBaseFromId(groupKey)?.DisplayName;

    public IScene? GetSceneFromId(string? id) =>
        string.IsNullOrEmpty(id) ? null : Project?.GetAllScenes().FirstOrDefault(scene => CommonUtils.GetUniqueKey(scene.Guid) == id);

    /// <summary>
    /// The question bank of the open story whose id is the given one (null when none has it).
    /// </summary>
    public IScene? GetQuestionBankFromId(string? id) =>
        string.IsNullOrEmpty(id) ? null : (Project as ElbeLia.IStory)?.QuizManager?.QuestionBanks?.FirstOrDefault(bank => CommonUtils.GetUniqueKey(bank.Guid) == id);

    /// <summary>
    /// The scene, slide, layer or shape each key names, by key; a key that names nothing is left out.
    /// </summary>
    public IReadOnlyDictionary<string, ProjectItemInfo> GetProjectItemInfo(IEnumerable<string?>? uniqueKeys)
    {
        var items = new Dictionary<string, ProjectItemInfo>();
        foreach (var key in (uniqueKeys ?? []).Where(key => !string.IsNullOrWhiteSpace(key)).Distinct())
        {
            ProjectItemInfo? item = GetSlideBaseFromId(key) is { } slideBase
                ? new ProjectItemInfo(key!, slideBase.Guid, slideBase.DisplayName)
                : GetSceneFromId(key) is { } scene
                    ? new ProjectItemInfo(key!, scene.Guid, scene.DisplayName)
                    : GetShapeFromId(key) is { } shape
                        ? new ProjectItemInfo(key!, shape.Guid, shape.DisplayName)
                        : null;
            if (item is not null)
            {
                items[key!] = item;
            }
        }

        return items;
    }

    public IShape? GetShapeFromId(string? id)
    {
        if (string.IsNullOrEmpty(id))
        {
            return null;
        }

        return EnumerateSlideBases(Project, true)
            .SelectMany(GetShapes)
            .FirstOrDefault(shape => shape.UniqueKey == id);
    }

    /// <summary>
    /// The GUID of the asset a picture shape shows; null when the id names no picture.
    /// </summary>
    public Guid? TryGetPictureAssetGuid(string? shapeId) => (GetShapeFromId(shapeId) as IChangePicture)?.Asset?.Guid;

    public string? GetShapeUniqueKeyFromGuid(Guid guid) =>
        EnumerateSlideBases(Project, true).SelectMany(GetShapes).FirstOrDefault(shape => shape.Guid == guid)?.UniqueKey;

    public string? GetSlideUniqueKeyFromGuid(Guid guid) => GetSlideBaseFromGuid(Project, guid)?.UniqueKey;

    public bool TryGetShapeOnSlide(ISlideBase slideBase, string? id, out IShape? shape, out string? error)
    {
        shape = string.IsNullOrEmpty(id) ? null : GetShapes(slideBase).FirstOrDefault(candidate => candidate.UniqueKey == id);
        error = shape == null ? $"No object with ID '{id}' was found on slide '{slideBase?.UniqueKey}'." : null;
        return shape != null;
    }

    /// <summary>
    /// The shape a condition tests: an object on the trigger's slide, or the failure the model is told.
    /// </summary>
    public bool TryGetShapeForCondition(ISlideBase slideBase, string? id, out IShape? shape, out string? error) =>
        TryGetShapeOnSlide(slideBase, id, out shape, out error);

    /// <summary>
    /// A variable of the slide's project by the id the project model gives it (its Guid), or the failure the model is told.
    /// </summary>
    public bool TryGetVariable(ISlideBase? slideBase, string? id, [NotNullWhen(true)] out IVariable? variable, out string? error) =>
        VariableContextIdHelper.TryResolveVariable((slideBase?.Project ?? Project)?.Variables, id, out variable, out error);

    /// <summary>
    /// The drawn shapes the assistant can create by class name: every concrete drawing shape that
    /// <see cref="ShapeFactory.Create(Type)"/> can make (it needs a parameterless constructor).
    /// </summary>
    public static IReadOnlyList<Type> ShapeTypes => shapeTypes ??= typeof(Zaldaren.Design.Shapes.Simple.DrawingShape).Assembly.GetTypes()
        .Where(type => !type.IsAbstract && !type.IsGenericTypeDefinition && typeof(Zaldaren.Design.Shapes.Simple.DrawingShape).IsAssignableFrom(type)
            && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
        .OrderBy(type => type.Name, StringComparer.Ordinal)
        .ToArray();

    private static IReadOnlyList<Type>? shapeTypes;

    public static Type[] GetShapeTypes() => ShapeTypes.ToArray();

    /// <summary>
    /// The slide (or layer, master, layout) a slide tool works on, or the failure that the model is told when its id names none.
    /// </summary>
    public (ISlideBase? Context, IToolResult? Error) TryResolveSlideContext(string? slideId) =>
        GetSlideBaseFromId(slideId) is { } slideBase
            ? (slideBase, null)
            : (null, ToolResult.Failure($"No slide with ID '{slideId}' was found."));

    /// <summary>
    /// The slide with the id that a quiz names as its results slide.
    /// </summary>
    public bool TryGetResultsSlide(string? id, [NotNullWhen(true)] out ISlide? resultsSlide, out string? error)
    {
        resultsSlide = GetSlideFromId(id);
        error = null;
        if (resultsSlide != null && TryGetQuizFromResultsSlide(resultsSlide) != null)
        {
            return true;
        }

        resultsSlide = null;
        error = $"No results slide with ID '{id}' was found.";
        return false;
    }

    /// <summary>
    /// The quiz whose results slide the slide is; null when no quiz reports on it.
    /// </summary>
    public Zaldaren.Design.Publish.IQuiz? TryGetQuizFromResultsSlide(ISlide? resultsSlide) =>
        resultsSlide == null
            ? null
            : (Project as ElbeLia.IStory)?.QuizManager?.GetQuizzes()?.FirstOrDefault(quiz => quiz.ResultSlideGuid == resultsSlide.Guid);

    /// <summary>
    /// A timeline a trigger can seek, pause or resume: the root slide of <paramref name="slideBase"/>
    /// or one of its layers.
    /// </summary>
    public bool TryGetTimelineTargetOnSlide(ISlideBase slideBase, string? id, [NotNullWhen(true)] out ISlideBase? timelineTarget, out string? error)
    {
        timelineTarget = SlideContextHelper.EnumerateConditionScopeSlideBases(slideBase)
            .FirstOrDefault(candidate => string.Equals(candidate.UniqueKey, id, StringComparison.OrdinalIgnoreCase));
        error = timelineTarget == null ? $"No slide or layer timeline with ID '{id}' was found on slide '{slideBase.UniqueKey}'." : null;
        return timelineTarget != null;
    }

    /// <summary>
    /// A layer of the root slide of <paramref name="slideBase"/> that <paramref name="action"/> shows or hides.
    /// </summary>
    public bool TryGetLayerOnSlide(ISlideBase slideBase, string? id, Zaldaren.Design.Triggers.Action action, [NotNullWhen(true)] out ISubSlide? layer, out string? error)
    {
        layer = (SlideContextHelper.GetRootSlide(slideBase) as ISlide)?.SubSlides?
            .FirstOrDefault(subSlide => string.Equals(subSlide.UniqueKey, id, StringComparison.OrdinalIgnoreCase));
        error = layer == null ? $"No layer with ID '{id}' for {action} was found on slide '{slideBase.UniqueKey}'." : null;
        return layer != null;
    }

    /// <summary>
    /// A sound or video of the slide that a media action plays, pauses or stops.
    /// </summary>
    public bool TryGetMediaTarget(ISlideBase slideBase, string? id, out SlideContextHelper.MediaTargetInfo mediaTarget, out string? error)
    {
        mediaTarget = SlideContextHelper.EnumerateMediaTargets(slideBase)
            .FirstOrDefault(target => string.Equals(target.Id, id, StringComparison.OrdinalIgnoreCase));
        error = mediaTarget.Id == null ? $"No audio or video with ID '{id}' was found on slide '{slideBase.UniqueKey}'." : null;
        return mediaTarget.Id != null;
    }

    /// <summary>
    /// A question (interaction) of the slide that a submit trigger submits.
    /// </summary>
    public bool TryGetInteractionTarget(ISlideBase slideBase, string? id, [NotNullWhen(true)] out IShape? interaction, out string? error)
    {
        interaction = GetShapes(slideBase)
            .FirstOrDefault(shape => SlideContextHelper.IsSubmitInteractionTarget(shape)
                && string.Equals(shape.UniqueKey, id, StringComparison.OrdinalIgnoreCase));
        error = interaction == null ? $"No question with ID '{id}' was found on slide '{slideBase.UniqueKey}'." : null;
        return interaction != null;
    }

    /// <summary>
    /// The root slide of the slide or layer with the id; an xAPI statement about a scene names it.
    /// </summary>
    public bool TryGetRootSlideForXApiTarget(string? id, [NotNullWhen(true)] out ISlide? rootSlide)
    {
        rootSlide = GetSlideBaseFromId(id, includeSlideMaster: false)?.RootSlide;
        return rootSlide != null;
    }

    /// <summary>
    /// Moves the trigger to the triggers of the slide, layer or object with <paramref name="sourceId"/>.
    /// <paramref name="onCollectionChanging"/> gets the old and the new collection before the move (so
    /// an undo group can record both); an id that names nothing, or the trigger's own owner, leaves it.
    /// </summary>
    public void SetTriggerSourceExtended(ITriggerBase trigger, string? sourceId, System.Action<ITriggerCollection>? onCollectionChanging)
    {
        var target = GetSlideBaseFromId(sourceId)?.Triggers ?? GetShapeFromId(sourceId)?.Triggers;
        var current = trigger.ITrigger?.Triggers;
        if (target == null || ReferenceEquals(target, current))
        {
            return;
        }

        if (current != null)
        {
            onCollectionChanging?.Invoke(current);
        }

        onCollectionChanging?.Invoke(target);
        current?.Remove(trigger);
        target.Add(trigger);
    }
}
