/*
 * Turns recorded user actions into slide content: hint callouts, alert boxes, mouse and I-beam
 * cursors, highlight boxes, click hotspots, text-entry and shortcut interactions, feedback sub
 * slides and the triggers that connect them. Each public entry point first checks a flag in the
 * training settings and returns null or false when that content is switched off. Callouts share
 * one pipeline: a dead zone is converted to slide coordinates, the side with the most free area is
 * chosen, the shape is positioned beside the zone and pushed back onto the slide, and the returned
 * anchor point becomes the callout's vertex. Click and keyboard content either uses an interaction
 * covering the whole slide or a hotspot whose success and failure triggers are stored on the
 * action slide. The class holds no state of its own; the only values its methods share are the two
 * spacing constants.
 */
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Capture.Recording;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using ElbeLia.Capture.Actions.Interfaces;
using ElbeLia.Capture.Interfaces;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Shapes.Simple.Callouts;
using Zaldaren.Design.Shapes.Simple.Rectangles;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Timeline.Model;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DockStyle = System.Windows.Forms.DockStyle;
using Keys = System.Windows.Forms.Keys;
using Zaldaren.Design.Shapes;
using ElbeLia.Slides;
using Action = Zaldaren.Design.Triggers.Action;
using Zaldaren.Resources;
using StoryCursorInfo = ElbeLia.Capture.Recording.RecordingCursorInfo;

namespace ElbeLia.Capture.Actions.Helper;

public sealed class ActionShapeHelper
{
    /// <summary>
    /// Gap in pixels between the dead zone's edge and the callout anchor. Placement code inflates
    /// the zone by this amount before taking the anchor. CreateKeyboardTypingInput also uses it as
    /// the text box's left text margin.
    /// </summary>
    private const int anchorOffset = 4;
    /// <summary>
    /// Bit flags, so each combined value is one vertical bit plus one horizontal bit. For example,
    /// DownLeft is 2 + 4 = 6.
    /// </summary>
    [Flags]
    public enum ObjectDirection
    {
        None = 0,
        Up = 1,
        Down = 2,
        Left = 4,
        Right = 8,
        UpLeft = Up + Left,
        UpRight = Up + Right,
        DownLeft = Down + Left,
        DownRight = Down + Right
    }

    /// <summary>
    /// Extra gap in pixels between the anchor and the callout body. It is applied after
    /// anchorOffset, so the body sits 4 + 25 = 29 pixels outside the original dead zone.
    /// </summary>
    private const int offset = 25;

    /// <summary>
    /// Creates the callout even when hint captions are not set to always show. The vertex is taken
    /// from start; end is used only to compute a direction. The callout anchor is hidden.
    /// </summary>
    public static Zaldaren.Design.IShape ForceCreateAnchorlessCalloutFromDelta(ITrainingSettings trainingSettings, IAction action,
        IStorylineRecordingSlide slide, IRecording recording, string text, Point start, Point end, int startTime, int duration)
    {
        var direction = CalcMouseDirection(start, end);
        var shape = CreateCallout(true, trainingSettings, action, slide, recording, text, System.Drawing.Rectangle.Empty,
            start, startTime, duration, false, direction);
        return shape;
    }

    /// <summary>
    /// Same as the anchorless variant, except the callout anchor is shown and points at the
    /// converted start point.
    /// </summary>
    public static Zaldaren.Design.IShape ForceCreateCalloutFromDelta(ITrainingSettings trainingSettings, IAction action,
        IStorylineRecordingSlide slide, IRecording recording, string text, Point start, Point end, int startTime, int duration)
    {
        var direction = CalcMouseDirection(start, end);
        var shape = CreateCallout(true, trainingSettings, action, slide, recording, text, System.Drawing.Rectangle.Empty,
            start, startTime, duration, true, direction);
        return shape;
    }

    /// <summary>
    /// Returns which way end lies from start. A difference counts on an axis only when it is more
    /// than 20 pixels. Example: start (100,100) and end (50,130) give X difference 50, so Left, and
    /// Y difference -30, so Down, for DownLeft. Equal points, or moves of 20 pixels or less on both
    /// axes, give None.
    /// </summary>
    private static ObjectDirection CalcMouseDirection(Point start, Point end)
    {
        var directionFan = ObjectDirection.None;
        if (!start.Equals(end))
        {
            // The sign of start minus end gives the side: a positive X difference means end is
            // further left, and a positive Y difference means end is higher.
            var horzOk = Math.Abs(start.X - end.X) > 20;
            var vertOk = Math.Abs(start.Y - end.Y) > 20;
            var horzVal = start.X - end.X;
            var vertVal = start.Y - end.Y;
            if (horzOk)
            {
                if (horzVal > 0) directionFan |= ObjectDirection.Left;
                else directionFan |= ObjectDirection.Right;
            }

            if (vertOk)
            {
                if (vertVal > 0) directionFan |= ObjectDirection.Up;
                else directionFan |= ObjectDirection.Down;
            }
        }

        return directionFan;
    }

    /// <summary>
    /// Passes Point.Empty as the vertex, so GetSlideAdjustedDeadZone takes the control-location
    /// path and the control rectangle becomes the dead zone. The anchor is shown.
    /// </summary>
    public static Zaldaren.Design.IShape ForceCreateCalloutFromControlLocation(ITrainingSettings trainingSettings,
        IAction action, ISlideBase slide, IRecording recording, string text,
        System.Drawing.Rectangle controlLocation, int starttime, int duration)
    {
        return CreateCallout(true, trainingSettings, action, slide, recording, text, controlLocation, Point.Empty, starttime, duration, true);
    }

    /// <summary>
    /// Not forced: it returns null unless ShowHintCaptions is AlwaysShow.
    /// </summary>
    public static Zaldaren.Design.IShape CreateCalloutFromControlLocation(ITrainingSettings trainingSettings, IAction action,
        ISlideBase slide, IRecording recording, string text,
        System.Drawing.Rectangle controlLocation, int starttime, int duration)
    {
        return CreateCallout(false, trainingSettings, action, slide, recording, text, controlLocation, Point.Empty,
            starttime, duration, true);
    }

    /// <summary>
    /// Not forced and anchorless. The rectangle is used only as the area the callout must avoid.
    /// </summary>
    public static Zaldaren.Design.IShape CreateAnchorlessCalloutFromControlLocation(ITrainingSettings trainingSettings, IAction action,
        ISlideBase slide, IRecording recording, string text,
        System.Drawing.Rectangle deadZone, int starttime, int duration)
    {
        return CreateCallout(false, trainingSettings, action, slide, recording, text, deadZone, Point.Empty, starttime,
            duration, false);
    }

