/*
 * Builds an import copy of one slide from a source slide object, reading each value by member name
 * through the inherited helpers. The constructor first wraps the slide's shapes. It then reads
 * slide-level settings, appearance, theme colors and the master and layout identifiers. Last, it
 * wraps each trigger. The slide passes itself and its project to each child so the child can refer
 * back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Zaldaren.QuizmakerImport.Model;

/// <summary>
/// A single slide in a storyline quiz, contains 1 or more shapes
/// </summary>
[Serializable()]
public class SlideBase : ImportBase
{
    public Appearance Appearance { get; private set; }
    public int ColorScheme { get; private set; }
    public ThemeColors Colors { get; private set; }
    public DecisionProperties DecisionProperties { get; private set; }
    public int Duration { get; private set; }
    public Guid Guid { get; private set; }
    public bool HideBackgroundGraphics { get; private set; }
    public bool IncludeInImport { get; set; }
    public Guid LayoutGuid { get; private set; }
    public Guid LayoutInternalGuid { get; private set; }
    public Guid MasterGuid { get; private set; }
    public Guid MasterInternalGuid { get; private set; }
    public string Name { get; private set; }
    public QuizProject Project { get; set; }
    public List<Shape> Shapes { get; private set; }
    public Size Size { get; private set; }
    public object Tag { get; set; }
    public string Title { get; private set; }
    public int Transition { get; private set; }
    public int TransitionSpeed { get; private set; }
    public List<Trigger> Triggers { get; private set; }
    public string Role { get; private set; }
    /// <summary>
    /// Project and IncludeInImport are set before any Shape is built, because each Shape receives
    /// this slide. Name, Size, Guid and the later values still hold defaults while the shapes are
    /// constructed, so Shape code must not rely on them.
    /// </summary>
    public SlideBase(object slideBase, QuizProject project)
    {
        Project = project;
        IncludeInImport = true;

        Shapes = [];
        // The source collection is copied into a list first. A null collection leaves Shapes empty
        // instead of failing.
        var shapeList = GetProperty<System.Collections.IEnumerable>(slideBase, "Shapes");
        var someShapes = new List<object>();

        if (shapeList != null)
        {
            foreach (var s in shapeList)
                someShapes.Add(s);
        }

        var shapes = someShapes.AsReadOnly();
        foreach (var shape in shapes)
        {
            // GetType().BaseType is null only for a bare System.Object instance. Such elements are
            // skipped, and every other element becomes a Shape.
            if (shape.GetType().BaseType is not null)
            {
                var resourcesOnly = false;
                Shapes.Add(new Shape(shape, this, resourcesOnly, slideBase));
            }
        }

        Role = GetProperty<string>(slideBase, "Role");
        Name = GetProperty<string>(slideBase, "Name");
        Size = GetProperty<Size>(slideBase, "Size");
        Guid = GetProperty<Guid>(slideBase, "Guid");
        HideBackgroundGraphics = GetProperty<bool>(slideBase, "HideBackgroundGraphics");

        var tempFolder = project.TempFolder;
        Appearance = new Appearance(GetProperty<object>(slideBase, "Appearance"), tempFolder, slideBase);
        Colors = new ThemeColors(GetProperty<object>(slideBase, "Colors"));
        Transition = GetProperty<int>(slideBase, "Transition");
        TransitionSpeed = GetProperty<int>(slideBase, "TransitionSpeed");
        var masterSlide = GetProperty<object>(slideBase, "MasterSlide");
        MasterGuid = GetProperty<Guid>(masterSlide, "Guid");
        MasterInternalGuid = GetProperty<Guid>(masterSlide, "InternalGuid");
        var layout = GetProperty<object>(slideBase, "Layout");
        // A slide without a layout keeps LayoutGuid and LayoutInternalGuid at Guid.Empty.
        if (layout is not null)
        {
            LayoutGuid = GetProperty<Guid>(layout, "Guid");
            LayoutInternalGuid = GetProperty<Guid>(layout, "InternalGuid");
        }

        Duration = GetProperty<int>(slideBase, "Duration");
        ColorScheme = GetProperty<int>(slideBase, "ColorScheme");

        Triggers = [];
        var triggers = GetProperty<System.Collections.IEnumerable>(slideBase, "Triggers");
        if (triggers != null)
        {

            foreach (var t in triggers)
            {
                Triggers.Add(new Trigger(t));
            }
        }
    }

}
