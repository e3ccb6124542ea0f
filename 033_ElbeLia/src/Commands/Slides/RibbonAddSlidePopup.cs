/*
 * Builds the add-slide dropdown as two menus: one of slide sources (content library and local
 * templates, team slides, a basic-layout gallery submenu and an import submenu), then one of
 * question, results and screen-recording commands. Each command is fetched through
 * Command.GetCommand, by type or by name, and wrapped in a menu item. The parameterless
 * constructor fills the popup's own Items, while the other fills a collection the caller supplies.
 * The layout gallery popup is kept in a field so it can be refilled whenever the dropdown opens.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using ElbeLia.Properties;
using Zaldaren.Windows.Forms.Ribbon;
using RibbonMenu = Zaldaren.Windows.Forms.Ribbon.RibbonMenu;
using RibbonMenuItem = Zaldaren.Windows.Forms.Ribbon.RibbonMenuItem;

namespace ElbeLia.Commands.Slides;

internal sealed class RibbonAddSlidePopup : RibbonPopup
{
    /// <summary>
    /// Gallery popup taken from the basic-layout command; its Gallery widget sits inside the
    /// basic-layout submenu.
    /// </summary>
    private LayoutRibbonPopup? popup;

    public RibbonAddSlidePopup()
    {
        BuildMenu(Items);
    }

    /// <summary>
    /// Lets a caller place the same menus into a different widget collection instead of this
    /// popup's Items.
    /// </summary>
    public RibbonAddSlidePopup(WidgetCollection destinationCollection)
    {
        BuildMenu(destinationCollection);
    }

    public void PopulateGallery()
    {
        popup?.PopulateGallery();
    }

    /// <summary>
    /// Each call builds fresh menu objects and appends them, sources first and questions second, to
    /// the destination.
    /// </summary>
    public void BuildMenu(WidgetCollection destinationCollection)
    {
        // Folder Templates
        var localMenu = new RibbonMenu();

        var cbTemplateContentLibrary = Zaldaren.Design.Commands.Command.GetCommand<RibbonInsertSlidesFromContentLibraryTemplateMenuCommand>();
        localMenu.Items.Add(new RibbonMenuItem(cbTemplateContentLibrary));

        var cbTemplateSlideFile = Zaldaren.Design.Commands.Command.GetCommand<RibbonInsertSlidesFromLocalTemplateMenuCommand>();
        localMenu.Items.Add(new RibbonMenuItem(cbTemplateSlideFile));

        // Team Slides
        var cbTeamSlide = Zaldaren.Design.Commands.Command.GetCommand<RibbonInsertSlidesFromTeamSlidesMenuCommand>();
        localMenu.Items.Add(new RibbonMenuItem(cbTeamSlide));

        // Basic Layouts
        var cbBasicLayout = (RibbonInsertBasicLayoutMenuCommand?)Zaldaren.Design.Commands.Command.GetCommand("RibbonInsertBasicLayoutMenu");
        var basicLayoutMenuItem = new RibbonMenuItem(cbBasicLayout);

        // A new gallery popup is created for this menu, and only its Gallery widget is added as
        // the submenu's content.
        popup = cbBasicLayout?.CreateNewPopup();
        basicLayoutMenuItem.Items.Add(popup.Gallery);
        localMenu.Items.Add(basicLayoutMenuItem);

        var cbImportPresentations = Zaldaren.Design.Commands.Command.GetCommand("RibbonImportSlidesMenu");

        var importPresentationsMenuItem = new RibbonMenuItem(cbImportPresentations);

        // Import submenu holding five import commands fetched by name, shown in this order.
        var importMenu = new RibbonMenu();
        importMenu.Items.Add(new RibbonMenuItem(Zaldaren.Design.Commands.Command.GetCommand("ImportPowerPoint")));
        importMenu.Items.Add(new RibbonMenuItem(Zaldaren.Design.Commands.Command.GetCommand("ImportQuizMaker")));
        importMenu.Items.Add(new RibbonMenuItem(Zaldaren.Design.Commands.Command.GetCommand("ImportEngage")));
        importMenu.Items.Add(new RibbonMenuItem(Zaldaren.Design.Commands.Command.GetCommand("FromStory")));
        importMenu.Items.Add(new RibbonMenuItem(Zaldaren.Design.Commands.Command.GetCommand("ImportQuestions")));

        importPresentationsMenuItem.Items.Add(importMenu);
        localMenu.Items.Add(importPresentationsMenuItem);

        destinationCollection.Add(localMenu);

        // Second top-level menu: graded, survey and freeform question templates, results, then two
        // screen-recording commands.
        var newQuestionsMenu = new RibbonMenu();
        newQuestionsMenu.Items.Add(new RibbonMenuItem(Zaldaren.Design.Commands.Command.GetCommand("RibbonInsertGradedQuestionsFromContentLibraryTemplateMenu")));
        newQuestionsMenu.Items.Add(new RibbonMenuItem(Zaldaren.Design.Commands.Command.GetCommand("RibbonInsertSurveyQuestionsFromContentLibraryTemplateMenu")));
        newQuestionsMenu.Items.Add(new RibbonMenuItem(Zaldaren.Design.Commands.Command.GetCommand("RibbonInsertFreeformQuestionsFromContentLibraryTemplateMenu")));
        newQuestionsMenu.Items.Add(new RibbonMenuItem(Zaldaren.Design.Commands.Command.GetCommand("RibbonInsertResultsFromContentLibraryTemplateMenu")));
        newQuestionsMenu.Items.Add(new RibbonMenuItem(Zaldaren.Design.Commands.Command.GetCommand("RibbonScreenRecordingsMenu")));
        newQuestionsMenu.Items.Add(new RibbonMenuItem(Zaldaren.Design.Commands.Command.GetCommand("RibbonScreenRecorder2Menu")));
        destinationCollection.Add(newQuestionsMenu);
    }

    protected internal override void OnBeforePopup(BeforePopupEventArgs e)
    {
        base.OnBeforePopup(e);
        // Runs after the base handling, so the gallery is refilled on every open rather than only
        // once when the menu is built.
        PopulateGallery();
    }
}
