/*
 * Builds the view models for a collapsible list of variable usages and shapes the grouper's scene
 * and slide hierarchy so that a level holding only one child is flattened. A single scene drops
 * the scene header, a single slide drops the slide header, and a slide with a single entry becomes
 * one entry whose title names the slide. Entries marked as other go to their own plain-text
 * section.
 */
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Zaldaren.Design;
using Zaldaren.Design.UI;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.Variables;
using Zaldaren.Wpf;
using System;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;

/// <summary>
/// Root item of the list; which of its four collections get filled depends on how many scenes and
/// slides the usages span, as decided in FromDescriptions.
/// </summary>
internal sealed class VariableUsageListItemViewModel : NotifyPropertyChangedSource
{
    public string SummaryTitle { get; init; } = null!;

    public string OtherSectionTitle { get; init; } = null!;

    public ObservableCollection<VariableUsageSceneGroupViewModel> SceneGroups { get; init; } = [];

    public ObservableCollection<VariableUsageSlideListItemViewModel> SlideItems { get; init; } = [];

    public ObservableCollection<VariableUsageEntryViewModel> DirectEntries { get; init; } = [];

    public ObservableCollection<VariableUsageEntryViewModel> OtherEntries { get; init; } = [];

    /// <summary>
    /// These flags read the collection counts on each access; FromDescriptions fills the
    /// collections before it hands the instance out.
    /// </summary>
    public bool HasSceneGroups => SceneGroups.Count > 0;

    public bool HasSlideItems => SlideItems.Count > 0;

    public bool HasDirectEntries => DirectEntries.Count > 0;

    public bool HasOtherEntries => OtherEntries.Count > 0;

    /// <summary>
    /// Picks the layout by scene count: with none, only the other section is filled; with one,
    /// DirectEntries or SlideItems are filled directly; with two or more, SceneGroups is filled.
    /// For example, usages on two slides of one scene, one on slide A and three on slide B, give
    /// SlideItems holding an entry titled with A's name, then a group for B with three entries.
    /// </summary>
    public static VariableUsageListItemViewModel FromDescriptions(
        string summaryTitle,
        IReadOnlyList<VariableUsageDescription> descriptions,
        IStorylineContext storylineContext,
        ProjectModelHelper projectModelHelper)
    {
        var scenes = VariableUsageGrouper.GroupBySceneThenSlide(descriptions);
        var others = VariableUsageGrouper.GetOtherEntries(descriptions);
        var viewModel = new VariableUsageListItemViewModel
        {
            SummaryTitle = summaryTitle,
            OtherSectionTitle = Properties.Resources.VariableUsageOtherSectionTitle,
        };

        // Other entries are added before the scene checks, so they are kept whatever the layout.
        foreach (var entry in others.Select(ToEntryViewModel))
            viewModel.OtherEntries.Add(entry);

        if (scenes.Count == 0)
            return viewModel;

        if (scenes.Count == 1)
        {
            PopulateSingleScene(viewModel, scenes[0], storylineContext, projectModelHelper);
            return viewModel;
        }

        foreach (var scene in scenes)
            viewModel.SceneGroups.Add(CreateSceneGroupViewModel(scene, storylineContext, projectModelHelper));

        return viewModel;
    }

    private static void PopulateSingleScene(
        VariableUsageListItemViewModel viewModel,
        VariableUsageSceneGroup scene,
        IStorylineContext storylineContext,
        ProjectModelHelper projectModelHelper)
    {
        // With one slide, its entries go flat into DirectEntries with no slide heading or slide
        // item.
        if (scene.Slides.Count == 1)
        {
            AddSlideEntries(
                slideItems: null,
                flatEntries: viewModel.DirectEntries,
                scene.Slides[0],
                storylineContext,
                projectModelHelper);
            return;
        }

        foreach (var slide in scene.Slides)
        {
            AddSlideEntries(
                slideItems: viewModel.SlideItems,
                flatEntries: null,
                slide,
                storylineContext,
                projectModelHelper);
        }
    }