    /// <summary>
    /// Shared callout pipeline. force skips the hint-caption setting check. The callout shape is
    /// created only when the adjusted dead zone is not Rectangle.Empty; otherwise null is returned.
    /// </summary>
    private static Zaldaren.Design.IShape CreateCallout(bool force, ITrainingSettings trainingSettings, IAction action, ISlideBase slide, IRecording recording, string text,
        System.Drawing.Rectangle deadZone, Point vertex, int starttime, int duration, bool showAnchor,
        ObjectDirection direction = ObjectDirection.None)
    {
        if (!force && trainingSettings.ShowHintCaptions != HintCaptionSetting.AlwaysShow)
        {
            return null;
        }

        Zaldaren.Design.IShape shape = null;
        // Converts the vertex or the control rectangle into slide coordinates before any
        // placement, because every later step measures against the slide size.
        deadZone = GetSlideAdjustedDeadZone(action, vertex, deadZone, recording, slide);
        if (deadZone != System.Drawing.Rectangle.Empty)
        {
            shape = CreateCalloutShape(slide, text, starttime, duration);
            // Placement measures against the main slide even when the callout lives on a sub
            // slide, since the sub slide itself is not passed to the size checks. PlaceCallout
            // returns the anchor, so SetAnchor must run after it.
            var adjustedVertex = PlaceCallout(GetMainSlide(slide), shape, deadZone, showAnchor, direction);
            SetAnchor(shape, adjustedVertex, showAnchor);
        }

        return shape;
    }

    /// <summary>
    /// Does nothing if the renderer is not a callout renderer. With showAnchor false, only
    /// ShowVertex is cleared and the stored vertex is left as it was.
    /// </summary>
    private static void SetAnchor(Zaldaren.Design.IShape shape, Point vertex, bool showAnchor)
    {
        if (shape.Renderer is ICalloutBaseShapeRenderer renderer)
        {
            renderer.ShowVertex = showAnchor;
            if (showAnchor)
            {
                renderer.SetVertex(new PointF(vertex.X, vertex.Y));
            }
        }
    }

    /// <summary>
    /// Routes to the placement for the chosen dock. Only Top and Bottom receive the horizontal dock
    /// and the anchor flag. GetBestDocking only ever stores the four sides shown here.
    /// </summary>
    private static Point PlaceCallout(ISlide slide, Zaldaren.Design.IShape shape, System.Drawing.Rectangle deadZone, bool usingAnchor,
        ObjectDirection direction = ObjectDirection.None)
    {
        var point = Point.Empty;

        GetBestDocking(slide, deadZone, direction, out var bestDock, out var bestVertical, out var bestHorizontal);
        switch (bestDock)
        {
            case DockStyle.Top:
                point = PlaceAbove(slide, shape, deadZone, bestHorizontal, usingAnchor);
                break;

            case DockStyle.Bottom:
                point = PlaceBelow(slide, shape, deadZone, bestHorizontal, usingAnchor);
                break;
            // Left and right placement always centre the shape vertically on the anchor, whatever
            // the anchor flag says.
            case DockStyle.Left:
                point = PlaceLeft(slide, shape, deadZone);
                break;
            case DockStyle.Right:
                point = PlaceRight(slide, shape, deadZone);
                break;
        }

        return point;
    }

    /// <summary>
    /// Each space value is the area of the slide strip on one side of the dead zone: its depth
    /// times the full slide length along that edge. The largest area becomes bestDock. bestVertical
    /// is the larger of top and bottom, and bestHorizontal is the larger of left and right.
    /// </summary>
    private static void GetBestDocking(ISlide slide, System.Drawing.Rectangle deadZone, ObjectDirection direction,
        out DockStyle bestDock, out DockStyle bestVertical, out DockStyle bestHorizontal)
    {
        // Example on an 800x600 slide with dead zone (100,500,200,50): top 500*800=400000, bottom
        // 50*800=40000, left 100*600=60000, right 500*600=300000. The result is bestDock Top,
        // bestVertical Top and bestHorizontal Right.
        var topSpace = (int)Math.Round(deadZone.Top * (float)slide.Size.Width);
        var bottomSpace = (int)Math.Round(((float)slide.Size.Height - deadZone.Bottom) * slide.Size.Width);
        var leftSpace = (int)Math.Round(deadZone.Left * (float)slide.Size.Height);
        var rightSpace = (int)Math.Round(((float)slide.Size.Width - deadZone.Right) * slide.Size.Height);

        // The dictionary is keyed by area, so when two sides have equal areas the side added first
        // keeps the key, in the order Bottom, Top, Left, Right. A tie can therefore make
        // bestHorizontal come back as Top or Bottom.
        var dict = new Dictionary<int, DockStyle>();
        dict.Add(bottomSpace, DockStyle.Bottom);
        if (!dict.ContainsKey(topSpace))
        {
            dict.Add(topSpace, DockStyle.Top);
        }

        if (!dict.ContainsKey(leftSpace))
        {
            dict.Add(leftSpace, DockStyle.Left);
        }
        if (!dict.ContainsKey(rightSpace))
        {
            dict.Add(rightSpace, DockStyle.Right);
        }

        // Lookups cannot miss, because every computed area was either added or matched an existing
        // key.
        var vertical = Math.Max(topSpace, bottomSpace);
        var horizontal = Math.Max(leftSpace, rightSpace);
        bestDock = dict[Math.Max(vertical, horizontal)];
        // The direction argument is never read.
        bestVertical = dict[vertical];
        bestHorizontal = dict[horizontal];
    }

    /// <summary>
    /// Example: dead zone (100,50,40,20). Inflating by 4 gives right edge 144, so the anchor is
    /// (144,60). Inflating by 25 more gives 169, which becomes shape.Left. A shape 40 high then
    /// gets Top 60-20=40.
    /// </summary>
    private static Point PlaceRight(ISlide slide, Zaldaren.Design.IShape shape, System.Drawing.Rectangle deadZone)
    {
        deadZone.Inflate(anchorOffset, 0);
        var anchor = GetAnchor(new Point(deadZone.Right, deadZone.Top),
            new Point(deadZone.Right, deadZone.Bottom));
        deadZone.Inflate(offset, 0);
        shape.Left = deadZone.Right;
        // The shape is centred vertically on the anchor, then only its vertical position is pushed
        // back inside the stage.
        shape.Top = anchor.Y - shape.Height * 0.5f;
        PlaceHorizontally(slide, shape);
        return anchor;
    }

    /// <summary>
    /// Mirror of PlaceRight. The shape's right edge is put at the dead zone's left edge minus 4+25
    /// pixels, and the anchor is the midpoint of the inflated left edge.
    /// </summary>
    private static Point PlaceLeft(ISlide slide, Zaldaren.Design.IShape shape, System.Drawing.Rectangle deadZone)
    {
        deadZone.Inflate(anchorOffset, 0);
        var anchor = GetAnchor(new Point(deadZone.Left, deadZone.Top), new Point(deadZone.Left, deadZone.Bottom));
        deadZone.Inflate(offset, 0);
        shape.Left = deadZone.Left - shape.Width;
        shape.Top = anchor.Y - shape.Height * 0.5f;
        PlaceHorizontally(slide, shape);
        return anchor;
    }

    /// <summary>
    /// The anchor is the midpoint of the top edge moved up 4 pixels. The body's bottom edge sits 29
    /// pixels above the original zone.
    /// </summary>
    private static Point PlaceAbove(ISlide slide, Zaldaren.Design.IShape shape, System.Drawing.Rectangle deadZone, DockStyle horizontalDock, bool usingAnchor)
    {
        deadZone.Inflate(0, anchorOffset);
        var anchor = GetAnchor(new Point(deadZone.Left, deadZone.Top),
            new Point(deadZone.Right, deadZone.Top));
        deadZone.Inflate(0, offset);
        if (usingAnchor)
        {
            // Puts 70% of the width left of the anchor when the best horizontal dock is Left,
            // otherwise 30%. The argument is the bestHorizontal value from GetBestDocking.
            // Example: a width of 200 and the anchor at X=300 give Left=240.
            var multiplier = horizontalDock == DockStyle.Left ? 0.7f : 0.3f;
            shape.Left = anchor.X - shape.Width * multiplier;
        }
        else
        {
            // The inflation was vertical only, so deadZone.Left is still the original left edge,
            // and the anchorless callout lines up with the control's left side.
            shape.Left = deadZone.Left;
        }
        // The callout is placed fully above the zone. Only its horizontal position is corrected
        // afterwards, so it can still start above the slide's top edge.
        shape.Top = deadZone.Top - shape.Height;
        PlaceVertically(slide, shape);
        return anchor;
    }

