/*
 * Reads and writes the formatting settings of the current shape selection for ribbon controls, for
 * mouse cursor, marker, dial and slider shapes. Each member reads the selection again through
 * Shapes and filters it by interface type. A getter either folds the per-shape values into one
 * displayed value, mostly through GetConsistentValue, or scans the shapes by hand. A setter writes
 * the new value to each matching shape. Undo is recorded either per shape with AddHistory or as
 * one step through BeginUndoGrouping, and a few setters record none. The static Last...Color
 * properties keep a color apart from the selection and raise their event only when it changes.
 */
using Enums = Zaldaren.Enums;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Enums;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Controls.Dials;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI.Ribbon;
using ElbeLia.Shapes.Controls;
using ElbeLia.Design.UI.Ribbon;
using Zaldaren.Undo;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ElbeLia.Properties.CaptureResources;

namespace ElbeLia.Design.UI.Ribbon
{

    /// <summary>
    /// Keeps no selection of its own. Apart from the remembered Last...Color fields and the cached
    /// face builder, every value lives in the shapes that FormatterContext.Shapes hands out.
    /// </summary>
    public static class exFormatterContext
    {

        /// <summary>
        /// String keys, one per color context. Each value is its constant's name without the
        /// ColorContext prefix. They are public constants, so any code that uses them compiles the
        /// literal strings in.
        /// </summary>
        public const string ColorContextMarkerIconColor = "MarkerIconColor";
        public const string ColorContextMarkerFillColor = "MarkerFillColor";
        public const string ColorContextMarkerOutlineColor = "MarkerOutlineColor";
        public const string ColorContextSliderFillColor = "SliderFillColor";
        public const string ColorContextSliderOutlineColor = "SliderOutlineColor";
        public const string ColorContextDialFaceFillColor = "DialFaceFillColor";
        public const string ColorContextDialFaceOutlineColor = "DialFaceOutlineColor";
        public const string ColorContextThreeSixtyDegreeMediaMarkerAccentColor = "ThreeSixtyDegreeMediaMarkerAccentColor";
        public const string ColorContextThreeSixtyDegreeMediaMarkerMediaAccentColor = "ThreeSixtyDegreeMediaMarkerMediaAccentColor";
        public const string ColorContextThreeSixtyDegreeImageHotspotColor = "ThreeSixtyDegreeImageHotspotColor";

        /// <summary>
        /// Backing field for the lazily built DialFaceQuickStyleBuilder property below. Once
        /// created, the same builder serves every later call of the dial face fill setter.
        /// </summary>
        private static DialFaceQuickStyleBuilder dialFaceQuickStyleBuilder;

        /// <summary>
        /// Setting this replaces the selection held by FormatterContext, so every getter and setter
        /// here then works on the new list. Several members copy it into a local first, so that a
        /// count check and the loop after it see the same list.
        /// </summary>
        public static IReadOnlyList<IShape> Shapes
        {
            get { return FormatterContext.Shapes; }
            set { FormatterContext.Shapes = value; }
        }

        #region Shape Actions

        /// <summary>
        /// Each caller wraps the returned group in a using block, so the group is disposed when the
        /// loop ends, even if a shape throws part way through. The resource string passed as
        /// actionName names the grouped step.
        /// </summary>
        private static IUndoGroup BeginUndoGrouping(string actionName) => FormatterContext.BeginUndoGrouping(actionName);

        /// <summary>
        /// Runs the action on each selected shape that implements T, in selection order, and skips
        /// all others. It records no undo history. Its only callers are the part-selection toggles
        /// for marker labels, dial faces and slider tracks.
        /// </summary>
        private static void ActOnSelectedShapes<T>(Action<T> action)
        {
            foreach (var item in Shapes.OfType<T>())
            {
                action(item);
            }
        }

        #endregion

        #region Cursor Helpers

