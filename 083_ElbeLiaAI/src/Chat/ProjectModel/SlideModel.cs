/*
 * Turns a slide, layer, master or layout into serializable context models.
 * SlideModelFactory.Create picks the model kind from the input, fills Id and DisplayName, and
 * fills optional parts through PopulateCommon and PopulateExtendedContext, one per
 * SlideBaseContextArgs flag; anything not requested stays null. Layer lists are built from the
 * root slide's SubSlides as flat entries, so nested entries carry no RootSlideLayers of their own.
 * A second path builds master and layout models from BaseLayoutContextArgs: CreateMaster,
 * CreateLayout and GetMasterSlidesContext, with PopulateLayoutVisuals adding size, shapes,
 * appearance and theme colors.
 */
using IResultsInteraction = Zaldaren.Design.Shapes.IResultsInteraction;
using Zaldaren.Design.Shapes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.Json.Serialization;
using Zaldaren.Design;
using ElbeLia.AI.Chat.Context.Args;
using ElbeLia.AI.Chat.ProjectModel.Triggers;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;

namespace ElbeLia.AI.Chat.ProjectModel;

/// <summary>
/// With these attributes, System.Text.Json writes the runtime subtype's properties when a value is
/// typed as SlideModel.
/// </summary>
[JsonDerivedType(typeof(MasterSlideModel))]
[JsonDerivedType(typeof(LayoutModel))]
internal class SlideModel : SlideModelBase
{
	public SlideModel()
	{
	}

	/// <summary>
	/// Filled by BuildSlideLayers only when args.SlideLayers is true and the slide resolves to a
	/// root ISlide; otherwise null.
	/// </summary>
	[SchemaIgnore]
	public SlideLayerModel[] SlideLayers { get; internal set; }
}

[JsonDerivedType(typeof(SlideModel))]
[JsonDerivedType(typeof(SlideLayerModel))]
[JsonDerivedType(typeof(MasterSlideModel))]
[JsonDerivedType(typeof(LayoutModel))]
internal abstract class SlideModelBase
{
	protected SlideModelBase()
	{
	}

	[Description("The kind of slide context: slide (scene slide), layer, master, or layout.")]
	public SlideKind SlideKind { get; internal set; }

	[Description($"The Id of the slide")]
	public string Id { get; internal set; }

	[SchemaIgnore]
	public string DisplayName { get; internal set; }

	[Description("The master slide applied to this scene slide or layer (id, displayName, role). Correlates with a master in the project's masterSlides. Null on masters and layouts.")]
	public BaseLayoutReference AppliedMasterSlide { get; internal set; }

	[Description("The layout applied to this scene slide or layer (id, displayName, role). Correlates with a layout under the slide's master in the project's masterSlides. Null on masters and layouts.")]
	public BaseLayoutReference AppliedLayout { get; internal set; }

	[SchemaIgnore]
	[Description($"The height of the slide in pixels")]
	public int? Height { get; internal set; }

	[SchemaIgnore]
	[Description($"The width of the slide in pixels")]
	public int? Width { get; internal set; }

	/// <summary>
	/// Set from slideBase.Duration, cast to float, only when args.Timing is set.
	/// </summary>
	[Description($"The duration of the slide in milliseconds")]
	public float? DurationMilliseconds { get; internal set; }

	[SchemaIgnore]
	public ShapeModelBase[] Shapes { get; internal set; }

	[SchemaIgnore]
	public TriggerModel[] Triggers { get; internal set; }

	[SchemaIgnore]
	public AppearanceModel Appearance { get; internal set; }

	[SchemaIgnore]
	public ThemeColorsModel ThemeColors { get; internal set; }

	[SchemaIgnore]
	public QuestionModel Question { get; internal set; }

	/// <summary>
	/// Set only on the FocusOnly path without args.Question: true for a non-results interaction,
	/// otherwise left null; no shown code sets false.
	/// </summary>
	[SchemaIgnore]
	public bool? IsQuestion { get; internal set; }

	[SchemaIgnore]
	public SlideTransitionModel Transition { get; internal set; }