    /// <summary>
    /// Mirror of PlaceAbove below the zone. It uses the same 0.7 or 0.3 split of the width around
    /// the anchor, and the body's top edge is 29 pixels below the original bottom edge.
    /// </summary>
    private static Point PlaceBelow(ISlide slide, Zaldaren.Design.IShape shape, System.Drawing.Rectangle deadZone, DockStyle horizontalDock, bool usingAnchor)
    {
        deadZone.Inflate(0, anchorOffset);
        var anchor = GetAnchor(new Point(deadZone.Left, deadZone.Bottom),
            new Point(deadZone.Right, deadZone.Bottom));
        deadZone.Inflate(0, offset);

        if (usingAnchor)
        {
            var multiplier = horizontalDock == DockStyle.Left ? 0.7f : 0.3f;
            shape.Left = anchor.X - shape.Width * multiplier;
        }
        else
        {
            shape.Left = deadZone.Left;
        }
        // After the second inflation, Bottom is the original bottom plus 4+25 pixels.
        shape.Top = deadZone.Bottom;
        PlaceVertically(slide, shape);
        return anchor;
    }

    /// <summary>
    /// Returns the midpoint of a vertical or horizontal segment, rounded to whole pixels. Example:
    /// (10,20) and (10,60) give top 20 plus 40/2, so (10,40). Points on neither the same X nor the
    /// same Y give Point.Empty.
    /// </summary>
    private static Point GetAnchor(Point p1, Point p2)
    {
        if (p1.X == p2.X)
        {
            var top = Math.Min(p1.Y, p2.Y);
            var modifier = (int)Math.Round((Math.Abs(p2.Y - p1.Y) / 2f));
            return new Point(p1.X, top + modifier);
        }

        if (p1.Y == p2.Y)
        {
            var left = Math.Min(p1.X, p2.X);
            var modifier = (int)Math.Round((Math.Abs(p2.X - p1.X) / 2f));
            return new Point(left + modifier, p1.Y);
        }

        return Point.Empty;
    }

    /// <summary>
    /// Builds a new 250 ms fade each time it is called, so entrance and exit never share one
    /// animation object.
    /// </summary>
    private static IShapeAnimation CreateFadeAnimation()
    {
        var animation = AnimationCreator.CreateAnimation(ShapeAnimation.Fade, false);
        animation.Duration = TimeSpan.FromMilliseconds(250);
        return animation;
    }

    /// <summary>
    /// Creates a rounded rectangular callout on the given slide or sub slide. It is shown only
    /// within the given start time and duration, uses the accent-1 colored callout style, is sized
    /// to its text, and fades in and out.
    /// </summary>
    private static Zaldaren.Design.IShape CreateCalloutShape(ISlideBase slide, string text, int starttime, int duration)
    {
        var shape = ShapeFactory.Create<RoundedRectangularCalloutShape>(slide);
        shape.AlwaysShow = false;
        shape.ShowUntilEnd = false;
        // The style is looked up from a freshly loaded style table on every call.
        var styles = QuickStyles.Load();
        shape.Appearance.QuickStyle = styles[QuickStyles.CalloutColoredFillAccent1];
        shape.StartTime = starttime;
        shape.Duration = duration;
        // The callout shape is used through its text box interface so that the shared text sizing
        // applies to it.
        Zaldaren.Design.Shapes.ITextBox textbox = shape;

        SetTextboxProperties(text, textbox);

        shape.Animations.Entrance = CreateFadeAnimation();
        shape.Animations.Exit = CreateFadeAnimation();
        return shape;
    }

    /// <summary>
    /// Sub slides resolve to their parent slide. Anything else is cast directly, so an ISlideBase
    /// that is neither a sub slide nor an ISlide throws InvalidCastException.
    /// </summary>
    private static Zaldaren.Design.ISlide GetMainSlide(ISlideBase slideBase)
    {
        Zaldaren.Design.ISlide mainSlide = null;
        if (slideBase is Zaldaren.Design.ISubSlide subSlide)
        {
            mainSlide = subSlide.Slide;
        }
        else
        {
            mainSlide = (Zaldaren.Design.ISlide)slideBase;
        }

        return mainSlide;
    }

    private static System.Drawing.Rectangle GetSlideAdjustedDeadZone(IAction action, Point vertex, System.Drawing.Rectangle deadZone,
        IRecording recording, ISlideBase slide)
    {
        // If a vertex is defined then expand zone to user's point
        if (vertex != Point.Empty)
        {
            // The vertex is given in recording client coordinates and is scaled from the recording
            // size to the slide size.
            vertex = recording.ClientPointToScreenLocation(slide.Size,
                recording.RecordingSize, vertex);
            // The result is a zero-sized rectangle at the point, so the anchor falls exactly on
            // it. A vertex of (0,0) equals Point.Empty and goes down the control path instead.
            deadZone = new System.Drawing.Rectangle(vertex.X, vertex.Y, 0, 0);
        }
        else
        {
            // The control rectangle is clipped to the action's recording rectangle first, then
            // mapped from that rectangle into slide coordinates.
            var intersection =
                System.Drawing.Rectangle.Intersect(deadZone, recording.GetRecordingRectangle(action));

            deadZone = recording.ControlLocationToScreenLocation(slide.Size,
                recording.GetRecordingRectangle(action),
                intersection);
        }

        return deadZone;
    }

    /// <summary>
    /// Removes each RTF bold-on marker (\b) and the next bold-off marker (\b0) after it from text,
    /// and records the start and end positions in the stripped text. Example: a\bX\b0c becomes aXc
    /// with range (1,2).
    /// </summary>
    private static List<Tuple<int, int>> GetBoldRanges(ref string text)
    {
        var list = new List<Tuple<int, int>>();
        while (text.IndexOf("\\b") >= 0)
        {
            var i = text.IndexOf("\\b");
            // The marker is removed before searching for \b0, so the search starting at i sees the
            // text that will remain.
            text = text.Substring(0, i) + text.Substring(i + 2, text.Length - i - 2);
            // If there is no matching \b0, the bold-on marker is still dropped and no range is
            // recorded.
            var j = text.IndexOf("\\b0", i);
            if (j >= 0)
            {
                list.Add(new Tuple<int, int>(i, j));
                text = text.Substring(0, j) + text.Substring(j + 3, text.Length - j - 3);
            }
        }

        return list;
    }

