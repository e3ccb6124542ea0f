/*
 * Exposes built-in, custom and template theme colors and fonts, custom themes, user storage paths
 * and two theme file extensions, and looks themes up by index, GUID or name. Custom themes, colors
 * and fonts have add and remove methods, and custom colors and fonts can also be sorted. Built-in
 * and template lists have no mutators here. Each Notify method is named for one of the declared
 * events, so other code can raise those notifications from outside.
 */
using System.Collections.ObjectModel;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design;
/// <summary>
/// Interface for managing theme collections and notifications of theme-related changes
/// </summary>
public interface IThemes
{
    event LayoutEventHandler LayoutSelected;
    event MasterSlideEventHandler MasterSlideSelected;
    event ThemeFontsEventHandler ThemeFontsChanged;
    event ThemeColorsEventHandler ThemeColorsChanged;

    event EventHandler CustomThemesChanged;
    event EventHandler CustomColorsChanged;
    event EventHandler CustomFontsChanged;

    string ThemeExtension { get; }
    string UserThemesPath { get; }
    string ThemeLegacyExtension { get; }
    string UserThemeColorsPath { get; }
    string UserThemeFontsPath { get; }
    int Count { get; }
    ReadOnlyCollection<ITheme> List { get; }
    ThemesList CustomThemes { get; }
    ThemeColorsList BuiltInColors { get; }
    ThemeColorsList CustomColors { get; }
    ThemeColorsList TemplateColors { get; }
    ThemeFontsList BuiltInFonts { get; }
    ThemeFontsList CustomFonts { get; }
    ThemeFontsList TemplateFonts { get; }

    /// <summary>
    /// Only fonts have an aggregate getter; colors are read list by list.
    /// </summary>
    IEnumerable<Zaldaren.Drawing.Theme.IThemeFonts> GetAllThemeFonts();
    /// <summary>
    /// Three lookups: by index alongside Count and List, by GUID, and by name.
    /// </summary>
    ITheme GetTheme(int index);
    ITheme GetTheme(Guid guid);
    ITheme GetThemeByName(string name);
    ITheme LoadCustomTheme(string fileName);
    void AddCustomTheme(ITheme theme);
    void RemoveCustomTheme(ITheme theme);
    void AddCustomColors(Zaldaren.Drawing.Theme.IThemeColors themeColors);
    void RemoveCustomColors(Zaldaren.Drawing.Theme.IThemeColors themeColors);
    void SortCustomColors();
    void AddCustomFonts(Zaldaren.Drawing.Theme.IThemeFonts themeFonts);
    void RemoveCustomFonts(Zaldaren.Drawing.Theme.IThemeFonts themeFonts);
    void SortCustomFonts();
    /// <summary>
    /// BeginUpdate/EndUpdate and SuspendEvents/ResumeEvents are separate pairs, so batching updates
    /// and muting events are distinct controls.
    /// </summary>
    void BeginUpdate();
    void EndUpdate();
    void SuspendEvents();
    void ResumeEvents();
    void NotifyMasterSlideSelected(IBaseLayout layout, bool close);
    void NotifyThemeFontsChanged(Zaldaren.Drawing.Theme.IThemeFonts themeFonts);
    void NotifyThemeColorsChanged(Zaldaren.Drawing.Theme.IThemeColors themeColors);
    void NotifyCustomThemesChanged();
    void NotifyLayoutSelected(ILayout layout);
    /// <summary>
    /// TemplatesChanged has no event of its own here, while CustomColorsChanged and
    /// CustomFontsChanged have no Notify method.
    /// </summary>
    void TemplatesChanged();
}