    /// <summary>
    /// Builds one scene group for the multi-scene layout, making the same choice between one slide
    /// and several slides as PopulateSingleScene, but filling the group's own collections.
    /// </summary>
    private static VariableUsageSceneGroupViewModel CreateSceneGroupViewModel(
        VariableUsageSceneGroup scene,
        IStorylineContext storylineContext,
        ProjectModelHelper projectModelHelper)
    {
        var group = new VariableUsageSceneGroupViewModel
        {
            SceneName = scene.SceneName,
        };

        if (scene.Slides.Count == 1)
        {
            AddSlideEntries(
                slideItems: null,
                flatEntries: group.DirectEntries,
                scene.Slides[0],
                storylineContext,
                projectModelHelper);
            return group;
        }

        foreach (var slide in scene.Slides)
        {
            AddSlideEntries(
                slideItems: group.SlideItems,
                flatEntries: null,
                slide,
                storylineContext,
                projectModelHelper);
        }

        return group;
    }

    /// <summary>
    /// Callers pass exactly one of slideItems and flatEntries, and pass null for slideItems when
    /// the scene has a single slide. A lone entry gets the slide name in its title either way; a
    /// slide with several entries goes flat when slideItems is null and into a collapsible slide
    /// group otherwise.
    /// </summary>
    private static void AddSlideEntries(
        ObservableCollection<VariableUsageSlideListItemViewModel>? slideItems,
        ObservableCollection<VariableUsageEntryViewModel>? flatEntries,
        VariableUsageSlideGroup slide,
        IStorylineContext storylineContext,
        ProjectModelHelper projectModelHelper)
    {
        if (slide.Entries.Count == 1)
        {
            // Keep slide context when the entry is nested under a scene (and is not nested
            // under a per-slide group that already supplies the slide heading).
            var entry = ToEntryViewModel(WithSlideInTitle(slide.Entries[0], slide.SlideName));

            // The lone entry is wrapped as a plain slide item rather than a group, so no slide
            // heading or navigation command is shown for it.
            if (slideItems is not null)
                slideItems.Add(VariableUsageSlideListItemViewModel.FromEntry(entry));
            else
                flatEntries!.Add(entry);

            return;
        }

        // Here the scene has only this slide, so the entries keep their own titles without the
        // slide name.
        if (slideItems is null)
        {
            foreach (var description in slide.Entries)
                flatEntries!.Add(ToEntryViewModel(description));

            return;
        }

        // Several entries on one slide, among several slides: they go under a slide group that can
        // expand and navigate to the slide.
        slideItems.Add(VariableUsageSlideListItemViewModel.FromSlideGroup(
            CreateSlideGroupViewModel(slide, storylineContext, projectModelHelper)));
    }

    private static VariableUsageSlideGroupViewModel CreateSlideGroupViewModel(
        VariableUsageSlideGroup slide,
        IStorylineContext storylineContext,
        ProjectModelHelper projectModelHelper)
    {
        var vm = new VariableUsageSlideGroupViewModel(slide.SlideId, slide.SlideName, storylineContext, projectModelHelper);
        foreach (var entry in slide.Entries.Select(ToEntryViewModel))
            vm.Entries.Add(entry);

        return vm;
    }

    /// <summary>
    /// Returns a copy with every field carried over except ShortTitle, which is rebuilt from the
    /// slide name and the original title through a resource format string in the current culture;
    /// the input is not changed.
    /// </summary>
    private static VariableUsageDescription WithSlideInTitle(VariableUsageDescription description, string slideName)
    {
        return new VariableUsageDescription
        {
            ShortTitle = string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                Properties.Resources.VariableUsageEntryOnSlideShortTitleFormat,
                slideName,
                description.ShortTitle),
            DetailLine = description.DetailLine,
            EntryKind = description.EntryKind,
            IsOther = description.IsOther,
            Location = description.Location,
            NavigationKind = description.NavigationKind,
            NavigationTargetId = description.NavigationTargetId,
            NavigationContextId = description.NavigationContextId,
        };
    }

    /// <summary>
    /// Other entries get plain text with no link; the rest get link markup from BuildTitleMarkdown,
    /// and only Shape entries show a bullet. DetailLine becomes the detail text in both cases.
    /// </summary>
    private static VariableUsageEntryViewModel ToEntryViewModel(VariableUsageDescription description)
    {
        if (description.IsOther)
        {
            return new VariableUsageEntryViewModel
            {
                UsePlainTitle = true,
                PlainTitle = description.ShortTitle,
                DetailText = description.DetailLine,
            };
        }

        return new VariableUsageEntryViewModel
        {
            TitleMarkdown = NavigateReferenceMarkdownBuilder.BuildTitleMarkdown(description),
            DetailText = description.DetailLine,
            ShowBullet = description.EntryKind == VariableUsageEntryKind.Shape,
        };
    }
}