    /// <summary>
    /// Skipped for a null text box. The text is measured in a temporary editor, with the bold
    /// ranges applied, to get its natural width. The editor's state replaces the text, and the box
    /// is widened by 70 scaled units before it is fitted.
    /// </summary>
    private static void SetTextboxProperties(string text, Zaldaren.Design.Shapes.ITextBox tb)
    {
        if (tb != null)
        {
            tb.WrapText = true;
            tb.Autofit = Zaldaren.Enums.Autofit.Resize;
            int width = 0;
            using (var te = new TextEditor())
            {
                // The markers are stripped before loading, so the editor receives text without
                // them and bold is applied by range instead.
                var list = GetBoldRanges(ref text);
                te.LoadRtfOrState(text);
                // Matching the box's document scale makes the measured width agree with how the
                // box will render.
                te.Control.Document.Scale = tb.DocumentScaleFactor;
                foreach (var tuple in list)
                {
                    te.Control.Document.GetRange(tuple.Item1, tuple.Item2).Font.Bold = true;
                }

                // Width and state are read inside the using block, because the editor is disposed
                // at its end.
                width = te.Control.GetNaturalWidth(int.MaxValue);
                text = te.Control.Document.State;
            }
            tb.Text = text;
            // Example: natural width 180 at scale 1 gives width 250. The margins are then set to
            // 15 and the box resizes to fit the text.
            tb.Width = width + 70 * tb.DocumentScaleFactor;
            tb.Margins.SetAll(15);
            tb.ResizeToFitText();
        }
    }

    /// <summary>
    /// Uses the action's RTF description in the language set in the training settings as the text,
    /// and shows an anchor.
    /// </summary>
    public static Zaldaren.Design.IShape CreateHoverCalloutFromControlLocation(ITrainingSettings trainingSettings, IAction action,
        System.Drawing.Rectangle controlLocation, IStorylineRecordingSlide slide,
        IRecording recording, Zaldaren.Design.IShape hoverShape, int startTime, int duration)
    {
        return CreateHoverCallout(true, trainingSettings, action, action.ActionDescriptionRTF(trainingSettings.Language.Code),
            controlLocation, Point.Empty, slide, recording,
            hoverShape, startTime, duration);
    }

    /// <summary>
    /// Same as the other overload but takes caller-supplied text.
    /// </summary>
    public static Zaldaren.Design.IShape CreateHoverCalloutFromControlLocation(ITrainingSettings trainingSettings,
        IAction action, string text,
        System.Drawing.Rectangle controlLocation, IStorylineRecordingSlide slide,
        IRecording recording, Zaldaren.Design.IShape hoverShape, int startTime, int duration)
    {
        return CreateHoverCallout(true, trainingSettings, action, text,
            controlLocation, Point.Empty, slide, recording,
            hoverShape, startTime, duration);
    }

    /// <summary>
    /// Anchorless variant using the action's RTF description.
    /// </summary>
    public static Zaldaren.Design.IShape CreateAnchorlessHoverCalloutFromControlLocation(
        ITrainingSettings trainingSettings, IAction action,
        System.Drawing.Rectangle controlLocation, IStorylineRecordingSlide slide, IRecording recording,
        Zaldaren.Design.IShape hoverShape,
        int startTime, int duration)
    {
        return CreateHoverCallout(false, trainingSettings, action, action.ActionDescriptionRTF(trainingSettings.Language.Code),
            controlLocation, Point.Empty, slide,
            recording, hoverShape, startTime, duration);
    }

    /// <summary>
    /// Hover callouts are built only for text entry or clickable area shapes, and only when hint
    /// captions are set to show on hover; otherwise the result is null. cursorPosition is
    /// Point.Empty from every caller here, so the dead zone always comes from the control
    /// rectangle.
    /// </summary>
    private static Zaldaren.Design.IShape CreateHoverCallout(bool showAnchor, ITrainingSettings trainingSettings,
        IAction action, string text,
        System.Drawing.Rectangle deadzone, Point cursorPosition, IStorylineRecordingSlide slide,
        IRecording recording, Zaldaren.Design.IShape hoverShape, int startTime, int duration)
    {
        Zaldaren.Design.IShape shape = null;
        if ((hoverShape is ITextEntryBase || hoverShape is IClickableArea) &&
            trainingSettings.ShowHintCaptions == HintCaptionSetting.OnHover)
        {
            // A new sub slide named Hint Caption is created under the slide with the callout's
            // duration, and the callout is placed on it.
            var subslide = new Zaldaren.Design.SubSlide(slide.SubSlides);
            subslide.Name = "Hint Caption";
            subslide.Duration = duration;
            // force is true here, because the OnHover setting would otherwise fail the AlwaysShow
            // check inside CreateCallout.
            shape = CreateCallout(true, trainingSettings, action, subslide, recording,
                text, deadzone, cursorPosition,
                startTime, duration, showAnchor);
            if (shape != null && trainingSettings.ShowHintCaptions == HintCaptionSetting.OnHover)
            {
                ShowSubSlideOnHover(hoverShape, subslide);
            }
        }

        return shape;
    }

    /// <summary>
    /// Keeps the shape horizontally within the slide size. The right-edge check runs first and the
    /// left check runs last, so a shape wider than the slide ends with Left 10.
    /// </summary>
    private static void PlaceVertically(Zaldaren.Design.ISlide slide, Zaldaren.Design.IShape shape)
    {
        var slideRect = new System.Drawing.Rectangle(0, 0, slide.Size.Width, slide.Size.Height);
        if (shape.Right > slideRect.Right)
        {
            shape.Left = slideRect.Right - (shape.Width + 1);
        }

        // A negative left edge is replaced by a 10-pixel margin instead of 0.
        if (shape.Left < 0)
        {
            shape.Left = 10;
        }
    }

    /// <summary>
    /// Keeps the shape vertically within the slide's stage size, which is truncated to whole
    /// pixels. The top check runs last, so it wins when both checks apply.
    /// </summary>
    private static void PlaceHorizontally(Zaldaren.Design.ISlide slide, Zaldaren.Design.IShape shape)
    {
        var slideRect = new System.Drawing.Rectangle(0, 0, (int)slide.StageSize.Width, (int)slide.StageSize.Height);
        if (shape.Bottom > slideRect.Bottom)
        {
            shape.Top = slideRect.Bottom - (shape.Height + 1);
        }

        if (shape.Top < 0)
        {
            shape.Top = 10;
        }
    }

    /// <summary>
    /// Creates a centred rounded rectangle showing plain text, unless hint captions are not always
    /// shown and force is false, in which case it returns null.
    /// </summary>
    public static Zaldaren.Design.IShape CreateAlert(ITrainingSettings trainingSettings, Zaldaren.Design.ISlide slide, string text, int starttime, int duration, bool force = false)
    {
        if (!force && trainingSettings.ShowHintCaptions != HintCaptionSetting.AlwaysShow)
        {
            return null;
        }
        // Line breaks become RTF \line. CRLF is replaced first so that it turns into a single
        // break instead of leaving a stray carriage return.
        text = text.Replace("\r\n", "\\line ");
        text = text.Replace("\n", "\\line ");
        var shape = ShapeFactory.Create<RoundedRectangleShape>(slide);
        SetTextboxProperties(text, shape);
        // The text is set first, so Width and Height already fit it when the box is centred.
        // Example: an 800x600 slide and a 200x100 shape give Left 300 and Top 250.
        shape.Left = slide.Size.Width / 2f;
        shape.Top = slide.Size.Height / 2f;
        shape.Left = shape.Left - shape.Width / 2f;
        shape.Top = shape.Top - shape.Height / 2f;
        shape.StartTime = starttime;
        shape.Duration = duration;
        shape.Animations.Entrance = CreateFadeAnimation();
        shape.Animations.Exit = CreateFadeAnimation();
        // The style is applied after text sizing and positioning.
        var styles = QuickStyles.Load();
        shape.Appearance.QuickStyle = styles[QuickStyles.ModerateEffectAccent1];
        return shape;
    }

