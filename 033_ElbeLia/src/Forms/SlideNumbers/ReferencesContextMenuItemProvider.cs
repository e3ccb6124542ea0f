/*
 * Builds the ribbon context menu that offers variables for insertion, including a slide-number
 * gallery whose entries come in a project flavour and a menu flavour. BuildMenuItems pairs each
 * slide-number variable's project and menu GUIDs and label factories inside a
 * SlideNumberContextMenuItemCommand. GetAllSlideNumberItems then splits each pair into two
 * ValidatedSlideNumberItemCommand entries, one per SlideNumbersMode, under matching headers.
 * Labels that show a live value call GetVariableValueText, which asks the lazily resolved variable
 * provider for the value on the current slide, so a label reflects the slide at the moment its
 * text is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Ribbon.Items;
using ElbeLia.Commands;
using ElbeLia.Commands.SlideNumberCommands;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using ElbeLia.SlideNumbers;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using Autofac;

namespace ElbeLia.Forms.SlideNumbers;

public static class ReferencesContextMenuItemProvider
{
    /// <summary>
    /// Group names tag each entry so related items share a group; SlideGroup also tags both mode
    /// headers.
    /// </summary>
    private const string SlideGroup = "slide";
    private const string CourseGroup = "course";
    private const string SceneGroup = "scene";
    private const string MoreGroup = "more";

    /// <summary>
    /// Resolved from the Autofac container on first access to Value rather than at type
    /// initialization, so the container only has to be ready by the time the first value text is
    /// requested.
    /// </summary>
    private static readonly Lazy<IVariableProviderService> VariableProviderServiceFactory = new(() => ContainerFactoryBase.Container.Resolve<IVariableProviderService>());
    
    /// <summary>
    /// Returns a root item whose single submenu holds, in order, the project gallery, the built-in
    /// gallery, the slide-number gallery, an add-new-variable item and a project-variables item.
    /// </summary>
    internal static RibbonMenuItem GetAllVariablesContextMenuItem()
    {
        RibbonMenuItem rootVariablesItem = new(Command.GetCommand<VariableContextMenuCommand>());
        RibbonMenu menu = new();
        rootVariablesItem.Items.Add(menu);

        // Project Variables
        menu.Items.Add(new CustomVariablesGallery(Zaldaren.Design.Properties.Resources.Project));
        menu.Items.Add(new BuiltInVariablesGallery(Zaldaren.Design.Properties.Resources.BuiltIn));

        // Slide Number Variables
        menu.Items.Add(new VariablesGallery(Zaldaren.Design.Properties.Resources.Slide_Numbers, GetAllSlideNumberItems()));

        menu.Items.Add(new RibbonMenuItem(new AddNewVariableCommand()));
        menu.Items.Add(new RibbonMenuItem(Command.GetCommand<ProjectVariablesCommand>()));

        return rootVariablesItem;
    }

    /// <summary>
    /// Produces 28 widgets: a Project header followed by the 13 slide-number entries in project
    /// mode, then a Menu header followed by the same 13 in menu mode. The dialog-command item from
    /// BuildMenuItems carries no SlideNumberContextMenuItemCommand, so the filter drops it and it
    /// appears in neither half.
    /// </summary>
    private static WidgetBase[] GetAllSlideNumberItems()
    {
        // Create menu items
        RibbonMenuItem[] contextMenuItems = BuildMenuItems();
        
        // Local Function to generate commands
        RibbonMenuItem[] GenerateModeSpecificItems(SlideNumbersMode mode)
        {
            // Each new entry keeps its source item's GroupName, so the slide, course and scene
            // grouping is the same in both modes; the label factory is handed on as a delegate and
            // is not invoked here.
            RibbonMenuItem[] items = 
                contextMenuItems
                    .Where(item => item.Command is SlideNumberContextMenuItemCommand)
                    .Select(item =>
                    {
                        (Guid guid, Func<string> func) variableData = (item.Command as SlideNumberContextMenuItemCommand)!.GetDataForMode(mode);
                        return new SlideNumbersRibbonMenuItem(new ValidatedSlideNumberItemCommand(variableData.guid, variableData.func), item.GroupName);
                    })
                    .ToArray();
            return items;
        }

        List<WidgetBase> variables =
        [
            new ReferencesMenuItemHeader(Zaldaren.Design.Properties.Resources.Project) { GroupName = SlideGroup },
            ..GenerateModeSpecificItems(SlideNumbersMode.Project),
            new ReferencesMenuItemHeader(Zaldaren.Design.Properties.Resources.Menu) { GroupName = SlideGroup },
            ..GenerateModeSpecificItems(SlideNumbersMode.Menu),
        ];

        return variables.ToArray();
    }

    /// <summary>
    /// Looks up the variable by name against the slide currently shown in BaseCommand.SlideView and
    /// keeps only the first tuple element, the replacement text. For example a value "4" yields
    /// "(4)", while a null or empty value yields an empty string, so the formatted label gets no
    /// empty pair of parentheses.
    /// </summary>
    internal static string GetVariableValueText(string variableName)
    {
        string? replacementText = VariableProviderServiceFactory.Value.GetReplacementValue(variableName, BaseCommand.SlideView.Slide).Item1;
        string variableValue = WrapInParentheses(replacementText);

        return variableValue;
    }

    /// <summary>
    /// Null and empty both return string.Empty; any other text, including whitespace, is wrapped as
    /// it is, so " " becomes "( )".
    /// </summary>
    internal static string WrapInParentheses(string? text)
    {
        return string.IsNullOrEmpty(text) ? string.Empty : $"({text})";
    }
    
    /// <summary>
    /// Holds the project and menu variants of one slide-number variable; its Text, checked state
    /// and executed GUID follow whichever mode the latest OnUpdate derived.
    /// </summary>
    [SkipAutomaticCommandLoading]
    private sealed class SlideNumberContextMenuItemCommand : BaseCommand
    {
        /// <summary>
        /// Invoked on every read of ProjectText or MenuText, so the label is recomputed each time
        /// Text is read.
        /// </summary>
        private readonly Func<string> projectTextFactory;
        private readonly Func<string> menuTextFactory;

        public SlideNumberContextMenuItemCommand(Guid projectVariableGuid, Guid menuVariableGuid, Func<string> projectTextFactory, Func<string> menuTextFactory)
        {
            this.projectTextFactory = projectTextFactory;
            this.menuTextFactory = menuTextFactory;
            ProjectVariableGuid = projectVariableGuid;
            MenuVariableGuid = menuVariableGuid;
            Ready = true;
        }

        public override string ToolTipTitle => string.Empty;

        public override string Text => mode == SlideNumbersMode.Project ? ProjectText : MenuText;

        /// <summary>
        /// Assigned only in OnUpdate; until then it holds the enum's default value.
        /// </summary>
        private SlideNumbersMode mode;

        /// <summary>
        /// Any mode other than Project selects the menu GUID here and in Text, whereas
        /// GetDataForMode returns the menu pair only for Menu and the project pair for every other
        /// mode.
        /// </summary>
        private Guid VariableGuid => mode == SlideNumbersMode.Project ? ProjectVariableGuid : MenuVariableGuid;
        private Guid ProjectVariableGuid { get; }
        private Guid MenuVariableGuid { get; }
        private string ProjectText => projectTextFactory();
        private string MenuText => menuTextFactory();

        public (Guid, Func<string>) GetDataForMode(SlideNumbersMode newMode) => newMode == SlideNumbersMode.Menu ? (MenuVariableGuid, menuTextFactory) : (ProjectVariableGuid, projectTextFactory);

        /// <summary>
        /// Inserts a reference to the GUID for the current mode, so the mode set by the latest
        /// OnUpdate decides which variable goes in.
        /// </summary>
        protected override void OnExecute(params object[] values)
        {
            RibbonInsertSlideNumberCommand.InsertReference(VariableGuid, Zaldaren.Design.Properties.Resources.SlideNumber, true);
        }

        /// <summary>
        /// Takes the mode from the variable currently in FormatterContext, then checks this item
        /// only if that variable equals this item's GUID for that mode. The mode must be assigned
        /// first because VariableGuid reads it; e.g. if the context holds the menu slide-number
        /// GUID and GetVariableMode reports Menu for it, the slide-number item compares against
        /// MenuSlideNumberVariableGuid and becomes checked.
        /// </summary>
        protected override void OnUpdate()
        {
              Guid variableGuid = FormatterContext.VariableGuid;
              mode = SlideNumberVariables.GetVariableMode(variableGuid);

              bool valueCheckEnabled = variableGuid == VariableGuid;
              Checked = valueCheckEnabled;
        }
    }
      
    /// <summary>
    /// Lists 13 variable pairs in the slide, course and scene groups, each with a project GUID and
    /// label and a menu counterpart (scene variants pair with menu-section variants), followed by
    /// the insert-slide-number dialog command in the more group. Labels for viewed counts and
    /// progress are fixed resource strings; the rest insert the current value from
    /// GetVariableValueText into their resource template.
    /// </summary>
    private static RibbonMenuItem[] BuildMenuItems() =>
    [
      new(new SlideNumberContextMenuItemCommand(SlideNumberVariables.ProjectSlideNumberVariableGuid, SlideNumberVariables.MenuSlideNumberVariableGuid, 
              () => string.Format(Resources.SlideNumberContextMenuTitle, GetVariableValueText("Project.SlideNumber")), 
              () => string.Format(Resources.MenuSlideNumberContextMenuTitle, GetVariableValueText("Menu.SlideNumber"))), SlideGroup),
      new(new SlideNumberContextMenuItemCommand(SlideNumberVariables.ProjectSlideTitleVariableGuid, SlideNumberVariables.MenuSlideTitleVariableGuid, 
              () => string.Format(Resources.SlideTitleContextMenuTitle, GetVariableValueText("Project.SlideTitle")), 
              () => string.Format(Resources.MenuSlideTitleContextMenuTitle, GetVariableValueText("Menu.SlideTitle"))), SlideGroup),
      new(new SlideNumberContextMenuItemCommand(SlideNumberVariables.ProjectSlideReferenceVariableGuid, SlideNumberVariables.MenuSlideReferenceVariableGuid, 
              () => string.Format(Resources.SlideReferenceContextMenuTitle, GetVariableValueText("Project.SlideReference")),
              () => string.Format(Resources.MenuSlideReferenceContextMenuTitle, GetVariableValueText("Menu.SlideReference"))), SlideGroup),
      new(new SlideNumberContextMenuItemCommand(SlideNumberVariables.ProjectSlidesViewedVariableGuid, SlideNumberVariables.MenuSlidesViewedVariableGuid, 
              () => Resources.SlidesViewedInCourseContextMenuTitle, 
              () => Resources.SlidesViewedInMenuContextMenuTitle), CourseGroup),
      new(new SlideNumberContextMenuItemCommand(SlideNumberVariables.ProjectTotalSlidesVariableGuid, SlideNumberVariables.MenuTotalSlidesVariableGuid,
              () => string.Format(Resources.TotalSlidesInCourseContextMenuTitle, GetVariableValueText("Project.TotalSlides")),
              () => string.Format(Resources.TotalSlidesInMenuContextMenuTitle, GetVariableValueText("Menu.TotalSlides"))), CourseGroup),
      new(new SlideNumberContextMenuItemCommand(SlideNumberVariables.ProjectProgressVariableGuid, SlideNumberVariables.MenuProgressVariableGuid, 
              () => Resources.ProgressThroughCourseContextMenuTitle, 
              () => Resources.ProgressThroughMenuContextMenuTitle), CourseGroup),
      new(new SlideNumberContextMenuItemCommand(SlideNumberVariables.ProjectSceneNumberVariableGuid, SlideNumberVariables.MenuSectionNumberVariableGuid, 
              () => string.Format(Resources.SceneNumberContextMenuTitle, GetVariableValueText("Project.SceneNumber")),
                () => string.Format(Resources.MenuSectionNumberContextMenuTitle, GetVariableValueText("Menu.SectionNumber"))), CourseGroup),
      new(new SlideNumberContextMenuItemCommand(SlideNumberVariables.ProjectScenesViewedVariableGuid, SlideNumberVariables.MenuSectionsViewedVariableGuid, 
              () => Resources.ScenesViewedContextMenuTitle, 
              () => Resources.MenuSectionsViewedContextMenuTitle), CourseGroup),
      new(new SlideNumberContextMenuItemCommand(SlideNumberVariables.ProjectTotalScenesVariableGuid, SlideNumberVariables.MenuTotalSectionsVariableGuid, 
              () => string.Format(Resources.TotalScenesInCourseContextMenuTitle, GetVariableValueText("Project.TotalScenes")),
              () => string.Format(Resources.TotalSectionsInMenuContextMenuTitle, GetVariableValueText("Menu.TotalSections"))), CourseGroup),
      new(new SlideNumberContextMenuItemCommand(SlideNumberVariables.SceneSlideNumberVariableGuid, SlideNumberVariables.MenuSectionSlideNumberVariableGuid, 
              () => string.Format(Resources.SlideNumberInCurrentSceneContextMenuTitle, GetVariableValueText("Scene.SlideNumber")),
              () => string.Format(Resources.SlideNumberInCurrentMenuSectionContextMenuTitle, GetVariableValueText("MenuSection.SlideNumber"))), SceneGroup),
      new(new SlideNumberContextMenuItemCommand(SlideNumberVariables.SceneSlidesViewedVariableGuid, SlideNumberVariables.MenuSectionSlidesViewedVariableGuid, 
              () => Resources.SlidesViewedInSceneContextMenuTitle, 
              () => Resources.SlidesViewedInMenuSectionContextMenuTitle), SceneGroup),
      new(new SlideNumberContextMenuItemCommand(SlideNumberVariables.SceneTotalSlidesVariableGuid, SlideNumberVariables.MenuSectionTotalSlidesVariableGuid, 
              () => string.Format(Resources.TotalSlidesInSceneContextMenuTitle, GetVariableValueText("Scene.TotalSlides")),
              () => string.Format(Resources.TotalSlidesInMenuSectionContextMenuTitle, GetVariableValueText("MenuSection.TotalSlides"))), SceneGroup),
      new(new SlideNumberContextMenuItemCommand(SlideNumberVariables.SceneProgressVariableGuid, SlideNumberVariables.MenuSectionProgressVariableGuid, 
              () => Resources.ProgressThroughSceneContextMenuTitle, 
              () => Resources.ProgressThroughMenuSectionContextMenuTitle), SceneGroup),
      new(Command.GetCommand<RibbonInsertSlideNumberDialogCommand>(), MoreGroup)
    ];
}