/// <summary>
/// Collapsible scene section used when usages span two or more scenes; it fills either SlideItems
/// or DirectEntries by the same rule as the root.
/// </summary>
internal sealed class VariableUsageSceneGroupViewModel : NotifyPropertyChangedSource
{
    /// <summary>
    /// Sections start expanded; IsExpanded writes through SetField from the base class.
    /// </summary>
    private bool _isExpanded = true;

    public string SceneName { get; init; } = null!;

    public ObservableCollection<VariableUsageSlideListItemViewModel> SlideItems { get; init; } = [];

    public ObservableCollection<VariableUsageEntryViewModel> DirectEntries { get; init; } = [];

    public bool IsExpanded
    {
        get => _isExpanded;
        set => SetField(ref _isExpanded, value);
    }

    public bool HasSlideItems => SlideItems.Count > 0;

    public bool HasDirectEntries => DirectEntries.Count > 0;
}

/// <summary>
/// Collapsible group for one slide that holds several entries, with a command that navigates to
/// that slide.
/// </summary>
internal sealed class VariableUsageSlideGroupViewModel : NotifyPropertyChangedSource
{
    private readonly IStorylineContext storylineContext;
    private readonly ProjectModelHelper projectModelHelper;

    private bool _isExpanded = true;

    public VariableUsageSlideGroupViewModel(
        Guid slideId,
        string slideName,
        IStorylineContext storylineContext,
        ProjectModelHelper projectModelHelper)
    {
        SlideId = slideId;
        SlideName = slideName;
        this.storylineContext = storylineContext;
        this.projectModelHelper = projectModelHelper;
        NavigateToSlideCommand = new Command(NavigateToSlide);
    }

    public ObservableCollection<VariableUsageEntryViewModel> Entries { get; } = [];

    public Guid SlideId { get; }

    public string SlideName { get; }

    public bool IsExpanded
    {
        get => _isExpanded;
        set => SetField(ref _isExpanded, value);
    }

    public ICommand NavigateToSlideCommand { get; }

    private void NavigateToSlide()
    {
        // Looks the slide up through ProjectModelHelper by its hyphenated ID string first, then
        // falls back to the storyline project; if both return null, nothing happens.
        var slide = projectModelHelper.GetSlideFromId(SlideId.ToString("D"));
        slide ??= storylineContext.Project?.GetSlide(SlideId);

        if (slide is not null)
            ProjectNavigator.ShowSlide(slide);
    }
}

/// <summary>
/// List row that is either a slide group or a lone entry, depending on which factory made it;
/// IsSlideGroup lets the view tell the two apart.
/// </summary>
internal sealed class VariableUsageSlideListItemViewModel
{
    public VariableUsageSlideGroupViewModel? SlideGroup { get; init; }

    public VariableUsageEntryViewModel? Entry { get; init; }

    public bool IsSlideGroup => SlideGroup is not null;

    public static VariableUsageSlideListItemViewModel FromSlideGroup(VariableUsageSlideGroupViewModel slideGroup) =>
        new() { SlideGroup = slideGroup };

    public static VariableUsageSlideListItemViewModel FromEntry(VariableUsageEntryViewModel entry) =>
        new() { Entry = entry };
}