    /// <summary>
    /// Creates a full-slide free-form text-entry interaction whose only accepted answer is the
    /// action's end text, with its text box placed over the recorded control. It returns null when
    /// click boxes and keyboard inputs are disabled.
    /// </summary>
    public static ITextEntryBase CreateKeyboardTypingInput(ITrainingSettings trainingSettings, IStorylineRecordingSlide slide,
        IRecording recording, IKeyboardTypingAction action)
    {
        if (!trainingSettings.AddClickBoxesAndKeyboardInputs)
        {
            return null;
        }

        // The slide waits for the learner instead of advancing on its own.
        slide.AdvanceMode = AdvanceMode.ByUser;

        // A recorded control taller than 50 pixels is treated as multi-line even if the action
        // says otherwise.
        bool hasMultipleLine = action.MultiLine || action.ControlLocation.Height > 50;

        var interaction = ShapeFactory.Create<FreeFormTextEntryInteraction>(slide);

        interaction.CreateTextEntry();
        interaction.Left = 0;
        interaction.Top = 0;
        interaction.Width = slide.Size.Width;
        interaction.Height = slide.Size.Height;
        interaction.AddChoice(action.EndText);
        interaction.IsNew = false;
        // Zero attempts means unlimited. Other values are constrained to 1 to 10 before the cast.
        // Example: 15 becomes 10 and -3 becomes 1.
        if (trainingSettings.MaxAttempts == 0)
        {
            interaction.Attempts = InteractionAttempts.Unlimited;
        }
        else
        {
            interaction.Attempts =
                (InteractionAttempts)MathEx.Constrain(trainingSettings.MaxAttempts, 1, 10);
        }

        interaction.ShowInteractionCorrectFeedback = trainingSettings.ShowCorrectFeedback;
        interaction.ShowInteractionIncorrectFeedback = trainingSettings.ShowIncorrectFeedback;
        interaction.ShowInteractionTryAgainFeedback = trainingSettings.ShowTryAgainFeedback;
        interaction.TextBox.UserDefinedLocation = true;
        var shortcut = action.FirstShortcut;
        if (shortcut != Keys.None)
        {
            interaction.ShortcutKeys = shortcut;
        }

        // The rest of the setup styles the text box to look like the recorded control.
        var ks = interaction.TextBox;
        ks.Autofit = Zaldaren.Enums.Autofit.Resize;
        ks.MultiLine = hasMultipleLine;
        ks.SetFocusOnShow = true;
        var intersection =
            System.Drawing.Rectangle.Intersect(action.ControlLocation, recording.GetRecordingRectangle(action));
        // Shrinking by one pixel on each side keeps the box inside the control's border. Example:
        // (10,10,50,20) becomes (11,11,48,18).
        intersection.Inflate(-1, -1);

        var tablet = recording.ControlLocationToScreenLocation(slide.Size,
            recording.GetRecordingRectangle(action),
            intersection);

        ks.Location = tablet;
        ks.Pause = true;
        int toggleTextMarginHeight = 0;
        if (hasMultipleLine)
        {
            toggleTextMarginHeight = 4;
            ks.VerticalAlign = Zaldaren.Enums.VerticalAlign.Top;
        }
        else
        {
            ks.VerticalAlign = Zaldaren.Enums.VerticalAlign.Middle;
        }
        // Multi-line boxes get a 4-pixel top margin and top alignment. Single-line boxes have no
        // top margin and are centred vertically.
        ks.TextMarginLeft = anchorOffset;
        ks.TextMarginTop = toggleTextMarginHeight;
        ks.TextMarginRight = 0;
        ks.TextMarginBottom = 0;
        ks.Appearance.Margins = new Margins(0, 0, 0, 0);

        ks.Appearance.DefaultForeColor = action.FontColor;
        ks.Appearance.FillType = FillType.Solid;
        ks.Appearance.SolidFill.Color = action.BackgroundColor;
        ks.Appearance.LineType = LineType.None;
        ks.Appearance.DefaultFontName = action.ControlFont.Name;
        ks.Appearance.SetDefaultFontSize(action.ControlFont.Size);
        ks.Appearance.DefaultFontStyle = action.ControlFont.Style;
        // PlainText gets the raw start text, while Text gets the version with \line breaks. Pause
        // is set again after Text is assigned.
        ks.PlainText = action.StartText;
        var text = action.StartText;
        text = text.Replace("\r\n", "\\line ");
        text = text.Replace("\n", "\\line ");
        ks.Text = text;
        ks.Pause = true;
        return ks;
    }

    /// <summary>
    /// Wraps a rectangle at (10,10) with the given text in a modal sub slide. Both last 3000 ms,
    /// and the main timeline keeps running while the sub slide is shown.
    /// </summary>
    public static Zaldaren.Design.ISubSlide CreateFeedback(Zaldaren.Design.ISlide slide, string text, string containerText)
    {
        var shape = ShapeFactory.Create<RectangleShape>(slide);
        shape.Text = text;
        shape.Left = 10;
        shape.Top = 10;
        shape.Duration = 3000;
        var container = new Zaldaren.Design.SubSlide(slide.SubSlides);
        container.Duration = 3000;
        container.Shapes.Add(shape);
        container.Name = containerText;
        container.Modal = true;
        container.PauseMainTimeline = false;
        return container;
    }

    /// <summary>
    /// Creates a mouse cursor shape at a fixed position, or null when ShowMouse is off. Unlike the
    /// other cursor helpers it extends the slide's total duration to cover the cursor, and it does
    /// not open a timing update scope.
    /// </summary>
    public static IRecordingMouseCursorShape CreateCursorFixedPosition(IRecording recording, ITrainingSettings trainingSettings,
        IAction action, IStorylineRecordingSlide slide, bool hasClick, int starttime, int duration, StoryCursorInfo cursorInfo, Point position,
        bool clientPoint = false)
    {
        if (!trainingSettings.ShowMouse)
        {
            return null;
        }

        // Client points scale from the whole recording size. Otherwise the point is taken relative
        // to the action's recording rectangle.
        if (clientPoint)
        {
            position = recording.ClientPointToScreenLocation(slide.Size,
            recording.RecordingSize, position);
        }
        else
        {
            position = recording.PointToScreenLocation(slide.Size,
            recording.GetRecordingRectangle(action), position);
        }

        var cursorImageInfo = cursorInfo;

        // hasClick is passed as 1 or 0.
        var cursor = ShapeFactory.Create<RecordingMouseCursorShape>(
            shape => shape.Initialize(slide, hasClick ? 1 : 0, cursorImageInfo, position, true));

        cursor.AlwaysShow = false;
        cursor.ShowUntilEnd = false;
        cursor.StartTime = starttime;
        cursor.Duration = duration;
        cursor.BringToFront();
        // Only lengthens the slide; it never shortens it.
        if (slide.TotalDuration < cursor.EndTime)
        {
            slide.TotalDuration = cursor.EndTime;
        }

        return cursor;
    }

