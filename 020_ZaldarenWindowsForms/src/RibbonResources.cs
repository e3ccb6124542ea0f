/*
 * Copies localized strings from the resource class into the static SandRibbonLanguage properties.
 * Each property receives the resource entry of the same name prefixed with SandRibbonLanguage, for
 * example CloseWindowText from SandRibbonLanguageCloseWindowText.
 */
using Zaldaren.Ribbon;
using LocalizedResources = Zaldaren.Resources.Properties.Resources;

namespace Zaldaren.Windows.Forms
{
    public static class RibbonResources
    {
        /// <summary>
        /// Every call overwrites all twenty-two properties with whatever the resource class returns
        /// at that moment. Values set on SandRibbonLanguage before the call are replaced, and
        /// calling it again assigns them afresh.
        /// </summary>
        public static void ApplySandRibbonLanguageSettings()
        {
            // Assignments follow alphabetical order of property name; to add a string, add a
            // resource entry with the prefixed name and one matching line here.
            SandRibbonLanguage.CloseWindowText = LocalizedResources.SandRibbonLanguageCloseWindowText;
            SandRibbonLanguage.F1Directive = LocalizedResources.SandRibbonLanguageF1Directive;
            SandRibbonLanguage.MaximizeWindowText = LocalizedResources.SandRibbonLanguageMaximizeWindowText;
            SandRibbonLanguage.MenuAddToQuickAccessToolBar = LocalizedResources.SandRibbonLanguageMenuAddToQuickAccessToolBar;
            SandRibbonLanguage.MenuCloseText = LocalizedResources.SandRibbonLanguageMenuCloseText;
            SandRibbonLanguage.MenuCustomizeQat = LocalizedResources.SandRibbonLanguageMenuCustomizeQat;
            SandRibbonLanguage.MenuMaximizeText = LocalizedResources.SandRibbonLanguageMenuMaximizeText;
            SandRibbonLanguage.MenuMinimizeRibbon = LocalizedResources.SandRibbonLanguageMenuMinimizeRibbon;
            SandRibbonLanguage.MenuMinimizeText = LocalizedResources.SandRibbonLanguageMenuMinimizeText;
            SandRibbonLanguage.MenuMoreCommands = LocalizedResources.SandRibbonLanguageMenuMoreCommands;
            SandRibbonLanguage.MenuMoveText = LocalizedResources.SandRibbonLanguageMenuMoveText;
            SandRibbonLanguage.MenuRemoveFromQuickAccessToolBar = LocalizedResources.SandRibbonLanguageMenuRemoveFromQuickAccessToolBar;
            SandRibbonLanguage.MenuRestoreText = LocalizedResources.SandRibbonLanguageMenuRestoreText;
            SandRibbonLanguage.MenuShowToolBarAboveLong = LocalizedResources.SandRibbonLanguageMenuShowToolBarAboveLong;
            SandRibbonLanguage.MenuShowToolBarAboveShort = LocalizedResources.SandRibbonLanguageMenuShowToolBarAboveShort;
            SandRibbonLanguage.MenuShowToolBarBelowLong = LocalizedResources.SandRibbonLanguageMenuShowToolBarBelowLong;
            SandRibbonLanguage.MenuShowToolBarBelowShort = LocalizedResources.SandRibbonLanguageMenuShowToolBarBelowShort;
            SandRibbonLanguage.MenuSizeText = LocalizedResources.SandRibbonLanguageMenuSizeText;
            SandRibbonLanguage.MinimizeWindowText = LocalizedResources.SandRibbonLanguageMinimizeWindowText;
            SandRibbonLanguage.RestoreWindowText = LocalizedResources.SandRibbonLanguageRestoreWindowText;
            // The two tooltip texts close the list; a property left out here keeps whatever value
            // SandRibbonLanguage already holds.
            SandRibbonLanguage.ToolTipCustomizeQuickAccessToolBar = LocalizedResources.SandRibbonLanguageToolTipCustomizeQuickAccessToolBar;
            SandRibbonLanguage.ToolTipMoreControls = LocalizedResources.SandRibbonLanguageToolTipMoreControls;
        }
    }
}
