using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Zaldaren.DataModel.Design.Slides;
using Zaldaren.Drawing.Text;
using Zaldaren.Drawing.Theme;
using Zaldaren.IO;
using Zaldaren.Windows.Forms.Configuration;

namespace Zaldaren.Design;

/// <summary>
/// The program's theme library (<see cref="ThemesProvider.Current"/>): the built-in themes the
/// program ships, the user's custom themes, colour and font schemes (files under the user's
/// theme folders, read on first use), and the colours and fonts of the open project's masters.
/// </summary>
public sealed class Themes : IThemes
{
    private const string UserThemesFolder = "Themes";
    private const string UserThemeColorsFolder = "Theme Colors";
    private const string UserThemeFontsFolder = "Theme Fonts";
    private const string SchemeFilePattern = "*.xml";

    private readonly IFileEnvironmentSettings fileEnvironmentSettings;
    private ReadOnlyCollection<ITheme> builtInThemes;
    private ThemeColorsList builtInColors;
    private ThemeFontsList builtInFonts;
    private ThemesList customThemes;
    private ThemeColorsList customColors;
    private ThemeFontsList customFonts;
    private ThemeColorsList templateColors;
    private ThemeFontsList templateFonts;
    private int updateCount;
    private int suspendCount;
    private bool customThemesChangedInUpdate;

    public Themes(IFileEnvironmentSettings fileEnvironmentSettings)
    {
        this.fileEnvironmentSettings = fileEnvironmentSettings;
    }

    public event LayoutEventHandler LayoutSelected;
    public event MasterSlideEventHandler MasterSlideSelected;
    public event ThemeFontsEventHandler ThemeFontsChanged;
    public event ThemeColorsEventHandler ThemeColorsChanged;
    public event EventHandler CustomThemesChanged;
    public event EventHandler CustomColorsChanged;
    public event EventHandler CustomFontsChanged;

    public string ThemeExtension => ".thmx";

    public string ThemeLegacyExtension => ".athm";

    public string UserThemesPath => UserFolder(UserThemesFolder);

    public string UserThemeColorsPath => UserFolder(UserThemeColorsFolder);

    public string UserThemeFontsPath => UserFolder(UserThemeFontsFolder);

    public int Count => List.Count;

    /// <summary>
    /// The built-in themes; the custom ones are in <see cref="CustomThemes"/>.
    /// </summary>
    public ReadOnlyCollection<ITheme> List => builtInThemes ??= new ReadOnlyCollection<ITheme>(CreateBuiltInThemes());

    public ThemesList CustomThemes => customThemes ??= LoadCustomThemes();

    /// <summary>
    /// The colour and font schemes of the built-in themes' Content masters.
    /// </summary>
    public ThemeColorsList BuiltInColors => builtInColors ??= ToColorsList(BuiltInContentMasters().Select(master => master.Colors));

    public ThemeFontsList BuiltInFonts => builtInFonts ??= ToFontsList(BuiltInContentMasters().Select(master => master.Fonts));

    public ThemeColorsList CustomColors => customColors ??= ToColorsList(ReadSchemes(UserThemeColorsPath, file =>
        new ThemeColors(XElement.Load(file), null) { Filename = file }));

    public ThemeFontsList CustomFonts => customFonts ??= ToFontsList(ReadSchemes(UserThemeFontsPath, ReadThemeFonts));

    /// <summary>
    /// The schemes of the open project's masters that are neither built-in nor custom ("this
    /// project" in the galleries); read again after <see cref="TemplatesChanged"/>.
    /// </summary>
    public ThemeColorsList TemplateColors => templateColors ??= ToColorsList(ProjectMasters().Select(master => master.Colors)
        .Where(colors => !BuiltInColors.Contains(colors) && !CustomColors.Contains(colors)));

    public ThemeFontsList TemplateFonts => templateFonts ??= ToFontsList(ProjectMasters().Select(master => master.Fonts)
        .Where(fonts => !BuiltInFonts.Contains(fonts) && !CustomFonts.Contains(fonts)));

    public IEnumerable<IThemeFonts> GetAllThemeFonts() =>
        TemplateFonts.Cast<IThemeFonts>().Concat(CustomFonts.Cast<IThemeFonts>()).Concat(BuiltInFonts.Cast<IThemeFonts>());

    public ITheme GetTheme(int index) => List[index];

    public ITheme GetTheme(Guid guid) => AllThemes().FirstOrDefault(theme => theme.Guid == guid);