    /// <summary>
    /// Uses the story's I-beam cursor, placed by GetIBeamPosition at the start of the text control.
    /// </summary>
    public static IRecordingMouseCursorShape CreateTypingCursor(IRecording recording, ITrainingSettings trainingSettings, IAction action,
        IStorylineRecordingSlide slide, bool hasClick, int starttime, int duration, System.Drawing.Rectangle controlLocation)
    {
        if (!trainingSettings.ShowMouse)
        {
            return null;
        }

        var iBeamPos = GetIBeamPosition(action, slide, recording, controlLocation);
        var cursorInfo = slide.Story.CursorContext.IBeamCursor;

        var cursor = ShapeFactory.Create<RecordingMouseCursorShape>(
            shape => shape.Initialize(slide, hasClick ? 1 : 0, cursorInfo, iBeamPos));

        SetCursorProperties(slide, cursor, starttime, duration);
        return cursor;
    }

    /// <summary>
    /// Clips the control to the recording rectangle, shrinks it by one pixel, converts it to slide
    /// coordinates, then returns a point 3 pixels left of its left edge and half way down. Example:
    /// converted box (200,100,80,24) gives (197,112).
    /// </summary>
    public static Point GetIBeamPosition(IAction action, IStorylineRecordingSlide slide, IRecording recording, System.Drawing.Rectangle controlLocation)
    {
        controlLocation = System.Drawing.Rectangle.Intersect(controlLocation, recording.GetRecordingRectangle(action));
        controlLocation.Inflate(-1, -1);
        var tablet = recording.ControlLocationToScreenLocation(slide.Size,
            recording.GetRecordingRectangle(action),
            controlLocation);
        return new Point(tablet.Left - 3, (int)Math.Round(tablet.Top + (tablet.Height / 2f)));
    }

    /// <summary>
    /// force shows the cursor even when ShowMouse is off.
    /// </summary>
    public static IRecordingMouseCursorShape CreateCursor(ITrainingSettings trainingSettings, IStorylineRecordingSlide slide, bool hasClick,
        int starttime, int duration, StoryCursorInfo cursorInfo, bool force = false)
    {
        if (trainingSettings.ShowMouse || force)
        {
            var cursor = ShapeFactory.Create<RecordingMouseCursorShape>(
                shape => shape.Initialize(slide, hasClick ? 1 : 0, cursorInfo));
            SetCursorProperties(slide, cursor, starttime, duration);
            return cursor;
        }

        return null;
    }

    /// <summary>
    /// Groups the cursor's timing changes in one timing update on the slide. The finally block
    /// closes the scope even if a setter throws, but only when a scope was actually returned.
    /// </summary>
    private static void SetCursorProperties(IStorylineRecordingSlide slide, IRecordingMouseCursorShape cursor, int starttime, int duration)
    {
        var changeScope = slide.BeginTimingUpdate(nameof(ActionShapeHelper) + ": " + nameof(SetCursorProperties), true);
        try
        {
            cursor.AlwaysShow = false;
            cursor.ShowUntilEnd = false;
            cursor.Duration = duration;
            cursor.StartTime = starttime;
            cursor.BringToFront();
        }
        finally
        {
            if (changeScope != null)
            {
                slide.EndTimingUpdate(changeScope, true, true);
            }
        }
    }

    /// <summary>
    /// Draws a translucent light-blue box, alpha 100 of 255, with an opaque 2-pixel border over the
    /// part of the bounds inside the recording rectangle. It returns null when highlight boxes are
    /// disabled.
    /// </summary>
    public static Zaldaren.Design.IShape CreateHighlightBox(ITrainingSettings trainingSettings, IAction action, Zaldaren.Design.ISlide slide, IRecording recording,
        System.Drawing.Rectangle bounds, int startTime, int duration)
    {
        if (!trainingSettings.AddClickHighlightBoxes)
        {
            return null;
        }

        var shape = ShapeFactory.Create<RectangleShape>(slide);
        var intersection =
            System.Drawing.Rectangle.Intersect(bounds, recording.GetRecordingRectangle(action));

        var tablet = recording.ControlLocationToScreenLocation(slide.Size,
            recording.GetRecordingRectangle(action), intersection);
        shape.Left = tablet.X;
        shape.Top = tablet.Y;
        shape.Width = tablet.Width;
        shape.Height = tablet.Height;
        shape.AlwaysShow = false;
        shape.ShowUntilEnd = false;
        shape.StartTime = startTime;
        shape.Duration = duration;
        shape.Appearance.FillType = FillType.Solid;
        shape.Appearance.SolidFill.Color = System.Drawing.Color.FromArgb(100, System.Drawing.Color.LightBlue);
        shape.Appearance.SolidLine.Color = System.Drawing.Color.FromArgb(255, System.Drawing.Color.LightBlue);
        shape.Appearance.LineType = LineType.Solid;
        shape.Appearance.LineStyle.LineWidth = 2;
        shape.Animations.Entrance = CreateFadeAnimation();
        shape.Animations.Exit = CreateFadeAnimation();
        return shape;
    }

    /// <summary>
    /// Adds a slide-start trigger that shows the sub slide. The same GUID is written as both the
    /// show and the hide target.
    /// </summary>
    public static void ShowSubSlideOnSlideStart(Zaldaren.Design.ISlide slide, Zaldaren.Design.ISubSlide subslide)
    {
        var trigger = TriggerBaseCreator.Create();
        trigger.Data.OnStringEvent = "OnStart";
        trigger.Data.Action = Action.showSubSlide;
        trigger.Data.ShowSubSlideGuid = subslide.Guid;
        trigger.Data.HideSubSlideGuid = subslide.Guid;
        slide.Triggers.Add(trigger);
    }

    /// <summary>
    /// Same as the slide-start trigger, but fires when the mouse hovers over the given shape.
    /// </summary>
    public static void ShowSubSlideOnHover(Zaldaren.Design.IShape hoverShape, Zaldaren.Design.ISubSlide subslide)
    {
        var trigger = TriggerBaseCreator.Create();
        trigger.Data.OnStringEvent = "OnMouseHover";
        trigger.Data.Action = Action.showSubSlide;
        trigger.Data.ShowSubSlideGuid = subslide.Guid;
        trigger.Data.HideSubSlideGuid = subslide.Guid;
        hoverShape.Triggers.Add(trigger);
    }

    /// <summary>
    /// Sets only the show target and returns the trigger so the caller can change it further.
    /// </summary>
    public static ITriggerBase ShowSubSlideOnEvent(Zaldaren.Design.IShape shape, Zaldaren.Design.ISubSlide subslide, string evt)
    {
        var trigger = TriggerBaseCreator.Create();
        trigger.Data.OnStringEvent = evt;
        trigger.Data.Action = Action.showSubSlide;
        trigger.Data.ShowSubSlideGuid = subslide.Guid;
        shape.Triggers.Add(trigger);
        return trigger;
    }