	[Description("Root slide and layer timelines with cue points (id, name, timeSeconds). Use cuePointId from cuePoints when creating OnTimelineEvent triggers; use seekCuePointId from cuePoints when creating SeekTimeline triggers. First/last cue point: order cuePoints by timeSeconds.")]
	public TimelineContextModel[] Timelines { get; internal set; }

	[Description("Playable media targets (id, name, kind, startMode). Use targetId for playMedia, pauseMedia, and stopMedia. kind audio/video = slide shape; backgroundAudio = project playlist. startMode is PlayMovie for video or AdvanceMode for audio.")]
	public MediaTargetContextModel[] MediaTargets { get; internal set; }

	[Description("Valid state names for changeShapeState on player button targets (Normal, Hidden, Disabled).")]
	public string[] PlayerButtonStates { get; internal set; }

	[Description("Project variables (id, name, displayName, dataType, canAdjust). Match user references to displayName or name; use id for adjustVar targetId, adjustVariableData.valueVariableId, OnVariableValueChange variableChangeId, and trigger conditions.")]
	public VariableContextModel[] Variables { get; internal set; }

	[Description("Project results slides (id, name, sceneId). Use id for SubmitQuizSL, ReviewQuizSL, ResetQuizSL, and PrintQuizResultsSL targetId.")]
	public ResultsSlideContextModel[] ResultsSlides { get; internal set; }

	[Description("Interaction shapes on the root slide (id, name, typeName). Use id for submitInteraction targetId.")]
	public InteractionTargetContextModel[] InteractionTargets { get; internal set; }

	[Description("Project languages (name, displayNativeName) for Language trigger conditions. Only populated when localization is enabled and the project has 2+ languages.")]
	public LanguageContextModel[] Languages { get; internal set; }
}

internal static class SlideModelFactory
{
	/// <summary>
	/// Checks masters and layouts before IsLayer, and anything left is cast to ISlide. A null input
	/// gives null.
	/// </summary>
	internal static SlideModelBase Create(ISlideBase slideBase, SlideBaseContextArgs args)
	{
		if (slideBase == null)
		{
			return null;
		}

		if (ProjectModelHelper.IsContentMasterOrLayout(slideBase))
		{
			// A content master or layout that is not an IMasterSlide is cast to ILayout, and that
			// cast throws if it is neither.
			return slideBase is IMasterSlide master ? CreateMasterFromSlideContext(master, args) : CreateLayoutFromSlideContext((ILayout)slideBase, args);
		}

		if (slideBase.IsLayer)
		{
			return CreateLayer(slideBase, args);
		}

		return CreateSceneSlide((ISlide)slideBase, args);
	}

	/// <summary>
	/// A null slide gives null, but asking for a kind that does not match the input throws
	/// InvalidCastException, e.g. Create&lt;SlideLayerModel&gt; on a scene slide.
	/// </summary>
	internal static T Create<T>(ISlideBase slideBase, SlideBaseContextArgs args) where T : SlideModelBase
	{
		return (T)Create(slideBase, args);
	}

	/// <summary>
	/// contentMasters is used only for CanDelete; when it is null, as for feedback masters,
	/// CanDelete is false without calling the helper.
	/// </summary>
	internal static MasterSlideModel CreateMaster(IMasterSlide master, BaseLayoutContextArgs args, IReadOnlyList<IMasterSlide> contentMasters = null)
	{
		var model = new MasterSlideModel
		{
			SlideKind = SlideKind.Master,
			Id = master.UniqueKey,
			DisplayName = master.Name,
			Role = master.Role,
			UseCount = master.UseCount,
			IsPreserved = master.Preserve,
			CanDelete = contentMasters != null && ElbeLia.AI.Chat.Tools.MasterLayouts.MasterLayoutOperationsHelper.CanDeleteMaster(master, contentMasters)
		};

		// Layouts are nested only when args is non-null and Layouts is true; each gets the same
		// args, so its visuals follow the same flags.
		if (args?.Layouts ?? false)
		{
			model.Layouts = master.GetAllLayouts().Select(layout => CreateLayout(layout, args)).ToArray();
		}

		PopulateLayoutVisuals(master, model, args);
		return model;
	}

