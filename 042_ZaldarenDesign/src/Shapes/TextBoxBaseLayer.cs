/*
 * Draws, measures and edits the text of a text-box shape on the design stage, and splits that text
 * into per-paragraph shapes for paragraph-level animation. Painting comes in two halves:
 * OnPaintEditText draws through a temporary TextEditor while the mouse button is up, and
 * OnPaintText draws while it is down. Drag rectangles refresh the cached natural size, which
 * GetAutofitChangeFromLocationChange later compares against a new location.
 * BuildParagraphsIfNecessary checks cached first-level flags, language and a per-language version
 * before calling BuildParagraphsForLanguage. That method rebuilds, reuses or detaches paragraph
 * shapes, numbers list items, or folds paragraph timing back into the shape.
 */
using static Zaldaren.Drawing.RectangleFExtensions;
using System.Linq;
using System;
#region Using Directives

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Design.TextStyles.Model;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Model.Text;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Text;
using Zaldaren.Text.Forms;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Translation;
using Zaldaren.Utility;
using TextStyleLink = Zaldaren.Design.TextStyles.Model.TextStyleHyperlinkStyle;
using System.Collections.Generic;

#endregion

namespace Zaldaren.Design.Shapes;

/// <summary>
/// Provides a layer for displaying and editing simple text in a shape.
/// </summary>
public class TextBoxBaseLayer : ShapeLayer
{
	/// <summary>
	/// Per-paragraph scratch record for SetListItemNumbers; Start is the explicit list start read
	/// from the formatted text, or null when none is given, and Number is the value finally
	/// assigned.
	/// </summary>
	private sealed class ParagraphNumberingData
	{
		public bool IsListNumberItem { get; init; }
		public int Level { get; init; }
		public int? Start { get; init; }
		public int Number { get; set; }
	}

	/// <summary>
	/// Gets the underlying text box.
	/// </summary>
	public ITextBoxBase TextBox => Shape as ITextBoxBase;
	/// <summary>
	/// Natural size of the text plus margins, cached by UpdateNaturalDimensions during AddDragRects
	/// and read afterwards by GetAutofitChangeFromLocationChange, so they are only current after a
	/// sizing drag has started.
	/// </summary>
	private float naturalWidth;
	private float naturalHeight;

	/// <summary>
	/// Gets the shape buttons.
	/// </summary>
	protected override IEnumerable<ShapeButton> ShapeButtons
	{
		// The Autofit button, when shown, is yielded before the base buttons, so it comes first in
		// the sequence.
		get
		{
			if (ShouldShowAutofit())
			{
				yield return ShapeButton.Autofit;
			}
			// ReSharper disable once HeuristicUnreachableCode
			foreach (var b in base.ShapeButtons)
				yield return b;
		}
	}

	/// <summary>
	/// Determines whether to show Autofit button.
	/// </summary>
	protected bool ShouldShowAutofit()
	{
		// The button only exists under the new autofit defaults, and only when exactly one layer
		// is selected and it is this one, or this is a selected state shape.
		if (Project.UseNewAutofitDefaults)
		{
			if (StageContext?.Layers?.SelectedLayers?.Count == 1 &&
			    (
				    StageContext?.Layers?.SelectedLayers?.FirstOrDefault() == this ||
				    (Shape.IsStateShape && Selected)
			    )
			   )
			{
				return SupportsAutofit;
			}
		}
		return false;
	}

	/// <summary>
	/// Gets whether this text box supports autofit.
	/// </summary>
	protected virtual bool SupportsAutofit
	{
		get
		{
			// Text must be present, or the shape must be in edit mode, for autofit to apply.
			return !string.IsNullOrEmpty(TextBox.PlainText) || // There is text
			       ((IShape)TextBox).IsEditing; // Or it is in edit mode
		}
	}