    /// <summary>
    /// Returns null when click boxes are disabled. Otherwise it sets the slide to advance by user
    /// and builds either an interaction choice or a standalone hotspot, depending on the training
    /// settings.
    /// </summary>
    public static IClickableAreaRectangleShape CreateClickAction(ITrainingSettings trainingSettings, IStorylineRecordingSlide slide, IAction action,
        IRecording recording, string evt)
    {
        if (!trainingSettings.AddClickBoxesAndKeyboardInputs)
        {
            return null;
        }

        // The advance mode is changed before either builder runs, so it stays changed even if the
        // builder returns null.
        slide.AdvanceMode = AdvanceMode.ByUser;
        IClickableAreaRectangleShape clickableArea = null;
        if (trainingSettings.UseInteractionForClickBoxesAndKeyboardInputs)
        {
            clickableArea = CreateClickActionAsInteraction(trainingSettings, slide, action, recording);
        }
        else
        {
            clickableArea = CreateClickActionAsHotspot(trainingSettings, slide, action, recording);
        }

        return clickableArea;
    }

    /// <summary>
    /// Builds a clickable area on an action slide and wires its success and failure triggers. The
    /// area is created full-slide and then moved onto the recorded control; unlike the text entry,
    /// the rectangle is not shrunk.
    /// </summary>
    private static IClickableAreaRectangleShape CreateClickActionAsHotspot(ITrainingSettings trainingSettings,
        IStorylineRecordingSlide slide,
        IAction action, IRecording recording)
    {
        // Slides that are not action slides get no hotspot, and nothing is created for them.
        if (slide is not IActionSlide asslide) return null;
        var clickArea = ShapeFactory.Create<ClickableAreaRectangleShape>((area) => area.Initialize(slide, true));
        clickArea.Left = 0;
        clickArea.Top = 0;
        clickArea.Width = slide.Size.Width;
        clickArea.Height = slide.Size.Height;
        clickArea.UseHandCursor = trainingSettings.ShowHandCursorWhenHovering;
        var intersection =
            System.Drawing.Rectangle.Intersect(action.ControlLocation, recording.GetRecordingRectangle(action));
        var tablet = recording.ControlLocationToScreenLocation(slide.Size,
            recording.GetRecordingRectangle(action),
            intersection);
        clickArea.Location = tablet;
        clickArea.UserDefinedLocation = true;
        AddSuccessTriggersForHotspot(asslide, clickArea, action, trainingSettings);
        AddFailureTriggersForHotspot(asslide, clickArea, action, trainingSettings);
        return clickArea;
    }

    /// <summary>
    /// Adds the try-again sub slide and its click-outside trigger only when try-again feedback is
    /// enabled. The trigger is attached to the slide, not to the hotspot.
    /// </summary>
    private static void AddFailureTriggersForHotspot(IActionSlide slide, IClickableAreaRectangleShape shape,
        IAction action, ITrainingSettings trainingSettings)
    {
        if (trainingSettings.ShowTryAgainFeedback)
        {
            var failureSubslide = InteractionBase.CreateSubSlide(slide, FeedbackSlideType.TryAgain, false, shape, Guid.Empty);
            var trigger = GetShowSubSlideOnClickOutsideTrigger(new List<Zaldaren.Design.IShape>() { shape },
                TriggerType.Internal, failureSubslide);
            slide.Triggers.Add(trigger);
        }
    }

    /// <summary>
    /// Builds a trigger that shows the given sub slide when a click lands outside every shape in
    /// the list.
    /// </summary>
    private static ITriggerBase GetShowSubSlideOnClickOutsideTrigger(
        List<Zaldaren.Design.IShape> excludeShapes, TriggerType triggerType, Zaldaren.Design.ISubSlide failureSubslide)
    {
        var trigger = TriggerBaseCreator.Create(String.Empty, triggerType);
        trigger.Data.OnStringEvent = "OnClicksOutSide";
        trigger.Data.Action = Action.showSubSlide;
        trigger.Data.ShowSubSlideGuid = failureSubslide.Guid;

        foreach (var shape in excludeShapes)
        {
            trigger.Data.ClickOutSideObjectGuids.Add(shape.Guid);
        }

        return trigger;
    }

    /// <summary>
    /// The correct-feedback sub slide is always created. Both the with-animation and
    /// without-animation success triggers are stored on the slide together with the hotspot GUID,
    /// and the slide is then asked to refresh its animation triggers.
    /// </summary>
    private static void AddSuccessTriggersForHotspot(IActionSlide slide, IClickableAreaRectangleShape shape, IAction action,
        ITrainingSettings trainingSettings)
    {
        var successSubslide = InteractionBase.CreateSubSlide(slide, FeedbackSlideType.Correct, false, shape, Guid.Empty);

        var showTrigger = CreateShowAnimationTrigger(slide, shape, successSubslide, action, trainingSettings);
        var dontShowTrigger = CreateDontShowAnimationTrigger(slide, shape, successSubslide, action, trainingSettings);

        slide.ShowAnimationTrigger = showTrigger;
        slide.DontShowAnimationTrigger = dontShowTrigger;
        slide.TryHotspotGuid = shape.Guid;
        slide.UpdateShowAnimationTriggers(true);
    }

    private static ITriggerBase CreateDontShowAnimationTrigger(IActionSlide slide, IClickableAreaRectangleShape shape,
        Zaldaren.Design.ISubSlide successSubslide, IAction action, ITrainingSettings trainingSettings)
    {
        return CreateAnimationTrigger(slide, shape, successSubslide,
            action, trainingSettings, false);
    }

    private static ITriggerBase CreateShowAnimationTrigger(IActionSlide slide, IClickableAreaRectangleShape shape,
        Zaldaren.Design.ISubSlide successSubslide, IAction action, ITrainingSettings trainingSettings)
    {
        return CreateAnimationTrigger(slide, shape, successSubslide,
            action, trainingSettings, true);
    }

    /// <summary>
    /// Builds the trigger that fires on the hotspot's click event and returns it without attaching
    /// it. If correct feedback is on, the follow-up shows the success sub slide; otherwise it jumps
    /// to the next slide.
    /// </summary>
    private static ITriggerBase CreateAnimationTrigger(IActionSlide slide, IClickableAreaRectangleShape shape,
        Zaldaren.Design.ISubSlide successSubslide, IAction action, ITrainingSettings trainingSettings, bool showAnimation)
    {
        ITriggerBase trigger1 = null;
        Zaldaren.Design.IShape shapeToAttachEvent = shape;
        string evt = GetTriggerClickEventFromAction(action);
        // For the animation variant with an action sub frame, the returned trigger plays the sub
        // frame's video on click, and the follow-up is moved to the sub frame's media-complete
        // event.
        if (showAnimation && slide.ActionSubFrame != null)
        {
            trigger1 = TriggerBaseCreator.Create(String.Empty, default(TriggerType));
            trigger1.Data.OnStringEvent = evt;
            trigger1.Data.ActionSubType = ActionSubType.MediaVideo;
            trigger1.Data.Action = Action.playMedia;
            trigger1.Data.PlayVideoGuid = slide.ActionSubFrame.Guid;
            // The follow-up trigger is attached to the sub frame here, because only the video
            // trigger is handed back to the caller.
            shapeToAttachEvent = slide.ActionSubFrame;
            evt = "OnMediaComplete"; // Make sure the events get attached to animation. 
        }

        if (trainingSettings.ShowCorrectFeedback)
        {
            var trigger2 = TriggerBaseCreator.Create(String.Empty, TriggerType.Internal);
            trigger2.Data.OnStringEvent = evt;
            trigger2.Data.Action = Action.showSubSlide;
            trigger2.Data.ShowSubSlideGuid = successSubslide.Guid;
            // Without the video step the follow-up itself is the returned trigger, so it fires
            // directly on the click event.
            if (trigger1 == null)
            {
                trigger1 = trigger2;
            }
            else
            {
                shapeToAttachEvent.Triggers.Add(trigger2);
            }
        }
        else
        {
            var trigger2 = TriggerBaseCreator.Create(String.Empty, TriggerType.Internal);
            trigger2.Data.OnStringEvent = evt;
            trigger2.Data.Action = Action.jumpToSlide;
            trigger2.Data.ActionSubType = ActionSubType.JumpToNext;
            if (trigger1 == null)
            {
                trigger1 = trigger2;
            }
            else
            {
                shapeToAttachEvent.Triggers.Add(trigger2);
            }
        }

        // Runs for both variants whenever a sub frame exists, after any media-complete trigger has
        // been attached.
        if (slide.ActionSubFrame != null)
        {
            slide.ActionSubFrame.SaveMediaCompleteTriggerReferences();
        }

        return trigger1;
    }

