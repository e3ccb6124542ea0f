using System;
using System.Reflection;
using System.Windows.Forms;

namespace Zaldaren.Ribbon;

/// <summary>
/// The texts the ribbon shows itself (window buttons, system menu, quick access toolbar menu).
/// Assigning one raises <see cref="StringsChanged"/> so that widgets showing it refresh.
/// </summary>
public static class SandRibbonLanguage
{
    private static bool cachedAssemblyErrorShown;

    /// <summary>Raised whenever one of the texts is assigned.</summary>
    public static event EventHandler StringsChanged;

    private static void OnStringsChanged()
    {
        StringsChanged?.Invoke(null, EventArgs.Empty);
    }

    /// <summary>
    /// Tells the designer user, once, that the component's assembly differs from the designer's.
    /// </summary>
    public static void ShowCachedAssemblyError(Assembly componentAssembly, Assembly designerAssembly)
    {
        if (cachedAssemblyErrorShown || componentAssembly == designerAssembly)
            return;
        cachedAssemblyErrorShown = true;
        MessageBox.Show("The designer and the component come from different assemblies: " + componentAssembly.FullName + " / " + designerAssembly.FullName);
    }

    private static string applicationButtonDescription = "Click here to open, save or print, and to see everything else you can do with your document.";

    public static string ApplicationButtonDescription
    {
        get { return applicationButtonDescription; }
        set { applicationButtonDescription = value; OnStringsChanged(); }
    }

    private static string applicationButtonFeatureName = "Application Button";

    public static string ApplicationButtonFeatureName
    {
        get { return applicationButtonFeatureName; }
        set { applicationButtonFeatureName = value; OnStringsChanged(); }
    }

    private static string closeWindowText = "Close";

    public static string CloseWindowText
    {
        get { return closeWindowText; }
        set { closeWindowText = value; OnStringsChanged(); }
    }

    private static string f1Directive = "Press F1 for more help.";

    public static string F1Directive
    {
        get { return f1Directive; }
        set { f1Directive = value; OnStringsChanged(); }
    }

    private static string maximizeWindowText = "Maximize";

    public static string MaximizeWindowText
    {
        get { return maximizeWindowText; }
        set { maximizeWindowText = value; OnStringsChanged(); }
    }

    private static string menuAddToQuickAccessToolBar = "Add to Quick Access Toolbar";

    public static string MenuAddToQuickAccessToolBar
    {
        get { return menuAddToQuickAccessToolBar; }
        set { menuAddToQuickAccessToolBar = value; OnStringsChanged(); }
    }

    private static string menuCloseText = "&Close";

    public static string MenuCloseText
    {
        get { return menuCloseText; }
        set { menuCloseText = value; OnStringsChanged(); }
    }

    private static string menuCustomizeQat = "Customize Quick Access Toolbar";

    public static string MenuCustomizeQat
    {
        get { return menuCustomizeQat; }
        set { menuCustomizeQat = value; OnStringsChanged(); }
    }

    private static string menuMaximizeText = "Ma&ximize";

    public static string MenuMaximizeText
    {
        get { return menuMaximizeText; }
        set { menuMaximizeText = value; OnStringsChanged(); }
    }

    private static string menuMinimizeRibbon = "Minimize the Ribbon";

    public static string MenuMinimizeRibbon
    {
        get { return menuMinimizeRibbon; }
        set { menuMinimizeRibbon = value; OnStringsChanged(); }
    }

    private static string menuMinimizeText = "Mi&nimize";

    public static string MenuMinimizeText
    {
        get { return menuMinimizeText; }
        set { menuMinimizeText = value; OnStringsChanged(); }
    }

    private static string menuMoreCommands = "More Commands...";

    public static string MenuMoreCommands
    {
        get { return menuMoreCommands; }
        set { menuMoreCommands = value; OnStringsChanged(); }
    }

    private static string menuMoveText = "&Move";

    public static string MenuMoveText
    {
        get { return menuMoveText; }
        set { menuMoveText = value; OnStringsChanged(); }
    }

    private static string menuRemoveFromQuickAccessToolBar = "Remove from Quick Access Toolbar";

    public static string MenuRemoveFromQuickAccessToolBar
    {
        get { return menuRemoveFromQuickAccessToolBar; }
        set { menuRemoveFromQuickAccessToolBar = value; OnStringsChanged(); }
    }

    private static string menuRestoreText = "&Restore";

    public static string MenuRestoreText
    {
        get { return menuRestoreText; }
        set { menuRestoreText = value; OnStringsChanged(); }
    }

    private static string menuShowToolBarAboveLong = "Show Quick Access Toolbar Above the Ribbon";

    public static string MenuShowToolBarAboveLong
    {
        get { return menuShowToolBarAboveLong; }
        set { menuShowToolBarAboveLong = value; OnStringsChanged(); }
    }

    private static string menuShowToolBarAboveShort = "Show Above the Ribbon";

    public static string MenuShowToolBarAboveShort
    {
        get { return menuShowToolBarAboveShort; }
        set { menuShowToolBarAboveShort = value; OnStringsChanged(); }
    }

    private static string menuShowToolBarBelowLong = "Show Quick Access Toolbar Below the Ribbon";

    public static string MenuShowToolBarBelowLong
    {
        get { return menuShowToolBarBelowLong; }
        set { menuShowToolBarBelowLong = value; OnStringsChanged(); }
    }

    private static string menuShowToolBarBelowShort = "Show Below the Ribbon";

    public static string MenuShowToolBarBelowShort
    {
        get { return menuShowToolBarBelowShort; }
        set { menuShowToolBarBelowShort = value; OnStringsChanged(); }
    }

    private static string menuSizeText = "&Size";

    public static string MenuSizeText
    {
        get { return menuSizeText; }
        set { menuSizeText = value; OnStringsChanged(); }
    }

    private static string minimizeWindowText = "Minimize";

    public static string MinimizeWindowText
    {
        get { return minimizeWindowText; }
        set { minimizeWindowText = value; OnStringsChanged(); }
    }

    private static string restoreWindowText = "Restore Down";

    public static string RestoreWindowText
    {
        get { return restoreWindowText; }
        set { restoreWindowText = value; OnStringsChanged(); }
    }

    private static string toolTipCustomizeQuickAccessToolBar = "Customize Quick Access Toolbar";

    public static string ToolTipCustomizeQuickAccessToolBar
    {
        get { return toolTipCustomizeQuickAccessToolBar; }
        set { toolTipCustomizeQuickAccessToolBar = value; OnStringsChanged(); }
    }

    private static string toolTipMoreControls = "More Controls";

    public static string ToolTipMoreControls
    {
        get { return toolTipMoreControls; }
        set { toolTipMoreControls = value; OnStringsChanged(); }
    }
}