	internal static LayoutModel CreateLayout(ILayout layout, BaseLayoutContextArgs args)
	{
		var model = new LayoutModel
		{
			SlideKind = SlideKind.Layout,
			Id = layout.UniqueKey,
			DisplayName = layout.Name,
			Role = layout.Role,
			UseCount = layout.UseCount,
			ShowTitle = layout.ShowTitle,
			CanDelete = ElbeLia.AI.Chat.Tools.MasterLayouts.MasterLayoutOperationsHelper.CanDeleteLayout(layout),
			MasterSlideId = layout.MasterSlide?.UniqueKey
		};
		PopulateLayoutVisuals(layout, model, args);
		return model;
	}

	/// <summary>
	/// A null or empty ids array means no filter, so every content and feedback master is returned
	/// whole. Id matching ignores case. contentMasters is enumerated once into a list, and that
	/// list is reused for each CanDelete check.
	/// </summary>
	internal static SlideModelBase[] GetMasterSlidesContext(string[] ids, BaseLayoutContextArgs args, IEnumerable<IMasterSlide> contentMasters, IEnumerable<IMasterSlide> feedbackMasters = null)
	{
		var masters = contentMasters.ToList();
		var idFilter = ids is { Length: > 0 } ? new HashSet<string>(ids, StringComparer.OrdinalIgnoreCase) : null;
		var results = new List<SlideModelBase>();

		foreach (var master in masters)
		{
			AddMasterOrMatchingLayouts(results, master, args, idFilter, masters);
		}

		// Feedback masters get no content-master list, so their CanDelete is false.
		foreach (var master in feedbackMasters ?? [])
		{
			AddMasterOrMatchingLayouts(results, master, args, idFilter, contentMasters: null);
		}

		return results.ToArray();
	}

	/// <summary>
	/// A matching master is added whole, and its layouts are not listed again. Only when the master
	/// itself is not matched are its layouts checked one by one; e.g. ids {layoutA} yields just
	/// that LayoutModel.
	/// </summary>
	private static void AddMasterOrMatchingLayouts(List<SlideModelBase> results, IMasterSlide master, BaseLayoutContextArgs args, HashSet<string> idFilter, IReadOnlyList<IMasterSlide> contentMasters)
	{
		if (idFilter == null || idFilter.Contains(master.UniqueKey))
		{
			results.Add(CreateMaster(master, args, contentMasters));
			return;
		}

		foreach (var layout in master.GetAllLayouts().Where(layout => idFilter.Contains(layout.UniqueKey)))
		{
			results.Add(CreateLayout(layout, args));
		}
	}

	/// <summary>
	/// Scene slides get master references, transition, extended context and the list of layers on
	/// themselves.
	/// </summary>
	private static SlideModel CreateSceneSlide(ISlide slide, SlideBaseContextArgs args)
	{
		var model = new SlideModel { SlideKind = SlideKind.Slide };
		PopulateCommon(slide, model, args, includeMasterReferences: true, includeTransition: true);
		PopulateExtendedContext(slide, model, args);
		model.SlideLayers = BuildSlideLayers(slide, args);
		return model;
	}

	/// <summary>
	/// Reuses the flat entry builder, then adds extended context and the root slide's full layer
	/// list.
	/// </summary>
	private static SlideLayerModel CreateLayer(ISlideBase slideBase, SlideBaseContextArgs args)
	{
		var model = CreateSlideLayerEntry(slideBase, args);
		PopulateExtendedContext(slideBase, model, args);
		model.RootSlideLayers = BuildSlideLayers(slideBase, args);
		return model;
	}

	/// <summary>
	/// Builds the flat form used for list entries: common fields and stack data, but no extended
	/// context and no RootSlideLayers.
	/// </summary>
	private static SlideLayerModel CreateSlideLayerEntry(ISlideBase slideBase, SlideBaseContextArgs args)
	{
		var model = new SlideLayerModel { SlideKind = SlideKind.Layer };
		PopulateCommon(slideBase, model, args, includeMasterReferences: true, includeTransition: true);
		// A slide with no RootSlide reports its own key as the root.
		model.RootSlideId = slideBase.RootSlide?.UniqueKey ?? slideBase.UniqueKey;
		// Stack fields are set only for an ISubSlide whose Slide is known; e.g. Index 2 gives
		// position 3, and the count is the root's SubSlides.Count.
		if (slideBase is ISubSlide subSlide && subSlide.Slide is { } rootSlide)
		{
			model.StackPositionFromBottomAmongSublayers = subSlide.Index + 1;
			model.SublayerStackCountOnRootSlide = rootSlide.SubSlides.Count;
		}
		return model;
	}

