using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Windows.Forms.Ribbon;
using ElbeLia.BackgroundJobs;
using ElbeLia.Commands.Accessibility;
using ElbeLia.Commands.Localization;
using ElbeLia.StorylineLabs;
using Overrides = ElbeLia.Commands.Overrides;

namespace ElbeLia.Forms
{
    /// <summary>
    /// The main window's File (application) menu and status bar, as exMainForm sets them up, with
    /// the program's commands looked up by their class.
    /// </summary>
    internal static class MainWindowItems
    {
        /// <summary>
        /// The file items (New, Open, Save, Save As, Close), then the languages page, which the
        /// localization command fills and the manage-languages command opens.
        /// </summary>
        public static void PopulateApplicationMenu(ApplicationMenu menu)
        {
            menu.Items.Add(new RibbonMainMenuItem(Command.GetCommand<NewItemCommand>()));
            menu.Items.Add(new RibbonMainMenuItem(Command.GetCommand<Overrides.OpenItemCommand>()));
            menu.Items.Add(new RibbonMainMenuItem(Command.GetCommand<Overrides.SaveItemCommand>()));
            menu.Items.Add(new RibbonMainMenuItem(Command.GetCommand<Overrides.SaveAsItemCommand>()));
            menu.Items.Add(new RibbonMainMenuItem(Command.GetCommand<CloseItemCommand>()));
            menu.Items.Add(new RibbonMainMenuItem(Command.GetCommand<RibbonLocalizationMenuCommand>()));
        }

        /// <summary>
        /// The status bar: the accessibility issue count and the selected guide's position on the
        /// main strip; the background jobs and Storyline Labs on the extended strip, where their
        /// commands find their buttons to place their popups.
        /// </summary>
        public static RibbonStatusBar CreateStatusBar(Zaldaren.Ribbon.Controls.RibbonManager manager)
        {
            var statusBar = new RibbonStatusBar { Manager = manager, MainStrip = new RibbonStatusBarStrip(), ExtendedStrip = new RibbonStatusBarStrip() };
            statusBar.MainStrip.Items.Add(new RibbonStatusBarButton { Command = Command.GetCommand<AccessibilityCheckerCommand>() });
            statusBar.MainStrip.Items.Add(new RibbonStatusBarButton { Command = Command.GetCommand<GuidePositionCommand>() });
            statusBar.ExtendedStrip.Items.Add(new RibbonStatusBarButton { Command = Command.GetCommand<BackgroundJobsCommand>() });
            statusBar.ExtendedStrip.Items.Add(new RibbonStatusBarButton { Command = Command.GetCommand<StorylineLabsCommand>() });
            return statusBar;
        }
    }
}