        /// <summary>
        /// The getter looks only at the first cursor shape in the selection. With cursor A set to
        /// Effect1 and cursor B set to None it reports true. With no cursor selected it reports
        /// false.
        /// </summary>
        public static bool MouseHasClickEffect
        {
            get
            {
                var cursor = Cursor;
                return cursor != null && cursor.MouseEffect != MouseEffect.None;
            }
            set
            {
                var selectedShapes = Shapes;
                if (selectedShapes.Count > 0)
                {
                    foreach (var shape in selectedShapes)
                    {
                        var cursorShape = shape as IMouseCursorShape;
                        if (cursorShape != null)
                        {
                            // A history entry is added for every cursor, even when its effect
                            // already matches the requested value. Turning the effect on always
                            // selects Effect1, whatever effect was set before.
                            cursorShape.AddHistory(Resources.ShowClickEffects);
                            if (value)
                            {
                                cursorShape.MouseEffect = Enums.MouseEffect.Effect1;
                            }
                            else
                            {
                                cursorShape.MouseEffect = Enums.MouseEffect.None;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Like MouseHasClickEffect, this reads only the first cursor and reports None when no
        /// cursor is selected. So "no cursor" and "cursor without an effect" look the same here;
        /// MouseSelected tells them apart.
        /// </summary>
        public static Enums.MouseEffect MouseEffect
        {
            get
            {
                var cursor = Cursor;
                return cursor != null
                    ? cursor.MouseEffect
                    : Enums.MouseEffect.None;
            }
        }

        /// <summary>
        /// Returns the first selected shape that implements IMouseCursorShape, in selection order,
        /// or null if there is none. It is computed again on every read, so it follows changes to
        /// Shapes at once.
        /// </summary>
        public static IMouseCursorShape Cursor
        {
            get { return Shapes.OfType<IMouseCursorShape>().FirstOrDefault(); }
        }

        /// <summary>
        /// True as soon as any selected shape is a cursor, whatever else is selected with it.
        /// </summary>
        public static bool MouseSelected => Cursor != null;

        /// <summary>
        /// A straight path is stored as PathCurved false. Each flag is lifted to bool? and folded
        /// by GetConsistentValue, and the getter returns true only when that result is false. A
        /// null result gives false.
        /// </summary>
        public static bool MouseStraightPath
        {
            get
            {
                var straightLine = Shapes
                    .OfType<IMouseCursorShape>()
                    .Select(mouse => (bool?)mouse.PathCurved)
                    .GetConsistentValue();
                return straightLine == false && straightLine != null;
            }
            set
            {
                foreach (var shape in Shapes)
                {
                    var cursorShape = shape as IMouseCursorShape;
                    // This value depends only on value, not on the shape. Asking for a straight
                    // path stores PathCurved false, and asking for a curved one stores true. Only
                    // cursors whose flag actually changes get a history entry.
                    var cursorPathCurvedShouldTrigger = value == false;
                    if (cursorShape != null
                     && cursorShape.PathCurved != cursorPathCurvedShouldTrigger)
                    {
                        cursorShape.AddHistory(Resources.StraightPointerPath);
                        cursorShape.PathCurved = cursorPathCurvedShouldTrigger;
                    }
                }
            }
        }

        /// <summary>
        /// Folds the cursors' CursorAccelerated flags into a BoolState by hand and returns true
        /// only for BoolState.True. Cursors true and true give True, so true. Cursors true and
        /// false turn Indeterminate at the second cursor and stop, giving false. Shapes with no
        /// cursor among them leave Indeterminate, also false. An empty selection sets False.
        /// </summary>
        public static bool MouseReduceSpeedBeforeClick
        {
            get
            {
                var reduceClickSpeedIsSelected = BoolState.Indeterminate;
                var selectedShapes = Shapes;
                if (selectedShapes.Count > 0)
                {
                    foreach (var shape in selectedShapes)
                    {
                        var cursorShape = shape as IMouseCursorShape;
                        if (cursorShape != null)
                        {
                            // The first cursor seeds the state. Each flag is compared with ==
                            // true, so any value not equal to true counts as False. Later cursors
                            // can only keep the state or turn it Indeterminate.
                            if (reduceClickSpeedIsSelected == BoolState.Indeterminate)
                            {
                                reduceClickSpeedIsSelected = cursorShape.CursorAccelerated == true
                                    ? BoolState.True
                                    : BoolState.False;
                            }
                            else if ((cursorShape.CursorAccelerated == true ? BoolState.True : BoolState.False) != reduceClickSpeedIsSelected)
                            {
                                reduceClickSpeedIsSelected = BoolState.Indeterminate;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    reduceClickSpeedIsSelected = BoolState.False;
                }

                return reduceClickSpeedIsSelected == BoolState.True;
            }
            // Stores value directly in CursorAccelerated. Only cursors whose flag differs get a
            // history entry and the change; the others are left untouched.
            set
            {
                foreach (var shape in Shapes)
                {
                    var cursorShape = shape as IMouseCursorShape;
                    if (cursorShape != null && cursorShape.CursorAccelerated != value)
                    {
                        cursorShape.AddHistory(Resources.ReduceSpeedBeforeClick);
                        cursorShape.CursorAccelerated = value;
                    }
                }
            }
        }

        #endregion

        #region Marker Helpers

        /// <summary>
        /// Returns the Appearance of the first selected marker only. The ?. returns null instead of
        /// throwing when the selection holds no marker.
        /// </summary>
        public static IAppearance MarkerAppearance
        {
            get { return Shapes.OfType<IMarkerShape>().FirstOrDefault()?.Appearance; }
        }

        /// <summary>
        /// SkipWhile drops only the leading markers whose animation is None. For markers None, X, X
        /// the sequence passed on is X, X, while X, None keeps both entries. None is also the
        /// argument given to GetConsistentValue.
        /// </summary>
        public static MarkerAnimation MarkerAnimation
        {
            get
            {
                return Shapes
                    .OfType<IMarkerShape>()
                    .Select(marker => marker.MarkerAnimation)
                    .SkipWhile(animation => animation == MarkerAnimation.None)
                    .GetConsistentValue(MarkerAnimation.None);
            }
            set
            {
                foreach (var shape in Shapes)
                {
                    var markerShape = shape as IMarkerShape;
                    // Markers that already have the requested animation are left alone and get no
                    // history entry.
                    if (markerShape != null && markerShape.MarkerAnimation != value)
                    {
                        markerShape.AddHistory(Resources.Animation);
                        markerShape.MarkerAnimation = value;
                    }
                }
            }
        }

        /// <summary>
        /// Each flag is lifted to bool? so that GetConsistentValue can return null. A null result
        /// is shown as false, the same as markers that all have CloseOthers off.
        /// </summary>
        public static bool MarkerCloseOthers
        {
            get
            {
                return Shapes
                    .OfType<IMarkerShape>()
                    .Select(marker => (bool?)marker.CloseOthers)
                    .GetConsistentValue() ?? false;
            }
            set
            {
                foreach (var shape in Shapes)
                {
                    var markerShape = shape as IMarkerShape;
                    if (markerShape != null && markerShape.CloseOthers != value)
                    {
                        markerShape.AddHistory(Resources.CloseMarkers);
                        markerShape.CloseOthers = value;
                    }
                }
            }
        }

        /// <summary>
        /// Maps each marker's AudioOnly flag to True or False. The first argument depends on the
        /// selection size: False when nothing is selected, Indeterminate otherwise. Indeterminate
        /// is also passed as the second argument.
        /// </summary>
        public static BoolState MarkerAudioOnly
        {
            get
            {
                var selectedShapes = Shapes;
                return selectedShapes
                    .OfType<IMarkerShape>()
                    .Select(marker => marker.AudioOnly ? BoolState.True : BoolState.False)
                    .GetConsistentValue(selectedShapes.Count == 0 ? BoolState.False : BoolState.Indeterminate, BoolState.Indeterminate);
            }
            set
            {
                var selectedShapes = Shapes;
                // Only BoolState.True turns audio-only on. False and Indeterminate both store
                // false, so writing Indeterminate back clears the flag on every marker that had
                // it, each with its own history entry.
                var audioOnly = value == BoolState.True;
                foreach (var shape in selectedShapes)
                {
                    var markerShape = shape as IMarkerShape;

                    if (markerShape != null && markerShape.AudioOnly != audioOnly)
                    {
                        markerShape.AddHistory(Resources.AudioOnly);
                        markerShape.AudioOnly = audioOnly;
                    }
                }
            }
        }

        public static bool MarkerShowContentOnHover
        {
            get
            {
                return Shapes
                    .OfType<IMarkerShape>()
                    .Select(marker => (bool?)marker.ShowContentOnHover)
                    .GetConsistentValue() ?? false;
            }
            set
            {
                foreach (var shape in Shapes)
                {
                    var markerShape = shape as IMarkerShape;
                    if (markerShape != null && markerShape.ShowContentOnHover != value)
                    {
                        markerShape.AddHistory(Resources.ShowContentOnHover);
                        markerShape.ShowContentOnHover = value;
                    }
                }
            }
        }

        /// <summary>
        /// The count check is needed because All over an empty list returns true. Otherwise every
        /// selected shape must be a marker with a non-null Asset, so a single non-marker shape
        /// makes the result false. Unlike MarkerAudioAsset, this does not check that the asset is
        /// audio.
        /// </summary>
        public static bool MarkerHasAudio
        {
            get
            {
                var selectedShapes = Shapes;
                if (selectedShapes.Count > 0)
                {
                    return selectedShapes.All(shape =>
                    {
                        var marker = shape as IMarkerShape;
                        return marker != null && marker.Asset != null;
                    });
                }
                return false;
            }
        }

        /// <summary>
        /// Assets that are not IAudioAsset become null through the as cast, and leading nulls are
        /// skipped. The comparer uses == on interface-typed values, which is reference equality. So
        /// two separate asset objects are reported as different even if they hold the same sound.
        /// </summary>
        public static IAudioAsset MarkerAudioAsset
        {
            get
            {
                return Shapes.OfType<IMarkerShape>()
                    .Select(marker => marker.Asset as IAudioAsset)
                    .SkipWhile(asset => asset == null)
                    .GetConsistentValue(null, (left, right) => left == right);
            }
            // Writes value, null included, to every marker's Asset. It adds a history entry even
            // when a marker already holds that same asset.
            set
            {
                foreach (var shape in Shapes)
                {
                    var markerShape = shape as IMarkerShape;
                    if (markerShape != null)
                    {
                        markerShape.AddHistory(Resources.MarkerAudio);
                        markerShape.Asset = value;
                    }
                }
            }
        }

        /// <summary>
        /// Leading markers at level -1 are skipped, and -1 is passed to GetConsistentValue. The
        /// folded level is then matched against each SoundVolume member's SoundVolumeAttribute, and
        /// the first member whose Level equals it is returned.
        /// </summary>
        public static Zaldaren.Design.Shapes.SoundVolume MarkerSoundVolume
        {
            get
            {
                var soundVolume = Shapes
                    .OfType<IMarkerShape>()
                    .Select(marker => marker.Volume)
                    .SkipWhile(level => level == -1)
                    .GetConsistentValue(-1);

                // Enum.GetValues returns the members sorted by their underlying values. A member
                // without the attribute gives null and is passed over, so it can never be the
                // match.
                var values = Enum.GetValues(typeof(Zaldaren.Design.Shapes.SoundVolume));
                foreach (var value in values)
                {
                    var level = Zaldaren.Design.Shapes.SoundVolumeAttribute.GetSoundVolume((Zaldaren.Design.Shapes.SoundVolume)value);
                    if (level != null)
                    {
                        if (level.Level == soundVolume)
                        {
                            return (Zaldaren.Design.Shapes.SoundVolume)value;
                        }
                    }
                }
                // Any level that no member matches, including the -1 used for "mixed" or "none",
                // is reported as Custom.
                return Zaldaren.Design.Shapes.SoundVolume.Custom;
            }
            // value must be a member that carries a SoundVolumeAttribute, because Level is read
            // without a null check. Mute is stored on every marker. Volume is written only when
            // not muting, so muting keeps each marker's earlier Volume. This setter records no
            // history.
            set
            {
                var mute = value == Zaldaren.Design.Shapes.SoundVolume.Mute;
                var volume = Zaldaren.Design.Shapes.SoundVolumeAttribute.GetSoundVolume(value).Level;
                foreach (var shape in Shapes)
                {
                    var markerShape = shape as IMarkerShape;

                    if (markerShape != null)
                    {
                        markerShape.Mute = mute;
                        if (!mute)
                        {
                            markerShape.Volume = volume;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raised with a null sender, because the class is static, each time LastMarkerIconColor
        /// takes a new value.
        /// </summary>
        public static event EventHandler LastMarkerIconColorChanged;

        private static void OnLastMarkerIconColorChanged(EventArgs e)
        {
            LastMarkerIconColorChanged?.Invoke(null, e);
        }

        /// <summary>
        /// A remembered icon color kept apart from the selection. It starts as theme Accent1.
        /// Assigning the color it already holds raises no event.
        /// </summary>
        public static ThemeColor LastMarkerIconColor
        {
            get
            {
                return lastmarkericoncolor;
            }
            set
            {
                if (lastmarkericoncolor != value)
                {
                    lastmarkericoncolor = value;
                    OnLastMarkerIconColorChanged(EventArgs.Empty);
                }
            }
        }

        private static ThemeColor lastmarkericoncolor = ThemeColor.FromTheme(ThemeColorType.Accent1);


        /// <summary>
        /// Starts Empty, takes the first marker's icon color, and switches to Transparent at the
        /// first marker that differs, then stops. With no markers the result is Empty. The seed
        /// test uses IsEmpty, so if the first marker's color is itself Empty, the next marker's
        /// color replaces it: Empty then Red gives Red.
        /// </summary>
        public static ThemeColor MarkerIconColor
        {
            get
            {
                ThemeColor iconColor = ThemeColor.Empty;
                var selectedShapes = Shapes;
                if (selectedShapes.Count > 0)
                {
                    foreach (var shape in selectedShapes)
                    {
                        var shapeMarker = shape as IMarkerShape;
                        if (shapeMarker != null)
                        {
                            var markIconColor = shapeMarker.IconColor;
                            if (iconColor.IsEmpty)
                            {
                                iconColor = markIconColor;
                            }
                            else if (iconColor != markIconColor)
                            {
                                iconColor = ThemeColor.FromColor(Color.Transparent);
                                break;
                            }
                        }
                    }
                }
                return iconColor;
            }
            // Assigns the color to every marker with no history entry, even when the marker
            // already has it.
            set
            {
                foreach (var shape in Shapes)
                {
                    var shapeMarker = shape as IMarkerShape;
                    if (shapeMarker != null)
                    {
                        shapeMarker.IconColor = value;
                    }
                }
            }
        }

        /// <summary>
        /// Only markers whose pictogram differs from the requested one get a history entry and the
        /// new pictogram.
        /// </summary>
        public static void SetMarkerPictogram(Pictogram pictogram)
        {
            foreach (var shape in Shapes)
            {
                var markerShape = shape as IMarkerShape;
                if (markerShape != null && markerShape.Pictogram != pictogram)
                {
                    markerShape.AddHistory(Resources.ChangeIcon);
                    markerShape.Pictogram = pictogram;
                }
            }
        }

        /// <summary>
        /// The first selected shape decides. If it is not a marker, the result is null even when
        /// later shapes are markers. Non-marker shapes after it are ignored by the All check. Any
        /// marker whose content quick style is not == to the first one makes the result null.
        /// </summary>
        public static IQuickStyle MarkerLabelQuickStyle
        {
            get
            {
                var selectedShapes = Shapes;
                var markerShape = selectedShapes.FirstOrDefault() as IMarkerShape;
                if (markerShape == null)
                {
                    return null;
                }
                var quickStyle = markerShape.ContentAppearance.QuickStyle;
                if (selectedShapes.All(shape =>
                {
                    var marker = shape as IMarkerShape;
                    return marker == null || marker.ContentAppearance.QuickStyle == quickStyle;
                }) == false)
                {
                    return null;
                }
                return quickStyle;
            }
            // Sets the content quick style on each marker and then calls MakeDirty(true) on it. No
            // history entry or undo group is recorded for this change.
            set
            {
                foreach (var shape in Shapes)
                {
                    var markerShape = shape as IMarkerShape;
                    if (markerShape != null)
                    {
                        markerShape.ContentAppearance.QuickStyle = value;
                        markerShape.MakeDirty(true);
                    }
                }
            }
        }
        
        /// <summary>
        /// Markers without a solid content fill give null. SkipWhile compares with ThemeColor.Empty
        /// using lifted equality, so it drops only leading solid fills whose color equals Empty;
        /// null entries are never skipped. A null result is returned as ThemeColor.Empty.
        /// </summary>
        public static ThemeColor MarkerLabelFillColor
        {
            get 
            {
                var markerLabelFillColor = Shapes
                    .OfType<IMarkerShape>()
                    .Select(marker =>
                    {
                        var appearance = marker.ContentAppearance;
                        return appearance.FillType != FillType.Solid ? (ThemeColor?)null : appearance.SolidFill.Color;
                    })
                    .SkipWhile(color => color == ThemeColor.Empty)
                    .GetConsistentValue();
                return markerLabelFillColor ?? ThemeColor.Empty; 
            }
        }

        public static event EventHandler MarkerLabelLastFillColorChanged;

        private static void OnMarkerLabelLastFillColorChanged(EventArgs e)
        {
            MarkerLabelLastFillColorChanged?.Invoke(null, e);
        }

        /// <summary>
        /// A remembered label fill color, starting as white. Its event fires only when a different
        /// color is assigned.
        /// </summary>
        public static ThemeColor MarkerLabelLastFillColor
        {
            get
            {
                return markerlabellastfillcolor;
            }
            set
            {
                if (markerlabellastfillcolor != value)
                {
                    markerlabellastfillcolor = value;
                    OnMarkerLabelLastFillColorChanged(EventArgs.Empty);
                }
            }
        }

        private static ThemeColor markerlabellastfillcolor = ThemeColor.FromColor(Color.White);

        /// <summary>
        /// Unlike MarkerLabelFillColor, a non-solid fill counts as Transparent here, and
        /// Transparent also marks a mix. Markers filled solid Red and Red give Red. Solid Red and a
        /// gradient give Transparent at the second marker. No markers gives Empty.
        /// </summary>
        public static ThemeColor LabelFillColor
        {
            get
            {
                ThemeColor fillColor = ThemeColor.Empty;
                foreach (var shape in Shapes)
                {
                    var markerShape = shape as IMarkerShape;
                    if (markerShape != null)
                    {
                        ThemeColor markerFillColor;
                        if (markerShape.ContentAppearance.FillType == FillType.Solid)
                        {
                            markerFillColor = markerShape.ContentAppearance.SolidFill.Color;
                        }
                        else
                        {
                            // set to none
                            markerFillColor = ThemeColor.FromColor(Color.Transparent);
                        }
                        if (fillColor.IsEmpty)
                        {
                            fillColor = markerFillColor;
                        }
                        else if (fillColor != markerFillColor)
                        {
                            fillColor = ThemeColor.FromColor(Color.Transparent);
                            break;
                        }
                    }
                }
                return fillColor;
            }
            // Opens one undo group, so the change across all markers is a single step. Each
            // ContentAppearance is added to the group before it is changed. The fill type is
            // forced to Solid, so markers that had no fill or a gradient end up with a solid fill
            // in the new color.
            set
            {
                var selectedShapes = Shapes;
                using (var group = BeginUndoGrouping(Zaldaren.Design.Properties.Resources.FillEffect))
                {
                    foreach (var shape in selectedShapes)
                    {
                        var markerShape = shape as IMarkerShape;

                        if (markerShape != null)
                        {
                            group.Add(markerShape.ContentAppearance);
                            markerShape.ContentAppearance.FillType = FillType.Solid;
                            markerShape.ContentAppearance.SolidFill.Color = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only FillType becomes None, inside one undo group. The SolidFill and GradientFill
        /// settings on each label appearance are not touched here.
        /// </summary>
        public static void LabelClearFill()
        {
            var selectedShapes = Shapes;
            using (var group = BeginUndoGrouping(Zaldaren.Design.Properties.Resources.FillEffect))
            {
                foreach (var shape in selectedShapes)
                {
                    var markerShape = shape as IMarkerShape;

                    if (markerShape != null)
                    {
                        group.Add(markerShape.ContentAppearance);
                        markerShape.ContentAppearance.FillType = FillType.None;
                    }
                }
            }
        }

        /// <summary>
        /// Only LineType becomes None for each marker label, inside one undo group. The solid line
        /// color and the line style are left as they were.
        /// </summary>
        public static void LabelClearOutline()
        {
            var selectedShapes = Shapes;
            using (var group = BeginUndoGrouping(Zaldaren.Design.Properties.Resources.FillEffect))
            {
                foreach (var shape in selectedShapes)
                {
                    var markerShape = shape as IMarkerShape;

                    if (markerShape != null)
                    {
                        group.Add(markerShape.ContentAppearance);
                        markerShape.ContentAppearance.LineType = LineType.None;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the same three-stop gradient to every marker label: color1 at position 0, color2
        /// at 50 and color3 at 100. The type and angle are copied as given. All markers share one
        /// undo step, and each appearance is added to the group before it is changed.
        /// </summary>
        public static void SetMarkerLabelGradientFill(GradientType type, int angle, ThemeColor color1, ThemeColor color2, ThemeColor color3)
        {
            var selectedShapes = Shapes;
            using (var group = BeginUndoGrouping(Zaldaren.Design.Properties.Resources.FillEffect))
            {
                foreach (var shape in selectedShapes)
                {
                    var markerShape = shape as IMarkerShape;

                    if (markerShape != null)
                    {
                        var appearance = markerShape.ContentAppearance;
                        group.Add(appearance);
                        appearance.FillType = FillType.Gradient;
                        appearance.GradientFill.Type = type;
                        appearance.GradientFill.Angle = angle;
                        appearance.GradientFill.SetStops((0, color1), (50, color2), (100, color3));
                    }
                }
            }
        }

        /// <summary>
        /// Same fold as MarkerLabelFillColor, but for the label outline. A label whose line is not
        /// solid gives null, which is never skipped. A null result is returned as Empty.
        /// </summary>
        public static ThemeColor MarkerLabelOutlineColor
        {
            get
            {
                var markerOutlineColor = Shapes
                    .OfType<IMarkerShape>()
                    .Select(marker =>
                    {
                        var appearance = marker.ContentAppearance;
                        return appearance.LineType != LineType.Solid ? (ThemeColor?)null : appearance.SolidLine.Color;
                    })
                    .SkipWhile(color => color == ThemeColor.Empty)
                    .GetConsistentValue();
                return markerOutlineColor ?? ThemeColor.Empty;
            }
        }

        public static event EventHandler MarkerLabelLastLineColorChanged;

        private static void OnMarkerLabelLastLineColorChanged(EventArgs e)
        {
            MarkerLabelLastLineColorChanged?.Invoke(null, e);
        }

        /// <summary>
        /// A remembered label line color, starting as white. It raises
        /// MarkerLabelLastLineColorChanged only when the value actually changes.
        /// </summary>
        public static ThemeColor MarkerLabelLastLineColor
        {
            get
            {
                return markerlabellastlinecolor;
            }
            set
            {
                if (markerlabellastlinecolor != value)
                {
                    markerlabellastlinecolor = value;
                    OnMarkerLabelLastLineColorChanged(EventArgs.Empty);
                }
            }
        }

        private static ThemeColor markerlabellastlinecolor = ThemeColor.FromColor(Color.White);

        /// <summary>
        /// Uses the same scan as LabelFillColor on the label outline. A line that is not solid or a
        /// mix of colors gives Transparent, and no markers gives Empty.
        /// </summary>
        public static ThemeColor LabelLineColor
        {
            get
            {
                ThemeColor lineColor = ThemeColor.Empty;
                foreach (var shape in Shapes)
                {
                    var markerShape = shape as IMarkerShape;
                    if (markerShape != null)
                    {
                        ThemeColor markerLineColor;
                        if (markerShape.ContentAppearance.LineType == LineType.Solid)
                        {
                            markerLineColor = markerShape.ContentAppearance.SolidLine.Color;
                        }
                        else
                        {
                            // set to none
                            markerLineColor = ThemeColor.FromColor(Color.Transparent);
                        }
                        if (lineColor.IsEmpty)
                        {
                            lineColor = markerLineColor;
                        }
                        else if (lineColor != markerLineColor)
                        {
                            lineColor = ThemeColor.FromColor(Color.Transparent);
                            break;
                        }
                    }
                }
                return lineColor;
            }
            // Sets LineType to Solid as well as the color, so labels with no outline get a solid
            // line in the new color. All of this is one undo step named LineColor.
            set
            {
                var selectedShapes = Shapes;
                using (var group = BeginUndoGrouping(Zaldaren.Design.Properties.Resources.LineColor))
                {
                    foreach (var shape in selectedShapes)
                    {
                        var markerShape = shape as IMarkerShape;

                        if (markerShape != null)
                        {
                            group.Add(markerShape.ContentAppearance);
                            markerShape.ContentAppearance.LineType = LineType.Solid;
                            markerShape.ContentAppearance.SolidLine.Color = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Leading markers with width 0 are skipped, and 0 is the argument passed to
        /// GetConsistentValue. The setter changes only LineStyle.LineWidth, so a label whose
        /// LineType is None keeps it None.
        /// </summary>
        public static float MarkerLabelLineWeight
        {
            get
            {
                var markerLineWeight = Shapes
                    .OfType<IMarkerShape>()
                    .Select(marker => marker.ContentAppearance.LineStyle.LineWidth)
                    .SkipWhile(width => width == 0)
                    .GetConsistentValue(0);
                return markerLineWeight;
            }
            set
            {
                var selectedShapes = Shapes;
                using (var group = BeginUndoGrouping(Zaldaren.Design.Properties.Resources.LineWidth))
                {
                    foreach (var shape in selectedShapes)
                    {
                        var markerShape = shape as IMarkerShape;
                        if (markerShape != null)
                        {
                            group.Add(markerShape.ContentAppearance);
                            markerShape.ContentAppearance.LineStyle.LineWidth = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same rule as MarkerHasAudio, using HasMedia. An empty selection or any non-marker shape
        /// gives false.
        /// </summary>
        public static bool MarkerHasMedia
        {
            get
            {
                var selectedShapes = Shapes;

                if (selectedShapes.Count > 0)
                {
                    return selectedShapes.All(shape =>
                    {
                        var marker = shape as IMarkerShape;
                        return marker != null && marker.HasMedia;
                    });
                }
                return false;
            }
        }

        /// <summary>
        /// Leading markers without media are skipped. Assets are compared by reference through ==
        /// on the interface type.
        /// </summary>
        public static IAsset MarkerMediaAsset
        {
            get
            {
                return Shapes.OfType<IMarkerShape>()
                    .Select(marker => marker.MediaAsset)
                    .SkipWhile(asset => asset == null)
                    .GetConsistentValue(null, (left, right) => left == right);
            }
            // Writes value, null included, to every marker. It adds a MarkerMedia history entry
            // even when the marker already holds the same asset.
            set
            {
                foreach (var shape in Shapes)
                {
                    var markerShape = shape as IMarkerShape;

                    if (markerShape != null)
                    {
                        markerShape.AddHistory(Resources.MarkerMedia);
                        markerShape.MediaAsset = value;
                    }
                }
            }
        }

        /// <summary>
        /// Each marker gets its own MarkerMedia history entry before SetOnlineVideo runs.
        /// onlineVideo and embedCode are passed to every marker unchanged.
        /// </summary>
        public static void SetMarkerOnlineVideo(Zaldaren.Model.IOnlineVideo onlineVideo, string embedCode)
        {
            foreach (var shape in Shapes)
            {
                var markerShape = shape as IMarkerShape;

                if (markerShape != null)
                {
                    markerShape.AddHistory(Resources.MarkerMedia);
                    markerShape.SetOnlineVideo(onlineVideo, embedCode);
                }
            }
        }

        /// <summary>
        /// Records a MarkerMedia history entry on each marker before calling ClearMedia, so the
        /// removal can be undone per marker.
        /// </summary>
        public static void ClearMarkerMedia()
        {
            foreach (var shape in Shapes)
            {
                var markerShape = shape as IMarkerShape;

                if (markerShape != null)
                {
                    markerShape.AddHistory(Resources.MarkerMedia);
                    markerShape.ClearMedia();
                }
            }
        }

        #endregion

        #region Marker Selection Properties

        /// <summary>
        /// Sets IsLabelSelected on each selected marker, and SelectMarker below clears it. Neither
        /// records history, since ActOnSelectedShapes records none.
        /// </summary>
        public static void SelectMarkerLabel()
        {
            ActOnSelectedShapes<IMarkerShape>(marker => marker.IsLabelSelected = true);
        }

        public static void SelectMarker()
        {
            ActOnSelectedShapes<IMarkerShape>(marker => marker.IsLabelSelected = false);
        }

        #endregion

        #region Dial Helpers

        /// <summary>
        /// Builds a new list on every read, so a caller that reads it twice gets two separate
        /// snapshots of the selection.
        /// </summary>
        public static IReadOnlyList<IDialShape> SelectedDialShapes
        {
            get { return Shapes.OfType<IDialShape>().ToList(); }
        }

        /// <summary>
        /// Reads DialData on every selected shape, not only on IDialShape ones, and picks the first
        /// shape whose DialType is not None. It returns that shape's DialData itself, while
        /// SelectedDials returns GetDefaultShapeDialData() for each shape.
        /// </summary>
        public static IDialData SelectedDial
        {
            get
            {
                return Shapes
                    .FirstOrDefault(shape => shape.DialData.DialType != DialType.None)?
                    .DialData;
            }
        }

        /// <summary>
        /// Rebuilds the list from the current selection on every read. Members that read it several
        /// times, such as the paint mode setter, walk the selection each time.
        /// </summary>
        public static IReadOnlyList<IDialData> SelectedDials
        {
            get
            {
                return Shapes
                    .Where(shape => shape.DialData.DialType != DialType.None)
                    .Select(shape => shape.GetDefaultShapeDialData())
                    .ToList();
            }
        }

        /// <summary>
        /// The getter folds nullable paint modes through GetConsistentValue.
        /// </summary>
        public static DialRotationIndicatorPaintMode? DialRotationIndicatorPaintMode
        {
            get => SelectedDials
                .Select(dial => (DialRotationIndicatorPaintMode?)dial.IndicatorPaintMode)
                .GetConsistentValue();
            // Null and an empty dial list leave everything unchanged. Only dials whose mode
            // differs are written, and no history is recorded.
            set
            {
                if (value == null || SelectedDials == null || !SelectedDials.Any())
                    return;
                
                foreach (var dial in SelectedDials)
                {
                    if (dial.IndicatorPaintMode != value)
                    {
                        dial.IndicatorPaintMode = value.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Reading and writing both go through FormatterContextHelper, with SelectedDials as the
        /// list. The getter passes 0 for both trailing arguments, and the same pattern repeats for
        /// the start, end, initial and step values below.
        /// </summary>
        public static float? DialRotation
        {
            get => FormatterContextHelper.GetContextValue(
                SelectedDials, 
                dial => dial.Rotation, 
                0,
                0
            );
            // The assignment lambda turns a null value into 0 before storing it in Rotation. The
            // history name comes from the DialRotation resource.
            set => FormatterContextHelper.SetContextValue(
                SelectedDials,
                value,
                Zaldaren.Design.Properties.Resources.DialRotation,
                (dial, newValue) => dial.Rotation = newValue ?? 0
            );
        }

        /// <summary>
        /// Same pattern as DialRotation, applied to StartValue, with the DialStartValue name.
        /// </summary>
        public static float? DialStartValue
        {
            get => FormatterContextHelper.GetContextValue(
                SelectedDials,
                dial => dial.StartValue,
                0,
                0
            );
            set => FormatterContextHelper.SetContextValue(
                SelectedDials,
                value,
                Zaldaren.Design.Properties.Resources.DialStartValue,
                (dial, newValue) => dial.StartValue = newValue ?? 0
            );
        }

        /// <summary>
        /// Same pattern as DialRotation, applied to EndValue, with the DialEndValue name.
        /// </summary>
        public static float? DialEndValue
        {
            get => FormatterContextHelper.GetContextValue(
                SelectedDials,
                dial => dial.EndValue,
                0,
                0
            );
            set => FormatterContextHelper.SetContextValue(
                SelectedDials,
                value,
                Zaldaren.Design.Properties.Resources.DialEndValue,
                (dial, newValue) => dial.EndValue = newValue ?? 0
            );
        }

        /// <summary>
        /// Same pattern as DialRotation, applied to InitialValue, with the DialInitialValue name.
        /// </summary>
        public static float? DialInitialValue
        {
            get => FormatterContextHelper.GetContextValue(
                SelectedDials,
                dial => dial.InitialValue,
                0,
                0
            );
            set => FormatterContextHelper.SetContextValue(
                SelectedDials,
                value,
                Zaldaren.Design.Properties.Resources.DialInitialValue,
                (dial, newValue) => dial.InitialValue = newValue ?? 0
            );
        }

        /// <summary>
        /// Increment is read and written like the other dial values, but its history name comes
        /// from the DialStepValue resource.
        /// </summary>
        public static float? DialIncrement
        {
            get => FormatterContextHelper.GetContextValue(
                SelectedDials,
                dial => dial.Increment,
                0,
                0
            );
            set => FormatterContextHelper.SetContextValue(
                SelectedDials,
                value,
                Zaldaren.Design.Properties.Resources.DialStepValue,
                (dial, newValue) => dial.Increment = newValue ?? 0
            );
        }

        /// <summary>
        /// Leading dials without a variable are skipped. Variables are compared by reference, and
        /// null is passed as the first argument to GetConsistentValue.
        /// </summary>
        public static IControlVariable DialVariable
        {
            get
            {
                return SelectedDials
                    .Select(dial => dial.Variable)
                    .SkipWhile(variable => variable == null)
                    .GetConsistentValue(null, (left, right) => left == right);
            }
            // A null value is ignored, so a dial's variable cannot be cleared through this setter.
            // Dials already bound to value are neither added to the undo group nor written.
            set
            {
                if (value != null)
                {
                    using (var group = BeginUndoGrouping(Zaldaren.Design.Properties.Resources.DialVariable))
                    {
                        foreach (var control in SelectedDials)
                        {
                            if (control.Variable != value)
                            {
                                group.Add(control);
                                control.Variable = value;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Follows the same first-shape rule as MarkerLabelQuickStyle, reading the dial's
        /// Appearance.QuickStyle.
        /// </summary>
        public static IQuickStyle DialPointerQuickStyle
        {
            get
            {
                var selectedShapes = Shapes;
                var dialShape = selectedShapes.FirstOrDefault() as IDialShape;
                if (dialShape == null)
                {
                    return null;
                }
                var quickStyle = dialShape.Appearance.QuickStyle;
                if (selectedShapes.All(shape =>
                {
                    var dial = shape as IDialShape;
                    return dial == null || dial.Appearance.QuickStyle == quickStyle;
                }) == false)
                {
                    return null;
                }
                return quickStyle;
            }
            // Adds each whole dial shape to one undo group, then applies the style through
            // SetPointerQuickStyle and marks the dial dirty.
            set
            {
                var selectedShapes = Shapes;
                using (var group = BeginUndoGrouping(Resources.Dial))
                {
                    foreach (var shape in selectedShapes)
                    {
                        var dialShape = shape as IDialShape;
                        if (dialShape != null)
                        {
                            group.Add(dialShape);
                            dialShape.SetPointerQuickStyle(value);
                            dialShape.MakeDirty(true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads FaceAppearance.QuickStyle under the first-shape rule. If the first shape is not a
        /// dial, the result is null.
        /// </summary>
        public static IQuickStyle DialFaceQuickStyle
        {
            get
            {
                var selectedShapes = Shapes;
                var dialShape = selectedShapes.FirstOrDefault() as IDialShape;
                if (dialShape == null)
                {
                    return null;
                }
                var quickStyle = dialShape.FaceAppearance.QuickStyle;
                if (selectedShapes.All(shape =>
                {
                    var dial = shape as IDialShape;
                    return dial == null || dial.FaceAppearance.QuickStyle == quickStyle;
                }) == false)
                {
                    return null;
                }
                return quickStyle;
            }
            // Unlike the pointer setter, this records a separate Dial history entry for each dial
            // instead of opening one undo group.
            set
            {
                foreach (var shape in Shapes)
                {
                    var dialShape = shape as IDialShape;
                    if (dialShape != null)
                    {
                        dialShape.AddHistory(Resources.Dial);
                        dialShape.SetFaceQuickStyle(value);
                        dialShape.MakeDirty(true);
                    }
                }
            }
        }

        /// <summary>
        /// Faces without a solid fill map to Transparent, and leading Empty colors are skipped. The
        /// rest are lifted to ThemeColor?, with ThemeColor.Empty passed to GetConsistentValue. A
        /// null result is shown as Transparent, whereas the label and track fill getters return
        /// Empty.
        /// </summary>
        public static ThemeColor DialFaceFillColor
        {
            get
            {
                var dialFaceFillColor = Shapes
                    .OfType<IDialShape>()
                    .Select(dial => dial.FaceAppearance.FillType == FillType.Solid ? dial.FaceAppearance.SolidFill.Color : ThemeColor.FromColor(Color.Transparent))
                    .SkipWhile(color => color.IsEmpty)
                    .Select(color => (ThemeColor?)color)
                    .GetConsistentValue(ThemeColor.Empty);
                return dialFaceFillColor ?? ThemeColor.FromColor(Color.Transparent);
            }
            // Each face appearance is added to the undo group, then set to a solid fill of value.
            // After that the overlay and line builders below run on it.
            set
            {
                var selectedShapes = Shapes;
                using (var group = BeginUndoGrouping(Zaldaren.Design.Properties.Resources.FillEffects))
                {
                    foreach (var shape in selectedShapes)
                    {
                        var dialShape = shape as IDialShape;

                        if (dialShape != null)
                        {
                            group.Add(dialShape.FaceAppearance);
                            dialShape.FaceAppearance.FillType = FillType.Solid;
                            dialShape.FaceAppearance.SolidFill.Color = value;
                            // Both builders run after the solid color has been stored in the face
                            // appearance they receive, so they work from the new fill. The
                            // gradient overlay and the gradient line stops are set for each dial
                            // in turn, inside the same undo group.
                            DialFaceQuickStyleBuilder.SetFaceGradientOverlayFill(dialShape.FaceAppearance);
                            DialFaceGradientLineAppearanceBuilder.SetGradientLineStops(dialShape.FaceAppearance);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Created with a new ThemeColorLookup the first time the face fill setter needs it, then
        /// kept in the static field for all later calls.
        /// </summary>
        private static DialFaceQuickStyleBuilder DialFaceQuickStyleBuilder => dialFaceQuickStyleBuilder
            ?? (dialFaceQuickStyleBuilder = new DialFaceQuickStyleBuilder(new ThemeColorLookup()));

        public static event EventHandler DialFaceLastFillColorChanged;

        private static void OnDialFaceLastFillColorChanged(EventArgs e)
        {
            DialFaceLastFillColorChanged?.Invoke(null, e);
        }

        /// <summary>
        /// A remembered face fill color, starting as theme Accent1. DialFaceLastFillColorChanged
        /// fires only when the color changes.
        /// </summary>
        public static ThemeColor DialFaceLastFillColor
        {
            get
            {
                return dialFaceLastFillColor;
            }
            set
            {
                if (dialFaceLastFillColor != value)
                {
                    dialFaceLastFillColor = value;
                    OnDialFaceLastFillColorChanged(EventArgs.Empty);
                }
            }
        }

        private static ThemeColor dialFaceLastFillColor = ThemeColor.FromTheme(ThemeColorType.Accent1);

        /// <summary>
        /// Writes stops at 0, 50 and 100 with the three colors, as for marker labels. Unlike the
        /// solid fill setter, no overlay or line builders run here.
        /// </summary>
        public static void SetDialFaceGradientFill(GradientType type, int angle, ThemeColor color1, ThemeColor color2, ThemeColor color3)
        {
            var selectedShapes = Shapes;
            using (var group = BeginUndoGrouping(Zaldaren.Design.Properties.Resources.FillEffects))
            {
                foreach (var shape in selectedShapes)
                {
                    var dialShape = shape as IDialShape;

                    if (dialShape != null)
                    {
                        var appearance = dialShape.FaceAppearance;
                        group.Add(appearance);
                        appearance.FillType = FillType.Gradient;
                        appearance.GradientFill.Type = type;
                        appearance.GradientFill.Angle = angle;
                        appearance.GradientFill.SetStops((0, color1), (50, color2), (100, color3));
                    }
                }
            }
        }

        /// <summary>
        /// The file is loaded once, before the undo group opens. If Image.FromFile throws, for a
        /// missing file or an unreadable image, no dial has been changed yet.
        /// </summary>
        public static void SetDialFacePictureFill(string fileName, bool tile)
        {
            var selectedShapes = Shapes;
            // The one Image object loaded here is assigned to every selected dial face, each with
            // the same Tile flag.
            using (var image = Image.FromFile(fileName))
            {
                using (var group = BeginUndoGrouping(Zaldaren.Design.Properties.Resources.FillEffects))
                {
                    foreach (var shape in selectedShapes)
                    {
                        var dialShape = shape as IDialShape;

                        if (dialShape != null)
                        {
                            group.Add(dialShape.FaceAppearance);
                            dialShape.FaceAppearance.FillType = FillType.Picture;
                            dialShape.FaceAppearance.PictureFill.Tile = tile;
                            dialShape.FaceAppearance.PictureFill.Image = image;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets IsFaceSelected on each selected dial, and SelectDialPointer clears it. Neither
        /// records history.
        /// </summary>
        public static void SelectDialFace()
        {
            ActOnSelectedShapes<IDialShape>(dial => dial.IsFaceSelected = true);
        }

        public static void SelectDialPointer()
        {
            ActOnSelectedShapes<IDialShape>(dial => dial.IsFaceSelected = false);
        }
        
        /// <summary>
        /// Only FillType becomes None on each face, inside one undo group. The solid, gradient and
        /// picture settings are not touched.
        /// </summary>
        public static void FaceClearFill()
        {
            var selectedShapes = Shapes;
            using (var group = BeginUndoGrouping(Zaldaren.Design.Properties.Resources.FillEffects))
            {
                foreach (var shape in selectedShapes)
                {
                    var dialShape = shape as IDialShape;

                    if (dialShape != null)
                    {
                        group.Add(dialShape.FaceAppearance);
                        dialShape.FaceAppearance.FillType = FillType.None;
                    }
                }
            }
        }
        
        public static event EventHandler DialFaceLastLineColorChanged;

        private static void OnDialFaceLastLineColorChanged(EventArgs e)
        {
            DialFaceLastLineColorChanged?.Invoke(null, e);
        }

        /// <summary>
        /// A remembered face line color, starting as theme Accent4. It raises its event only on
        /// change.
        /// </summary>
        public static ThemeColor DialFaceLastLineColor
        {
            get
            {
                return dialFaceLastLineColor;
            }
            set
            {
                if (dialFaceLastLineColor != value)
                {
                    dialFaceLastLineColor = value;
                    OnDialFaceLastLineColorChanged(EventArgs.Empty);
                }
            }
        }

        private static ThemeColor dialFaceLastLineColor = ThemeColor.FromTheme(ThemeColorType.Accent4);

        /// <summary>
        /// Folds the face outline the same way as DialFaceFillColor: a line that is not solid
        /// counts as Transparent, and a null result is shown as Transparent. The setter forces
        /// LineType to Solid inside a LineColor undo group.
        /// </summary>
        public static ThemeColor DialFaceLineColor
        {
            get
            {
                var dialFaceLineColor = Shapes
                    .OfType<IDialShape>()
                    .Select(dial => dial.FaceAppearance.LineType == LineType.Solid ? dial.FaceAppearance.SolidLine.Color : ThemeColor.FromColor(Color.Transparent))
                    .SkipWhile(color => color.IsEmpty)
                    .Select(color => (ThemeColor?)color)
                    .GetConsistentValue(ThemeColor.Empty);
                return dialFaceLineColor ?? ThemeColor.FromColor(Color.Transparent);
            }
            set
            {
                var selectedShapes = Shapes;
                using (var group = BeginUndoGrouping(Zaldaren.Design.Properties.Resources.LineColor))
                {
                    foreach (var shape in selectedShapes)
                    {
                        var dialShape = shape as IDialShape;

                        if (dialShape != null)
                        {
                            group.Add(dialShape.FaceAppearance);
                            dialShape.FaceAppearance.LineType = LineType.Solid;
                            dialShape.FaceAppearance.SolidLine.Color = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Leading faces with width 0 are skipped, and 0 is passed to GetConsistentValue. The
        /// setter changes only LineStyle.LineWidth, one undo step for all dials.
        /// </summary>
        public static float DialFaceLineWeight
        {
            get
            {
                var faceLineWeight = Shapes
                    .OfType<IDialShape>()
                    .Select(dial => dial.FaceAppearance.LineStyle.LineWidth)
                    .SkipWhile(width => width == 0)
                    .GetConsistentValue(0);
                return faceLineWeight;
            }
            set
            {
                var selectedShapes = Shapes;
                using (var group = BeginUndoGrouping(Zaldaren.Design.Properties.Resources.LineWidth))
                {
                    foreach (var shape in selectedShapes)
                    {
                        var dialShape = shape as IDialShape;
                        if (dialShape != null)
                        {
                            group.Add(dialShape.FaceAppearance);
                            dialShape.FaceAppearance.LineStyle.LineWidth = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only LineType becomes None on each face. The width, dash type and SolidLine color are
        /// left on the appearance.
        /// </summary>
        public static void DialFaceClearOutline()
        {
            var selectedShapes = Shapes;
            using (var group = BeginUndoGrouping(Zaldaren.Design.Properties.Resources.FillEffects))
            {
                foreach (var shape in selectedShapes)
                {
                    var dialShape = shape as IDialShape;

                    if (dialShape != null)
                    {
                        group.Add(dialShape.FaceAppearance);
                        dialShape.FaceAppearance.LineType = LineType.None;
                    }
                }
            }
        }

        /// <summary>
        /// For the same shapes this can differ from DialFaceLineColor. A face whose line is not
        /// solid gives null here and a result of Empty, but Transparent there.
        /// </summary>
        public static ThemeColor DialFaceOutlineColor
        {
            get
            {
                var faceOutlineColor = Shapes
                    .OfType<IDialShape>()
                    .Select(dial =>
                    {
                        var appearance = dial.FaceAppearance;
                        return appearance.LineType != LineType.Solid ? (ThemeColor?)null : appearance.SolidLine.Color;
                    })
                    .SkipWhile(color => color == ThemeColor.Empty)
                    .GetConsistentValue();
                return faceOutlineColor ?? ThemeColor.Empty;
            }
        }

        /// <summary>
        /// Leading faces with a solid dash are skipped, and DashType.Solid is passed to
        /// GetConsistentValue. The setter writes the dash type to every face in one undo group.
        /// </summary>
        public static DashType DialFaceDashType
        {
            get
            {
                var faceDashType = Shapes
                    .OfType<IDialShape>()
                    .Select(dial => dial.FaceAppearance.LineStyle.LineDashType)
                    .SkipWhile(dashType => dashType == DashType.Solid)
                    .GetConsistentValue(DashType.Solid);
                return faceDashType;
            }
            set
            {
                var selectedShapes = Shapes;
                using (var group = BeginUndoGrouping(Zaldaren.Design.Properties.Resources.DashStyle))
                {
                    foreach (var shape in selectedShapes)
                    {
                        var dialShape = shape as IDialShape;
                        if (dialShape != null)
                        {
                            group.Add(dialShape.FaceAppearance);
                            dialShape.FaceAppearance.LineStyle.LineDashType = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Goes through FormatterContextHelper over the selected dials' face appearances.
        /// GlowType.None and GlowType.Accent1_7px are passed as the trailing arguments. The setter
        /// stores the preset under the Glow name.
        /// </summary>
        public static GlowType DialFaceGlowType
        {
            get => FormatterContextHelper.GetContextValue(
                DialShapeFaceAppearances,
                appearance => appearance.GlowType,
                GlowType.None,
                GlowType.Accent1_7px
            );
            set => FormatterContextHelper.SetContextValue(
                DialShapeFaceAppearances,
                value,
                Zaldaren.Design.Properties.Resources.Glow,
                (appearance, preset) => appearance.GlowType = preset
            );
        }

        /// <summary>
        /// Same helper pattern as the glow type, passing ReflectionType.None and
        /// ReflectionType.Tight, with the Reflection history name.
        /// </summary>
        public static ReflectionType DialFaceReflectionType
        {
            get => FormatterContextHelper.GetContextValue(
                DialShapeFaceAppearances,
                appearance => appearance.ReflectionType,
                ReflectionType.None,
                ReflectionType.Tight
            );
            set => FormatterContextHelper.SetContextValue(
                DialShapeFaceAppearances,
                value,
                Zaldaren.Design.Properties.Resources.Reflection,
                (appearance, preset) => appearance.ReflectionType = preset
            );
        }

        /// <summary>
        /// Same helper pattern, but ShadowPreset.None is passed for both trailing arguments. The
        /// setter writes Shadow.Preset on each face appearance.
        /// </summary>
        public static ShadowPreset DialFaceShadowPreset
        {
            get => FormatterContextHelper.GetContextValue(
                DialShapeFaceAppearances,
                appearance => appearance.Shadow.Preset,
                ShadowPreset.None,
                ShadowPreset.None
            );
            set => FormatterContextHelper.SetContextValue(
                DialShapeFaceAppearances,
                value,
                Zaldaren.Design.Properties.Resources.Shadow,
                (appearance, preset) => appearance.Shadow.Preset = preset
            );
        }

        /// <summary>
        /// Same helper pattern, passing SoftEdgeType.None and SoftEdgeType.Soft1Px, with the
        /// SoftEdge history name.
        /// </summary>
        public static SoftEdgeType DialFaceSoftEdgeType
        {
            get => FormatterContextHelper.GetContextValue(
                DialShapeFaceAppearances,
                appearance => appearance.SoftEdgeType,
                SoftEdgeType.None,
                SoftEdgeType.Soft1Px
            );
            set => FormatterContextHelper.SetContextValue(
                DialShapeFaceAppearances,
                value,
                Zaldaren.Design.Properties.Resources.SoftEdge,
                (appearance, preset) => appearance.SoftEdgeType = preset
            );
        }

        /// <summary>
        /// Builds a new list of the selected dials' face appearances on every read. It serves as
        /// the context list for the four face effect properties above.
        /// </summary>
        private static IReadOnlyList<IAppearance> DialShapeFaceAppearances
        {
            get
            {
                return Shapes
                    .OfType<IDialShape>()
                    .Select(dial => dial.FaceAppearance)
                    .ToList();
            }
        }

        #endregion

        #region Slider Helpers
        
        /// <summary>
        /// The getter uses the first-shape rule on Appearance.QuickStyle.
        /// </summary>
        public static IQuickStyle SliderQuickStyle
        {
            get
            {
                var selectedShapes = Shapes;
                var sliderShape = selectedShapes.FirstOrDefault() as ISliderShape;
                if (sliderShape == null)
                {
                    return null;
                }
                var quickStyle = sliderShape.Appearance.QuickStyle;
                if (selectedShapes.All(shape =>
                {
                    var slider = shape as ISliderShape;
                    return slider == null || slider.Appearance.QuickStyle == quickStyle;
                }) == false)
                {
                    return null;
                }
                return quickStyle;
            }
            set
            {
                var selectedShapes = Shapes;
                // The quick style is converted to a slider style once, before the loop. Each
                // slider then gets both the quick style and the converted Style, and is marked
                // dirty, with no history.
                var style = SliderShapeRenderer.QuickStyleToSliderStyle(value);

                foreach (var shape in selectedShapes)
                {
                    var sliderShape = shape as ISliderShape;
                    if (sliderShape != null)
                    {
                        sliderShape.Appearance.QuickStyle = value;
                        sliderShape.Style = style;
                        sliderShape.MakeDirty(true);
                    }
                }
            }
        }

        /// <summary>
        /// A slider that is a state shape is replaced by the ISliderShape reached through its Slide
        /// as an IShapeState. That lookup gives null when Slide is not an IShapeState or its Shape
        /// is not a slider, and such entries stay in the list. Other sliders are taken as they are.
        /// The value properties below read and write these resolved sliders.
        /// </summary>
        public static IEnumerable<ISliderShape> SelectedSliders
        {
            get
            {
                return Shapes.OfType<ISliderShape>()
                    .Select(slider => slider.IsStateShape ? ((slider.Slide as IShapeState)?.Shape as ISliderShape) : slider)
                    .ToList();
            }
        }

        /// <summary>
        /// Returns the first selected slider as it is, without the state-shape lookup that
        /// SelectedSliders does.
        /// </summary>
        public static ISliderShape SelectedSlider
        {
            get
            {
                return Shapes.OfType<ISliderShape>().FirstOrDefault();
            }
        }

        /// <summary>
        /// Takes the track type from the Style of the first resolved slider only. With no slider
        /// selected, FirstOrDefault gives the default SliderTrackType value.
        /// </summary>
        public static SliderTrackType SliderTrackType
        {
            get
            {
                return SelectedSliders.Select(slider => SliderPainterFactory.GetSliderTrackTypeFromSliderStyle(slider.Style))
                    .FirstOrDefault();
            }
        }
        
        /// <summary>
        /// Start values are lifted to float? and compared with ==, with null passed as the first
        /// argument.
        /// </summary>
        public static float? SliderStartValue
        {
            get
            {
                return SelectedSliders.Select(slider => (float?)slider.StartValue)
                    .GetConsistentValue(null, (left, right) => left == right);
            }
            // A null value is ignored. Every resolved slider gets a history entry, even when its
            // start value already equals value.
            set
            {
                if (value != null)
                {
                    foreach (var slider in SelectedSliders)
                    {
                        slider.AddHistory(Resources.SliderStartValue);
                        slider.StartValue = value.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as SliderStartValue: float? folding, null ignored, and a history entry for
        /// every slider, with the SliderEndValue name.
        /// </summary>
        public static float? SliderEndValue
        {
            get
            {
                return SelectedSliders.Select(slider => (float?)slider.EndValue)
                    .GetConsistentValue(null, (left, right) => left == right);
            }
            set
            {
                if (value != null)
                {
                    foreach (var slider in SelectedSliders)
                    {
                        slider.AddHistory(Resources.SliderEndValue);
                        slider.EndValue = value.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern for the current Value. A non-null value is written to each resolved slider,
        /// each with its own history entry.
        /// </summary>
        public static float? SliderValue
        {
            get
            {
                return SelectedSliders.Select(slider => (float?)slider.Value)
                    .GetConsistentValue(null, (left, right) => left == right);
            }
            set
            {
                if (value != null)
                {
                    foreach (var slider in SelectedSliders)
                    {
                        slider.AddHistory(Resources.SliderValue);
                        slider.Value = value.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern for TickFrequency, with the SliderTickFrequency name.
        /// </summary>
        public static float? SliderTickFrequency
        {
            get
            {
                return SelectedSliders.Select(slider => (float?)slider.TickFrequency)
                    .GetConsistentValue(null, (left, right) => left == right);
            }
            set
            {
                if (value != null)
                {
                    foreach (var slider in SelectedSliders)
                    {
                        slider.AddHistory(Resources.SliderTickFrequency);
                        slider.TickFrequency = value.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the numeric setters, this adds history only for sliders whose update action
        /// actually differs. A null value is ignored.
        /// </summary>
        public static DraggableControlUpdateAction? SliderUpdateAction
        {
            get
            {
                return SelectedSliders
                    .Select(slider => (DraggableControlUpdateAction?)slider.UpdateAction)
                    .GetConsistentValue();
            }
            set
            {
                if (value != null)
                {
                    foreach (var slider in SelectedSliders)
                    {
                        if (slider.UpdateAction != value.Value)
                        {
                            slider.AddHistory(Resources.SliderUpdateAction);
                            slider.UpdateAction = value.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like DialVariable, with reference comparison and null ignored. It records a
        /// per-slider history entry instead of one undo group.
        /// </summary>
        public static IControlVariable SliderVariable
        {
            get
            {
                return SelectedSliders
                    .Select(slider => slider.Variable)
                    .SkipWhile(variable => variable == null)
                    .GetConsistentValue(null, (left, right) => left == right);
            }
            set
            {
                if (value != null)
                {
                    foreach (var slider in SelectedSliders)
                    {
                        if (slider.Variable != value)
                        {
                            slider.AddHistory(Resources.SliderVariable);
                            slider.Variable = value;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// The getter reads Appearance.QuickStyle, the same value SliderQuickStyle reports, while
        /// the setter applies the style through SetThumbQuickStyle. All sliders change in one
        /// Slider undo group, each whole shape added before it changes.
        /// </summary>
        public static IQuickStyle SliderThumbQuickStyle
        {
            get
            {
                var selectedShapes = Shapes;
                var sliderShape = selectedShapes.FirstOrDefault() as ISliderShape;
                if (sliderShape == null)
                {
                    return null;
                }
                var quickStyle = sliderShape.Appearance.QuickStyle;
                if (selectedShapes.All(shape =>
                {
                    var slider = shape as ISliderShape;
                    return slider == null || slider.Appearance.QuickStyle == quickStyle;
                }) == false)
                {
                    return null;
                }
                return quickStyle;
            }
            set
            {
                var selectedShapes = Shapes;
                using (var group = BeginUndoGrouping(Resources.Slider))
                {
                    foreach (var shape in selectedShapes)
                    {
                        var sliderShape = shape as ISliderShape;
                        if (sliderShape != null)
                        {
                            group.Add(sliderShape);
                            sliderShape.SetThumbQuickStyle(value);
                            sliderShape.MakeDirty(true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads TrackAppearance.QuickStyle under the first-shape rule. The setter groups the
        /// sliders the same way as the thumb style setter.
        /// </summary>
        public static IQuickStyle SliderTrackQuickStyle
        {
            get
            {
                var selectedShapes = Shapes;
                var sliderShape = selectedShapes.FirstOrDefault() as ISliderShape;
                if (sliderShape == null)
                {
                    return null;
                }
                var quickStyle = sliderShape.TrackAppearance.QuickStyle;
                if (selectedShapes.All(shape =>
                {
                    var slider = shape as ISliderShape;
                    return slider == null || slider.TrackAppearance.QuickStyle == quickStyle;
                }) == false)
                {
                    return null;
                }
                return quickStyle;
            }
            set
            {
                var selectedShapes = Shapes;
                using (var group = BeginUndoGrouping(Resources.Slider))
                {
                    foreach (var shape in selectedShapes)
                    {
                        var sliderShape = shape as ISliderShape;
                        if (sliderShape != null)
                        {
                            group.Add(sliderShape);
                            sliderShape.SetTrackQuickStyle(value);
                            sliderShape.MakeDirty(true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same fold as MarkerLabelFillColor over slider tracks. Tracks whose fill is not solid
        /// give null, which is never skipped, and a null result returns Empty. Like the other track
        /// members, this walks Shapes directly, without the state-shape lookup.
        /// </summary>
        public static ThemeColor SliderTrackFillColor
        {
            get
            {
                var sliderTrackFillColor = Shapes
                    .OfType<ISliderShape>()
                    .Select(slider =>
                    {
                        var appearance = slider.TrackAppearance;
                        return appearance.FillType != FillType.Solid ? (ThemeColor?)null : appearance.SolidFill.Color;
                    })
                    .SkipWhile(color => color == ThemeColor.Empty)
                    .GetConsistentValue();
                return sliderTrackFillColor ?? ThemeColor.Empty;
            }
        }

        public static event EventHandler SliderTrackLastFillColorChanged;

        private static void OnSliderTrackLastFillColorChanged(EventArgs e)
        {
            SliderTrackLastFillColorChanged?.Invoke(null, e);
        }

        /// <summary>
        /// A remembered track fill color, starting as theme Accent5. Its event fires only on
        /// change.
        /// </summary>
        public static ThemeColor SliderTrackLastFillColor
        {
            get
            {
                return slidertracklastfillcolor;
            }
            set
            {
                if (slidertracklastfillcolor != value)
                {
                    slidertracklastfillcolor = value;
                    OnSliderTrackLastFillColorChanged(EventArgs.Empty);
                }
            }
        }

        private static ThemeColor slidertracklastfillcolor = ThemeColor.FromTheme(ThemeColorType.Accent5);

        /// <summary>
        /// Same scan as LabelFillColor over slider tracks. A fill that is not solid or a mix of
        /// colors gives Transparent, and no sliders gives Empty.
        /// </summary>
        public static ThemeColor TrackFillColor
        {
            get
            {
                ThemeColor markerFillColor = ThemeColor.Empty;
                foreach (var shape in Shapes)
                {
                    var sliderShape = shape as ISliderShape;
                    if (sliderShape != null)
                    {
                        ThemeColor shapeFillColor;
                        if (sliderShape.TrackAppearance.FillType == FillType.Solid)
                        {
                            shapeFillColor = sliderShape.TrackAppearance.SolidFill.Color;
                        }
                        else
                        {
                            // set to none
                            shapeFillColor = ThemeColor.FromColor(Color.Transparent);
                        }
                        if (markerFillColor.IsEmpty)
                        {
                            markerFillColor = shapeFillColor;
                        }
                        else if (markerFillColor != shapeFillColor)
                        {
                            markerFillColor = ThemeColor.FromColor(Color.Transparent);
                            break;
                        }
                    }
                }
                return markerFillColor;
            }
            // Forces a solid fill in value on each track, inside one FillEffects undo group.
            set
            {
                var selectedShapes = Shapes;
                using (var group = BeginUndoGrouping(Zaldaren.Design.Properties.Resources.FillEffects))
                {
                    foreach (var shape in selectedShapes)
                    {
                        var sliderShape = shape as ISliderShape;

                        if (sliderShape != null)
                        {
                            group.Add(sliderShape.TrackAppearance);
                            sliderShape.TrackAppearance.FillType = FillType.Solid;
                            sliderShape.TrackAppearance.SolidFill.Color = value;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Only FillType becomes None on each track, inside one undo group.
        /// </summary>
        public static void TrackClearFill()
        {
            var selectedShapes = Shapes;
            using (var group = BeginUndoGrouping(Zaldaren.Design.Properties.Resources.FillEffects))
            {
                foreach (var shape in selectedShapes)
                {
                    var sliderShape = shape as ISliderShape;

                    if (sliderShape != null)
                    {
                        group.Add(sliderShape.TrackAppearance);
                        sliderShape.TrackAppearance.FillType = FillType.None;
                    }
                }
            }
        }
        
        /// <summary>
        /// Only LineType becomes None on each track. The line style and SolidLine color stay as
        /// they were.
        /// </summary>
        public static void TrackClearOutline()
        {
            var selectedShapes = Shapes;
            using (var group = BeginUndoGrouping(Zaldaren.Design.Properties.Resources.FillEffects))
            {
                foreach (var shape in selectedShapes)
                {
                    var sliderShape = shape as ISliderShape;

                    if (sliderShape != null)
                    {
                        group.Add(sliderShape.TrackAppearance);
                        sliderShape.TrackAppearance.LineType = LineType.None;
                    }
                }
            }
        }

        /// <summary>
        /// Writes stops at 0, 50 and 100 with the three colors, plus the given type and angle, to
        /// each track in one undo step.
        /// </summary>
        public static void SetSliderTrackGradientFill(GradientType type, int angle, ThemeColor color1, ThemeColor color2, ThemeColor color3)
        {
            var selectedShapes = Shapes;
            using (var group = BeginUndoGrouping(Zaldaren.Design.Properties.Resources.FillEffects))
            {
                foreach (var shape in selectedShapes)
                {
                    var sliderShape = shape as ISliderShape;

                    if (sliderShape != null)
                    {
                        var appearance = sliderShape.TrackAppearance;
                        group.Add(appearance);
                        appearance.FillType = FillType.Gradient;
                        appearance.GradientFill.Type = type;
                        appearance.GradientFill.Angle = angle;
                        appearance.GradientFill.SetStops((0, color1), (50, color2), (100, color3));
                    }
                }
            }
        }

        /// <summary>
        /// As with dial faces, the file is loaded once before the undo group opens, and that one
        /// Image object is assigned to every selected track.
        /// </summary>
        public static void SetSliderTrackPictureFill(string fileName, bool tile)
        {
            var selectedShapes = Shapes;
            using (var image = Image.FromFile(fileName))
            {
                using (var group = BeginUndoGrouping(Zaldaren.Design.Properties.Resources.FillEffects))
                {
                    foreach (var shape in selectedShapes)
                    {
                        var sliderShape = shape as ISliderShape;

                        if (sliderShape != null)
                        {
                            group.Add(sliderShape.TrackAppearance);
                            sliderShape.TrackAppearance.FillType = FillType.Picture;
                            sliderShape.TrackAppearance.PictureFill.Tile = tile;
                            sliderShape.TrackAppearance.PictureFill.Image = image;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A track whose line is not solid gives null, and a null result returns Empty rather than
        /// Transparent.
        /// </summary>
        public static ThemeColor SliderTrackOutlineColor
        {
            get 
            {
                var sliderTrackOutlineColor = Shapes
                    .OfType<ISliderShape>()
                    .Select(slider =>
                    {
                        var appearance = slider.TrackAppearance;
                        return appearance.LineType != LineType.Solid ? (ThemeColor?)null : appearance.SolidLine.Color;
                    })
                    .SkipWhile(color => color == ThemeColor.Empty)
                    .GetConsistentValue();
                return sliderTrackOutlineColor ?? ThemeColor.Empty;
            }
        }

        public static event EventHandler SliderTrackLastLineColorChanged;

        private static void OnSliderTrackLastLineColorChanged(EventArgs e)
        {
            SliderTrackLastLineColorChanged?.Invoke(null, e);
        }

        /// <summary>
        /// A remembered track line color, starting as theme Accent4. It raises
        /// SliderTrackLastLineColorChanged only on change.
        /// </summary>
        public static ThemeColor SliderTrackLastLineColor
        {
            get
            {
                return slidertracklastlinecolor;
            }
            set
            {
                if (slidertracklastlinecolor != value)
                {
                    slidertracklastlinecolor = value;
                    OnSliderTrackLastLineColorChanged(EventArgs.Empty);
                }
            }
        }

        private static ThemeColor slidertracklastlinecolor = ThemeColor.FromTheme(ThemeColorType.Accent4);

        /// <summary>
        /// Same scan as LabelLineColor over slider tracks. The setter forces LineType to Solid
        /// inside a LineColor undo group.
        /// </summary>
        public static ThemeColor TrackLineColor
        {
            get
            {
                ThemeColor lineColor = ThemeColor.Empty;
                foreach (var shape in Shapes)
                {
                    var sliderShape = shape as ISliderShape;
                    if (sliderShape != null)
                    {
                        ThemeColor shapeLineColor;
                        if (sliderShape.TrackAppearance.LineType == LineType.Solid)
                        {
                            shapeLineColor = sliderShape.TrackAppearance.SolidLine.Color;
                        }
                        else
                        {
                            // set to none
                            shapeLineColor = ThemeColor.FromColor(Color.Transparent);
                        }
                        if (lineColor.IsEmpty)
                        {
                            lineColor = shapeLineColor;
                        }
                        else if (lineColor != shapeLineColor)
                        {
                            lineColor = ThemeColor.FromColor(Color.Transparent);
                            break;
                        }
                    }
                }
                return lineColor;
            }
            set
            {
                var selectedShapes = Shapes;
                using (var group = BeginUndoGrouping(Zaldaren.Design.Properties.Resources.LineColor))
                {
                    foreach (var shape in selectedShapes)
                    {
                        var sliderShape = shape as ISliderShape;

                        if (sliderShape != null)
                        {
                            group.Add(sliderShape.TrackAppearance);
                            sliderShape.TrackAppearance.LineType = LineType.Solid;
                            sliderShape.TrackAppearance.SolidLine.Color = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Leading tracks with width 0 are skipped, and 0 is passed to GetConsistentValue. The
        /// setter changes only the width.
        /// </summary>
        public static float SliderTrackLineWeight
        {
            get
            {
                var sliderLineWeight = Shapes
                    .OfType<ISliderShape>()
                    .Select(slider => slider.TrackAppearance.LineStyle.LineWidth)
                    .SkipWhile(width => width == 0)
                    .GetConsistentValue(0);
                return sliderLineWeight;
            }
            set
            {
                var selectedShapes = Shapes;
                using (var group = BeginUndoGrouping(Zaldaren.Design.Properties.Resources.LineWidth))
                {
                    foreach (var shape in selectedShapes)
                    {
                        var sliderShape = shape as ISliderShape;
                        if (sliderShape != null)
                        {
                            group.Add(sliderShape.TrackAppearance);
                            sliderShape.TrackAppearance.LineStyle.LineWidth = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Leading tracks with a solid dash are skipped, and DashType.Solid is passed to
        /// GetConsistentValue.
        /// </summary>
        public static DashType SliderTrackDashType
        {
            get
            {
                var sliderDashType = Shapes
                    .OfType<ISliderShape>()
                    .Select(slider => slider.TrackAppearance.LineStyle.LineDashType)
                    .SkipWhile(dashType => dashType == DashType.Solid)
                    .GetConsistentValue(DashType.Solid);
                return sliderDashType;
            }
            set
            {
                var selectedShapes = Shapes;
                using (var group = BeginUndoGrouping(Zaldaren.Design.Properties.Resources.DashStyle))
                {
                    foreach (var shape in selectedShapes)
                    {
                        var sliderShape = shape as ISliderShape;
                        if (sliderShape != null)
                        {
                            group.Add(sliderShape.TrackAppearance);
                            sliderShape.TrackAppearance.LineStyle.LineDashType = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets IsTrackSelected on each selected slider, and SelectSliderThumb clears it. No
        /// history is recorded.
        /// </summary>
        public static void SelectSliderTrack()
        {
            ActOnSelectedShapes<ISliderShape>(slider => slider.IsTrackSelected = true);
        }

        public static void SelectSliderThumb()
        {
            ActOnSelectedShapes<ISliderShape>(slider => slider.IsTrackSelected = false);
        }

        /// <summary>
        /// Leading None values are skipped, and None is passed to GetConsistentValue. A null result
        /// is shown as Tight.
        /// </summary>
        public static ReflectionType SliderTrackReflectionType
        {
            get
            {
                return Shapes.OfType<ISliderShape>()
                    .Select(slider => (ReflectionType?)slider.TrackAppearance.ReflectionType)
                    .SkipWhile(value => value == ReflectionType.None)
                    .GetConsistentValue(ReflectionType.None) ?? ReflectionType.Tight;
            }
            // Every slider's track appearance is added to one undo group and written, even when it
            // already has value.
            set
            {
                using (var group = BeginUndoGrouping(Zaldaren.Design.Properties.Resources.Reflection))
                {
                    foreach (var slider in Shapes.OfType<ISliderShape>())
                    {
                        group.Add(slider.TrackAppearance);
                        slider.TrackAppearance.ReflectionType = value;
                    }
                }
            }
        }

        /// <summary>
        /// Same shape as the reflection property. A null result is shown as Accent1_7px, and the
        /// setter writes every track regardless of its current glow.
        /// </summary>
        public static GlowType SliderTrackGlowType
        {
            get
            {
                return Shapes.OfType<ISliderShape>()
                    .Select(slider => (GlowType?)slider.TrackAppearance.GlowType)
                    .SkipWhile(value => value == GlowType.None)
                    .GetConsistentValue(GlowType.None) ?? GlowType.Accent1_7px;
            }
            set
            {
                using (var group = BeginUndoGrouping(Zaldaren.Design.Properties.Resources.Glow))
                {
                    foreach (var slider in Shapes.OfType<ISliderShape>())
                    {
                        group.Add(slider.TrackAppearance);
                        slider.TrackAppearance.GlowType = value;
                    }
                }
            }
        }

        /// <summary>
        /// Not lifted to nullable, so the result comes straight from GetConsistentValue. Leading
        /// Soft1Px entries are skipped, and Soft1Px is passed as the argument.
        /// </summary>
        public static SoftEdgeType SliderTrackSoftEdgeType
        {
            get
            {
                return Shapes.OfType<ISliderShape>()
                    .Select(slider => slider.TrackAppearance.SoftEdgeType)
                    .SkipWhile(value => value == SoftEdgeType.Soft1Px)
                    .GetConsistentValue(SoftEdgeType.Soft1Px);
            }
            set
            {
                using (var group = BeginUndoGrouping(Zaldaren.Design.Properties.Resources.SoftEdge))
                {
                    foreach (var slider in Shapes.OfType<ISliderShape>())
                    {
                        group.Add(slider.TrackAppearance);
                        slider.TrackAppearance.SoftEdgeType = value;
                    }
                }
            }
        }

        /// <summary>
        /// Leading tracks with no shadow are skipped, and None is passed to GetConsistentValue. The
        /// setter writes the preset to every track in one Shadow undo group.
        /// </summary>
        public static ShadowPreset SliderTrackShadowPreset
        {
            get
            {
                return Shapes.OfType<ISliderShape>()
                    .Select(slider => slider.TrackAppearance.Shadow.Preset)
                    .SkipWhile(value => value == ShadowPreset.None)
                    .GetConsistentValue(ShadowPreset.None);
            }
            set
            {
                using (var group = BeginUndoGrouping(Zaldaren.Design.Properties.Resources.Shadow))
                {
                    foreach (var slider in Shapes.OfType<ISliderShape>())
                    {
                        group.Add(slider.TrackAppearance);
                        slider.TrackAppearance.Shadow.Preset = value;
                    }
                }
            }
        }

        #endregion

    }
}