	private static MasterSlideModel CreateMasterFromSlideContext(IMasterSlide master, SlideBaseContextArgs args)
	{
		var model = new MasterSlideModel
		{
			SlideKind = SlideKind.Master,
			Role = master.Role,
			IsPreserved = master.Preserve
		};

		// FocusOnly skips UseCount and CanDelete, which would otherwise gather all content masters
		// of the project.
		if (args?.FocusOnly != true)
		{
			model.UseCount = master.UseCount;
			model.CanDelete = ElbeLia.AI.Chat.Tools.MasterLayouts.MasterLayoutOperationsHelper.CanDeleteMaster(
				master, ProjectModelHelper.GetContentMasters(master.Project).ToList());
		}

		// Masters and layouts take no master references and no transition, so those fields stay
		// null.
		PopulateCommon(master, model, args, includeMasterReferences: false, includeTransition: false);
		PopulateExtendedContext(master, model, args);
		model.SlideLayers = BuildSlideLayers(master, args);
		return model;
	}

	private static LayoutModel CreateLayoutFromSlideContext(ILayout layout, SlideBaseContextArgs args)
	{
		var model = new LayoutModel
		{
			SlideKind = SlideKind.Layout,
			Role = layout.Role,
			ShowTitle = layout.ShowTitle,
			MasterSlideId = layout.MasterSlide?.UniqueKey
		};

		PopulateCommon(layout, model, args, includeMasterReferences: false, includeTransition: false);

		if (args?.FocusOnly != true)
		{
			model.UseCount = layout.UseCount;
			model.CanDelete = ElbeLia.AI.Chat.Tools.MasterLayouts.MasterLayoutOperationsHelper.CanDeleteLayout(layout);
		}

		PopulateExtendedContext(layout, model, args);
		model.SlideLayers = BuildSlideLayers(layout, args);
		return model;
	}

	/// <summary>
	/// Always sets Id and DisplayName. Every other field stays null unless args is non-null and the
	/// matching flag is set.
	/// </summary>
	private static void PopulateCommon(
		ISlideBase slideBase,
		SlideModelBase model,
		SlideBaseContextArgs args,
		bool includeMasterReferences,
		bool includeTransition)
	{
		model.Id = slideBase.UniqueKey;
		model.DisplayName = slideBase.DisplayName;

		if (args == null)
		{
			return;
		}

		if (args.Size)
		{
			model.Height = slideBase.Size.Height;
			model.Width = slideBase.Size.Width;
		}

		if (args.ShapeContextArgs != null)
		{
			// Shapes are built whenever ShapeContextArgs is present; there is no separate bool
			// flag.
			model.Shapes = SlideContentBuilder.BuildShapes(slideBase, args.ShapeContextArgs);
		}

		if (args.Timing)
		{
			model.DurationMilliseconds = (float)slideBase.Duration;
		}

		if (args.Appearance)
		{
			model.Appearance = new AppearanceModel(slideBase.Appearance, slideBase.DrawingTheme);
		}

		if (args.ThemeColors)
		{
			model.ThemeColors = new ThemeColorsModel(slideBase.ThemeColors);
		}

		// Both the caller's switch and args.MasterReferences must be true; a missing master or
		// layout gives a null reference rather than an empty one.
		if (includeMasterReferences && args.MasterReferences)
		{
			model.AppliedMasterSlide = slideBase.MasterSlide == null ? null : new BaseLayoutReference(slideBase.MasterSlide);
			model.AppliedLayout = slideBase.Layout == null ? null : new BaseLayoutReference(slideBase.Layout);
		}

		if (includeTransition && args.Transition)
		{
			model.Transition = new SlideTransitionModel(slideBase.Transition);
		}

		// With Question set, the full QuestionModel is built. With only FocusOnly, just IsQuestion
		// is set, and only for non-results interactions. No interaction leaves both null.
		if ((args.Question || args.FocusOnly) && slideBase is IStorylineSlideBase storylineSlide)
		{
			var interaction = storylineSlide.GetInteraction();

			if (interaction != null)
			{
				if (args.Question)
				{
					model.Question = new QuestionModel(interaction);
				}
				else if (interaction is not IResultsInteraction)
				{
					model.IsQuestion = true;
				}
			}
		}
	}