	/// <summary>
	/// This returns the combined rotation of all rotated ancestors. Each rotated ancestor adds its
	/// rotation to the total.
	/// </summary>
	private float Angle
	{
		get
		{
			// Sums DrawRotation of every ancestor found by walking GetParent upward; ancestors
			// rotated 30 and 15 give 45. With no parent the result stays 0.
			float angle = 0;
			if (HasParent)
			{
				for (var parent = GetParent(this); parent != null; parent = GetParent(parent))
				{
					if (parent.DrawRotation != 0)
					{
						angle += parent.DrawRotation;
					}
				}
			}

			return angle;
		}
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="TextBoxBaseLayer"/> class.
	/// </summary>
	/// <param name="layers">The layers this layer belongs to.</param>
	/// <param name="shape">The shape.</param>
	public TextBoxBaseLayer(Layers layers, IShape shape) : base(layers, shape)
	{
		// Text boxes show the text-insertion cursor over their whole area.
		Cursor = Cursors.IBeam;
	}

	public (Autofit autofit, bool wrapText) GetAutofitChangeFromLocationChange(RectangleF oldLocation, RectangleF newLocation)
	{
		// Starts from the current settings, so any case that matches no branch returns them
		// unchanged.
		var autofit = TextBox.Autofit;
		var wrapText = TextBox.WrapText;
		if (Project.UseNewAutofitDefaults)
		{
			// When the box currently grows in height, any real height change (more than half a
			// unit) means the user fixed the size; otherwise only the width moved and wrapping
			// depends on whether it matches the natural width. Example: naturalWidth 120, new
			// width 120.3, same height gives no wrapping; new width 150 turns wrapping on.
			if (TextBox.DrawAutofit == Autofit.Height)
			{
				if (Math.Abs(newLocation.Height - oldLocation.Height) > 0.5)
				{
					autofit = Autofit.Fixed;
					wrapText = true;
				}
				else if (Math.Abs(newLocation.Width - naturalWidth) < 0.5)
				{
					wrapText = false;
				}
				else
				{
					wrapText = true;
				}
			}
			else if (SupportsAutofit && Math.Abs(newLocation.Height - naturalHeight) < 0.5)
			{
				autofit = Autofit.Height;
				if (Math.Abs(newLocation.Width - naturalWidth) < 0.5)
				{
					wrapText = false;
				}
			}
		}
		else if (autofit == Autofit.Height && ((IShape)TextBox).UserDefinedSize)
		{
			wrapText = true;
		}

		return (autofit, wrapText);
	}
	/// <summary>
	/// Paragraphs.Version recorded after each rebuild, keyed by language with Language.Invariant
	/// standing for a null language; BuildParagraphsIfNecessary compares against it to skip
	/// needless rebuilds.
	/// </summary>
	private readonly Dictionary<ILanguage, int> paragraphVersion = new();
	public void BuildParagraphs()
	{
		// A null language resolves to the current paragraph language inside
		// BuildParagraphsForLanguage.
		BuildParagraphsForLanguage(language: null, updateTimeline: true);
	}
	/// <summary>
	/// Language the paragraph shapes were last built for; Invariant here means not yet decided.
	/// </summary>
	private ILanguage paragraphsLanguage = Language.Invariant;
	public void BuildParagraphsForLanguage(ILanguage? language, bool updateTimeline = true)
	{
		// The first call fixes the language: the primary language in a multi-language project,
		// otherwise whatever was passed, which may be null.
		if (paragraphsLanguage is null || paragraphsLanguage.Equals(Language.Invariant))
		{
			paragraphsLanguage = Project.IsMultiLanguageProject ? Project.Languages.PrimaryLanguage : language;
		}

		language ??= paragraphsLanguage;

		// Switching language makes the old paragraph time layers of this text box invalid, so they
		// are removed before the new language is recorded. ToList takes a copy first so removal
		// does not change the sequence being enumerated.
		if (updateTimeline && Features.Localization.IsAvailable(false) && !Equals(language, paragraphsLanguage))
		{
			var layers = ((IShape)TextBox).Slide.Shapes.TimeLayers;
			foreach (var timeLayer in layers.OfType<ParagraphTimeLayer>()
			                                .Where(paragraphTimeLayer =>
				                                paragraphTimeLayer.TimeLayerContext.Time is IParagraphShape p && ReferenceEquals(p.TextBox, TextBox)).ToList())
				layers.Remove(timeLayer);
			paragraphsLanguage = language;
		}
		var paragraphs = TextBox.GetParagraphsForLanguage(language);

		// Without first-level animations, paragraph shapes are not needed; existing ones are
		// cleared and their timing is folded back into the shape.
		if (TextBox?.HasFirstLevelAnimations != true)
		{
			ClearParagraphsForLanguage(paragraphs, language);
			return;
		}

		var textBox = (ITextBoxBase)Shape;

		var plainText = language is null ? textBox.PlainText : textBox.GetPlainTextForLanguage(language);

		var drawingTheme = textBox.OverrideDrawingTheme(textBox.Slide.DrawingTheme);
		string text;
		// Stored text wins; the display text is used only when nothing is stored, for the
		// invariant text or for the given language alike.
		if (language is null)
		{
			text = string.IsNullOrEmpty(TextBox.Text)
				       ? textBox.GetDisplayText(drawingTheme)
				       : TextBox.Text;
		}
		else
		{
			var storedText = ((IShape)TextBox).GetTextForLanguage(language, drawingTheme);
			text = string.IsNullOrEmpty(storedText) ? textBox.GetDisplayTextForLanguage(language, drawingTheme) : storedText;
		}
		// A throwaway editor set up like the painting editor, so paragraph offsets match the text
		// layout; LayoutBounds truncates the visible size to whole units.
		using var textEditor = new TextEditor((ITextBaseFormat)TextBox);
		textEditor.LoadRtfOrState(text, null, null);
		textEditor.Control.Document.Scale = textBox.DocumentScaleFactor;
		textEditor.Control.VerticalAlignment = textBox.VerticalAlign;
		textEditor.Control.Wrap = textBox.WrapTextForLanguage(language);
		textEditor.Control.Autofit = textBox.DrawAutofitForLanguage(language) == Autofit.Width ? TextAutofit.Break : TextAutofit.None;
		textEditor.Control.LayoutBounds = new Rectangle(0, 0, (int)Shape.VisibleWidth, (int)Shape.VisibleHeight);
		var j = 0;
		var pars = paragraphs.AsReadOnly();
		var originalParagraphsCount = pars.Count;
		// With empty plain text no blocks are taken, and the later loop detaches every existing
		// paragraph shape. Whitespace-only blocks are skipped, so blank lines never become
		// paragraph shapes.
		var paragraphBlocks = plainText.Length == 0
			                      ? null
			                      : textEditor.Control.ParagraphBlocks.Where(static p => !string.IsNullOrWhiteSpace(p.Text)).ToList();
		var timelineContext = ((IShape)TextBox).TimeLayerContexts.First();
		var startTime = timelineContext.StartTime;
		var endTime = timelineContext.EndTime;
		var showUntilEnd = timelineContext.ShowUntilEnd;
		var alwaysShow = timelineContext.AlwaysShow;
		// Blocks are walked from last to first, so stored paragraph j pairs with block Count-1-j.
		// Existing shapes are reused in order, and new ones get the timing of the shape's first
		// time-layer context.
		if (paragraphBlocks is not null)
		{
			for (var i = paragraphBlocks.Count() - 1; i >= 0; i--)
			{
				var original = paragraphBlocks.ElementAt(i);
				// Trailing spaces and newlines are left out of the paragraph range. Example: block
				// "Hello \n" at Start 10 gives Text "Hello" and End 15.
				var trimmedText = original.Text.TrimEnd(' ', '\n');
				var end = original.Start + trimmedText.Length;
				if (!string.IsNullOrWhiteSpace(trimmedText))
				{
					IParagraphShape f;
					if (j < originalParagraphsCount)
					{
						f = pars[j];
					}
					else
					{
						f = new ParagraphShape(TextBox)
						{
							StartTime = startTime,
							EndTime = endTime,
							ShowUntilEnd = showUntilEnd,
							AlwaysShow = alwaysShow
						};
					}
					f.Text = trimmedText;
					f.Start = original.Start;
					f.End = end;
					f.FormattedText = original.FormattedText;
					// Only newly created shapes are added; reused ones were already in the
					// collection and are updated in place.
					if (j >= originalParagraphsCount)
					{
						paragraphs.Add(f);
					}
					j++;
				}
			}
		}
		// Surplus shapes from an earlier, longer text are detached from the end. Example: 5
		// stored, 3 blocks leaves j at 3, so two iterations detach the last two.
		while (j < originalParagraphsCount)
		{
			var paragraph = paragraphs.AsReadOnly()[^1];
			paragraphs.Detach(paragraph);
			j++;
		}
		// Numbering runs after the set of paragraphs is final, because each number depends on the
		// items around it.
		SetListItemNumbers(paragraphs);
		paragraphs.MakeDirty();

		if (updateTimeline)
		{
			paragraphs.AddTimeLayers();
		}

		// Recording the version is the last step, so the next BuildParagraphsIfNecessary can see
		// that this build is current.
		paragraphVersion[language ?? Language.Invariant] = paragraphs.Version;
	}

	private static void SetListItemNumbers(IParagraphs paragraphs)
	{
		var paragraphNumberingData = new List<ParagraphNumberingData>();
		// Reverse undoes the last-block-first order in which BuildParagraphsForLanguage stores
		// paragraphs, so numbering follows the text from top to bottom.
		foreach (var paragraph in paragraphs.Reverse())
		{
			if (paragraph is null) continue;

			var data = new ParagraphNumberingData
			{
				IsListNumberItem = TextDocument.IsNumberedListItem(paragraph.FormattedText),
				Level = TextDocument.GetListLevel(paragraph.FormattedText) ?? 0,
				Start = TextDocument.GetStart(paragraph.FormattedText)
			};
			if (data.IsListNumberItem)
			{
				// lastData is the previous paragraph of any kind, numbered or not.
				// lastDataSameLevel is the nearest earlier numbered item at this level. Both are
				// read before this paragraph's data is appended.
				var lastData = paragraphNumberingData.LastOrDefault();
				var lastDataSameLevel = paragraphNumberingData.LastOrDefault(d => d.IsListNumberItem && d.Level == data.Level);

				// Example: numbered A and B at level 0, C at level 1, D at level 0 with no
				// explicit starts. A gets 1, B gets 2, C restarts at 1, and D continues from B
				// with 3.
				if (lastData is null) // This is the first item in the list
				{
					SetNumber(data, paragraph, data.Start ?? 1);
				}
				else if (data.Level == lastData.Level) // Same level as last item
				{
					if (lastData.IsListNumberItem)
					{
						// The previous number continues unless this item names a start that
						// differs from the previous item's start. Example: previous 4 with no
						// start, this item Start 10, gives 10.
						if (!(data.Start != null && data.Start != lastData.Start)) // If a new start is specified then don't increment the number
						{
							SetNumber(data, paragraph, lastData.Number + 1);
						}
						else
						{
							SetNumber(data, paragraph, data.Start.Value);

						}
					}
					else // Last item was not numbered
					{
						SetNumber(data, paragraph, data.Start ?? 1);
					}
				}
				else if (data.Level > lastData.Level) // A new sub-level
				{
					if (lastData.IsListNumberItem)
					{
						// A deeper level begins at 1 unless it names a start that differs from the
						// parent item's start.
						if (!(data.Start != null && data.Start != lastData.Start)) // If a new start is specified then don't increment the number
						{
							SetNumber(data, paragraph, 1);
						}
						else
						{
							// otherwise start a new numbered sequence
							SetNumber(data, paragraph, data.Start!.Value);
						}
					}
					else // Last item was not numbered
					{
						SetNumber(data, paragraph, data.Start ?? 1);
					}
				}
				else if (data.Level < lastData.Level) // Back up to a old level
				{
					if (lastData.IsListNumberItem)
					{
						// Going back up, numbering continues from the last numbered item at the
						// same level, or begins at Start (default 1) if there was none.
						if (lastDataSameLevel is null)
						{
							SetNumber(data, paragraph, data.Start ?? 1);
						}
						else
						{
							if (!(data.Start != null && data.Start != lastDataSameLevel.Start)) // If a new start is specified then don't increment the number
							{
								SetNumber(data, paragraph, lastDataSameLevel.Number + 1);
							}
							else
							{
								// otherwise start a new numbered sequence
								SetNumber(data, paragraph, data.Start!.Value);
							}
						}
					}
					else if (lastDataSameLevel is not null)
					{
						// When the previous paragraph was not numbered, numbering continues from
						// the last numbered item at this level.
						if (data.Level == lastDataSameLevel.Level)
						{
							SetNumber(data, paragraph, lastDataSameLevel.Number + 1);
						}
					}
					else
					{
						SetNumber(data, paragraph, data.Start ?? 1);
					}
				}
			}
			// Every paragraph is recorded, numbered or not, so a non-numbered paragraph between
			// items still counts as lastData.
			paragraphNumberingData.Add(data);
			continue;

			// Keeps the scratch record and the paragraph shape in step, since later items read
			// Number from the record.
			static void SetNumber(ParagraphNumberingData numberingData, IParagraphShape paragraph, int value)
			{
				numberingData.Number = value;
				paragraph.ListItemNumber = value;
			}
		}
	}

	/// <summary>The text handle too: a text box's text is edited in place (the shape's CanInlineEdit reads it).</summary>
	protected override Handles DefaultSizeHandles => base.DefaultSizeHandles | Handles.Inline;

	/// <summary>
	/// Returns a set of handles for the layer (overridden to show single size grip).
	/// </summary>
	/// <returns>The drag handles for the shape.</returns>
	protected override Handles GetDragHandles()
	{
		// An unfilled box with no text and no default text would otherwise show adorner handles
		// around an invisible area; these are swapped for a single center handle.
		var handles = base.GetSizeHandles();
		if ((handles & Handles.Adorners) != 0 &&
		    Shape.Appearance.FillType == FillType.None &&
		    string.IsNullOrEmpty(TextBox.PlainText) &&
		    string.IsNullOrEmpty(TextBox.DefaultText))
		{
			handles &= ~Handles.Adorners;
			handles |= Handles.Center;
		}
		return handles;
	}

	/// <summary>
	/// Returns the paint state for the specified image context.
	/// </summary>
	/// <param name="imageContext">The image context this layer is being drawn on.</param>
	/// <param name="pstate">The paint state.</param>
	/// <returns>
	/// The paint state.
	/// </returns>
	protected override PaintState GetPaintState(IImageContext imageContext, PaintState pstate)
	{
		var ps = base.GetPaintState(imageContext, pstate);
		// Hidden or undrawn text drops EditText, except in an adorners-only request, which falls
		// through and gets EditText added.
		if (TextBox.HideText || !TextBox.DrawText)
		{
			if ((pstate & PaintState.AdornersOnly) == PaintState.None)
			{
				ps &= ~PaintState.EditText;
				return ps;
			}
		}

		ps |= PaintState.EditText;

		// Scrubbing on the timeline is passed on in the paint state.
		if (ProjectFile.TimelineService.InScrubbing)
			ps |= PaintState.ForceInScrubbing;

		return ps;
	}

	/// <summary>
	/// Adds drag rectangles to the list of drag rectangles (overridden to save some variable data).
	/// </summary>
	/// <param name="dragrects">The list of drag rectangles to add to.</param>
	protected override void AddDragRects(List<DragRectangle> dragrects)
	{
		UpdateNaturalDimensions();
		if (!DragEdge.IsSizing() || !Project.UseNewAutofitDefaults) return;

		var point = new PointF(DragEdge.IsSizingLeft() ? Location.Right - naturalWidth : Location.Left + naturalWidth, DragEdge.IsSizingTop() ? Location.Bottom - naturalHeight : Location.Top + naturalHeight);

		dragrects.Add(new DragRectangle(new RectangleF(point, SizeF.Empty)));
	}

	/// <summary>
	/// Raises the PaintShapeLayer event.
	/// </summary>
	/// <param name="e">The event arguments.</param>
	protected override void OnPaintShapeLayer(PaintLayerEventArgs e)
	{
		// The GDI lock is held across both the shape paint and the text paint, so both run inside
		// it.
		using (Zaldaren.Drawing.GdiSafeLock.Enter())
		{
			base.OnPaintShapeLayer(e); // Paints shape itself

			// We only show the text while the mouse button is up,
			if (!e.Contains(PaintState.MouseButtonDown) &&
			    !e.Contains(PaintState.ForceAdornersOnly) &&
			    !e.Contains(PaintState.Editing) &&
			    e.Contains(PaintState.EditText))
			{
				// OnPaintEditText handles the button-up case; OnPaintText draws the text while the
				// button is down.
				OnPaintEditText(e); // Now paint the text
			}
		}
	}

	/// <summary>
	/// Called when painting a shape button.
	/// </summary>
	/// <param name="e">The event arguments.</param>
	/// <param name="bounds">The bounds of the button.</param>
	/// <param name="button">The shape button.</param>
	/// <param name="scale">The scale factor that has been applied to <paramref name="bounds"/>.</param>
	protected override void OnPaintButton(PaintLayerEventArgs e, RectangleF bounds, ShapeButton button, float scale)
	{
		if (button == ShapeButton.Autofit)
		{
			// The autofit icon is painted, and then the base button painting runs as well.
			OnPaintAutofit(e.Graphics, bounds, HoverButton == button, TextBox.DrawAutofit, TextBox.WrapText);
		}
		base.OnPaintButton(e, bounds, button, scale);
	}

	protected override RectangleF GetScaledButtonBounds(ShapeButton button, RectangleF clipRect, System.Drawing.Drawing2D.Matrix transformToClipRect, float scale = 1f)
	{
		if (button == ShapeButton.Autofit)
		{
			// The 14-unit button is sized and offset in unscaled units divided by scale, so it
			// keeps a constant on-screen size. It is placed 6 right of the bottom-right corner
			// unless that corner is clipped while the bottom-left is visible; then it goes 20 (6
			// plus its width) to the left. Example: scale 2 gives a 7 by 7 button offset 3 to the
			// right.
			var expanded = GetDrawBounds();
			var expandedBelow = new[] { expanded.BottomRight(), expanded.BottomLeft() };
			transformToClipRect.TransformPoints(expandedBelow);
			return new RectangleF(clipRect.Contains(expandedBelow[0]) || !clipRect.Contains(expandedBelow[1])
				                      ? expanded.Right + 6 / scale
				                      : expanded.Left - 20 / scale, expanded.Bottom - 14 / scale, 14 / scale, 14 / scale);
		}
		return base.GetScaledButtonBounds(button, clipRect, transformToClipRect, scale);
	}

	/// <summary>
	/// A rect that bounds the shape for rotation (overridden to include dragging point).
	/// </summary>
	protected override RectangleF UnrotatedBoundingBox(float zoomScaleFactor)
	{
		// The rotation bounds are widened by a 24 by 16 area at the bottom-right corner of
		// Location.
		return base.UnrotatedBoundingBox(zoomScaleFactor).Union(ImagingHelper.NormalizeRectangle(new RectangleF(Location.BottomRight(), new SizeF(24, 16))));
	}

	/// <summary>
	/// Gets the button tooltip.
	/// </summary>
	protected override string GetButtonTooltip(ShapeButton shapeButton)
	{
		if (shapeButton == ShapeButton.Autofit)
		{
			// The tooltip follows the stored Autofit and WrapText values, in the same way as the
			// icon chosen in OnPaintAutofit.
			if (TextBox.Autofit == Autofit.Height)
			{
				return TextBox.WrapText ? Properties.Resources.AutofitExpandHeight : Properties.Resources.AutofitExpandWidth;
			}
			return Properties.Resources.AutofitFixedSize;
		}
		return base.GetButtonTooltip(shapeButton);

	}
	/// <summary>
	/// Called when painting the shape.
	/// </summary>
	/// <param name="e">The event arguments.</param>
	protected internal override void OnPaintText(PaintLayerEventArgs e)
	{
		// Get the draw text and name
		var textBox = Shape as ITextBoxBase;
		// Undo registration is suspended for the whole paint, so changes made while painting, such
		// as the hyperlink highlight, are not recorded as undoable.
		using (UndoManager?.DisableUndoRegistration())
		{
			var drawingTheme = e.DrawingTheme.UpdateColorScheme(textBox.TextColorScheme);
			var plainText = string.IsNullOrEmpty(e.Text) ? textBox.GetDisplayText(drawingTheme) : e.Text;
			var drawBounds = ImagingHelper.NormalizeRectangle(e.Bounds);
			// The transparent fill is painted before the empty-text return, so an empty box still
			// gets its full hit area.
			OnPaintTransparentBackground(e, drawBounds);
			if (string.IsNullOrEmpty(textBox.PlainText))
			{
				return;
			}

			// Only the button-down case is drawn here; OnPaintEditText draws the text the rest of
			// the time.
			if (e.Contains(PaintState.EditText) && e.Contains(PaintState.MouseButtonDown))
			{
				using (var textEditor = new TextEditor(new TextBaseFormat(TextBox as ITextBaseFormat, drawingTheme, TextBox.GetDefaultFontName(), e.Contains(PaintState.MouseButtonDown), 1f)))
				{
					textEditor.LoadRtfOrState(plainText, new TextStyleFactory(e.DrawingTheme.TextStyles), textBox.ThemeTextStyleFactory);
					textEditor.Control.Document.Scale = textBox.DocumentScaleFactor;
					textEditor.Control.VerticalAlignment = textBox.VerticalAlign;
					textEditor.Control.Wrap = textBox.WrapTextForLanguage(e.Language);
					textEditor.Control.Autofit = textBox.DrawAutofitForLanguage(e.Language) == Autofit.Width ? TextAutofit.Break : TextAutofit.None;
					textEditor.Control.ScrollOnOverflow = textBox.ScrollOnOverflowForLanguage(e.Language);

					var state = e.Tag as MetafileState;
					if (state is not null)
					{
						HighlightLinkBackground(textEditor, state.Hyperlink, drawingTheme);
					}

					// Layout bounds are made relative to the rounded draw origin, then rotated for
					// vertical text directions.
					var bounds = textBox.LayoutBounds;
					bounds.Offset(-drawBounds.Left.RoundToInt(), -drawBounds.Top.RoundToInt());
					bounds = RotateBoundsForTextDirection(textBox.TextDirection, bounds);
					textEditor.Control.LayoutBounds = bounds;
					using var z = new Matrix();
					textEditor.Control.LayoutTransform = z;
					// When publishing arguments are present, the laid-out pane is handed to the
					// publishing service instead of being drawn. Otherwise it is drawn onto the
					// device context, which is always released in the finally block.
					if (state?.PublishTextArgs is { } pta)
					{
						var textPane = ((TextPane)textEditor.Control);
						textPane.ProvideTextBounds = pta.Bounds;
						pta.Service.AddText(textPane, pta.LinkId, pta.Key, pta.TextData);
					}
					else
					{
						var hdc = e.Graphics.GetHdc();
						try
						{
							textEditor.Control.Draw(hdc);
						}
						finally
						{
							e.Graphics.ReleaseHdc(hdc);
						}
					}
				}
			}
		}
	}

	protected override float GetCursorRotation(DragEdge dragEdge)
	{
		// Only the text-rotation handle adds the text direction's angle to the base cursor
		// rotation.
		var angle = base.GetCursorRotation(dragEdge);
		return dragEdge switch {
			DragEdge.TextRotation => angle + TextBox.TextDirection.ToAngle(),
			_ => angle
		};
	}

	#region Shape Events

	/// <summary>
	/// Raises the KeyPress event.
	/// </summary>
	/// <param name="e">An event object that contains event data.</param>
	/// <remarks>
	/// Inheriting classes should override this method to provide notifications for this event.
	/// Always call this instance of the event for the base class to ensure notifications are
	/// received properly.
	/// </remarks>
	protected override void OnKeyPress(KeyPressEventArgs e)
	{
		// The base handler runs first. The key is then inserted only if inline editing is allowed
		// and the character can be handled, and the event is marked handled so it goes no further.
		base.OnKeyPress(e);
		var keyChar = e.KeyChar;
		if (TextBox.CanInlineEdit && CanHandleKeyPress(keyChar))
		{
			TextBox.InlineEdit(keyChar);
			e.Handled = true;
		}
	}

	#endregion
	#region Implementation

	internal void InitializeFirstLevel()
	{
		// Seeds the cached first-level state with the current values. When there are no
		// paragraphs, any true flags are reset to false with no language, so the next
		// BuildParagraphsIfNecessary sees a change if animations exist.
		paintEnterByFirstLevel = TextBox.EntersByFirstLevel;
		paintExitByFirstLevel = TextBox.ExitsByFirstLevel;
		paintLanguageByFirstLevel = Project.IsMultiLanguageProject ? Project.Languages.DisplayLanguage : null;
		if (TextBox.Paragraphs.Count == 0)
		{
			if (paintEnterByFirstLevel || paintExitByFirstLevel)
			{
				paintEnterByFirstLevel = false;
				paintExitByFirstLevel = false;
				paintLanguageByFirstLevel = null;
			}
		}
	}
	/// <summary>
	/// Last first-level entry and exit settings and language seen by BuildParagraphsIfNecessary or
	/// InitializeFirstLevel.
	/// </summary>
	private bool paintEnterByFirstLevel;
	private bool paintExitByFirstLevel;
	private ILanguage? paintLanguageByFirstLevel;

	// ReSharper disable once CognitiveComplexity
	internal void BuildParagraphsIfNecessary(ILanguage? language)
	{
		var lastRenderedParagraphs = false;

		// Per-language paragraphs are used only in a multi-language project; otherwise the default
		// collection is used.
		var paragraphs = language is not null && Project.IsMultiLanguageProject
			                 ? TextBox.GetParagraphsForLanguage(language)
			                 : TextBox.Paragraphs;
		// A rebuild is considered when the first-level flags or the language differ from the
		// cached values, or when animations exist with no paragraphs yet.
		var rebuildRequired =
			TextBox.EntersByFirstLevel != paintEnterByFirstLevel ||
			TextBox.ExitsByFirstLevel != paintExitByFirstLevel ||
			!Equals(language, paintLanguageByFirstLevel) ||
			(paragraphs.Count == 0 && TextBox.HasFirstLevelAnimations);
		if (rebuildRequired)
		{
			// Inside that branch, a rebuild happens only if the language changed or animations
			// were switched on or off as a whole. Swapping entry for exit only updates the cache.
			lastRenderedParagraphs = !Equals(language, paintLanguageByFirstLevel) || ((paintEnterByFirstLevel || paintExitByFirstLevel) != TextBox.HasFirstLevelAnimations);
			paintEnterByFirstLevel = TextBox.EntersByFirstLevel;
			paintExitByFirstLevel = TextBox.ExitsByFirstLevel;
			paintLanguageByFirstLevel = language;
		}
		else if (paragraphVersion.TryGetValue(language ?? Language.Invariant, out var paraVersion))
		{
			lastRenderedParagraphs = paragraphs.Version != paraVersion;
		}
		else
		{
			lastRenderedParagraphs = true;
		}

		if (!lastRenderedParagraphs)
		{
			// If every numbered list item still has number 0, numbering never ran, so a rebuild is
			// forced even though the version is unchanged.
			var numberedParagraphs = paragraphs.Where(p => p is not null && TextDocument.IsNumberedListItem(p.FormattedText)).ToList();
			if (numberedParagraphs.Any())
			{
				lastRenderedParagraphs = numberedParagraphs.All(p => p.ListItemNumber == 0);
			}
		}

		if (lastRenderedParagraphs)
		{
			BuildParagraphsForLanguage(language);
		}
	}

	/// <summary>
	/// Called when painting the text box.
	/// </summary>
	/// <param name="paintLayerEventArgs">The event arguments.</param>
	protected internal virtual void OnPaintEditText(PaintLayerEventArgs paintLayerEventArgs)
	{
		var textBox = Shape as ITextBoxBase;
		// Nothing is painted for an empty box unless it is a placeholder.
		if (string.IsNullOrEmpty(textBox.PlainText) && textBox.PlaceholderType == PlaceholderType.None) return;

		var eventArgs = new PaintLayerEventArgs(paintLayerEventArgs, textBox.CreateTextThemeDrawingEventArgs(paintLayerEventArgs.DrawingTheme));

		// Get the draw bounds.
		var drawBounds = ImagingHelper.NormalizeRectangle(eventArgs.Bounds);

		if (Features.ContentLibraryPackaging.IsAvailable() && textBox is { Autofit: Autofit.Width } && !textBox.GetVariablesUsedInText().Any())
		{
			using var brush = new SolidBrush(Color.Magenta);
			eventArgs.Graphics.FillRectangle(brush, drawBounds);
		}

		var graphics = eventArgs.Graphics;
		// The graphics state is saved here and restored in the outer finally block, whichever path
		// returns.
		var state = graphics.Save();
		try
		{
			var bounds = eventArgs.Bounds;
			var scale = 1f;

			// For adorner, bounds, drag-rectangle or selection paints, the scale is read from the
			// x-scale element of the current transform. Under rotation that element also holds a
			// cosine, so the rotation is undone first. Example: scale 2 rotated 60 degrees reads 1
			// without the undo.
			if (eventArgs.ImageContext != null)
			{
				scale = eventArgs.ImageContext.Scale;
				if (eventArgs.Contains(PaintState.AdornersOnly) || eventArgs.Contains(PaintState.Bounds) || eventArgs.Contains(PaintState.DragRectangles) || eventArgs.Contains(PaintState.Selected))
				{
					if (eventArgs.Rotated || textBox.HasRotatedParent)
					{
						// Compensate for rotation.
						using (var rotationMatrix = graphics.Transform)
						{
							// Undo the rotation matrix to calc the original scale (so bounds don't get higher handles the more it's rotated)
							RotateTransform(rotationMatrix, -DrawRotation, bounds, PointF.Empty, true);
							scale = rotationMatrix.Elements[0];
						}
					}
					else
					{
						using var m = graphics.Transform;
						scale = m.Elements[0];
					}
				}
			}

			// Paint text.
			if (eventArgs.Contains(PaintState.EditText) && !eventArgs.Contains(PaintState.MouseButtonDown))
			{
				// Get text data.
				string plainText;
				if (Features.Localization.IsAvailable(false) && eventArgs.Language is not null)
				{
					plainText = string.IsNullOrEmpty(eventArgs.Text)
						            ? textBox.GetDisplayTextForLanguage(eventArgs.Language, eventArgs.DrawingTheme)
						            : eventArgs.Text;
				}
				else
				{
					plainText = string.IsNullOrEmpty(eventArgs.Text)
						            ? textBox.GetDisplayText(eventArgs.DrawingTheme)
						            : eventArgs.Text;
				}

				bool isButtonPictogram = false;
				// Default text.
				if (Shape is IButtonPlaceholder buttonPlaceholder)
				{
					isButtonPictogram = buttonPlaceholder.Pictogram != Pictogram.None;
				}
				// Empty text with no pictogram gets a one-line RTF prompt in the master slide's
				// minor theme font.
				if (string.IsNullOrEmpty(plainText) && !eventArgs.Contains(PaintState.MouseButtonDown) && !isButtonPictogram)
				{
					var defaultFontName = ((ISlideBase)Shape.Slide.MasterSlide).ThemeFonts.MinorFontName;
					plainText = @"{\rtf1\ansi\ansicpg1252\deff0\deflang1033{\fonttbl{\f0\fswiss\fcharset0 " + defaultFontName + ";}}" +
					            "\r\n" + @"\viewkind4\uc1\pard\f0\fs28 " + Properties.Resources.ClickToAddText + @" \par" + "\r\n}\r\n\0";
				}

				// Create a TextBox.TextEditor to draw with.
				var layoutBounds = textBox.CalcLayoutBounds(bounds);
				var drawSpelling = CanDrawSpellingMarkups(eventArgs.PaintState);
				using (var textEditor = new TextEditor(new TextBaseFormat(TextBox as ITextBaseFormat, eventArgs.DrawingTheme, TextBox.GetDefaultFontName(), eventArgs.Contains(PaintState.MouseButtonDown), eventArgs.Alpha)))
				{
					textEditor.Control.SpellCheckEnabled = drawSpelling;
					if (textBox is not IPlaceholder)
					{
						// Placeholders keep their text as is; other shapes have variables
						// converted to display form for the slide in the image context, or the
						// shape's own slide.
						plainText = VariableContentTranslation.ToDisplay(plainText, GetSlideFromImageContext(eventArgs.ImageContext) ?? Shape.Slide);
					}
					textEditor.LoadRtfOrState(plainText, new TextStyleFactory(eventArgs.DrawingTheme.TextStyles), TextBox.ThemeTextStyleFactory);
					textEditor.Control.Document.Scale = textBox.DocumentScaleFactor;
					textEditor.Control.TextDirection = textBox.TextDirection;
					textEditor.Control.VerticalAlignment = textBox.VerticalAlign;
					textEditor.Control.Wrap = textBox.WrapTextForLanguage(eventArgs.Language);
					textEditor.Control.Autofit = textBox.DrawAutofitForLanguage(eventArgs.Language) == Autofit.Width ? TextAutofit.Break : TextAutofit.None;
					textEditor.Control.ScrollOnOverflow = textBox.ScrollOnOverflowForLanguage(eventArgs.Language);

					// TextBounds is stored relative to the shape's bounds, and only for full
					// paints with the button up.
					if (!eventArgs.Contains(PaintState.MouseButtonDown) && !eventArgs.Contains(PaintState.ForceAdornersOnly))
					{
						// Store layout bounds.
						var bounds2 = layoutBounds;
						bounds2.Offset(-(int)eventArgs.Bounds.Left, -(int)eventArgs.Bounds.Top);
						TextBox.TextBounds = bounds2;
					}

					// Adjust for rounding.
					var layoutClip = graphics.ClipBounds;
					// Total angle: ancestor rotations plus the paint's own angle, normalized.
					var angle = ImagingHelper.NormalizeAngle(Angle + eventArgs.Angle);

					// Clip and draw corners are taken to device space through the graphics
					// transform, with the rotation removed first, so they give axis-aligned device
					// rectangles for GDI.
					var points = new[] { layoutClip.Location, new PointF(layoutClip.Right, layoutClip.Bottom), drawBounds.Location, new PointF(drawBounds.Right, drawBounds.Bottom) };
					using (var transform = graphics.Transform)
					{
						// Undo the rotation matrix to get local points
						if (!FloatingPointHelper.Equal(angle, 0))
						{
							transform.RotateAt(-angle, RotationPt(RotationStyle.Center, bounds));
						}
						transform.TransformPoints(points);
					}

					// Adjust shape-relative layout clip bounds for MF (Points might be reversed, so use this FromLTRB trick to normalise)
					layoutClip = RectangleF.FromLTRB(points[0].X, points[0].Y, points[1].X, points[1].Y);

					// Adjust shape-relative draw bounds for MF (Points might be reversed, so use this FromLTRB trick to normalise)
					var drawClip = RectangleF.FromLTRB(points[2].X, points[2].Y, points[3].X, points[3].Y);

					var hdc = graphics.GetHdc();
					try
					{
						// SaveDC and RestoreDC wrap the clip, graphics mode and map mode changes,
						// so the device context is given back as it was before ReleaseHdc.
						var state2 = gdi32.SaveDC(hdc);
						try
						{
							// Restrict clip region.
							var clipRect = Rectangle.Round(layoutClip);
							var clip = gdi32.CreateRectRgn(
								clipRect.Left,
								clipRect.Top,
								clipRect.Right,
								clipRect.Bottom);

							gdi32.SelectClipRgn(hdc, clip);
							// SelectClipRgn keeps its own copy of the region, so the handle can be
							// deleted at once.
							gdi32.DeleteObject(clip);

							// Advanced graphics mode lets GDI apply world transforms such as the
							// editor's rotation, and text map mode makes one logical unit one
							// device pixel.
							gdi32.SetGraphicsMode(hdc, GraphicsMode.Advanced);
							gdi32.SetMapMode(hdc, MapMode.Text);

							// Set rotation.
							var g = angle;
							var p = new PointF(drawBounds.Width / 2f, drawBounds.Height / 2f);

							// The layout bounds become relative to the rounded draw origin,
							// because the matrix below already moves them to the device position.
							layoutBounds.Offset(-drawBounds.Left.RoundToInt(), -drawBounds.Top.RoundToInt()); // Redo the offset to ensure set origin doesn't confused things
							using (var edtMatrix = new Matrix())
							{
								// The editor matrix moves to the device position of the draw
								// bounds, applies the scale, then rotates about the centre of the
								// draw bounds.
								edtMatrix.Translate(drawClip.Left, drawClip.Top);
								edtMatrix.Scale(scale, scale);
								edtMatrix.RotateAt(g, p);

								textEditor.Control.LayoutBounds = layoutBounds;
								textEditor.Control.LayoutTransform = edtMatrix;

								// Draw text.
								textEditor.Control.Draw(hdc, true);
							}

							// Store variable bounds.
							if (!eventArgs.Contains(PaintState.ForceAdornersOnly) && !eventArgs.Contains(PaintState.AdornersOnly))
							{
								VariablesAndOffsets.Clear();
								VariablesAndOffsets.Add(textEditor.Control.Document.Variables.ToList(), ((TextPane)textEditor.Control).GetScreenToLayoutMatrix());
							}
						}
						finally
						{
							gdi32.RestoreDC(hdc, state2);
						}
					}
					finally
					{
						graphics.ReleaseHdc(hdc);
					}
				}
			}
		}
		finally
		{
			graphics.Restore(state);
		}
	}

	/// <summary>
	/// Paints a transparent background so that the text box can receive mouse events over its entirety.
	/// </summary>
	/// <param name="e">The paint event args.</param>
	/// <param name="drawBounds">The bounds to fill</param>
	protected virtual void OnPaintTransparentBackground(PaintLayerEventArgs e, RectangleF drawBounds)
	{
		var graphics = e.Graphics;
		if (graphics != null)
		{
			// A transparent fill is enough to make the whole rectangle count for mouse hits.
			graphics.FillRectangle(Brushes.Transparent, drawBounds);
		}
	}

	private void UpdateNaturalDimensions()
	{
		// Under height autofit the current size is the natural size; only with wrapping is the
		// width measured from the text, plus left and right margins.
		if (TextBox.Autofit == Autofit.Height)
		{
			naturalWidth = Location.Size.Width;
			naturalHeight = Location.Size.Height;
			if (TextBox.WrapText)
			{
				using var z = CreateTextEditor();
				naturalWidth = z.Control.GetNaturalWidth() + TextBox.TextMarginLeft + TextBox.TextMarginRight;
			}
		}
		else
		{
			// In other modes both sizes are measured: width from the unwrapped text, height at the
			// current layout width, each plus its margins.
			using var z = CreateTextEditor();
			naturalWidth = z.Control.GetNaturalWidth() + TextBox.TextMarginLeft + TextBox.TextMarginRight;
			naturalHeight = z.Control.GetNaturalHeight(TextBox.LayoutBounds.Width) + TextBox.TextMarginTop + TextBox.TextMarginBottom;
		}
	}

	private TextEditor CreateTextEditor()
	{
		// With localization the primary language's display text is measured; the caller owns the
		// returned editor and must dispose it.
		var plainText = Features.Localization.IsAvailable(false) ? TextBox.GetDisplayTextForLanguage(Project.Languages.PrimaryLanguage) : TextBox.DisplayText;
		var editor = new TextEditor((ITextBaseFormat)TextBox);
		editor.LoadRtfOrState(plainText, new TextStyleFactory(TextBox.Slide), TextBox.ThemeTextStyleFactory);
		editor.Control.TextDirection = TextBox.TextDirection;
		editor.Control.VerticalAlignment = TextBox.VerticalAlign;
		editor.Control.Wrap = TextBox.WrapText;
		return editor;
	}

	protected void OnPaintAutofit(Graphics graphics, RectangleF bounds, bool hover, Autofit autofit, bool wrapText)
	{
		// The icon matches the autofit state: height with wrap means expand-height, height without
		// wrap means expand-width, anything else means fixed size.
		using var icon = autofit == Autofit.Height
			                 ? (wrapText ? Properties.Resources.expandheight : Properties.Resources.expandwidth)
			                 : Properties.Resources.fixedsize;
		using (var attributes = new System.Drawing.Imaging.ImageAttributes())
		{
			// Only the non-hovered state gets a color matrix; when hovered the icon is drawn with
			// its own colors.
			if (!hover)
			{
				var colorMatrix = new System.Drawing.Imaging.ColorMatrix(
					[
						[0.3f, 0.3f, 0.3f, 0.0f, 0.0f],
						[0.59f, 0.59f, 0.59f, 0.0f, 0.0f],
						[0.11f, 0.11f, 0.11f, 0.0f, 0.0f],
						[0.0f, 0.0f, 0.0f, 1.0f, 0.0f, 0.0f],
						[0.0f, 0.0f, 0.0f, 0.0f, 1.0f, 0.0f],
						[0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 1.0f]
					]);
				attributes.SetColorMatrix(colorMatrix);
			}
			graphics.DrawImage(icon, Rectangle.Round(bounds), 0, 0, icon.Width, icon.Height, GraphicsUnit.Pixel, attributes);
		}
	}

	private void HighlightLinkBackground(TextEditor textEditor, ITextHyperlink? link, DrawingTheme drawingTheme)
	{
		if (link is not null)
		{
			var backColor = TextStyleLink.GetHyperlinkHoverColor(drawingTheme);
			// The link is found by Id, and its range is selected so the hover color applies only
			// to that text. An existing back color is kept.
			var existing = textEditor.Control.Document.Hyperlinks.Hyperlinks.FirstOrDefault(h => h.Id == link.Id);
			if (existing is not null)
			{
				textEditor.Control.Select(existing.Start, existing.Length);
				var font = textEditor.Control.Document.Selection.Font;
				if (font.BackColor is null || font.BackColor.Value.Color.IsEmpty)
				{
					font.BackColor = backColor;
				}
			}
		}
	}
	private void ClearParagraphsForLanguage(IParagraphs? paragraphs, ILanguage? language)
	{
		if (paragraphs is { Count: > 0 })
		{
			// A non-primary language in a multi-language project just drops its paragraphs; shape
			// timing follows the primary language only.
			if (language is not null && Project.IsMultiLanguageProject && !Project.Languages.PrimaryLanguage.Equals(language))
			{
				paragraphs.ClearParagraphs();
			}
			else
			{
				// The primary paragraphs' timing is folded into the shape: earliest start, latest
				// end, and either flag if any paragraph had it. Example: paragraphs starting at 2
				// for 3 and at 4 for 5 give start 2 and duration 7. Times are truncated to int,
				// and the sentinels are replaced because the collection is non-empty.
				var start = int.MaxValue;
				var end = int.MinValue;
				var showUntilEnd = false;
				var alwaysShow = false;
				foreach (var paragraph in paragraphs)
				{
					start = Math.Min(start, (int)paragraph.StartTime);
					end = Math.Max(end, (int)(paragraph.StartTime + paragraph.Duration));
					showUntilEnd = showUntilEnd || paragraph.ShowUntilEnd;
					alwaysShow = alwaysShow || paragraph.AlwaysShow;
				}
				paragraphs.ClearParagraphs();
				Shape.StartTime = start;
				Shape.Duration = end - start;
				Shape.ShowUntilEnd = showUntilEnd;
				Shape.AlwaysShow = alwaysShow;
			}
		}
	}
	ShapeLayer GetParent(Layer layer)
	{
		// Returns the layer of the shape's parent, or null at the top, which ends the walk in
		// Angle.
		var shape = ((layer as ShapeLayer).Shape);
		if (shape is { HasParent: true })
			return shape.Parent.Layer;
		return null;
	}
	public static Rectangle RotateBoundsForTextDirection(TextDirection textDirection, Rectangle layoutBounds)
	{
		// Only the two vertical directions rotate the bounds by the direction's angle; horizontal
		// text is returned unchanged.
		if (textDirection is TextDirection.Vertical270 or TextDirection.Vertical90)
		{
			layoutBounds = Rectangle.Round(ImagingHelper.RotateRectangle(layoutBounds, (float)textDirection.ToAngle()));
		}

		return layoutBounds;
	}

	#endregion
}
