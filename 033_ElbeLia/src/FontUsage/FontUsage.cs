/*
 * Records one place where a font is used and turns it into the text of a font-usage row and a jump
 * to that place. When no slide is given, the constructor takes the slide from the shape, so the
 * name getters can work from a shape alone. SceneName, SlideName, LayerName and ObjectName are
 * worked out on every read, and whitespace is removed from each result. Navigate commits the slide
 * view, if there is one, and then shows the most specific target it has.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Model;
using Zaldaren.Utility;

namespace ElbeLia.FontUsage;

internal sealed class FontUsage
{
    public FontUsage(string fontName, string locationType, string source, IScene scene = null, ISlideBase slide = null, IShape shape = null, string displaySource = null)
    {
        FontName = fontName;
        LocationType = locationType;
        Source = source;
        // Falls back to Source, so ObjectName still has text to append for marker shapes.
        DisplaySource = displaySource ?? source;
        Scene = scene;
        Slide = slide ?? shape?.Slide;
        Shape = shape;
    }

    public string FontName { get; }
    public string LocationType { get; }
    public string Source { get; }
    public string DisplaySource { get; }
    public IScene Scene { get; }
    public ISlideBase Slide { get; }
    public IShape Shape { get; }

    public string SceneName => GetSceneName(Scene, Slide);

    public string SlideName => GetSlideName(Slide);

    public string LayerName => GetLayerName(Slide);

    public string ObjectName => GetShapeName(Shape, DisplaySource);

    /// <summary>
    /// A Player usage counts as navigable with no target at all; in that case Navigate reaches
    /// ShowScene with the null Scene.
    /// </summary>
    public bool CanNavigate => Shape != null || Slide != null || Scene != null || string.Equals(LocationType, FontUsageLocationTypes.Player, StringComparison.Ordinal);

    public void Navigate(IProjectNavigator projectNavigator)
    {
        if (!CanNavigate)
        {
            return;
        }

        BaseCommand.SlideView?.Commit(false, true);

        // Targets are tried from most to least specific: shape, then slide, then scene.
        if (Shape != null)
        {
            projectNavigator.ShowShape(Shape);
            return;
        }

        if (Slide != null)
        {
            projectNavigator.ShowSlide(Slide);
            return;
        }

        projectNavigator.ShowScene(Scene);
    }

    private static string GetSceneName(IScene scene, ISlideBase slide)
    {
        if (scene != null)
        {
            return scene.DisplayName.RemoveWhitespace();
        }

        // A shape-state slide is replaced by the slide of its owning shape before its master is
        // looked up.
        slide = ResolveSlide(slide);
        if (slide == null)
        {
            return string.Empty;
        }

        // A layout's scene name is its master's role group, and a layout that is not itself a
        // master adds its master's name. For example, a Content-role master named "Main Master"
        // gives the SlideMaster resource, then "  >  ", then "MainMaster". An unmapped role gives
        // an empty string.
        if (slide is IBaseLayout baseLayout && baseLayout.MasterSlide != null)
        {
            var masterGroupName = GetMasterRoleGroupName(baseLayout.MasterSlide);
            if (string.IsNullOrEmpty(masterGroupName))
            {
                return string.Empty;
            }

            return baseLayout is IMasterSlide
                ? masterGroupName
                : $"{masterGroupName}  >  {baseLayout.MasterSlide.Name.RemoveWhitespace()}";
        }

        if (slide.MasterSlide != null)
        {
            return GetMasterRoleGroupName(slide.MasterSlide);
        }

        if (!string.IsNullOrEmpty(slide.MasterRole))
        {
            return GetMasterRoleGroupName(slide.MasterRole);
        }

        return string.Empty;
    }

    private static ISlideBase ResolveSlide(ISlideBase slide)
    {
        if (slide is IShapeState shapeState)
        {
            return shapeState.Shape.Slide;
        }

        return slide;
    }

    private static string GetMasterRoleGroupName(IMasterSlide masterSlide)
    {
        return GetMasterRoleGroupName(masterSlide?.Role);
    }

    /// <summary>
    /// Only Feedback, Content and Blank are mapped, compared ordinally and so case-sensitive; any
    /// other role, or null, gives an empty string.
    /// </summary>
    private static string GetMasterRoleGroupName(string masterRole)
    {
        if (string.Equals(masterRole, "Feedback", StringComparison.Ordinal))
        {
            return Resources.FeedbackMaster;
        }

        if (string.Equals(masterRole, "Content", StringComparison.Ordinal)
            || string.Equals(masterRole, "Blank", StringComparison.Ordinal))
        {
            return Resources.SlideMaster;
        }

        return string.Empty;
    }

    private static string GetSlideName(ISlideBase slide)
    {
        if (slide is IShapeState shapeState)
        {
            slide = shapeState.Shape.Slide;
        }

        // Layouts use their root slide's Name, while other slides use their root slide's
        // DisplayName.
        return slide != null ? (slide is IBaseLayout baseLayout ? baseLayout.RootSlide.Name.RemoveWhitespace() : slide.RootSlide.DisplayName.RemoveWhitespace()) : string.Empty;
    }

    private static string GetLayerName(ISlideBase slide)
    {
        if (slide is IShapeState shapeState)
        {
            slide = shapeState.Shape.Slide;
        }

        // A root slide is not a layer, so only a non-root slide produces a layer name.
        if (slide == null || slide.RootSlide == slide)
        {
            return string.Empty;
        }

        return slide.DisplayName.RemoveWhitespace();
    }

    private static string GetShapeName(IShape shape, string source)
    {
        if (shape == null)
        {
            return string.Empty;
        }

        if (shape is IThreeSixtyDegreeMediaMarker marker)
        {
            return GetThreeSixtyDegreeMediaMarkerDisplayName(marker, source);
        }

        // Builds a path such as "Group > Type" from the enclosing groups, outermost first,
        // followed by the shape's type name.
        var path = string.Join(" > ", GetShapeNameParts(shape));

        if (ShouldAppendSource(shape, source))
        {
            path += $" ({source})";
        }

        return path.RemoveWhitespace();
    }

    private static string GetThreeSixtyDegreeMediaMarkerDisplayName(IThreeSixtyDegreeMediaMarker marker, string source)
    {
        // Falls back to the marker's type name unless the image name, the marker name and the
        // source are all non-blank.
        var imageName = marker.BackingSlide?.ImageShape?.DisplayName;
        var markerName = marker.DisplayName;
        var displaySource = source;

        return string.IsNullOrWhiteSpace(imageName) || string.IsNullOrWhiteSpace(markerName) || string.IsNullOrWhiteSpace(displaySource)
            ? marker.TypeName.RemoveWhitespace()
            : $"{imageName} > {markerName} ({displaySource})".RemoveWhitespace();
    }

    private static IEnumerable<string> GetShapeNameParts(IShape shape)
    {
        // For a shape inside a shape state, the path goes through the owning shape: its groups,
        // its type name, the state name in brackets, and then the inner shape's type unless
        // IsStateShape is set.
        if (shape.Slide is IShapeState shapeState)
        {
            foreach (var name in GetGroupNames(shapeState.Shape))
            {
                yield return name;
            }

            yield return shapeState.Shape.TypeName;
            yield return $"[{shapeState.Name}]";

            if (!shape.IsStateShape)
            {
                yield return shape.TypeName;
            }

            yield break;
        }

        foreach (var name in GetGroupNames(shape))
        {
            yield return name;
        }

        yield return shape.TypeName;
    }

    private static bool ShouldAppendSource(IShape shape, string source)
    {
        if (shape is not IMarkerShape || string.IsNullOrWhiteSpace(source))
        {
            return false;
        }

        // Marker shapes get the source in parentheses unless it is the shape-text source.
        return source != Properties.Resources.FontUsageSourceShapeText;
    }

    private static IEnumerable<string> GetGroupNames(IShape stateShape)
    {
        if (!stateShape.IsGrouped)
        {
            yield break;
        }

        // Groups are pushed from the innermost outward, and enumerating the stack returns them
        // last-in first, so the outermost group comes first.
        var stack = new Stack<string>();
        for (var group = stateShape.Parent as IGroup; group != null; group = group.Parent as IGroup)
        {
            stack.Push(group.DisplayName);
        }

        foreach (var name in stack)
        {
            yield return name;
        }
    }
}