    /// <summary>
    /// Maps the action to a trigger event name. Single clicks give OnRightClick for a right click
    /// and OnClick otherwise; other actions give OnDoubleClick for any double click and OnClick
    /// otherwise.
    /// </summary>
    private static string GetTriggerClickEventFromAction(IAction action)
    {
        if (IsSingleClick(action))
        {
            if (IsRightClick(action))
            {
                return "OnRightClick";
            }
            else
            {
                return "OnClick";
            }
        }
        else
        {
            if (IsDoubleClick(action))
            {
                return "OnDoubleClick";
            }
            else
            {
                return "OnClick";
            }
        }

    }

    private static bool IsSingleClick(IAction action)
    {
        if (action is ISingleClickAction)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only single-click actions can count as right clicks.
    /// </summary>
    private static bool IsRightClick(IAction action)
    {
        if (action is ISingleClickAction c && c.ActionType == ActionType.RightClick)
        {
            return true;
        }

        return false;
    }

    private static bool IsDoubleClick(IAction action)
    {
        // Every button's double click maps to the double-click event.
        if (action is IClickAction c && (c.ActionType == ActionType.LeftDoubleClick ||
                                         c.ActionType == ActionType.RightDoubleClick ||
                                         c.ActionType == ActionType.MiddleDoubleClick ||
                                         c.ActionType == ActionType.OtherDoubleClick))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Creates a full-slide hotspot interaction whose submission type follows the click kind, then
    /// adds the recorded control as its only correct choice, worth 1 point. It returns null if the
    /// added choice is not a clickable area rectangle.
    /// </summary>
    private static IClickableAreaRectangleShape CreateClickActionAsInteraction(ITrainingSettings trainingSettings, IStorylineRecordingSlide slide,
        IAction action, IRecording recording)
    {
        var interaction = ShapeFactory.Create<CaptureHotspotInteraction>(slide);
        interaction.ShowHandCursor = false;
        interaction.IsNew = false;
        bool isSingleClick = IsSingleClick(action);
        bool isDoubleClick = IsDoubleClick(action);
        bool isRightClick = IsRightClick(action);
        var submission = InteractionSubmissionType.OnClick;
        // Right-click is checked first. Any other single click stays OnClick.
        if (isSingleClick && isRightClick) submission = InteractionSubmissionType.OnRightClick;
        else if (isDoubleClick) submission = InteractionSubmissionType.OnDoubleClick;
        interaction.SubmissionType = submission;
        if (trainingSettings.MaxAttempts == 0)
        {
            interaction.Attempts = InteractionAttempts.Unlimited;
        }
        else
        {
            interaction.Attempts =
                (InteractionAttempts)MathEx.Constrain(trainingSettings.MaxAttempts, 1, 10);
        }

        interaction.Left = 0;
        interaction.Top = 0;
        interaction.Width = slide.Size.Width;
        interaction.Height = slide.Size.Height;
        interaction.ShowInteractionCorrectFeedback = trainingSettings.ShowCorrectFeedback;
        interaction.ShowInteractionIncorrectFeedback = trainingSettings.ShowIncorrectFeedback;
        interaction.ShowInteractionTryAgainFeedback = trainingSettings.ShowTryAgainFeedback;

        var intersection =
            System.Drawing.Rectangle.Intersect(action.ControlLocation, recording.GetRecordingRectangle(action));
        var regionRectangle = recording.ControlLocationToScreenLocation(slide.Size,
            recording.GetRecordingRectangle(action), intersection);
        // The hand cursor is turned off on the interaction, but the choice itself follows the
        // training setting.
        if (interaction.AddChoice(regionRectangle) is IClickableAreaRectangleShape clickableArea)
        {
            var scoringData = clickableArea.GetScoringDataInstance();
            scoringData.Correct = true;
            scoringData.Points = 1;
            clickableArea.UserDefinedLocation = true;
            clickableArea.Location = regionRectangle;
            clickableArea.UseHandCursor = trainingSettings.ShowHandCursorWhenHovering;
            return clickableArea;
        }

        return null;
    }

    /// <summary>
    /// Creates a full-slide shortcut-keys interaction for the action's first shortcut. It returns
    /// false without changes when inputs are disabled, and true once the interaction exists.
    /// </summary>
    public static bool CreateShortcutTrigger(ITrainingSettings trainingSettings, IStorylineRecordingSlide slide, Zaldaren.Design.IShape shape,
        IKeyboardShortcutAction action)
    {
        if (!trainingSettings.AddClickBoxesAndKeyboardInputs)
        {
            return false;
        }

        slide.AdvanceMode = AdvanceMode.ByUser;
        var interaction = ShapeFactory.Create<ShortcutKeysInteraction>(slide);
        interaction.Left = 0;
        interaction.Top = 0;
        interaction.Width = slide.Size.Width;
        interaction.Height = slide.Size.Height;
        interaction.IsNew = false;
        if (trainingSettings.MaxAttempts == 0)
        {
            interaction.Attempts = InteractionAttempts.Unlimited;
        }
        else
        {
            interaction.Attempts =
                (InteractionAttempts)MathEx.Constrain(trainingSettings.MaxAttempts, 1, 10);
        }

        interaction.ShowInteractionCorrectFeedback = trainingSettings.ShowCorrectFeedback;
        interaction.ShowInteractionIncorrectFeedback = trainingSettings.ShowIncorrectFeedback;
        interaction.ShowInteractionTryAgainFeedback = trainingSettings.ShowTryAgainFeedback;
        var shortcut = action.Shortcut.FirstShortcut;
        if (shortcut != Keys.None)
        {
            interaction.ShortcutKeys = shortcut;
        }

        return true;
    }

    /// <summary>
    /// Appends a new slide to the scene holding a graded results interaction sourced from the
    /// screen recording, but only when the settings request a result slide.
    /// </summary>
    internal static void CreateResultSlide(Zaldaren.Design.IScene scene, ITrainingSettings trainingSettings)
    {
        if (trainingSettings.CreateResultSlide)
        {
            var resultInteraction = ShapeFactory.Create<ResultsInteraction>(scene.Slides.New());
            resultInteraction.CreateResultSlideShapes(ResultSlideType.Graded);
            resultInteraction.Source = ResultsInteractionSource.ScreenRecording;
            resultInteraction.ReportResultSlideInsertion();
        }
    }
}
