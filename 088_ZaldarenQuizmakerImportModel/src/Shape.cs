using System;
using System.Collections.Generic;
using System.Drawing;

namespace Zaldaren.QuizmakerImport.Model;

/// <summary>
/// One shape of a quiz slide, read from the quiz tool's object by name, with its asset, its
/// scoring and its triggers. With resourcesOnly only the asset is read.
/// </summary>
[Serializable()]
public class Shape : ImportBase
{
    public SlideBase Slide { get; private set; }
    public Guid Guid { get; private set; }
    public Guid ParentGuid { get; private set; }
    public List<Guid> ChildGuids { get; private set; }
    public string Name { get; private set; }
    public string TypeName { get; private set; }
    public string ShapeType { get; private set; }
    public string GroupId { get; private set; }
    public string AltText { get; private set; }
    public RectangleF Location { get; set; }
    public float Rotation { get; private set; }
    public float Opacity { get; private set; }
    public int ZOrder { get; private set; }
    public int StartTime { get; private set; }
    public int Duration { get; private set; }
    public bool Hidden { get; private set; }
    public bool Locked { get; private set; }
    public bool AlwaysShow { get; private set; }
    public string Text { get; set; }
    public List<ParagraphShape> Paragraphs { get; private set; }
    public int Autofit { get; set; }
    public int VerticalAlign { get; set; }
    public bool WrapText { get; set; }
    public int PlaceholderType { get; set; }
    public Asset Asset { get; private set; }
    public Animations Animations { get; private set; }
    public ScoringData ScoringData { get; private set; }
    public FreeformProperties FreeFormProperties { get; private set; }
    public CharacterProperties CharacterProperties { get; private set; }
    public SoundProperties SoundProperties { get; private set; }
    public VideoProperties VideoProperties { get; private set; }
    public WebObjectProperties WebObjectProperties { get; private set; }
    public List<Trigger> Triggers { get; private set; }
    public object Tag { get; set; }

    /// <summary>
    /// Members that only some kinds of shape have are read only where the source has them; the
    /// rest are read from every shape.
    /// </summary>
    public Shape(object shape, SlideBase slide, bool resourcesOnly, object slideBase)
    {
        Slide = slide;
        ChildGuids = [];
        Paragraphs = [];
        Triggers = [];
        var tempFolder = slide.Project.TempFolder;
        if (HasProperty(shape, "Asset"))
        {
            var asset = GetProperty<object>(shape, "Asset");
            if (asset != null)
                Asset = new Asset(asset, tempFolder);
        }
        if (resourcesOnly)
            return;

        Guid = GetProperty<Guid>(shape, "Guid");
        Name = GetProperty<string>(shape, "Name");
        // The kind of shape is the tool's class name (ArrowShape, TextBoxControl ...); its type
        // name is the tool's own where it has one.
        ShapeType = shape.GetType().Name;
        TypeName = HasProperty(shape, "TypeName") ? GetProperty<string>(shape, "TypeName") : ShapeType;
        Location = GetProperty<RectangleF>(shape, "Location");
        Rotation = GetProperty<float>(shape, "Rotation");
        Opacity = GetProperty<float>(shape, "Opacity");
        ZOrder = GetProperty<int>(shape, "ZOrder");
        StartTime = GetProperty<int>(shape, "StartTime");
        Duration = GetProperty<int>(shape, "Duration");
        Hidden = GetProperty<bool>(shape, "Hidden");
        Locked = GetProperty<bool>(shape, "Locked");
        AlwaysShow = GetProperty<bool>(shape, "AlwaysShow");
        if (HasProperty(shape, "ParentGuid"))
            ParentGuid = GetProperty<Guid>(shape, "ParentGuid");
        if (HasProperty(shape, "GroupId"))
            GroupId = GetProperty<string>(shape, "GroupId");
        if (HasProperty(shape, "AltText"))
            AltText = GetProperty<string>(shape, "AltText");
        if (HasProperty(shape, "ChildGuids"))
        {
            var childGuids = GetProperty<System.Collections.IEnumerable>(shape, "ChildGuids");
            if (childGuids != null)
            {
                foreach (var childGuid in childGuids)
                    ChildGuids.Add((Guid)childGuid);
            }
        }

        if (HasProperty(shape, "Text"))
        {
            Text = GetProperty<string>(shape, "Text");
            Autofit = GetProperty<int>(shape, "Autofit");
            VerticalAlign = GetProperty<int>(shape, "VerticalAlign");
            WrapText = GetProperty<bool>(shape, "WrapText");
            Paragraphs = ParagraphShape.GetParagraphs(shape);
        }
        if (HasProperty(shape, "PlaceholderType"))
            PlaceholderType = GetProperty<int>(shape, "PlaceholderType");

        Animations = ReadPart(shape, "Animations", o => new Animations(o));
        ScoringData = ReadPart(shape, "ScoringData", o => new ScoringData(o));
        FreeFormProperties = ReadPart(shape, "FreeFormProperties", o => new FreeformProperties(o));
        CharacterProperties = ReadPart(shape, "CharacterProperties", o => new CharacterProperties(o));
        SoundProperties = ReadPart(shape, "SoundProperties", o => new SoundProperties(o));
        VideoProperties = ReadPart(shape, "VideoProperties", o => new VideoProperties(o, tempFolder));
        WebObjectProperties = ReadPart(shape, "WebObjectProperties", o => new WebObjectProperties(o));

        var triggers = HasProperty(shape, "Triggers") ? GetProperty<System.Collections.IEnumerable>(shape, "Triggers") : null;
        if (triggers != null)
        {
            foreach (var t in triggers)
                Triggers.Add(new Trigger(t));
        }
    }

    /// <summary>
    /// A part that the source lacks, or holds as null, stays null.
    /// </summary>
    private static T ReadPart<T>(object shape, string propertyName, Func<object, T> create) where T : class
    {
        if (!HasProperty(shape, propertyName))
            return null;
        var part = GetProperty<object>(shape, propertyName);
        return part == null ? null : create(part);
    }
}