    public ITheme GetThemeByName(string name) => AllThemes().FirstOrDefault(theme => theme.Name == name);

    /// <summary>
    /// Reads a theme file; null when it is no theme package. The theme is not added to the list.
    /// </summary>
    public ITheme LoadCustomTheme(string fileName) => ThemeFactory.CreateTheme(fileName);

    public void AddCustomTheme(ITheme theme)
    {
        if (!CustomThemes.Contains(theme))
        {
            CustomThemes.Add(theme);
        }
        NotifyCustomThemesChanged();
    }

    /// <summary>
    /// Takes the theme off the list and deletes its file.
    /// </summary>
    public void RemoveCustomTheme(ITheme theme)
    {
        CustomThemes.Remove(theme);
        DeleteFile(theme.Filename);
        NotifyCustomThemesChanged();
    }

    public void AddCustomColors(IThemeColors themeColors)
    {
        if (!CustomColors.Contains(themeColors))
        {
            CustomColors.Add(themeColors);
        }
        templateColors = null;
        Raise(CustomColorsChanged);
    }

    /// <summary>
    /// Takes the scheme off the list and deletes its file (undo writes it again).
    /// </summary>
    public void RemoveCustomColors(IThemeColors themeColors)
    {
        CustomColors.Remove(themeColors);
        DeleteFile(themeColors.Filename);
        templateColors = null;
        Raise(CustomColorsChanged);
    }

    public void SortCustomColors() => CustomColors.Sort();

    public void AddCustomFonts(IThemeFonts themeFonts)
    {
        if (!CustomFonts.Contains(themeFonts))
        {
            CustomFonts.Add(themeFonts);
        }
        templateFonts = null;
        Raise(CustomFontsChanged);
    }

    public void RemoveCustomFonts(IThemeFonts themeFonts)
    {
        CustomFonts.Remove(themeFonts);
        DeleteFile(themeFonts.Filename);
        templateFonts = null;
        Raise(CustomFontsChanged);
    }

    public void SortCustomFonts() => CustomFonts.Sort();

    /// <summary>
    /// While updating, the custom themes' change is told once, at the last EndUpdate.
    /// </summary>
    public void BeginUpdate() => updateCount++;

    public void EndUpdate()
    {
        if (updateCount > 0 && --updateCount == 0 && customThemesChangedInUpdate)
        {
            customThemesChangedInUpdate = false;
            NotifyCustomThemesChanged();
        }
    }

    /// <summary>
    /// No event is raised while suspended; the caller tells what changed after resuming.
    /// </summary>
    public void SuspendEvents() => suspendCount++;

    public void ResumeEvents()
    {
        if (suspendCount > 0)
        {
            suspendCount--;
        }
    }

    public void NotifyMasterSlideSelected(IBaseLayout layout, bool close)
    {
        if (suspendCount == 0)
        {
            MasterSlideSelected?.Invoke(this, new MasterSlideEventArgs(layout, close));
        }
    }

    public void NotifyThemeFontsChanged(IThemeFonts themeFonts)
    {
        if (suspendCount == 0)
        {
            ThemeFontsChanged?.Invoke(this, new ThemeFontsEventArgs(themeFonts));
        }
    }

    public void NotifyThemeColorsChanged(IThemeColors themeColors)
    {
        if (suspendCount == 0)
        {
            ThemeColorsChanged?.Invoke(this, new ThemeColorsEventArgs(themeColors));
            ApplicationDispatcher.Messages.Dispatch(new ThemesMessages.ThemeColorsChanged(this));
        }
    }

    public void NotifyCustomThemesChanged()
    {
        if (updateCount > 0)
        {
            customThemesChangedInUpdate = true;
        }
        else if (suspendCount == 0)
        {
            CustomThemesChanged?.Invoke(this, EventArgs.Empty);
            ApplicationDispatcher.Messages.Dispatch(new ThemesMessages.CustomThemesChanged());
        }
    }

    public void NotifyLayoutSelected(ILayout layout)
    {
        if (suspendCount == 0)
        {
            LayoutSelected?.Invoke(this, new LayoutEventArgs(layout));
        }
    }

    /// <summary>
    /// A project's masters were read, added or removed: its colours and fonts are read again.
    /// </summary>
    public void TemplatesChanged()
    {
        templateColors = null;
        templateFonts = null;
    }

    private IEnumerable<ITheme> AllThemes() => List.Concat(CustomThemes.Cast<ITheme>());