	/// <summary>
	/// Variables, ResultsSlides and Languages come from slideBase.Project; the other lists come
	/// from the slide itself.
	/// </summary>
	private static void PopulateExtendedContext(ISlideBase slideBase, SlideModelBase model, SlideBaseContextArgs args)
	{
		if (args == null)
		{
			return;
		}

		if (args.Timelines)
		{
			model.Timelines = TimelineContextBuilder.Build(slideBase);
		}

		if (args.MediaTargets)
		{
			model.MediaTargets = MediaTargetContextBuilder.Build(slideBase);
		}

		if (args.PlayerButtonStates)
		{
			model.PlayerButtonStates = ShapeStateTriggerHelper.GetPlayerButtonStateNames();
		}

		if (args.Variables)
		{
			model.Variables = VariableContextBuilder.Build(slideBase.Project, slideBase, args.IncludeBuiltInVariables);
		}

		if (args.ResultsSlides)
		{
			model.ResultsSlides = ResultsSlideContextBuilder.Build(slideBase.Project);
		}

		if (args.InteractionTargets)
		{
			model.InteractionTargets = InteractionTargetContextBuilder.Build(slideBase);
		}

		if (args.Languages)
		{
			model.Languages = LanguageContextBuilder.Build(slideBase.Project);
		}

		if (args.Triggers)
		{
			// The spread copies the builder's sequence into an array.
			model.Triggers = [.. TriggerFlatListBuilder.Build(slideBase)];
		}
	}

	/// <summary>
	/// Returns null, not an empty array, when layers were not requested or the root is not an
	/// ISlide. The root's own key is filtered out, and the rest are sorted by Index. Each entry is
	/// built with the same args, so entries carry shapes or sizes whenever those flags are on.
	/// </summary>
	private static SlideLayerModel[] BuildSlideLayers(ISlideBase slideBase, SlideBaseContextArgs slideArgs)
	{
		if (slideArgs?.SlideLayers != true)
		{
			return null;
		}

		var rootSlide = SlideContextHelper.GetRootSlide(slideBase) as ISlide;
		if (rootSlide == null)
		{
			return null;
		}

		var layers = new List<ISubSlide>();
		foreach (var layer in rootSlide.SubSlides)
		{
			layers.Add(layer);
		}

		return layers.Where(layer => layer.UniqueKey != rootSlide.UniqueKey)
					 .OrderBy(layer => layer.Index)
					 .Select(layer => CreateSlideLayerEntry(layer, slideArgs)).ToArray();
	}

	/// <summary>
	/// Visual-only counterpart of PopulateCommon for the BaseLayoutContextArgs path; timing,
	/// questions and master references are never set here. Both MasterSlideModel and LayoutModel
	/// are passed in as SlideModel.
	/// </summary>
	private static void PopulateLayoutVisuals(IBaseLayout baseLayout, SlideModel model, BaseLayoutContextArgs args)
	{
		if (args == null)
		{
			return;
		}

		if (args.Size)
		{
			model.Height = baseLayout.Size.Height;
			model.Width = baseLayout.Size.Width;
		}

		if (args.ShapeContextArgs != null)
		{
			model.Shapes = SlideContentBuilder.BuildShapes(baseLayout, args.ShapeContextArgs);
		}

		if (args.Appearance)
		{
			model.Appearance = new AppearanceModel(baseLayout.Appearance, baseLayout.DrawingTheme);
		}

		if (args.ThemeColors)
		{
			model.ThemeColors = new ThemeColorsModel(baseLayout.ThemeColors);
		}
	}
}
