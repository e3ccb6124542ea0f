/*
 * Represents a table-of-contents entry that points at a scene through its Guid, kept in
 * ReferenceGuid. The scene is looked up again from the current project each time it is needed, so
 * the entry holds no scene reference of its own. The display name is the overriding name if one
 * was set, otherwise the scene's display name, otherwise a deleted-or-not-found text. Publish
 * names reuse the scene name directly when no override exists, and otherwise drop the name's first
 * space-separated word.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;

namespace Zaldaren.Design.Publish.Player.Toc.Model;

using Resources = Zaldaren.Design.Properties.Resources;

[Serializable]
public sealed class TocSceneEntry : TocEntry, ITocSceneEntry
{
    internal const string LocalName = "tocSceneEntry";

    protected override XName XName => (XName)LocalName;

    public TocSceneEntry(IScene scene, string? name = null,
        LocalizedString? localizedString = null) :
        base(name, localizedString)
    {
        ReferenceGuid = scene.Guid;
    }

    public TocSceneEntry(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    public TocSceneEntry(TocSceneEntry other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    private TocSceneEntry(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context))
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Returns null when no project is current or the project has no scene with ReferenceGuid.
    /// </summary>
    public IScene? Scene
    {
        get
        {
            IScene? scene = null;

            if (ProjectProvider.Current != null)
            {
                scene = ProjectProvider.Current.Scenes.GetScene(ReferenceGuid);
            }

            return scene;
        }
    }


    public override bool NameOverridden => !string.IsNullOrEmpty(base.Name);

    public override string Name
    {
        get
        {
            // This text is kept only when there is no override and the scene cannot be found.
            var name = Resources.DeletedOrNotFound;
            if (NameOverridden == false)
            {
                if (Scene != null)
                {
                    name = Scene.DisplayName;
                }
            }
            else
            {
                name = base.Name!;
            }

            return ConvertToSingleLine(name);
        }
        set => base.Name = value;
    }


    /// <summary>
    /// True only when there is no override and the scene exists, so the scene's own names are used.
    /// </summary>
    private bool UsingSceneName =>
        string.IsNullOrEmpty(base.Name) && Scene != null;


    public override string PublishName
    {
        get
        {
            if (UsingSceneName)
            {
                return Scene!.Name;
            }

            // For "3 Intro Scene" the first word is "3", so the result is "Intro Scene", and a
            // name with no space comes back whole.
            var split = Name.Split(' ', StringSplitOptions.None);
            if (split.Length > 1)
            {
                var number = split[0];
                return Name.Substring(number.Length + 1);
            }

            return Name;
        }
    }

    public override string PublishNameForLanguage(ILanguage language)
    {
        if (UsingSceneName)
        {
            return Scene!.GetNameForLanguage(language);
        }

        // Uses the per-language name only when CanLocalizeName holds, and otherwise falls back to
        // Name.
        var name = CanLocalizeName ? GetNameForLanguage(language) : Name;

        var split = name.Split(' ', StringSplitOptions.None);
        if (split.Length > 1)
        {
            var number = split[0];
            return name.Substring(number.Length + 1);
        }

        return name;
    }

    /// <summary>
    /// Callers check IsValid first, because a missing scene makes this dereference throw.
    /// </summary>
    public override string Id => Scene!.GetAbsoluteKey(Scene!.Project);

    public override bool MatchesEntry(ITocEntry entry)
    {
        // Entries match only by referenced Guid, whatever their concrete type.
        return entry.ReferenceGuid == ReferenceGuid;
    }

    public override bool IsValid => Scene != null;


    public override string ToString()
    {
        // The doubled braces are literal braces for string.Format.
        const string format =
            @"""tocSceneEntry"": {{ ""name"": ""{0}"", ""hidden"": ""{1}"", ""usingSceneName"": ""{2}"", ""entries"": {3} }}";

        return string.Format(format, Name, Hidden, UsingSceneName, Entries);
    }
}
