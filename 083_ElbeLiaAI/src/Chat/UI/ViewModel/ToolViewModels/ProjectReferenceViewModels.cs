/*
 * Builds the nested view-model tree for the expanded project-reference card from a flat list of
 * ProjectReference records. ProjectReferenceListItemViewModel.FromDescriptions groups records by
 * scene and then slide, and puts records outside any scene into OtherEntries. It then collapses
 * levels that would hold a lone child: a single Scene-kind group fills the root directly, and a
 * layer with one record becomes a plain entry whose title names the layer. Slide and layer group
 * view models keep the storyline context and model helper only so their commands can call
 * ProjectReferenceSlideNavigator.Show.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zaldaren.Design.UI;
using ElbeLia.AI.Chat.Tools.References;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;

/// <summary>
/// Single navigable entry in the expanded <c>GetProjectReferencesTool</c> list.
/// </summary>
internal sealed class ProjectReferenceEntryViewModel : NotifyPropertyChangedSource
{
  /// <summary>Markdown link title; set for navigable entries only.</summary>
  public string? TitleMarkdown { get; init; }

  /// <summary>Plain text title; when set, <see cref="UsePlainTitle"/> is true.</summary>
  public string? PlainTitle { get; init; }

  /// <summary>
  /// Set to true only by ToEntryViewModel for IsOther records, which get PlainTitle and no
  /// TitleMarkdown link.
  /// </summary>
  public bool UsePlainTitle { get; init; }

  /// <summary>Single-line description of the entry.</summary>
  public string? DetailText { get; init; }

  /// <summary>
  /// Whitespace-only detail text counts as no detail.
  /// </summary>
  public bool HasDetail => !String.IsNullOrWhiteSpace(DetailText);

  /// <summary>Link name for the entry line and focused detail; includes location when supplied.</summary>
  public string? AccessibleTitle { get; init; }

  /// <summary>
  /// Falls back to an empty string when AccessibleTitle is null, so the format never receives a
  /// null title.
  /// </summary>
  public string DetailToggleName =>
    String.Format(
      System.Globalization.CultureInfo.CurrentCulture,
      Properties.Resources.ProjectReferenceSeeDetailsForFormat,
      AccessibleTitle ?? String.Empty);

  /// <summary>True for shape entries.</summary>
  public bool ShowBullet { get; init; }
}

/// <summary>A layer header link within a slide group.</summary>
internal sealed class ProjectReferenceLayerGroupViewModel : NotifyPropertyChangedSource
{
  private readonly IStorylineContext storylineContext;
  private readonly global::ElbeLia.AI.Chat.ProjectModel.ProjectModelHelper projectModelHelper;
  /// <summary>
  /// Groups start expanded; only the setter below changes this.
  /// </summary>
  private bool isExpanded = true;

  public ProjectReferenceLayerGroupViewModel(
    Guid navigationTargetId,
    string layerName,
    IStorylineContext storylineContext,
    global::ElbeLia.AI.Chat.ProjectModel.ProjectModelHelper projectModelHelper)
  {
    NavigationTargetId = navigationTargetId;
    LayerName = layerName;
    this.storylineContext = storylineContext;
    this.projectModelHelper = projectModelHelper;
    // The command captures this instance, so clicking the header navigates with the id and helpers
    // fixed at construction.
    NavigateToLayerCommand = new global::Zaldaren.Wpf.Command(NavigateToLayer);
  }

  /// <summary>
  /// CreateLayerListItem sets this to the slide id for the base layer and to the layer id
  /// otherwise; Show resolves it through its slide-lookup chain either way.
  /// </summary>
  public Guid NavigationTargetId { get; }

  public string LayerName { get; }

  public string? AccessibleName { get; init; }

  public System.Collections.ObjectModel.ObservableCollection<ProjectReferenceEntryViewModel> Entries { get; } = new();

  public bool IsExpanded
  {
    get => isExpanded;
    set => SetField(ref isExpanded, value);
  }

  public System.Windows.Input.ICommand NavigateToLayerCommand { get; }

  private void NavigateToLayer()
  {
    ProjectReferenceSlideNavigator.Show(NavigationTargetId, storylineContext, projectModelHelper);
  }
}

/// <summary>Direct child of a slide group: either a shape entry or a layer header.</summary>
internal sealed class ProjectReferenceLayerListItemViewModel : NotifyPropertyChangedSource
{
  /// <summary>Non-null when this list item is a layer header group.</summary>
  public ProjectReferenceLayerGroupViewModel? LayerGroup { get; init; }

  /// <summary>Non-null when this list item is a shape on a layer or a slide-only leaf.</summary>
  public ProjectReferenceEntryViewModel? Entry { get; init; }

  /// <summary>
  /// The factories below set exactly one of LayerGroup and Entry, so this flag also tells whether
  /// Entry is the populated member.
  /// </summary>
  public bool IsLayerGroup => LayerGroup is not null;

  public static ProjectReferenceLayerListItemViewModel FromLayerGroup(
    ProjectReferenceLayerGroupViewModel layerGroup) =>
    new() { LayerGroup = layerGroup };

  public static ProjectReferenceLayerListItemViewModel FromEntry(ProjectReferenceEntryViewModel entry) =>
    new() { Entry = entry };
}

/// <summary>Root view model for the expanded project-driven navigate reference card.</summary>
internal sealed class ProjectReferenceListItemViewModel : NotifyPropertyChangedSource
{
  /// <summary>
  /// Joins the non-blank scene, slide and layer names inside accessible link names.
  /// </summary>
  private const string PlaceNameSeparator = ", ";

  /// <summary>Summary title shown on the card.</summary>
  public string? SummaryTitle { get; init; }

  /// <summary>Section header for entries outside any scene.</summary>
  public string? OtherSectionTitle { get; init; }

  /// <summary>True when detail lines are shown inline.</summary>
  public bool ShowDetailsInline { get; init; }

  public System.Collections.ObjectModel.ObservableCollection<ProjectReferenceSceneGroupViewModel> SceneGroups { get; init; } = new();

  /// <summary>Slide-level hits or bare slide-header children.</summary>
  public System.Collections.ObjectModel.ObservableCollection<ProjectReferenceSlideListItemViewModel> SlideItems { get; init; } = new();

  /// <summary>Children that should render as flat entries without a header.</summary>
  public System.Collections.ObjectModel.ObservableCollection<ProjectReferenceEntryViewModel> DirectEntries { get; init; } = new();

  /// <summary>Entries outside any scene or slide.</summary>
  public System.Collections.ObjectModel.ObservableCollection<ProjectReferenceEntryViewModel> OtherEntries { get; init; } = new();

  public bool HasSceneGroups => SceneGroups.Count > 0;

  public bool HasSlideItems => SlideItems.Count > 0;

  public bool HasDirectEntries => DirectEntries.Count > 0;

  public bool HasOtherEntries => OtherEntries.Count > 0;

  /// <summary>
  /// False only when all four collections are empty, i.e. the input produced neither grouped nor
  /// other entries.
  /// </summary>
  public bool HasReferences =>
    HasSceneGroups || HasSlideItems || HasDirectEntries || HasOtherEntries;

  public bool IsSummaryAnnounced { get; set; }

  /// <summary>
  /// Other entries are filled first, then scene groups decide the shape: none leaves only other
  /// entries, a single Scene-kind group is flattened into the root, and anything else gets one
  /// scene section per group.
  /// </summary>
  public static ProjectReferenceListItemViewModel FromDescriptions(
    string? summaryTitle,
    IReadOnlyList<ProjectReference> descriptions,
    IStorylineContext storylineContext,
    global::ElbeLia.AI.Chat.ProjectModel.ProjectModelHelper projectModelHelper,
    bool showDetailsInline = false)
  {
    IReadOnlyList<ProjectReferenceSceneGroup> sceneGroups =
      ProjectReferenceGrouper.GroupBySceneThenSlide(descriptions);
    IReadOnlyList<ProjectReference> otherEntries = ProjectReferenceGrouper.GetOtherEntries(descriptions);
    ProjectReferenceListItemViewModel viewModel = new()
    {
      SummaryTitle = summaryTitle,
      OtherSectionTitle = Properties.Resources.VariableUsageOtherSectionTitle,
      ShowDetailsInline = showDetailsInline
    };

    // Done before the early returns so records outside any scene appear in every layout.
    foreach (ProjectReferenceEntryViewModel entry in otherEntries.Select(ToEntryViewModel))
    {
      viewModel.OtherEntries.Add(entry);
    }

    if (sceneGroups.Count == 0)
    {
      return viewModel;
    }

    // A lone group whose kind is not Scene still gets a scene section; only a real single scene is
    // flattened.
    if (sceneGroups.Count == 1
      && sceneGroups[0].GroupKind == ProjectReferenceGroupKind.Scene)
    {
      PopulateSingleScene(viewModel, sceneGroups[0], storylineContext, projectModelHelper);
      return viewModel;
    }

    foreach (ProjectReferenceSceneGroup scene in sceneGroups)
    {
      viewModel.SceneGroups.Add(CreateSceneGroupViewModel(scene, storylineContext, projectModelHelper));
    }

    return viewModel;
  }

  /// <summary>
  /// Same rules as CreateSceneGroupViewModel, but it writes into the root's SlideItems and
  /// DirectEntries instead of a scene section.
  /// </summary>
  private static void PopulateSingleScene(
    ProjectReferenceListItemViewModel viewModel,
    ProjectReferenceSceneGroup scene,
    IStorylineContext storylineContext,
    global::ElbeLia.AI.Chat.ProjectModel.ProjectModelHelper projectModelHelper)
  {
    // With one slide, flatEntries is supplied so its records can list flat without a slide header;
    // with several slides it is null, so each slide keeps a header unless it has a single record.
    if (scene.Slides.Count == 1)
    {
      AddSlideEntries(viewModel.SlideItems, viewModel.DirectEntries, scene.Slides[0], storylineContext, projectModelHelper);
      return;
    }

    foreach (ProjectReferenceSlideGroup slide in scene.Slides)
    {
      AddSlideEntries(viewModel.SlideItems, flatEntries: null, slide, storylineContext, projectModelHelper);
    }
  }

  private static ProjectReferenceSceneGroupViewModel CreateSceneGroupViewModel(
    ProjectReferenceSceneGroup scene,
    IStorylineContext storylineContext,
    global::ElbeLia.AI.Chat.ProjectModel.ProjectModelHelper projectModelHelper)
  {
    ProjectReferenceSceneGroupViewModel viewModel = new() { SceneName = scene.SceneName };

    if (scene.Slides.Count == 1)
    {
      AddSlideEntries(viewModel.SlideItems, viewModel.DirectEntries, scene.Slides[0], storylineContext, projectModelHelper);
      return viewModel;
    }

    foreach (ProjectReferenceSlideGroup slide in scene.Slides)
    {
      AddSlideEntries(viewModel.SlideItems, flatEntries: null, slide, storylineContext, projectModelHelper);
    }

    return viewModel;
  }

  /// <summary>
  /// The checks run in order, and the first match wins. Scene-level records are listed one by one,
  /// each titled with its scene name. A slide with layers always becomes a header group. A slide
  /// with one record becomes a single entry titled with the slide name. With flatEntries supplied,
  /// the slide's records go there unchanged. Otherwise the slide becomes a header group.
  /// </summary>
  private static void AddSlideEntries(
    System.Collections.ObjectModel.ObservableCollection<ProjectReferenceSlideListItemViewModel> slideItems,
    System.Collections.ObjectModel.ObservableCollection<ProjectReferenceEntryViewModel>? flatEntries,
    ProjectReferenceSlideGroup slide,
    IStorylineContext storylineContext,
    global::ElbeLia.AI.Chat.ProjectModel.ProjectModelHelper projectModelHelper)
  {
    // Checked before HasLayers, so scene-level records never go into a slide header.
    if (slide.IsSceneLevel)
    {
      foreach (ProjectReference entry in slide.Entries)
      {
        AddEntry(slideItems, flatEntries, ToEntryViewModel(WithSlideInTitle(entry, entry.Location.SceneName)));
      }

      return;
    }

    if (slide.HasLayers)
    {
      slideItems.Add(ProjectReferenceSlideListItemViewModel.FromSlideGroup(
        CreateSlideGroupViewModel(slide, storylineContext, projectModelHelper)));
      return;
    }

    // One record needs no header, so the slide name moves into its title, e.g. slide "Quiz" and
    // record "Submit" go into the on-slide title format as ("Quiz", "Submit").
    if (slide.Entries.Count == 1)
    {
      AddEntry(slideItems, flatEntries, ToEntryViewModel(WithSlideInTitle(slide.Entries[0], slide.SlideName)));
      return;
    }

    if (flatEntries is not null)
    {
      foreach (ProjectReference entry in slide.Entries)
      {
        flatEntries.Add(ToEntryViewModel(entry));
      }

      return;
    }

    slideItems.Add(ProjectReferenceSlideListItemViewModel.FromSlideGroup(
      CreateSlideGroupViewModel(slide, storylineContext, projectModelHelper)));
  }

  /// <summary>
  /// Flat entries take precedence; only when flatEntries is null is the entry wrapped as a slide
  /// list item.
  /// </summary>
  private static void AddEntry(
    System.Collections.ObjectModel.ObservableCollection<ProjectReferenceSlideListItemViewModel> slideItems,
    System.Collections.ObjectModel.ObservableCollection<ProjectReferenceEntryViewModel>? flatEntries,
    ProjectReferenceEntryViewModel entry)
  {
    if (flatEntries is not null)
    {
      flatEntries.Add(entry);
      return;
    }

    slideItems.Add(ProjectReferenceSlideListItemViewModel.FromEntry(entry));
  }

  private static ProjectReferenceSlideGroupViewModel CreateSlideGroupViewModel(
    ProjectReferenceSlideGroup slide,
    IStorylineContext storylineContext,
    global::ElbeLia.AI.Chat.ProjectModel.ProjectModelHelper projectModelHelper)
  {
    // Takes the scene name from the first record found, looking at slide-level entries before
    // layer entries; it is null when no record or location exists.
    string? sceneName = slide.Entries.Concat(slide.Layers.SelectMany(layer => layer.Entries)).FirstOrDefault()
      ?.Location
      ?.SceneName;
    ProjectReferenceSlideGroupViewModel viewModel =
      new(slide.SlideId, slide.SlideName, storylineContext, projectModelHelper)
      {
        AccessibleName = FormatLinkName(slide.SlideName, sceneName)
      };

    // Slides without layers fill Entries; slides with layers fill LayerItems instead, so only one
    // of the two collections is used per slide.
    if (!slide.HasLayers)
    {
      foreach (ProjectReference entry in slide.Entries)
      {
        viewModel.Entries.Add(ToEntryViewModel(entry));
      }

      return viewModel;
    }

    foreach (ProjectReferenceLayerGroup layer in slide.Layers)
    {
      viewModel.LayerItems.Add(CreateLayerListItem(slide, layer, storylineContext, projectModelHelper));
    }

    return viewModel;
  }

  private static ProjectReferenceLayerListItemViewModel CreateLayerListItem(
    ProjectReferenceSlideGroup slide,
    ProjectReferenceLayerGroup layer,
    IStorylineContext storylineContext,
    global::ElbeLia.AI.Chat.ProjectModel.ProjectModelHelper projectModelHelper)
  {
    // The base layer shows the localized base-layer label instead of its own name.
    string layerHeader = layer.IsBaseLayer ? Zaldaren.Design.Properties.Resources.BaseLayer : layer.LayerName;

    // A lone record on a layer skips the layer header: its title is built from the layer header
    // plus the layer-scoped title.
    if (layer.Entries.Count == 1)
    {
      ProjectReference entry = layer.Entries[0];
      return ProjectReferenceLayerListItemViewModel.FromEntry(
        ToEntryViewModel(entry with { ShortTitle = FormatInContainerTitle(layerHeader, GetLayerScopedTitle(entry)) }));
    }

    // The base layer navigates by slide id, other layers by their own layer id.
    ProjectReferenceLayerGroupViewModel layerGroup = new(
      layer.IsBaseLayer ? slide.SlideId : layer.LayerId,
      layerHeader,
      storylineContext,
      projectModelHelper)
    {
      AccessibleName = FormatLinkName(
        layerHeader,
        layer.Entries[0].Location?.SceneName,
        slide.SlideName)
    };
    foreach (ProjectReference entry in layer.Entries)
    {
      // Inside a layer group the header already names the layer, so entries use only the
      // layer-scoped title.
      layerGroup.Entries.Add(ToEntryViewModel(entry with { ShortTitle = GetLayerScopedTitle(entry) }));
    }

    return ProjectReferenceLayerListItemViewModel.FromLayerGroup(layerGroup);
  }

  /// <summary>
  /// Prefers the layer-scoped title and falls back to ShortTitle when it is null.
  /// </summary>
  private static string GetLayerScopedTitle(ProjectReference description) =>
    description.LayerScopedShortTitle ?? description.ShortTitle;

  private static ProjectReference WithSlideInTitle(ProjectReference description, string? slideName) =>
    description with { ShortTitle = FormatInContainerTitle(slideName, description.ShortTitle) };

  /// <summary>
  /// String.Format renders a null containerName as an empty string, so a missing scene or slide
  /// name does not throw.
  /// </summary>
  private static string FormatInContainerTitle(string? containerName, string shortTitle) =>
    String.Format(
      System.Globalization.CultureInfo.CurrentCulture,
      Properties.Resources.VariableUsageEntryOnSlideShortTitleFormat,
      containerName,
      shortTitle);

  /// <summary>
  /// IsOther records become plain, non-link entries. All other records get a markdown link whose
  /// accessible name includes their place names. Only Shape records get a bullet.
  /// </summary>
  private static ProjectReferenceEntryViewModel ToEntryViewModel(ProjectReference description)
  {
    if (description.IsOther)
    {
      string otherTitle = description.ShortTitle;
      return new ProjectReferenceEntryViewModel
      {
        UsePlainTitle = true,
        PlainTitle = otherTitle,
        AccessibleTitle = otherTitle,
        DetailText = description.DetailLine
      };
    }

    // Example: ShortTitle "Button" with scene "Intro", slide "Welcome" and no layer gives place
    // names ["Intro", "Welcome", null], which join to "Intro, Welcome" and fill the
    // accessible-name format together with "Button".
    string accessibleTitle = FormatLinkName(description.ShortTitle, GetPlaceNames(description.Location));
    return new ProjectReferenceEntryViewModel
    {
      TitleMarkdown = NavigateReferenceMarkdownBuilder.BuildTitleMarkdown(description, accessibleTitle),
      AccessibleTitle = accessibleTitle,
      DetailText = description.DetailLine,
      ShowBullet = description.EntryKind == ProjectReferenceEntryKind.Shape
    };
  }

  private static string?[] GetPlaceNames(ProjectReferenceLocation? location)
  {
    if (location is null)
    {
      // No location means no place names, so FormatLinkName returns the bare title.
      return Array.Empty<string?>();
    }

    // An empty slide id drops the slide name, and the layer name counts only when IsOnLayer is
    // true; null slots are later filtered out.
    return new[]
    {
      location.SceneName,
      location.SlideId == Guid.Empty ? null : location.SlideName,
      location.IsOnLayer ? location.LayerName : null
    };
  }

  /// <summary>
  /// Blank or null place names are skipped before joining, so separators never appear next to each
  /// other.
  /// </summary>
  private static string FormatLinkName(string? title, params string?[] placeNames)
  {
    string location = String.Join(
      PlaceNameSeparator,
      placeNames.Where(name => !String.IsNullOrWhiteSpace(name)));
    if (location.Length != 0)
    {
      return String.Format(
        System.Globalization.CultureInfo.CurrentCulture,
        Properties.Resources.ProjectReferenceLinkAccessibleNameFormat,
        title,
        location);
    }

    // When no usable place name remains, the title is returned unchanged, without the
    // accessible-name format.
    return title!;
  }
}

/// <summary>Scene-level section when references span multiple scenes.</summary>
internal sealed class ProjectReferenceSceneGroupViewModel : NotifyPropertyChangedSource
{
  /// <summary>
  /// Scene sections start expanded.
  /// </summary>
  private bool isExpanded = true;

  public string? SceneName { get; init; }

  /// <summary>
  /// Filled by AddSlideEntries with slide header groups, or with single entries when flat entries
  /// are not in use.
  /// </summary>
  public System.Collections.ObjectModel.ObservableCollection<ProjectReferenceSlideListItemViewModel> SlideItems { get; init; } = new();

  /// <summary>Flat entries on the scene (excluding slide-level headers).</summary>
  public System.Collections.ObjectModel.ObservableCollection<ProjectReferenceEntryViewModel> DirectEntries { get; init; } = new();

  public bool IsExpanded
  {
    get => isExpanded;
    set => SetField(ref isExpanded, value);
  }

  public bool HasSlideItems => SlideItems.Count > 0;

  public bool HasDirectEntries => DirectEntries.Count > 0;
}

/// <summary>Slide header with nested hits; navigates to the slide on click.</summary>
internal sealed class ProjectReferenceSlideGroupViewModel : NotifyPropertyChangedSource
{
  private readonly IStorylineContext storylineContext;
  private readonly global::ElbeLia.AI.Chat.ProjectModel.ProjectModelHelper projectModelHelper;
  /// <summary>
  /// Slide headers start expanded.
  /// </summary>
  private bool isExpanded = true;

  public ProjectReferenceSlideGroupViewModel(
    Guid slideId,
    string slideName,
    IStorylineContext storylineContext,
    global::ElbeLia.AI.Chat.ProjectModel.ProjectModelHelper projectModelHelper)
  {
    SlideId = slideId;
    SlideName = slideName;
    this.storylineContext = storylineContext;
    this.projectModelHelper = projectModelHelper;
    // Navigates to SlideId through the same lookup chain the layer headers use.
    NavigateToSlideCommand = new global::Zaldaren.Wpf.Command(NavigateToSlide);
  }

  public Guid SlideId { get; }

  public string SlideName { get; }

  public string? AccessibleName { get; init; }

  public System.Collections.ObjectModel.ObservableCollection<ProjectReferenceEntryViewModel> Entries { get; } = new();

  /// <summary>Slide-level and layer-header children on a multi-layer slide.</summary>
  public System.Collections.ObjectModel.ObservableCollection<ProjectReferenceLayerListItemViewModel> LayerItems { get; } = new();

  public bool IsExpanded
  {
    get => isExpanded;
    set => SetField(ref isExpanded, value);
  }

  public System.Windows.Input.ICommand NavigateToSlideCommand { get; }

  private void NavigateToSlide()
  {
    ProjectReferenceSlideNavigator.Show(SlideId, storylineContext, projectModelHelper);
  }
}

/// <summary>Child of a scene or list: either a slide header group or an entry.</summary>
internal sealed class ProjectReferenceSlideListItemViewModel
{
  /// <summary>Non-null when this list item is a slide header group.</summary>
  public ProjectReferenceSlideGroupViewModel? SlideGroup { get; init; }

  /// <summary>Non-null when this list item is a shape or slide-level entry.</summary>
  public ProjectReferenceEntryViewModel? Entry { get; init; }

  /// <summary>
  /// FromSlideGroup and FromEntry each set one member, so this flag tells which one the item holds.
  /// </summary>
  public bool IsSlideGroup => SlideGroup is not null;

  public static ProjectReferenceSlideListItemViewModel FromSlideGroup(
    ProjectReferenceSlideGroupViewModel slideGroup) =>
    new() { SlideGroup = slideGroup };

  public static ProjectReferenceSlideListItemViewModel FromEntry(ProjectReferenceEntryViewModel entry) =>
    new() { Entry = entry };
}