    private IEnumerable<IMasterSlide> BuiltInContentMasters() => List.SelectMany(theme => theme.GetMastersForRole(Roles.Content));

    private static IEnumerable<IMasterSlide> ProjectMasters() =>
        ProjectProvider.Current?.DefaultTheme?.MasterSlides.AsReadOnly() ?? Enumerable.Empty<IMasterSlide>();

    private string UserFolder(string name)
    {
        var path = Path.Combine(fileEnvironmentSettings.ChannelVersionedProductApplicationData, name);
        Directory.CreateDirectory(path);
        return path;
    }

    private void Raise(EventHandler handler)
    {
        if (suspendCount == 0)
        {
            handler?.Invoke(this, EventArgs.Empty);
        }
    }

    private static void DeleteFile(string fileName)
    {
        if (!string.IsNullOrEmpty(fileName))
        {
            FileHelper.TryDelete(fileName);
        }
    }

    /// <summary>
    /// The theme files in the user's themes folder, of both extensions; a file that is no theme
    /// package is left out.
    /// </summary>
    private ThemesList LoadCustomThemes()
    {
        var list = new ThemesList();
        var folder = UserThemesPath;
        foreach (var file in Directory.EnumerateFiles(folder, "*" + ThemeExtension).Concat(Directory.EnumerateFiles(folder, "*" + ThemeLegacyExtension)))
        {
            var theme = LoadCustomTheme(file);
            if (theme != null)
            {
                list.Add(theme);
            }
        }
        return list;
    }

    /// <summary>
    /// The schemes read from the XML files of a folder, with no events raised while reading; an
    /// unreadable file is left out.
    /// </summary>
    private List<T> ReadSchemes<T>(string folder, Func<string, T> read)
    {
        var schemes = new List<T>();
        SuspendEvents();
        try
        {
            foreach (var file in Directory.EnumerateFiles(folder, SchemeFilePattern))
            {
                try
                {
                    schemes.Add(read(file));
                }
                catch (Exception ex) when (ex is XmlException || ex is InvalidOperationException || ex is IOException)
                {
                }
            }
        }
        finally
        {
            ResumeEvents();
        }
        return schemes;
    }

    /// <summary>
    /// A font scheme file as <see cref="ThemeFontsService.SaveToFile"/> writes it.
    /// </summary>
    private static IThemeFonts ReadThemeFonts(string file)
    {
        var serializer = new XmlSerializerFactory().CreateSerializer(typeof(ThemeFonts));
        using var reader = XmlReader.Create(file);
        var fonts = (IThemeFonts)serializer.Deserialize(reader);
        fonts.Filename = file;
        return fonts;
    }

    private static ThemeColorsList ToColorsList(IEnumerable<IThemeColors> schemes)
    {
        var list = new ThemeColorsList();
        foreach (var scheme in schemes.Where(scheme => scheme != null).Distinct())
        {
            list.Add(scheme);
        }
        return list;
    }

    private static ThemeFontsList ToFontsList(IEnumerable<IThemeFonts> schemes)
    {
        var list = new ThemeFontsList();
        foreach (var scheme in schemes.Where(scheme => scheme != null).Distinct())
        {
            list.Add(scheme);
        }
        return list;
    }

    /// <summary>
    /// The themes the program ships, made from their parts: "Clean", whose Content master has a
    /// blank layout and the default font scheme, and "Accessible", whose Feedback master has a
    /// layout for each feedback role. They are no part of an open project: its undo history
    /// records nothing of them.
    /// </summary>
    private static List<ITheme> CreateBuiltInThemes()
    {
        using var noUndo = ProjectFile.Current?.UndoManager.DisableUndoRegistration();
        var content = CreateMaster(Roles.Content, new[] { CommonRole.Blank });
        content.InternalColors = new ThemeColors { Name = "Clean" };
        content.InternalFonts = new ThemeFonts { Name = Fonts.DefaultFont };
        var feedback = CreateMaster(Roles.Feedback, CommonRole.FeedbackLayoutRoles);
        return new List<ITheme>
        {
            new Theme("Clean", new[] { content }),
            new Theme("Accessible", new[] { feedback }),
        };
    }

    private static MasterSlide CreateMaster(string role, IEnumerable<string> layoutRoles)
    {
        var master = new MasterSlide { Role = role };
        foreach (var layoutRole in layoutRoles)
        {
            var layout = master.CreateLayoutInstance();
            layout.Role = layoutRole;
            master.Layouts.Add(layout);
        }
        return master;
    }
}
