using Autofac;
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Design.Characters;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Design.Shapes.Simple.Callouts;
using Zaldaren.Design.Properties;
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Player;
using Zaldaren.Resources;
using Zaldaren.Text;
using Zaldaren.Text.Xml;
using Zaldaren.Undo;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Spelling;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;

namespace Zaldaren.Design.UI.Ribbon
{
	using EnumerableExtensions = Zaldaren.Collections.Generic.EnumerableExtensions;
	using HorizontalAlign = Zaldaren.Enums.HorizontalAlign;
	using IClipboard = Zaldaren.Model.IClipboard;
	using Numbering = Zaldaren.Text.Numbering;
	using NumberingFormat = Zaldaren.Text.NumberingFormat;
	using NumberingStyle = Zaldaren.Text.NumberingStyle;
	using Resources = Zaldaren.Design.Properties.Resources;
	using TextDirection = Zaldaren.Enums.TextDirection;
	using VerticalAlign = Zaldaren.Enums.VerticalAlign;

	/// <summary>
	/// This is the static formatting hub. Every getter reads the current editor or selection, and
	/// every setter writes through to all applicable shapes.
	/// </summary>
	public sealed class FormatterContext : IUserInterfaceContext
	{
		#region ClipboardBinding/UndoRedoBinding

		static IUndoManagerProvider undomanagerprovider = null;
		private static IUndoManagerProvider UndoManagerProvider
		{
			// The provider is resolved lazily from the container on first use, so the container
			// must be built before any undo operation.
			get => undomanagerprovider ??= Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<IUndoManagerProvider>();
		}

		/// <summary>
		/// Gets the undo-redo manager used by formatter context. The undo-redo manager used depends on the ClipboardBinding or UndoRedoBinding, internally setting after these settings cleared (aka no current editor).
		/// </summary>
		/// <value>The undo manager.</value>
		private static IUndoManager UndoManager
		{
			get => UndoManagerProvider.UndoManager;
		}


		private static IUndoGroup LongRunningUndoGroup { get; set; }

		/// <summary>
		/// Begins an undo group/transaction.
		/// </summary>
		/// <param name="actionName">Name of the action.</param>
		/// <returns>Returns a handle that when disposed completes the undo group.</returns>
		public static IUndoGroup BeginUndoGrouping(string actionName)
		{
			return UndoManager.BeginUndoGrouping(actionName, null);
		}

		/// <summary>
		/// Gets a handle for a long running undo group that lasts for the lifetime of the handle.
		/// </summary>
		/// <param name="actionName">Name of the action.</param>
		/// <returns>IDisposable.</returns>
		/// <exception cref="System.InvalidOperationException">Attempted to start a long running undo group, but one is already open.</exception>
		public static IUndoGroup BeginLongRunningUndoGrouping(string actionName)
		{
			// Only one long-running undo group may be open at a time. Every begin must be matched
			// by exactly one Commit or Rollback.
			if (LongRunningUndoGroup != null)
			{
				throw new InvalidOperationException("Attempted to start a long running undo group, but one is already open.");
			}

			LongRunningUndoGroup = BeginUndoGrouping(actionName);

			return LongRunningUndoGroup;
		}

		/// <summary>
		/// Commits the long running undo grouping.
		/// </summary>
		/// <exception cref="System.InvalidOperationException">Attempted to commit a long running undo group, but none are currently open.</exception>
		public static void CommitLongRunningUndoGrouping()
		{
			if (LongRunningUndoGroup == null)
			{
				throw new InvalidOperationException("Attempted to commit a long running undo group, but none are currently open.");
			}

			// If Commit throws, the field stays set, and a later begin will refuse to start.
			LongRunningUndoGroup.Commit();

			// The field is cleared so that the next long-running group can begin.
			LongRunningUndoGroup = null;
		}

		/// <summary>
		/// Rollbacks the long running undo grouping.
		/// </summary>
		/// <exception cref="System.InvalidOperationException">Attempted to rollback a long running undo group, but none are currently open.</exception>
		public static void RollbackLongRunningUndoGrouping()
		{
			if (LongRunningUndoGroup == null)
			{
				throw new InvalidOperationException("Attempted to rollback a long running undo group, but none are currently open.");
			}

			LongRunningUndoGroup.Rollback();

			LongRunningUndoGroup = null;
		}

		private static IFormatterContext defaultFormatterContext;
		/// <summary>
		/// Gets the default formatter context.
		/// </summary>
		/// <value>The default formatter context.</value>
		public static IFormatterContext Default
		{
			get { return defaultFormatterContext ??= new DefaultFormatterContext(); }
		}
		#endregion

		#region Formatter Editor
		static ITextEditor editor = null;

		/// <summary>
		/// Gets the placeholder being edited, if the editor's shape is a placeholder.
		/// </summary>
		/// <value>The editor placeholder.</value>
		private static IPlaceholder EditorPlaceholder
		{
			get
			{
				return editor.Shape as IPlaceholder;
			}
		}

		/// <summary>
		/// Gets a value indicating whether any shape is actively editing rich-text.
		/// </summary>
		/// <value><c>true</c> if any shape is editing rich-text; otherwise, <c>false</c>.</value>
		public static bool EditingRtf
		{
			get
			{
				return TextEditor != null;
			}
		}

		/// <summary>
		/// Gets a value indicating whether any shape is actively editing the notes.
		/// </summary>
		/// <value><c>true</c> if any shape is editing the notes; otherwise, <c>false</c>.</value>
		public static bool EditingNotes
		{
			get
			{
				return editor is NotesTextPane;
			}
		}

		/// <summary>
		/// Gets a value indicating the styles used by the current context, while editing.
		/// </summary>
		/// <value>The editing text styles.</value>
		public static ITextStyles EditingTextStyles
		{
			get
			{
				return EditingNotes ? ProjectProvider.CurrentNotesTextStyles : ProjectProvider.CurrentTextStyles;
			}
		}

		/// <summary>
		/// Gets or sets the text editor that the formatter context can use to set properties and execute commands against while editing.
		/// </summary>
		/// <value>The text editor.</value>
		public static ITextEditor TextEditor
		{
			get
			{
				return editor;
			}
			set
			{
				// The old editor is unhooked first, and the bindings are cleared only if they
				// still point at it. A clipboard or undo binding set by someone else survives the
				// change of editor.
				if (editor != value)
				{
					if (editor != null)
					{
						editor.Control.FormattingChanged -= editor_FormattingChanged;
						editor.Control.SelectionChanged -= editor_SelectionChanged;

						if (ClipboardBinding == editor)
						{
							ClipboardBinding = null;
						}

						if (UndoRedoBinding == editor)
						{
							UndoRedoBinding = null;
						}
					}
					editor = value;
					if (editor != null)
					{
						editor.Control.FormattingChanged += editor_FormattingChanged;
						editor.Control.SelectionChanged += editor_SelectionChanged;
						// The new editor becomes the clipboard and undo target only when it
						// implements those interfaces. Otherwise the binding becomes null and
						// falls back to the project.
						ClipboardBinding = editor as IClipboard;
						UndoRedoBinding = editor as IUndoRedo;
					}

					// This runs for every real change, including clearing to null, so the ribbon
					// refreshes when editing ends.
					NotifyChange();
				}
			}
		}



		/// <summary>
		/// Occurs when the formatter context wants to update the ribbon and also when it wants to its editor to update the context and when it wants its shapes to  update the context.
		/// </summary>
		public static event UpdateContextEventHandler UpdateContext;


		private static void OnUpdateContext(UpdateContextEventArgs e)
		{
			UpdateContext?.Invoke(null, e);
		}

		/// <summary>
		/// Handlers may replace the editor on the event args. The ref parameter passes that choice
		/// back to the caller.
		/// </summary>
		internal static void NotifyUpdateContext(IUndoGroup undoGroup, ref ITextEditor textEditor)
		{
			var e = new UpdateContextEventArgs(undoGroup, textEditor);
			OnUpdateContext(e);
			textEditor = e.Editor;
		}

		internal static void NotifyUpdateContext(IUndoGroup undoGroup = null)
		{
			ITextEditor textEditor = null;
			NotifyUpdateContext(undoGroup, ref textEditor);
		}
		#endregion

		#region Shape
		/// <summary>
		/// Determines if the selected shape(s) can change Z-Order.
		/// </summary>
		/// <value><c>true</c> if it can change Z-Order; otherwise, <c>false</c>.</value>
		public static bool CanChangeZOrder
		{
			get
			{
				var shapes = Shapes;

				// An empty selection returns false here, whereas All alone would give true.
				if (shapes.Count > 0)
				{
					return shapes.All(shape => shape.CanChangeZOrder);
				}

				return false;
			}
		}

		/// <summary>
		/// Determines if the selected shape(s) can be moved on the canvas.
		/// </summary>
		/// <value><c>true</c> if it can move; otherwise, <c>false</c>.</value>
		public static bool CanMove
		{
			get
			{
				// Unlike its neighbours, this checks the list that keeps dummy parents.
				if (ShapesToFormatWithDummyParents.Any())
				{
					return ShapesToFormatWithDummyParents.All(shape => shape.CanMove);
				}

				return false;
			}
		}

		/// <summary>
		/// Determines if the selected shape(s) can be resized.
		/// </summary>
		/// <value><c>true</c> if it can resize; otherwise, <c>false</c>.</value>
		public static bool CanSize
		{
			get
			{
				var shapes = ShapesToFormat;

				if (shapes.Count > 0)
				{
					return shapes.All(shape => shape.CanSize);
				}

				return false;
			}
		}

		/// <summary>
		/// Determines if the selected shape(s) can be have hyperlinks.
		/// </summary>
		/// <value><c>true</c> if it can have hyperlinks; otherwise, <c>false</c>.</value>
		public static bool CanHyperlink
		{
			get
			{
				var shapes = Shapes;

				if (shapes.Count > 0)
				{
					return shapes.All(shape => shape.CanHyperlink);
				}

				return false;
			}
		}

		/// <summary>
		/// Determines if the selected shape(s) can be have references embedded within their text.
		/// </summary>
		/// <value><c>true</c> if it can have references; otherwise, <c>false</c>.</value>
		public static bool CanReference
		{
			get
			{
				var shapes = Shapes;

				if (shapes.Count > 0)
				{
					return shapes.All(shape => shape.CanReference);
				}

				return false;
			}
		}
		#endregion

		#region 360 Degree Media
		/// <summary>
		/// Gets the 360 Degree Image selected, only set if one shape is selected and it is a 360 Degree Image.
		/// </summary>
		/// <value>The 360 Degree Image.</value>
		public static IThreeSixtyDegreeImageShape ThreeSixtyDegreeImage
		{
			get
			{
				return Shapes.FirstOrDefault() as IThreeSixtyDegreeImageShape;
			}
		}

		/// <summary>
		/// Gets the 360 Degree Media marker selected, only set if one shape is selected and it is a 360 Degree Image.
		/// </summary>
		/// <value>The 360 Degree Media marker.</value>
		public static IThreeSixtyDegreeMediaMarker ThreeSixtyDegreeMediaMarker
		{
			get
			{
				return ThreeSixtyDegreeMediaEditor?.SelectedMarker;
			}
		}

		/// <summary>
		/// Gets the 360 Degree Media panel button selected, only set if one shape is selected and it is a 360 Degree Image.
		/// </summary>
		/// <value>The 360 Degree Media panel button.</value>
		public static IThreeSixtyDegreeMediaPanelButton ThreeSixtyDegreeMediaPanelButton
		{
			get
			{
				return ThreeSixtyDegreeMediaEditor?.SelectedButton;
			}
		}

		/// <summary>
		/// Gets the 360 Degree media editor.
		/// </summary>
		/// <value>The 360 Degree media editor.</value>
		public static ThreeSixtyDegreeMediaEditor ThreeSixtyDegreeMediaEditor
		{
			get
			{
				return (MainFormBase.Current as MainForm)?.SlideView?.ThreeSixtyDegreeMediaEditor;
			}
		}

		/// <summary>
		/// Gets the 360 Degree media marker accent color.
		/// </summary>
		/// <value>The 360 Degree media marker accent color.</value>
		public static ThemeColor ThreeSixtyDegreeMediaMarkerAccentColor
		{
			get
			{
				return ThreeSixtyDegreeMediaMarker?.AccentColor ?? ThemeColor.FromColor(Color.Transparent);
			}
		}

		/// <summary>
		/// Gets the 360 Degree media marker accent color.
		/// </summary>
		/// <value>The 360 Degree media marker accent color.</value>
		public static ThemeColor ThreeSixtyDegreeMediaMarkerMediaAccentColor
		{
			get
			{
				return ThreeSixtyDegreeMediaMarker?.MediaAccentColor ?? ThemeColor.FromColor(Color.Transparent);
			}
		}

		/// <summary>
		/// Gets the 360 Degree media marker panel button style.
		/// </summary>
		/// <value>The 360 Degree media marker panel button style.</value>
		public static ThemeColor ThreeSixtyDegreeMediaMarkerPanelButtonColor
		{
			get
			{
				return ThreeSixtyDegreeMediaMarker?.Button?.BackgroundColor ?? ThemeColor.FromColor(Color.Transparent);
			}
		}

		static ThemeColor lastThreeSixtyDegreeMediaMarkerAccentColor = ThemeColor.FromTheme(ThemeColorType.Accent1);
		/// <summary>
		/// Gets or sets the last three sixty degree media marker accent color.
		/// </summary>
		/// <value>The last three sixty degree media marker accent color.</value>
		public static ThemeColor LastThreeSixtyDegreeMediaMarkerAccentColor
		{
			get
			{
				return lastThreeSixtyDegreeMediaMarkerAccentColor;
			}
			set
			{
				if (lastThreeSixtyDegreeMediaMarkerAccentColor != value)
				{
					lastThreeSixtyDegreeMediaMarkerAccentColor = value;

					LastThreeSixtyDegreeMediaMarkerAccentColorChanged?.Invoke(null, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		///  Occurs when last three sixty degree media marker accent color changes.
		/// </summary>
		public static event EventHandler LastThreeSixtyDegreeMediaMarkerAccentColorChanged;

		static ThemeColor lastThreeSixtyDegreeMediaMarkerMediaAccentColor = ThemeColor.FromTheme(ThemeColorType.Accent1);
		/// <summary>
		/// Gets or sets the last three sixty degree media marker accent color.
		/// </summary>
		/// <value>The last three sixty degree media marker accent color.</value>
		public static ThemeColor LastThreeSixtyDegreeMediaMarkerMediaAccentColor
		{
			get
			{
				return lastThreeSixtyDegreeMediaMarkerMediaAccentColor;
			}
			set
			{
				if (lastThreeSixtyDegreeMediaMarkerMediaAccentColor != value)
				{
					lastThreeSixtyDegreeMediaMarkerMediaAccentColor = value;

					LastThreeSixtyDegreeMediaMarkerMediaAccentColorChanged?.Invoke(null, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		///  Occurs when last three sixty degree media marker accent color changes.
		/// </summary>
		public static event EventHandler LastThreeSixtyDegreeMediaMarkerMediaAccentColorChanged;

		static ThemeColor lastThreeSixtyDegreeImageHotspotColor = ThemeColor.FromTheme(ThemeColorType.Accent2);
		/// <summary>
		/// Gets or sets the last three sixty image hotspot color.
		/// </summary>
		/// <value>The last three sixty degree image hotspot color.</value>
		public static ThemeColor LastThreeSixtyDegreeImageHotspotColor
		{
			get
			{
				return lastThreeSixtyDegreeImageHotspotColor;
			}
			set
			{
				if (lastThreeSixtyDegreeImageHotspotColor != value)
				{
					lastThreeSixtyDegreeImageHotspotColor = value;

					LastThreeSixtyDegreeImageHotspotColorChanged?.Invoke(null, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		///  Occurs when last three sixty degree image hotspot color changes.
		/// </summary>
		public static event EventHandler LastThreeSixtyDegreeImageHotspotColorChanged;

		/// <summary>
		/// Gets the 360 Degree Image shape hotspot color.
		/// </summary>
		/// <value>The 360 Degree Image shape hotspot color.</value>
		public static ThemeColor ThreeSixtyDegreeImageHotspotColor
		{
			get
			{
				return ThreeSixtyDegreeMediaEditor?.HotspotColor ?? ThemeColor.FromColor(Color.Transparent);
			}
		}
		#endregion

		#region Sound
		/// <summary>
		/// Gets the sound selected, only set if one shape is selected and it is a sound.
		/// </summary>
		/// <value>The sound.</value>
		public static ISound Sound
		{
			get
			{
				var shapes = Shapes;
				if (shapes.Count > 0 && shapes[0] is ISound)
				{
					return shapes[0] as ISound;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the sound selected, only set if one shape is selected and it is a sound.
		/// </summary>
		/// <value>The sound.</value>
		public static ILocalizableSound LocalizableSound
		{
			get
			{
				var shapes = Shapes;

				if (shapes.Count != 1)
				{
					return null;
				}

				return shapes[0] as ILocalizableSound;
			}
		}

		/// <summary>
		/// Gets the localizable picture selected, only set if one shape is selected and it is a localizable picture.
		/// </summary>
		/// <value>The localizable picture.</value>
		public static ILocalizablePicture LocalizablePicture
		{
			get
			{
				if (Shapes.Count == 1)
				{
					var shape = Shapes[0];

					if (shape is ILocalizablePicture ss && shape.SupportsCultureSpecificMedia)
					{
						return ss;
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Gets the localizable movie selected, only set if one shape is selected and it is a movie.
		/// </summary>
		/// <value>The localizable movie.</value>
		public static ILocalizableVideo LocalizableVideo
		{
			get
			{
				var shapes = Shapes;

				if (shapes.Count == 1)
				{
					var lv = shapes[0] as ILocalizableVideo;

					if (lv == null && shapes[0] is IMarkerShape markerShape)
					{
						lv = markerShape.Video as ILocalizableVideo;
					}

					if (lv != null)
					{
						return lv;
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Gets or sets the sound volume, the value obtained in the getter is used for all shapes selected that are sound or movies.  Any other value for the attribute type returns sound volume custom.
		/// </summary>
		/// <value>The sound volume.</value>
		public static SoundVolume SoundVolume
		{
			get
			{
				// Leading -1 volumes are skipped. A mix of values yields the -1 fallback, which
				// only matches a preset whose Level is -1. Otherwise the result is Custom.
				int level = EnumerableExtensions.GetConsistentValue(Shapes
					.OfType<ISound>().Select(sound => sound.Volume).SkipWhile(level => level == -1), -1);

				foreach (SoundVolume volume in Enum.GetValues(typeof(SoundVolume)))
				{
					var attr = SoundVolumeAttribute.GetSoundVolume(volume);
					if (attr != null)
					{
						if (attr.Level == level)
						{
							return volume;
						}
					}
				}
				return SoundVolume.Custom;
			}
			set
			{
				var mute = value == SoundVolume.Mute;
				// Muting leaves the stored volume untouched, so unmuting restores the earlier
				// level. This reads the preset's Level even for Mute.
				var volume = SoundVolumeAttribute.GetSoundVolume(value).Level;
				foreach(var shape in Shapes)
				{
					if (shape is ISound sound)
					{
						sound.Mute = mute;
						if (!mute)
						{
							sound.Volume = volume;
						}
					}
				}
			}
		}

		/// <summary>
		/// Inserts a variable reference as a VISFLD or editable text.
		/// </summary>
		/// <param name="variableGuid">The variable identifier.</param>
		/// <param name="historyTransactionName">Name of the history transaction.</param>
		/// <param name="isEditingText">if set to <c>true</c> [is editing text].</param>
		/// <param name="replaceSelectedVarOnly">if true replace replace selected var only.</param>
		public static void InsertReference(Guid variableGuid, string historyTransactionName, bool isEditingText, bool replaceSelectedVarOnly = false)
		{
			var shape = Shapes.Count > 0 ? Shapes[0] : null;
			var variable = BaseCommand.Project.Variables.Find(variableGuid);

			// If we have a variable and a shape...
			if (variable != null && shape != null)
			{
				using (UndoManager.BeginUndoGrouping(historyTransactionName))
				{
					// Replace the text
					if (isEditingText)
					{
						var context = BaseCommand.SlideView.InplaceEditor;

						context.BeginEdit();
						context.Control.BeginTransaction();
						try
						{
							using (BeginUndoGrouping(historyTransactionName))
							{
								// Determine the active range. If inside a boxed style and replaceSelectedVarOnly is set, we replace that value...
								var range = replaceSelectedVarOnly ? context.Control.Document.Selection.VariableRange ?? context.Control.Document.Selection : context.Control.Document.Selection;

								// The start is captured before the text is replaced, because the
								// range is then re-read at the same start to box the new text.
								var index = range.Start;

								// Resolve this variable...
								var var = Autofac.ResolutionExtensions.Resolve<IVariableProviderService>(Zaldaren.Configuration.ContainerFactoryBase.Container).GetReplacementValue(variable.Name, BaseCommand.SlideView.Slide);

								// Replace
								range.Text = var.Item1;

								// Box it and set valid/invalid
								context.Control.Document.GetRange(index, index + range.Length).SetBoxedStyle(variable.Name, var.Item2 == VariableReplacementValidation.Valid);

								// Set cursor beyond boxed style..
								context.Control.Select(index + range.Length, 0);
							}
						}
						finally
						{
							// Focus is restored and the transaction and edit session are always
							// closed, even if the replacement fails.
							context.Control.Control.Focus();
							context.Control.EndTransaction();
							context.EndEdit();

							if (context.Control.Control.Parent != null)
							{
								context.Control.Control.Invalidate(true);
							}
						}
					}
					else
					{
						var ctx = BaseCommand.SlideView.InplaceEditor;

						// Without an in-place session, the shape's text is loaded into the editor
						// document, has the variable token appended, and is written back.
						ctx.Control.Document.State = shape.Text;

						// Replace
						ctx.Control.Document.Text = ctx.Control.Document.Text + "%" + variable.Name + "%";

						shape.Text = ctx.Control.Document.State;

						shape.Invalidate();

						shape.InlineEdit('\xFFFF', null);
					}
				}
			}
		}
		#endregion

		#region Movie

		/// <summary>
		/// Gets or sets the loop sound, the value obtained in the getter is used for all shapes selected that are sound.
		/// </summary>
		/// <value><c>true</c> if loop sound; otherwise, <c>false</c>.</value>
		public static bool LoopSound
		{
			get
			{
				return EnumerableExtensions.GetConsistentValue(Shapes
					.OfType<ISound>().Select(sound => sound.Loop ? BoolState.True : BoolState.False), BoolState.Indeterminate) == BoolState.True;
			}
			set
			{
				foreach (var shape in Shapes)
				{
					if (shape is ISound sound)
					{
						sound.Loop = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to play all slide sound.
		/// </summary>
		/// <value><c>true</c> if play all sound; otherwise, <c>false</c>.</value>
		public static bool PlayAllSound
		{
			get
			{
				return EnumerableExtensions.GetConsistentValue(Shapes.OfType<ISound>().Select(s => s.PlayAll), false);
			}
			set
			{
				foreach (var shape in Shapes)
				{
					if (shape is ISound sound)
					{
						sound.PlayAll = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets the movie selected, only set if one shape is selected and it is a movie.
		/// </summary>
		/// <value>The movie.</value>
		public static IVideoShape Video
		{
			get
			{
				var shapes = Shapes;
				if (shapes.Count > 0 && shapes[0] is IVideoShape)
				{
					return shapes[0] as IVideoShape;
				}

				return null;
			}
		}

		/// <summary>
		/// Gets the movie volume range.
		/// </summary>
		/// <value>The movie volume range.</value>
		public static SoundVolume MovieVolumeRange
		{
			get
			{
				var level = EnumerableExtensions.GetConsistentValue(Shapes.OfType<IVideoShape>()
					.Select(video => video.Volume).SkipWhile(level => level == -1), -1);

				foreach (SoundVolume volume in Enum.GetValues(typeof(SoundVolume)))
				{
					var attr = SoundVolumeAttribute.GetSoundVolume(volume);
					if (volume != SoundVolume.Custom && attr != null)
					{
						// Unlike MovieVolume, this matches a range (LevelLow to LevelHigh) instead
						// of an exact level. Custom is skipped, and Medium is returned when
						// nothing matches.
						if (level <= attr.LevelHigh && level >= attr.LevelLow)
						{
							return volume;
						}
					}
				}
				return SoundVolume.Medium;
			}
		}

		/// <summary>
		/// Gets or sets the movie volume, the value obtained in the getter is used for all shapes selected that are sound or movies.  Any other value for the attribute type returns movie volume custom.
		/// </summary>
		/// <value>The movie volume.</value>
		public static SoundVolume MovieVolume
		{
			get
			{
				var level = EnumerableExtensions.GetConsistentValue(Shapes.OfType<IVideoShape>()
					.Select(video => video.Volume).SkipWhile(level => level == -1), -1);

				foreach (SoundVolume volume in Enum.GetValues(typeof(SoundVolume)))
				{
					var attr = SoundVolumeAttribute.GetSoundVolume(volume);
					if (attr != null)
					{
						if (attr.Level == level)
						{
							return volume;
						}
					}
				}
				return SoundVolume.Custom;
			}
			set
			{
				var mute = value == SoundVolume.Mute;
				var level = SoundVolumeAttribute.GetSoundVolume(value).Level;
				foreach (var shape in Shapes)
				{
					if (shape is IVideoShape video)
					{
						video.Mute = mute;
						if (!mute)
						{
							video.Volume = level;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the loop movie, the value obtained in the getter is used for all shapes selected that are sound or movies.
		/// </summary>
		/// <value><c>true</c> if loop movie; otherwise, <c>false</c>.</value>
		public static bool LoopMovie
		{
			get
			{
				return EnumerableExtensions.GetConsistentValue(Shapes
					.OfType<IVideoShape>().Select(v => v.Loop), false);
			}
			set
			{
				foreach (var shape in Shapes)
				{
					if (shape is IVideoShape video)
					{
						video.Loop = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the rewind movie, the value obtained in the getter is used for all shapes selected that are sound or movies.
		/// </summary>
		/// <value><c>true</c> if rewind movie; otherwise, <c>false</c>.</value>
		public static bool RewindMovie
		{
			get
			{
				return EnumerableExtensions.GetConsistentValue(Shapes
					.OfType<IVideoShape>().Select(v => v.Rewind), false);
			}
			set
			{
				foreach (var shape in Shapes)
				{
					if (shape is IVideoShape video)
					{
						video.Rewind = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the play movie full screen, the value obtained in the getter is used for all shapes selected that are sound or movies.
		/// </summary>
		/// <value><c>true</c> if movie full screen; otherwise, <c>false</c>.</value>
		public static bool PlayMovieFullScreen
		{
			get
			{
				return EnumerableExtensions.GetConsistentValue(Shapes
					.OfType<IVideoShape>().Select(v => v.FullScreen), false);
			}
			set
			{
				foreach (var shape in Shapes)
				{
					if (shape is IVideoShape video)
					{
						video.FullScreen = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to automatically load and play the full screen web-object when entering the slide.
		/// </summary>
		public static bool LoadWebObjectFullScreen
		{
			get
			{
				return EnumerableExtensions.GetConsistentValue(Shapes
					.OfType<IWebObjectShape>().Select(wo => wo.BrowserWindowSize == BrowserWindowSize.FullScreen), false);
			}
			set
			{
				foreach (var shape in Shapes)
				{
					if (shape is IWebObjectShape webObject)
					{
						webObject.BrowserWindowSize = value ? BrowserWindowSize.FullScreen : BrowserWindowSize.Default;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to automatically load and play the web-object when entering the slide.
		/// </summary>
		public static bool PlayWebObjectAutomatically
		{
			get
			{
				return EnumerableExtensions.GetConsistentValue(Shapes
					.OfType<IWebObjectShape>().Select(wo => wo.LoadMode == PlayMovie.Automatically), false);
			}
			set
			{
				foreach (var shape in Shapes)
				{
					if (shape is IWebObjectShape webObject)
					{
						webObject.LoadMode = value ? PlayMovie.Automatically : PlayMovie.WhenClicked;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the video display mode, the value obtained in the getter is used for all shapes selected that are movies.
		/// </summary>
		/// <value>The video display mode.</value>
		public static VideoDisplayMode VideoDisplayMode
		{
			get
			{
				return EnumerableExtensions.GetConsistentValue(Shapes
					.OfType<IVideoShape>().Select(v => v.VideoDisplayMode), VideoDisplayMode.InSlide, GetInvalidEnumValue<VideoDisplayMode>());
			}
			set
			{
				foreach (var shape in Shapes)
				{
					if (shape is IVideoShape video)
					{
						video.VideoDisplayMode = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to compress on publish, the value obtained in the getter is used for all shapes selected that are sound or movies.
		/// </summary>
		/// <value><c>true</c> if compress on publish; otherwise, <c>false</c>.</value>
		public static bool CompressOnPublish
		{
			get
			{
				// This is true when any selected video or sound compresses on publish, not only
				// when all of them do.
				if (!Shapes.OfType<IVideoShape>().Any(video => video.CompressOnPublish))
				{
					return Shapes.OfType<ISound>().Any(sound => sound.CompressOnPublish);
				}
				return true;
			}
			set
			{
				foreach (var video in Shapes.OfType<IVideoShape>())
				{
					video.CompressOnPublish = value;
				}

				foreach (var s in Shapes.OfType<ISound>())
				{
					s.CompressOnPublish = value;
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance supports compress.
		/// </summary>
		/// <value><c>true</c> if this instance support compress; otherwise, <c>false</c>.</value>
		public static bool SupportsCompressOnPublish
		{
			get
			{
				if (Shapes.OfType<ISound>().Any(sound => sound.SupportsCompressOnPublish))
				{
					return true;
				}

				// Videos already compressed on insert do not count. Any other video makes
				// compression supported.
				return Shapes.OfType<IVideoShape>().Any(video =>
				{
					if (video.CompressedOnInsert)
					{
						return false;
					}
					return true;
				});
			}
		}
		#endregion

		#region Web Object
		/// <summary>
		/// Gets or sets the display mode for the selected web-object. If more than one web object is selected, this applies to them all.
		/// </summary>
		/// <value>The web object display mode.</value>
		public static VideoDisplayMode WebObjectDisplayMode
		{
			get
			{
				return EnumerableExtensions.GetConsistentValue(Shapes.OfType<IWebObjectShape>()
					.Select(wo => wo.VideoDisplayMode), VideoDisplayMode.InSlide, GetInvalidEnumValue<VideoDisplayMode>());
			}
			set
			{
				foreach (var shape in Shapes)
				{
					if (shape is IWebObjectShape webObject)
					{
						webObject.VideoDisplayMode = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the browser controls for the selected web-object. If more than one web object is selected, this applies to them all.
		/// </summary>
		/// <value>The web object browser controls.</value>
		public static BrowserControls WebObjectBrowserControls
		{
			get
			{
				return EnumerableExtensions.GetConsistentValue(Shapes.OfType<IWebObjectShape>()
					.Select(wo => wo.BrowserControls), BrowserControls.Default, GetInvalidEnumValue<BrowserControls>());
			}
			set
			{
				foreach (var shape in Shapes)
				{
					if (shape is IWebObjectShape webObject)
					{
						webObject.BrowserControls = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the web object window size for the selected web-object. If more than one web object is selected, this applies to them all.
		/// </summary>
		/// <value>The web object window size.</value>
		public static BrowserWindowSize WebObjectWindowSize
		{
			get
			{
				return EnumerableExtensions.GetConsistentValue(Shapes.OfType<IWebObjectShape>()
					.Select(ws => ws.BrowserWindowSize), BrowserWindowSize.Default, GetInvalidEnumValue<BrowserWindowSize>());
			}
			set
			{
				foreach (var shape in Shapes)
				{
					if (shape is IWebObjectShape webObject)
					{
						webObject.BrowserWindowSize = value;
					}
				}
			}
		}
		#endregion

		#region Video/Markers
		/// <summary>
		/// Gets or sets a value indicating whether to show movie controls, the value obtained in the getter is used for all shapes selected that are sound or movies.
		/// </summary>
		/// <value><c>true</c> if show movie controls; otherwise, <c>false</c>.</value>
		public static bool ShowMovieControls
		{
			get
			{
				return EnumerableExtensions.GetConsistentValue(Shapes
					.OfType<IVideoShape>().Select(v => v.ShowControls), false);
			}
			set
			{
				foreach (var video in Shapes.OfType<IVideoShape>())
				{
					video.ShowControls = value;
				}
			}
		}

		/// <summary>
		/// Determines whether the selected item(s) support(s) pause/play on click choice for the video/marker.
		/// </summary>
		/// <value>
		/// <c>true</c> if pause on click choice is supported; otherwise, <c>false</c>.
		/// </value>
		public static bool SupportsPauseOnClickChoice
		{
			get
			{
				return EnumerableExtensions.GetConsistentValue(Shapes.OfType<IVideoShape>().Select(v => v.SupportsPauseOnClickChoice), false);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the video/marker is set to pause on click.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if video is paused on click; otherwise, <c>false</c>.
		/// </value>
		public static bool PauseOnClickSetting
		{
			get
			{
				return EnumerableExtensions.GetConsistentValue(Shapes.OfType<IVideoShape>().Select(v => v.PauseOnClickSetting), true);
			}
			set
			{
				foreach (var shape in Shapes.OfType<IVideoShape>())
				{
					shape.PauseOnClickSetting = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the video control theme.
		/// </summary>
		/// <value>The video control theme.</value>
		public static string VideoControlTheme
		{
			get
			{
				return Shapes.OfType<IVideoShape>().FirstOrDefault()?.ControlTheme;
			}
			set
			{
				foreach (var shape in Shapes.OfType<IVideoShape>())
				{
					shape.ControlTheme = value;
				}
			}
		}

		#endregion

		#region Web Object/Video
		/// <summary>
		/// Gets or sets the play move, the value obtained in the getter is used for all shapes selected that are movies.
		/// </summary>
		/// <value>The play move.</value>
		public static PlayMovie PlayMovie
		{
			get
			{
				return EnumerableExtensions.GetConsistentValue(Shapes
					.OfType<IVideoShape>().Select(v => v.Play), PlayMovie.FromTrigger);
			}
			set
			{
				foreach (var shape in Shapes)
				{
					if (shape is IVideoShape video)
					{
						video.Play = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the play move, the value obtained in the getter is used for all shapes selected that are movies.
		/// </summary>
		/// <value>The play move.</value>
		public static PlayMovie LoadWebObject
		{
			get
			{
				return EnumerableExtensions.GetConsistentValue(Shapes
					.OfType<IWebObjectShape>().Select(wo => wo.LoadMode), PlayMovie.FromTrigger);
			}
			set
			{
				foreach (var shape in Shapes)
				{
					if (shape is IWebObjectShape webObject)
					{
						webObject.LoadMode = value;
					}
				}
			}
		}
		#endregion

		#region Shape
		static System.Collections.Generic.IReadOnlyList<IShape> shapesToFormat;

		/// <summary>
		/// Gets a list of shapes that should be formatted when a formatting output is requested (such as fill makes use this list).
		/// </summary>
		/// <value>The shapes to format.</value>
		public static System.Collections.Generic.IReadOnlyList<IShape> ShapesToFormat
		{
			get
			{
				return shapesToFormat ??= GetShapesToFormat(false, false);
			}
		}

		static System.Collections.Generic.IReadOnlyList<IShape> shapesToFormatWithDummyParents;
		/// <summary>
		/// Gets a list of shapes that should be formatted including dummy parents (shapes that have a marker parent).
		/// </summary>
		public static System.Collections.Generic.IReadOnlyList<IShape> ShapesToFormatWithDummyParents
		{
			get
			{
				return shapesToFormatWithDummyParents ??= GetShapesToFormat(false, true);
			}
		}

		static System.Collections.Generic.IReadOnlyList<IShape> shapesToFormatWithGroups;
		/// <summary>
		/// Gets a list of shapes that should be formatted when a formatting output is requested (such as fill makes use this list), this one keeps groups intact.
		/// </summary>
		/// <value>The shapes to format.</value>
		public static System.Collections.Generic.IReadOnlyList<IShape> ShapesToFormatWithGroups
		{
			get
			{
				return shapesToFormatWithGroups ??= GetShapesToFormat(true, true);
			}
		}

		private static TEnum GetInvalidEnumValue<TEnum>() where TEnum : struct, Enum
		{
			// This casts -1 to the enum as a value no member uses. The getters pass it as the
			// "mixed" result, so the ribbon can show no choice selected.
			return (TEnum)Enum.ToObject(typeof(TEnum), -1);
		}

		/// <summary>
		/// This builds the list the formatting commands act on. Groups are flattened into their
		/// visible descendants unless keepGroups is set. Motion paths are judged by the visibility
		/// of the shape they belong to. Shapes with dummy children are replaced by their selected
		/// children unless keepDummyShapeParents is set. Non-visual shapes are never included.
		/// </summary>
		private static System.Collections.Generic.IReadOnlyList<IShape> GetShapesToFormat(bool keepGroups = false, bool keepDummyShapeParents = false)
		{
			var shapesList = new List<IShape>();
			foreach (var shape in Shapes)
			{
				if (!keepGroups && shape is IGroup group)
				{
					// The Contains check stops a child from being added twice when overlapping
					// groups or a group and its child are both selected.
					foreach (var childShape in group.GetAllChildren(false).Where(child => !child.IsNonVisual && !shapesList.Contains(child)))
					{
						shapesList.Add(childShape);
					}
				}
				else if (shape is IMotionPath mp)
				{
					if (!mp.Shape.IsNonVisual)
					{
						if (mp is IShapeWithDummyChildren dummyChildShape)
						{
							var children = dummyChildShape.GetSelectedChildren().ToArray();

							// A motion path with dummy children whose children are not selected
							// falls back to the motion path itself, so the list is never left
							// without it.
							if (children.Any())
							{
								shapesList.AddRange(children);
							}
							else
							{
								shapesList.Add(shape);
							}
						}
						else
						{
							shapesList.Add(shape);
						}
					}
				}
				else if (!shape.IsNonVisual)
				{
					if (!keepDummyShapeParents && shape is IShapeWithDummyChildren dummyChildShape)
					{
						// Unlike the motion-path branch, an empty set of selected children adds
						// nothing here.
						shapesList.AddRange(dummyChildShape.GetSelectedChildren());
					}
					else
					{
						shapesList.Add(shape);
					}
				}
			}

			return shapesList;
		}

		static System.Collections.Generic.IReadOnlyList<IShape> shapesToAnimate;

		/// <summary>
		/// Gets a list of shapes that should be animated when an animation output is requested.
		/// </summary>
		/// <value>The shapes to animate.</value>
		public static System.Collections.Generic.IReadOnlyList<IShape> ShapesToAnimate
		{
			get
			{
				return shapesToAnimate ??= GetShapesToAnimate();
			}
		}

		private static System.Collections.Generic.IReadOnlyList<IShape> GetShapesToAnimate()
		{
			// Use distinct to remove double-up shapes (i.e. Standard and Manual link points).
			return Shapes.Select(shape => shape is IMotionPath mp ? mp.Shape : shape).Where(shape => !shape.IsNonVisual && !shape.IsStateShape).Distinct().ToList();
		}

		static System.Collections.Generic.IReadOnlyList<IShape> shapesToChange;

		/// <summary>
		/// Gets a list of shapes that should be considered when a change of shape type  is requested.
		/// </summary>
		/// <value>The shapes to change.</value>
		public static System.Collections.Generic.IReadOnlyList<IShape> ShapesToChange
		{
			get
			{
				return shapesToChange ??= GetShapesToChange();
			}
		}

		private static System.Collections.Generic.IReadOnlyList<IShape> GetShapesToChange()
		{
			// Use distinct to remove double-up shapes (i.e. Standard and Manual link points).
			return Shapes.Select(shape => shape is IMotionPath mp ? mp.Shape : shape).Where(shape => shape.CanChangeShapeType && !shape.IsNonVisual).Distinct().ToList();
		}

		/// <summary>
		/// Changes the type of the shape to the one specified in the addCallback.
		/// </summary>
		/// <param name="addCallBack">The add callback.</param>
		/// <param name="callouts">if set to <c>true</c> add callouts; otherwise false.</param>
		/// <param name="applyPlaceholderRendererCallback">Function to call always (whether supported or not) so we can set it on a placeholder and that way if it gets changed to a supported shape it will be rendered correctly. Can be null.</param>
		/// <param name="shapesToChangeList">The shapes to change list, null to default to all available/applicable ones.</param>
		public static void ChangeShape(StageOperationEventHandler addCallBack, bool callouts, Action<IShape> applyPlaceholderRendererCallback = null, System.Collections.Generic.IReadOnlyList<IShape> shapesToChangeList = null)
		{
			// A null list falls back to the cached ShapesToChange for the current selection.
			var shapes = shapesToChangeList ?? ShapesToChange;
			var slide = ProjectProvider.CurrentSlideBase;

			// As changing shapes is a primary function throughout the application, make sure there is a current slide base...
			if (slide != null && addCallBack != null)
			{
				using (var history = UndoManager.BeginUndoGrouping(Resources.ChangeShape))
				{
					using (var dialVariableManager = new DialVariableManager())
					{
						// Dial variable references are kept temporarily, for the lifetime of this
						// manager, while the shapes are swapped, and are recorded in the same undo
						// group.
						dialVariableManager.AddTemporaryDialVariableReferences(history, shapes);

						history.Add(slide);

						slide.SuspendThumbnailUpdate();
						try
						{
							using (new BatchOperation(Resources.ChangeShape, slide.Project, true, "ChangeShape"))
							{
								var newShapes = new List<IShape>();
								foreach (var shape in shapes)
								{
									// This selects only callout shapes when callouts is true, and
									// only non-callout shapes otherwise. Shapes of the other kind
									// are left unchanged.
									if (callouts == shape is ICalloutSpecialBaseShape)
									{
										// Use the shape renderer if we are an AI shape.
										if (Features.AiAssistantSubscription.IsAvailable() && shape is IPlaceholderShape ps)
										{
											applyPlaceholderRendererCallback?.Invoke(ps);
										}
										else
										{
											// Raise the event, so the owner of the form/slide view can create the shape...
											var e = new StageOperationEventArgs(null);
											// Thumbnails are suspended once for the whole slide
											// around this loop, so each shape's creation must not
											// suspend them again.
											e.SuspendThumbnail = false; // This is done below one operation, not for each shape changed..
											addCallBack.Invoke(null, e);

											// Use call-back delegate to create the a similar shape...
											var newShape = e.Shape;

											// Replace the shape...
											ShapeTypeChange.Replace(shape, newShape);

											newShapes.Add(newShape);
										}
									}
								}

								// The replacements are selected only after every shape has been
								// replaced, so that replacing shapes does not disturb a half-built
								// selection.
								foreach (var newShape in newShapes)
								{
									newShape.Select(SelectionReason.MultiSelect);
								}
							}
						}
						finally
						{
							// Thumbnail updates resume in finally, so a failing replacement cannot
							// leave the slide's thumbnail frozen.
							slide.ResumeThumbnailUpdate(true);
						}
					}
				}
			}
		}
		#endregion

		static System.Collections.Generic.IReadOnlyList<IShape> shapes = new List<IShape>(0).AsReadOnly();

		/// <summary>
		/// Gets or sets the shapes that this formatter context is formatting.
		/// </summary>
		/// <value>The shapes.</value>
		/// <exception cref="System.ArgumentNullException">Value cannot be null.</exception>
		public static System.Collections.Generic.IReadOnlyList<IShape> Shapes
		{
			get
			{
				return shapes ?? (shapes = new List<IShape>(0).AsReadOnly());
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(nameof(value));
				}

				// The selection is copied first. Each shape may then add related shapes to the
				// copy through AddSelection. The loop walks the original value, not the copy, so
				// shapes added this way are not expanded again.
				var list = new List<IShape>(value);

				foreach (var shape in value)
				{
					shape.AddSelection(list);
				}

				shapes = list.AsReadOnly();

				// The cached derived lists must be dropped before the update notification, so that
				// handlers reading ShapesToFormat and similar lists see the new selection.
				ClearCachedLists();

				NotifyUpdateContext();
			}
		}

		private static void ClearCachedLists()
		{
			appearances = null;
			shapesToFormat = null;
			shapesToAnimate = null;
			shapesToChange = null;
			shapesToFormatWithGroups = null;
			shapesToFormatWithDummyParents = null;

			AnimationContext.ClearCachedLists();
		}

		/// <summary>
		/// Clears that cached list of appearances so they get created next time we need them...
		/// </summary>
		public static void InvalidateAppearances()
		{
			appearances = null;
		}

		static System.Collections.Generic.IReadOnlyList<IAppearance> appearances = new List<IAppearance>(0).AsReadOnly();

		/// <summary>
		/// Gets the appearances of all shapes selected.
		/// </summary>
		/// <value>The appearances.</value>
		public static System.Collections.Generic.IReadOnlyList<IAppearance> Appearances
		{
			get
			{
				if (appearances == null)
				{
					// Distinct is applied because several shapes may share one appearance, and
					// each should be formatted once.
					appearances = ShapesToFormat.Select(shape => shape.GetAppearance(AppearanceReason.Formatting)).ToList().Distinct().ToList();
				}

				return appearances;
			}
		}

		public static System.Collections.Generic.IReadOnlyList<ISlideBase> rootSlides = new System.Collections.ObjectModel.ReadOnlyCollection<ISlideBase>(new List<ISlideBase>(0));
		/// <summary>
		/// Gets or sets the root slide(s) that this formatter context is formatting.  This is the primary selection.
		/// </summary>
		/// <value>The root slides.</value>
		public static System.Collections.Generic.IReadOnlyList<ISlideBase> RootSlides
		{
			get
			{
				return rootSlides ?? (rootSlides = new System.Collections.ObjectModel.ReadOnlyCollection<ISlideBase>(new List<ISlideBase>(0)));
			}
			set
			{
				if (!CommonUtils.AreEqual(rootSlides, value))
				{
					rootSlides = value;
				}
			}
		}

		static System.Collections.Generic.IReadOnlyList<ISlideBase> slides = new System.Collections.ObjectModel.ReadOnlyCollection<ISlideBase>(new List<ISlideBase>(0));

		/// <summary>
		/// Gets or sets the slides that this formatter context is formatting.
		/// </summary>
		/// <value>The slides.</value>
		public static System.Collections.Generic.IReadOnlyList<ISlideBase> Slides
		{
			get
			{
				return slides ?? (slides = new System.Collections.ObjectModel.ReadOnlyCollection<ISlideBase>(new List<ISlideBase>(0)));
			}
			set
			{
				if (!CommonUtils.AreEqual(slides, value))
				{
					slides = value;
					slideappearances = null;
					NotifyUpdateContext();
				}
			}
		}

		static System.Collections.Generic.IReadOnlyList<IAppearance> slideappearances = new System.Collections.ObjectModel.ReadOnlyCollection<IAppearance>(new List<IAppearance>(0));

		/// <summary>
		/// Gets the appearance of all background selected.
		/// </summary>
		/// <value>The appearances.</value>
		public static System.Collections.Generic.IReadOnlyList<IAppearance> SlideAppearances
		{
			get
			{
				// An empty cached list is rebuilt as well as a null one, so selecting slides after
				// an empty read still fills it.
				if (slideappearances == null || (slideappearances != null && slideappearances.Count == 0))
				{
					slideappearances = Slides.Select(slide => slide.Appearance).ToList().AsReadOnly();
				}

				return slideappearances;
			}
		}
		#region Font Family
		/// <summary>
		/// Gets or sets the name of the font.
		/// </summary>
		/// <value>The name of the font.</value>
		public static string FontName
		{
			get
			{
				if (editor != null)
				{
					var font = editor.Control.Document.Selection.Font.Name;

					// Check to see if we're empty or on the layout itself... if so, check to see if the layout has a mapping to a placeholder type.
					if (Shapes.Count == 1)
					{
						if (Shapes[0] is ITextFormatter textFormatter)
						{
							// The shape maps the name first and the theme fonts map it second.
							// This lets a theme placeholder font show as its real font name.
							font = textFormatter.MapPlaceholderToFontName(font ?? string.Empty, true);
						}
					}

					// Return the mapped name.
					return ProjectProvider.CurrentThemeFonts.MapPlaceholderToFontName(font ?? string.Empty, true);
				}

				return string.Empty;
			}
			set
			{
				if (editor != null && !Changing)
				{
					// This is the reverse of the getter's mapping. The name is stored as the
					// placeholder reference when it matches one.
					var font = MapFontNameToPlaceholder(value);

					GetFontToFormat().Name = font;

					if (EditorPlaceholder != null)
					{
						EditorPlaceholder.DefaultFontName = font;
						EditorPlaceholder.Appearance.DefaultFontName = font;
					}
				}
			}
		}

		/// <summary>
		/// Maps the font name to placeholder.
		/// </summary>
		public static string MapFontNameToPlaceholder(string fontName)
		{
			// Check to see if we're empty or on the layout itself... if so, check to see if the layout has a mapping to a placeholder type.
			if (Shapes.Count == 1)
			{
				if (Shapes[0] is ITextFormatter textFormatter)
				{
					fontName = textFormatter.MapFontNameToPlaceholder(fontName ?? string.Empty);
				}
			}

			return ProjectProvider.CurrentThemeFonts.MapFontNameToPlaceholder(fontName);
		}
		#endregion
		#region Font Size
		/// <summary>
		/// Gets or sets the size of the font.
		/// </summary>
		/// <value>The size of the font.</value>
		public static float? FontSize
		{
			get
			{
				if (editor != null)
				{
					return editor.Control.Document.Selection.Font.Size;
				}
				// Without an editor these getters return fixed defaults. A null from the editor
				// means the selection has mixed values.
				return 0f;
			}
			set
			{
				if (editor != null && !Changing)
				{
					GetFontToFormat().Size = value;

					ApplyPlaceholderFontSize(EditorPlaceholder, value);
				}
			}
		}

		/// <summary>
		/// Grows the size of the font.
		/// </summary>
		public static void GrowFontSize()
		{
			if (editor != null)
			{
				GetFontToFormat().GrowFontSize();

				ApplyPlaceholderFontSize(EditorPlaceholder, FontSize);

				NotifyChange();
			}
		}

		/// <summary>
		/// Shrinks the size of the font.
		/// </summary>
		public static void ShrinkFontSize()
		{
			if (editor != null)
			{
				GetFontToFormat().ShrinkFontSize();

				ApplyPlaceholderFontSize(EditorPlaceholder, FontSize);

				NotifyChange();
			}
		}

		internal static void ApplyPlaceholderFontSize(IPlaceholder placeholder, float? fontSize)
		{
			if (placeholder != null && fontSize.HasValue)
			{
				// NOTE: We scale the font, when applying it to the slide for rendering, so we need to "Unscaled" the font size so the user picks the font they
				//       expect... Also, we must set both defaults...
				var size = fontSize.Value.GetUnscaledFontSize(placeholder.Slide.Size, placeholder.Slide.Project.UseNewFontScaling);

				placeholder.SetDefaultFontSize(size);
				placeholder.Appearance.SetDefaultFontSize(size);
			}
		}

		internal static void ApplyPlaceholderHorizontalAlign(IPlaceholder placeholder, TextAlign textAlign)
		{
			placeholder.DefaultHorizontalAlign = textAlign switch
			{
				Enums.TextAlign.Center => HorizontalAlign.Center,
				Enums.TextAlign.Right => HorizontalAlign.Right,
				Enums.TextAlign.Justify => HorizontalAlign.Justify,
				_ => HorizontalAlign.Left
			};
		}

		internal static void ApplyPlaceholderFontStyle(IPlaceholder placeholder, FontStyle fontStyle, bool? value)
		{
			if (placeholder == null || !value.HasValue)
			{
				return;
			}

			// This rebuilds the full style from the selection's current flags and then sets or
			// clears just the one flag. Example: with bold and italic on, turning italic off
			// stores Bold only. Null flags count as off.
			var f = FontStyleExtensions.FromFlags(Bold ?? false, Italic ?? false, Underline ?? false, StrikeOut ?? false);

			// A bitwise OR adds the flag, and AND with the complement removes it. The other flags
			// are untouched.
			var style = (FontStyle)(value.Value ? (int)(f | fontStyle) : ((int)f & ~(int)fontStyle));

			placeholder.DefaultFontStyle = style;
			placeholder.Appearance.DefaultFontStyle = style;
		}
		#endregion Font Size
		#region Character Spacing
		/// <summary>
		/// Gets or sets the character spacing.
		/// </summary>
		/// <value>The character spacing.</value>
		public static float? CharacterSpacing
		{
			get
			{
				if (editor != null)
				{
					return editor.Control.Document.Selection.Font.Spacing;
				}
				return 0f;
			}
			set
			{
				if (editor != null && !Changing)
				{
					GetFontToFormat().Spacing = value ?? 0;
				}
			}
		}
		#endregion

		#region Bullets and Numbering
		/// <summary>
		/// Gets or sets a value indicating whether we should use bullets.
		/// </summary>
		/// <value><c>true</c> if bullets are to be used; otherwise, <c>false</c>.</value>
		public static bool Bullet
		{
			get
			{
				if (editor != null)
				{
					return editor.Control.Document.Selection.Paragraph.ListType == ListType.Bullet;
				}
				return false;
			}
			set
			{
				if (editor != null && !Changing)
				{
					editor.Control.Document.Selection.Paragraph.ListType = value ? ListType.Bullet : ListType.None;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether we should use numbering.
		/// </summary>
		/// <value><c>true</c> if numbering is to be used; otherwise, <c>false</c>.</value>
		public static bool Numbered
		{
			get
			{
				if (editor != null)
				{
					// Every list type ordered after Bullet counts as numbered.
					return editor.Control.Document.Selection.Paragraph.ListType > ListType.Bullet;
				}
				return false;
			}
			set
			{
				if (editor != null && !Changing)
				{
					if (value)
					{
						// Turning numbering on always starts as decimal with a dot format.
						editor.Control.Document.Selection.Paragraph.ListType = ListType.ListNumberedAsArabic;
						editor.Control.Document.Selection.Paragraph.ListTypeFormat = ListTypeFormat.Period;
					}
					else
					{
						editor.Control.Document.Selection.Paragraph.ListType = ListType.None;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the numbering format.
		/// </summary>
		/// <value>The numbering format.</value>
		public static NumberingFormat NumberingFormat
		{
			get
			{
				if (editor != null)
				{
					return editor.Control.Document.Selection.Paragraph.GetNumberingFormat();
				}
				return NumberingFormat.Empty;
			}
			set
			{
				if (editor != null && !Changing)
				{
					editor.Control.Document.Selection.Paragraph.SetNumberingFormat(value);
				}
			}
		}

		/// <summary>
		/// Gets or sets the type of the numbering.
		/// </summary>
		/// <value>The type of the numbering.</value>
		public static Numbering? Numbering
		{
			get
			{
				if (editor != null)
				{
					var numbering = editor.Control.Document.Selection.Paragraph.ListType;

					if (numbering != null)
					{
						switch (numbering)
						{
							case ListType.Bullet:
								return Zaldaren.Text.Numbering.Bullet;
							case ListType.ListNumberedAsArabic:
								return Zaldaren.Text.Numbering.Arabic;
							case ListType.ListNumberAsLCLetter:
								return Zaldaren.Text.Numbering.Lowercase;
							case ListType.ListNumberAsUCLetter:
								return Zaldaren.Text.Numbering.Uppercase;
							case ListType.ListNumberAsLCRoman:
								return Zaldaren.Text.Numbering.LowercaseRoman;
							case ListType.ListNumberAsUCRoman:
								return Zaldaren.Text.Numbering.UppercaseRoman;
							default:
								return Zaldaren.Text.Numbering.None;
						}
					}
					return null;
				}
				return null;
			}
			set
			{
				if (editor != null && !Changing && value != null)
				{
					switch (value)
					{
						case Zaldaren.Text.Numbering.Bullet:
							editor.Control.Document.Selection.Paragraph.ListType = ListType.Bullet;
							break;
						case Zaldaren.Text.Numbering.Arabic:
							editor.Control.Document.Selection.Paragraph.ListType = ListType.ListNumberedAsArabic;
							break;
						case Zaldaren.Text.Numbering.Lowercase:
							editor.Control.Document.Selection.Paragraph.ListType = ListType.ListNumberAsLCLetter;
							break;
						case Zaldaren.Text.Numbering.Uppercase:
							editor.Control.Document.Selection.Paragraph.ListType = ListType.ListNumberAsUCLetter;
							break;
						case Zaldaren.Text.Numbering.LowercaseRoman:
							editor.Control.Document.Selection.Paragraph.ListType = ListType.ListNumberAsLCRoman;
							break;
						case Zaldaren.Text.Numbering.UppercaseRoman:
							editor.Control.Document.Selection.Paragraph.ListType = ListType.ListNumberAsUCRoman;
							break;
						default:
							editor.Control.Document.Selection.Paragraph.ListType = ListType.None;
							break;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the numbering style.
		/// </summary>
		/// <value>The numbering style.</value>
		public static NumberingStyle? NumberingStyle
		{
			get
			{
				if (editor != null)
				{
					var style = editor.Control.Document.Selection.Paragraph.ListTypeFormat;

					if (style != null)
					{
						switch (style)
						{
							case ListTypeFormat.Plain:
								return Zaldaren.Text.NumberingStyle.None;
							case ListTypeFormat.Period:
								return Zaldaren.Text.NumberingStyle.Period;
							default:
								return Zaldaren.Text.NumberingStyle.RightParenthesis;
						}
					}
					return null;
				}
				return null;
			}
			set
			{
				if (editor != null && !Changing && value != null)
				{
					switch (value)
					{
						case Zaldaren.Text.NumberingStyle.None:
							editor.Control.Document.Selection.Paragraph.ListTypeFormat = ListTypeFormat.Plain;
							break;
						case Zaldaren.Text.NumberingStyle.Period:
							editor.Control.Document.Selection.Paragraph.ListTypeFormat = ListTypeFormat.Period;
							break;
						default:
							editor.Control.Document.Selection.Paragraph.ListTypeFormat = ListTypeFormat.Parentheses;
							break;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the numbering list index (read only).
		/// </summary>
		/// <value>The numbering list index.</value>
		public static int? NumberingListIndex
		{
			get
			{
				if (editor != null)
				{
					var range = editor.Control.Document.Selection;

					// Use the paragraph at the start of the selection.
					return editor.Control.Document.GetRange(range.Start, range.Start).Paragraph.ListIndex;
				}
				return 1;
			}
		}

		/// <summary>
		/// Gets or sets the numbering start.
		/// </summary>
		/// <value>The numbering start.</value>
		public static int? NumberingStart
		{
			get
			{
				return NumberingListIndex;
			}
			set
			{
				if (editor != null && !Changing)
				{
					// This skips the write when the start equals the current index, so the list is
					// not given an explicit start it did not need.
					if (value == NumberingListIndex)
					{
						return;
					}

					editor.Control.Document.Selection.Paragraph.ListStart = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the numbering size percent.
		/// </summary>
		/// <value>The numbering size percent.</value>
		public static int? NumberingSizePercent
		{
			get
			{
				if (editor != null)
				{
					return editor.Control.Document.Selection.Paragraph.ListSizePercent;
				}
				return 100;
			}
			set
			{
				if (editor != null && !Changing)
				{
					editor.Control.Document.Selection.Paragraph.ListSizePercent = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the numbering color.
		/// </summary>
		/// <value>The numbering color.</value>
		public static ThemeColor? NumberingColor
		{
			get
			{
				if (editor != null)
				{
					var color = editor.Control.Document.Selection.Paragraph.ListColor;

					// A null list colour stays null, meaning mixed, instead of being converted.
					return color == null ? (ThemeColor?)null : (ThemeColor)color;
				}
				return null;
			}
			set
			{
				if (editor != null && !Changing)
				{
					editor.Control.Document.Selection.Paragraph.ListColor = value ?? (TextColor?)null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the bullet char.
		/// </summary>
		/// <value>The bullet char.</value>
		public static char? BulletChar
		{
			get
			{
				if (editor != null)
				{
					return editor.Control.Document.Selection.Paragraph.BulletChar;
				}
				return '•';
			}
			set
			{
				if (editor != null && !Changing)
				{
					editor.Control.Document.Selection.Paragraph.BulletChar = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the bullet font.
		/// </summary>
		/// <value>The bullet font.</value>
		public static string BulletFont
		{
			get
			{
				if (editor != null)
				{
					return editor.Control.Document.Selection.Paragraph.BulletFont;
				}
				return "Arial";
			}
			set
			{
				if (editor != null && !Changing)
				{
					editor.Control.Document.Selection.Paragraph.BulletFont = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the bullet picture.
		/// </summary>
		/// <value>The bullet picture.</value>
		public static Image BulletPicture
		{
			get
			{
				if (editor != null)
				{
					return editor.Control.Document.Selection.Paragraph.BulletPicture;
				}
				return null;
			}
			set
			{
				if (editor != null && !Changing)
				{
					editor.Control.Document.Selection.Paragraph.BulletPicture = value;
				}
			}
		}
		#endregion Bullets and Numbering
		#region Misc Commands
		/// <summary>
		/// Clears the formatting of the selected text to its default format.
		/// </summary>
		public static void ClearFormatting()
		{
			if (editor != null)
			{
				GetFontToFormat().Reset();

				// NOTE: We must reset here too..
				EditorPlaceholder?.Defaults.Reset();
			}
		}

		/// <summary>
		/// Resets the block and spans matching selection.
		/// </summary>
		public static void ResetBlockAndSpansMatchingSelection()
		{
			GetParagraphToFormat().ResetBlockAndSpansMatchingSelection();
		}

		/// <summary>
		/// Notifies the text style changed, the editor context can use this to change styles while in an edit session.
		/// </summary>
		public static void NotifyTextStyleChanged()
		{
			if (EditingNotes)
			{
				ReloadDocument();
			}
		}

		private static void ReloadDocument()
		{
			// Assigning the document its own state reloads it under the new note styles. The
			// selection is saved first and restored afterwards, because the reload would lose it.
			var start = editor.Control.Document.Selection.Start;
			var length = editor.Control.Document.Selection.Length;
			var state = editor.Control.Document.State;
			editor.Control.Document.State = state;
			editor.Control.Select(start, length);
		}

		/// <summary>
		/// Resets the character formatting of the selected text to the default value but bold and italics can optionally be preserved.
		/// </summary>
		public static void ResetSpanFormatting(bool preserveFont)
		{
			editor?.Control.Document.Selection.Paragraph.ResetSpanFormatting(preserveFont);
		}

		/// <summary>
		/// Resets all the styles on the current block.  Bold and italics may still be set if the completely span the selection.
		/// </summary>
		public static void ResetStylesOnBlock()
		{
			GetParagraphToFormat().ResetStylesOnBlock();
		}
		#endregion Misc Commands

		/// <summary>
		/// Gets or sets the text style currently applied to the current paragraph of selected text.
		/// </summary>
		/// <value>The text style.</value>
		public static ITextStyle TextStyle
		{
			get
			{
				if (EditingNotes)
				{
					return ProjectProvider.CurrentSlideBase?.NotesTextStyles?.GetTextStyle(editor?.Control.Document.Selection.Paragraph.Style);
				}
				return ProjectProvider.CurrentSlideBase?.TextStyles?.GetTextStyle(editor?.Control.Document.Selection.Paragraph.Style);
			}
			set
			{
				if (editor != null)
				{
					// The style is applied to the text first. Notes stop there, because they have
					// no placeholder defaults.
					GetParagraphToFormat().Style = new TextStyleRef(value.UniqueKey);

					if (EditingNotes)
					{
						return;
					}

					// NOTE: We must reset here too..
					// NOTE: For layouts, we set the default paragraph style too...
					if (EditorPlaceholder?.Slide is IBaseLayout)
					{
						using (var history = UndoManager.BeginUndoGrouping(Resources.ApplyTextStyleCommandTransactionName))
						{
							history.Add(EditorPlaceholder as IHistoryData);

							// Reset the defaults
							EditorPlaceholder.Defaults.Reset();

							// Set the default style reference...
							var styleRef = new TextStyleRef(value.UniqueKey);
							EditorPlaceholder.DefaultTextStyle = styleRef;

							// NOTE: For layouts, this gets inherited...
							EditorPlaceholder.Appearance.DefaultTextStyle = styleRef;
						}
					}

					// A placeholder on a regular slide that already has text keeps its text
					// unchanged. Empty placeholders and layout placeholders get the edited state
					// written back.
					if (EditorPlaceholder != null && !(EditorPlaceholder.Slide is IBaseLayout) && !string.IsNullOrEmpty(editor.Control.Document.Text))
					{
						return;
					}

					// NOTE: Shape can be null for Notes.
					editor?.Shape?.SetEditText(editor.Control.Document.State);
				}
			}
		}

		#region Various Font Properties
		/// <summary>
		/// Gets or sets a value indicating whether this text is bold.
		/// </summary>
		/// <value><c>true</c> if bold; otherwise, <c>false</c>.</value>
		public static bool? Bold
		{
			get
			{
				if (editor != null)
				{
					return editor.Control.Document.Selection.Font.Bold;
				}
				return false;
			}
			set
			{
				if (editor != null && !Changing)
				{
					GetFontToFormat().Bold = value ?? false;

					ApplyPlaceholderFontStyle(EditorPlaceholder, FontStyle.Bold, value);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this text is italic.
		/// </summary>
		/// <value><c>true</c> if italic; otherwise, <c>false</c>.</value>
		public static bool? Italic
		{
			get
			{
				if (editor != null)
				{
					return editor.Control.Document.Selection.Font.Italic;
				}
				return false;
			}
			set
			{
				if (editor != null && !Changing)
				{
					GetFontToFormat().Italic = value ?? false;

					ApplyPlaceholderFontStyle(EditorPlaceholder, FontStyle.Italic, value);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this text is underline.
		/// </summary>
		/// <value><c>true</c> if underline is true; otherwise, <c>false</c>.</value>
		public static bool? Underline
		{
			get
			{
				if (editor != null)
				{
					return editor.Control.Document.Selection.Font.Underline;
				}
				return false;
			}
			set
			{
				if (editor != null && !Changing)
				{
					GetFontToFormat().Underline = value ?? false;

					ApplyPlaceholderFontStyle(EditorPlaceholder, FontStyle.Underline, value);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this text is strikeout.
		/// </summary>
		/// <value><c>true</c> if strikeout is true; otherwise, <c>false</c>.</value>
		public static bool? StrikeOut
		{
			get
			{
				if (editor != null)
				{
					return editor.Control.Document.Selection.Font.StrikeThrough;
				}
				return false;
			}
			set
			{
				if (editor != null && !Changing)
				{
					GetFontToFormat().StrikeThrough = value ?? false;

					ApplyPlaceholderFontStyle(EditorPlaceholder, FontStyle.Strikeout, value);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this text is subscript.
		/// </summary>
		/// <value><c>true</c> if subscript is true; otherwise, <c>false</c>.</value>
		public static bool? Subscript
		{
			get
			{
				if (editor != null)
				{
					return editor.Control.Document.Selection.Font.Subscript;
				}
				return false;
			}
			set
			{
				if (editor != null && !Changing)
				{
					GetFontToFormat().Subscript = value ?? false;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this text is superscript.
		/// </summary>
		/// <value><c>true</c> if superscript is true; otherwise, <c>false</c>.</value>
		public static bool? Superscript
		{
			get
			{
				if (editor != null)
				{
					return editor.Control.Document.Selection.Font.Superscript;
				}
				return false;
			}
			set
			{
				if (editor != null && !Changing)
				{
					GetFontToFormat().Superscript = value ?? false;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the text has a shadow.
		/// </summary>
		/// <value><c>true</c> if shadows is true; otherwise, <c>false</c>.</value>
		public static bool TextShadow
		{
			get
			{
				return EnumerableExtensions.GetConsistentValue(Shapes.OfType<ITextFormatter>()
					.Select(tf => tf.TextShadow), false);
			}
			set
			{
				foreach (var shape in Shapes)
				{
					if (shape is ITextFormatter textFormatter)
					{
						textFormatter.TextShadow = value;
					}

					if (shape is IPlaceholder placeholder)
					{
						placeholder.DefaultTextShadow = value;
					}
				}
			}
		}
		#endregion Various Font Properties
		#region Paragraph Properties
		/// <summary>
		/// Gets or sets the space before paragraph.
		/// </summary>
		/// <value>The space before paragraph.</value>
		public static float? SpaceBefore
		{
			get
			{
				if (editor != null)
				{
					return editor.Control.Document.Selection.Paragraph.SpaceBefore;
				}
				return 0;
			}
			set
			{
				if (editor != null && !Changing)
				{
					editor.Control.Document.Selection.Paragraph.SpaceBefore = value ?? 0;

					if (EditorPlaceholder != null && (value != null))
					{
						EditorPlaceholder.DefaultSpacingBefore = value ?? 0;
					}
				}
			}
		}
		/// <summary>
		/// Gets or sets the space after paragraph.
		/// </summary>
		/// <value>The space after paragraph.</value>
		public static float? SpaceAfter
		{
			get
			{
				if (editor != null)
				{
					return editor.Control.Document.Selection.Paragraph.SpaceAfter;
				}
				return 0;
			}
			set
			{
				if (editor != null && !Changing)
				{
					editor.Control.Document.Selection.Paragraph.SpaceAfter = value ?? 0;

					if (EditorPlaceholder != null && (value != null))
					{
						EditorPlaceholder.DefaultSpacingAfter = value ?? 0;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the line spacing.
		/// </summary>
		/// <value>The line spacing.</value>
		public static float? LineSpacing
		{
			get
			{
				if (editor != null)
				{
					return editor.Control.Document.Selection.Paragraph.LineSpacing;
				}
				return 20;
			}
			set
			{
				if (editor != null && !Changing)
				{
					editor.Control.Document.Selection.Paragraph.LineSpacing = value ?? 20.0f;

					if (EditorPlaceholder != null && (value != null))
					{
						EditorPlaceholder.DefaultLineSpacing = value ?? 20;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the line spacing.
		/// </summary>
		/// <value>The line spacing.</value>
		public static LineSpacingRule? LineSpacingRule
		{
			get
			{
				if (editor != null)
				{
					return editor.Control.Document.Selection.Paragraph.LineSpacingRule;
				}
				return Enums.LineSpacingRule.Single;
			}
			set
			{
				if (editor != null && !Changing)
				{
					editor.Control.Document.Selection.Paragraph.LineSpacingRule = value ?? Enums.LineSpacingRule.Single;

					if (EditorPlaceholder != null && (value != null))
					{
						EditorPlaceholder.DefaultLineSpacingRule = value ?? Enums.LineSpacingRule.Single;
					}
				}
			}
		}
		#endregion Paragraph Properties

		/// <summary>
		/// Gets the variable unique identifier.
		/// </summary>
		/// <value>The variable unique identifier.</value>
		public static Guid VariableGuid
		{
			get
			{
				var varName = TextEditor?.Control.Document.Selection.VariableRange?.VariableName;
				if (string.IsNullOrEmpty(varName))
				{
					return Guid.Empty;
				}
				return ProjectProvider.Current.Variables.GetVariableByName(varName)?.Guid ?? Guid.Empty;
			}
		}

		/// <summary>
		/// Gets the link identifier.
		/// </summary>
		/// <value>The link identifier.</value>

		public static Guid? LinkId
		{
			get
			{
				return TextEditor?.Control.Document.Selection.LinkId;
			}
		}

		/// <summary>
		/// Sets the text case.
		/// </summary>
		/// <param name="textCase">The text case.</param>
		public static void SetTextCase(TextCase textCase)
		{
			if (editor != null)
			{
				editor.Control.Document.Selection.ChangeCase(textCase);
			}
		}

		/// <summary>
		/// Gets or sets the type of the text case.
		/// </summary>
		/// <value>The type of the text case.</value>
		public static CapitalizationType CapitalizationType
		{
			get
			{
				if (editor != null)
				{
					return editor.Control.Document.Selection.Font.GetCapitalizationType();
				}
				// With no editor the invalid -1 value is returned, so no capitalization choice
				// shows as selected.
				return GetInvalidEnumValue<CapitalizationType>();
			}
			set
			{
				if (editor != null && !Changing)
				{
					GetFontToFormat().SetCapitalizationType(value);

					if (EditorPlaceholder != null)
					{
						EditorPlaceholder.DefaultCapitalizationType = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the fore color.
		/// </summary>
		/// <value>The fore color.</value>
		public static ThemeColor? ForeColor
		{
			get
			{
				if (editor != null)
				{
					var color = editor.Control.Document.Selection.Font.ForeColor;

					return color == null ? (ThemeColor?)null : (ThemeColor)color;
				}
				return Color.Black;
			}
			set
			{
				if (editor != null && !Changing)
				{
					var c = value ?? (ThemeColor)Color.Black;

					GetFontToFormat().ForeColor = c;

					if (EditorPlaceholder != null)
					{
						EditorPlaceholder.DefaultForeColor = c;

						EditorPlaceholder.Appearance.ForeColor = c;
						EditorPlaceholder.Appearance.DefaultForeColor = c;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the back color.
		/// </summary>
		/// <value>The back color.</value>
		public static ThemeColor? BackColor
		{
			get
			{
				if (editor != null)
				{
					var color = editor.Control.Document.Selection.Font.BackColor;

					return color == null ? (ThemeColor?)null : (ThemeColor)color;
				}
				return Color.Empty;
			}
			set
			{
				if (editor != null && !Changing)
				{
					GetFontToFormat().BackColor = value ?? (ThemeColor)Color.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets the text align.
		/// </summary>
		/// <value>The text align.</value>
		public static TextAlign? TextAlign
		{
			get
			{
				if (editor != null)
				{
					return editor.Control.Document.Selection.Paragraph.Alignment;
				}
				return Enums.TextAlign.Left;
			}
			set
			{
				if (editor != null && !Changing)
				{
					editor.Control.Document.Selection.Paragraph.Alignment = value ?? Enums.TextAlign.Left;

					if (EditorPlaceholder != null && (value != null))
					{
						ApplyPlaceholderHorizontalAlign(EditorPlaceholder, value.Value);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the RTL.
		/// </summary>
		/// <value>The RTL.</value>
		public static bool? RightToLeft
		{
			get
			{
				if (editor != null)
				{
					return editor.Control.Document.Selection.Paragraph.RightToLeft;
				}
				return false;
			}
			set
			{
				if (editor != null && !Changing)
				{
					editor.Control.Document.Selection.Paragraph.RightToLeft = value ?? false;
				}
			}
		}

		/// <summary>
		/// Gets or sets the leading margin.
		/// </summary>
		/// <value>The leading margin.</value>
		public static int? LeadingMargin
		{
			get
			{
				if (editor != null)
				{
					return editor.Control.Document.Selection.Paragraph.LeftIndent;
				}
				return 0;
			}
			set
			{
				if (editor != null && !Changing)
				{
					editor.Control.Document.Selection.Paragraph.LeftIndent = value ?? 0;

					if (EditorPlaceholder != null && (value != null))
					{
						EditorPlaceholder.DefaultLeadingMargin = (int)value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the first line margin.
		/// </summary>
		/// <value>The first line margin.</value>
		public static int? FirstLineMargin
		{
			get
			{
				if (editor != null)
				{
					return editor.Control.Document.Selection.Paragraph.FirstLineIndent;
				}
				return 0;
			}
			set
			{
				if (editor != null && !Changing)
				{
					editor.Control.Document.Selection.Paragraph.FirstLineIndent = value ?? 0;

					if (EditorPlaceholder != null && (value != null))
					{
						EditorPlaceholder.DefaultFirstLineMargin = (int)value;
					}
				}
			}
		}

		/// <summary>
		/// Decreases the text indent.
		/// </summary>
		public static void DecreaseIndent()
		{
			if (editor != null)
			{
				editor.Control.Document.Selection.Paragraph.DecreaseIndent();
			}
		}

		/// <summary>
		/// Increases the text indent.
		/// </summary>
		public static void IncreaseIndent()
		{
			if (editor != null)
			{
				editor.Control.Document.Selection.Paragraph.IncreaseIndent();
			}
		}

		/// <summary>
		/// Gets the indent level.
		/// </summary>
		/// <value>The indent level.</value>
		public static int? IndentLevel
		{
			get
			{
				if (editor != null)
				{
					return editor.Control.Document.Selection.Paragraph.IndentLevel;
				}
				return 0;
			}
			set
			{
				if (editor != null && !Changing)
				{
					editor.Control.Document.Selection.Paragraph.IndentLevel = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the vertical align.
		/// </summary>
		/// <value>The vertical align.</value>
		public static VerticalAlign VerticalAlign
		{
			get
			{
				if (editor != null)
				{
					return editor.Control.VerticalAlignment;
				}
				return VerticalAlign.Top;
			}
			set
			{
				if (editor != null && !Changing)
				{
					editor.Control.VerticalAlignment = value;

					if (EditorPlaceholder != null)
					{
						EditorPlaceholder.DefaultVerticalAlign = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the text direction.
		/// </summary>
		/// <value>The text direction.</value>
		public static TextDirection TextDirection
		{
			get
			{
				if (editor != null)
				{
					return editor.Control.TextDirection;
				}
				return TextDirection.Horizontal;
			}
			set
			{
				if (editor != null && !Changing)
				{
					editor.Control.TextDirection = value;

					if (EditorPlaceholder != null)
					{
						EditorPlaceholder.DefaultTextDirection = value;
					}
				}
			}
		}

		#region Color Schemes
		/// <summary>
		/// Gets the current shape's color scheme or null.
		/// </summary>
		/// <value>The color scheme.</value>
		public static ThemeColorScheme ColorScheme
		{
			get
			{
				return ShapesToFormat.FirstOrDefault()?.ColorScheme ?? ProjectProvider.CurrentThemeColorScheme;
			}
		}

		/// <summary>
		/// Gets the active color scheme of the selected either text box or none.
		/// </summary>
		/// <value>The color scheme.</value>
		public static ThemeColorScheme TextColorScheme
		{
			get
			{
				return ShapesToFormat
					.OfType<ITextBoxBase>()
					.FirstOrDefault()?.TextColorScheme ?? ProjectProvider.CurrentThemeColorScheme;
			}
		}
		#endregion

		/// <summary>
		/// Occurs when the last fill color changes, that is a new color is chosen.
		/// </summary>
		public static event EventHandler LastFillColorChanged;

		private static void OnLastFillColorChanged()
		{
			LastFillColorChanged?.Invoke(null, EventArgs.Empty);
		}

		static ThemeColor lastfillcolor = ThemeColor.FromTheme(ThemeColorType.Accent1);
		/// <summary>
		/// Gets or sets the last fill color.
		/// </summary>
		/// <value>The last fill color.</value>
		public static ThemeColor LastFillColor
		{
			get
			{
				return lastfillcolor;
			}
			set
			{
				if (lastfillcolor != value)
				{
					lastfillcolor = value;
					OnLastFillColorChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the fill color.
		/// </summary>
		/// <value>The fill color.</value>
		public static ThemeColor FillColor
		{
			get
			{
				// Non-solid fills count as transparent, so a mix of solid and other fills does not
				// report a solid colour.
				var transparent = ThemeColor.FromColor(Color.Transparent);
				return ShapesToFormat.Select(s =>
				{
					var a = s.Appearance;
					if (a.FillType != FillType.Solid)
					{
						return transparent;
					}
					return a.SolidFill.Color;
				}).GetConsistentValue(ThemeColor.Empty, transparent);
			}
			set
			{
				using (var history = UndoManager.BeginUndoGrouping(Resources.FillEffects))
				{
					foreach (var shape in ShapesToFormat)
					{
						history.Add(shape.Appearance);

						shape.Appearance.FillType = FillType.Solid;
						shape.Appearance.SolidFill.Color = value;
					}
				}
				NotifyChange();
			}
		}

		/// <summary>
		/// Gets or sets a color of the shape's solid fill color or if not set nothing.
		/// </summary>
		/// <value>The fill color.</value>
		public static ThemeColor ShapeFillColor
		{
			get
			{
				return ShapesToFormat.Select(s =>
				{
					var a = s.Appearance;
					if (a.FillType != FillType.Solid)
					{
						return ThemeColor.Empty;
					}
					return a.SolidFill.Color;
				}).GetConsistentValue(ThemeColor.Empty);
			}
		}

		public static bool GroupIsSelected
		{
			get
			{
				return Shapes.OfType<IGroup>().Any();
			}
		}

		public static bool NonVisualIsSelected
		{
			get
			{
				return Shapes.Any(s => s.IsNonVisual);
			}
		}

		/// <summary>
		/// Gets or sets a color of the shape's solid fill color or if not set nothing.
		/// </summary>
		/// <value>The fill color.</value>
		public static ThemeColor ShapeOutlineColor
		{
			get
			{
				return ShapesToFormat.Select(s =>
				{
					var a = s.Appearance;
					if (a.LineType != LineType.Solid)
					{
						return ThemeColor.Empty;
					}
					return a.SolidLine.Color;
				}).GetConsistentValue(ThemeColor.Empty);
			}
		}

		/// <summary>
		/// Sets the picture fill.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="tile">if set to <c>true</c> [tile].</param>
		public static void SetPictureFill(string fileName, bool tile)
		{
			var shapes = ShapesToFormat;
			using (var image = System.Drawing.Image.FromFile(fileName))
			{
				using (var history = UndoManager.BeginUndoGrouping(Resources.FillEffects))
				{
					foreach (var shape in shapes)
					{
						history.Add(shape.Appearance);

						shape.Appearance.FillType = FillType.Picture;
						shape.Appearance.PictureFill.Tile = tile;
						shape.Appearance.PictureFill.Image = image;
					}
				}
			}
		}

		/// <summary>
		/// Sets the gradient fill.
		/// </summary>
		/// <param name="type">The gradient type.</param>
		/// <param name="angle">The gradient angle.</param>
		/// <param name="color1">Color1.</param>
		/// <param name="color2">Color2.</param>
		/// <param name="color3">Color3.</param>
		public static void SetGradientFill(GradientType type, int angle, ThemeColor color1, ThemeColor color2, ThemeColor color3)
		{
			var shapes = ShapesToFormat;
			using (var history = UndoManager.BeginUndoGrouping(Resources.FillEffects))
			{
				foreach (var shape in shapes)
				{
					history.Add(shape.Appearance);

					shape.Appearance.FillType = FillType.Gradient;
					shape.Appearance.GradientFill.Type = type;

					shape.Appearance.GradientFill.Angle = angle;

					// The three colours become stops at 0, 50 and 100 percent.
					shape.Appearance.GradientFill.SetStops((0, color1), (50, color2), (100, color3));
				}
			}
		}
		#region Outline Color
		/// <summary>
		/// Occurs when the last line color changes, that is a new color is chosen.
		/// </summary>
		public static event EventHandler LastLineColorChanged;

		private static void OnLastLineColorChanged()
		{
			LastLineColorChanged?.Invoke(null, EventArgs.Empty);
		}

		static ThemeColor lastlinecolor = ThemeColor.FromTheme(ThemeColorType.Accent1);
		/// <summary>
		/// Gets or sets the last outline color.
		/// </summary>
		/// <value>The last outline color.</value>
		public static ThemeColor LastLineColor
		{
			get
			{
				return lastlinecolor;
			}
			set
			{
				if (lastlinecolor != value)
				{
					lastlinecolor = value;
					OnLastLineColorChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the line color.
		/// </summary>
		/// <value>The line color.</value>
		public static ThemeColor LineColor
		{
			get
			{
				var transparent = ThemeColor.FromColor(Color.Transparent);
				return ShapesToFormat.Select(s =>
				{
					var a = s.Appearance;
					if (a.LineType != LineType.Solid)
					{
						return transparent;
					}
					return a.SolidLine.Color;
				}).GetConsistentValue(ThemeColor.Empty, transparent);
			}
			set
			{
				var shapes = ShapesToFormat;
				using (var history = UndoManager.BeginUndoGrouping(Resources.LineColor))
				{
					foreach (var shape in shapes)
					{
						history.Add(shape.Appearance);

						shape.Appearance.LineType = LineType.Solid;
						shape.Appearance.SolidLine.Color = value;
					}
				}
				NotifyChange();
			}
		}
		#endregion
		#region Outline Style
		/// <summary>
		/// Gets or sets the outline width.
		/// </summary>
		/// <value>The width.</value>
		public static float LineWeight
		{
			get
			{
				return ShapesToFormat.Select(s => s.Appearance.LineStyle.LineWidth).GetConsistentValue(0f);
			}
			set
			{
				var shapes = ShapesToFormat;
				using (var history = UndoManager.BeginUndoGrouping(Resources.LineWidth))
				{
					foreach (var shape in shapes)
					{
						history.Add(shape.Appearance);

						shape.Appearance.LineStyle.LineWidth = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the outline type.
		/// </summary>
		/// <value>The type.</value>
		/// <remarks>For some reason, this gets called when the selection changes!  So on a shape that is not transparent, the transparent radio button remains unchecked when the focus shifts to formatting.</remarks>
		public static LineType LineType
		{
			get
			{
				return ShapesToFormat.Select(s => s.Appearance.LineType).GetConsistentValue(LineType.None);
			}
			set
			{
				var shapes = ShapesToFormat;
				using (var history = UndoManager.BeginUndoGrouping(Resources.LineStyleTransactionName))
				{
					foreach (var shape in shapes)
					{
						history.Add(shape.Appearance);

						shape.Appearance.LineType = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the type of the outline dash.
		/// </summary>
		/// <value>The type of the dash.</value>
		public static DashType LineDashType
		{
			get
			{
				return ShapesToFormat.Select(s => s.Appearance.LineStyle.LineDashType).GetConsistentValue(DashType.Solid);
			}
			set
			{
				var shapes = ShapesToFormat;
				using (var history = UndoManager.BeginUndoGrouping(Resources.DashStyle))
				{
					foreach (var shape in shapes)
					{
						history.Add(shape.Appearance);

						shape.Appearance.LineStyle.LineDashType = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the type of the outline compound.
		/// </summary>
		/// <value>The type of the compound.</value>
		public static CompoundType LineCompoundType
		{
			get
			{
				return ShapesToFormat.Select(s => s.Appearance.LineStyle.LineCompoundType).GetConsistentValue(CompoundType.Simple);
			}
			set
			{
				var shapes = ShapesToFormat;
				using (var history = UndoManager.BeginUndoGrouping(Resources.LineStyleTransactionName))
				{
					foreach (var shape in shapes)
					{
						history.Add(shape.Appearance);

						shape.Appearance.LineStyle.LineCompoundType = value;
					}
				}
			}
		}
		#endregion
		#region Supports... Text Styles and Font Styles
		/// <summary>
		/// Gets a value indicating whether this editor supports text styles.
		/// </summary>
		/// <value><c>true</c> to Support Text Styles; otherwise, <c>false</c>.</value>
		public static bool SupportsTextStyles
		{
			get
			{
				return editor?.SupportsTextStyles ?? false;
			}
		}

		/// <summary>
		/// Determines whether to support font effect.
		/// </summary>
		/// <param name="fstyle">The fstyle.</param>
		/// <returns><c>true</c> if [is font effect supported] [the specified fstyle]; otherwise, <c>false</c>.</returns>
		public static bool SupportsFontStyle(EditorFontStyle fstyle)
		{
			if (editor != null)
			{
				return editor.SupportsFontStyle(fstyle);
			}
			return false;
		}

		/// <summary>
		/// Determines whether to support paragraph effect.
		/// </summary>
		/// <param name="pstyle">The pstyle.</param>
		/// <returns><c>true</c> if [is paragraph effect supported] [the specified pstyle]; otherwise, <c>false</c>.</returns>
		public static bool SupportsParagraphStyle(EditorParagraphStyle pstyle)
		{
			if (editor != null)
			{
				return editor.SupportsParagraphStyle(pstyle);
			}
			return false;
		}
		#endregion Supports... Text Styles and Font Styles
		/// <summary>
		/// Determines whether this shape supports text
		/// </summary>
		/// <value><c>true</c> if [supports text]; otherwise, <c>false</c>.</value>
		public static BoolState SupportsText
		{
			get
			{
				// Any shape that doesn't support text returns false, else true...
				return EnumerableExtensions.GetConsistentValue(Shapes.Select(s =>
				{
					var c = s as ITextBoxBase;
					if (c == null || !c.CanFormatText)
					{
						return BoolState.False;
					}
					return BoolState.True;
				}), BoolState.False, BoolState.Indeterminate);
			}
		}

		/// <summary>
		/// Determines whether this shape supports effect.
		/// </summary>
		/// <param name="effect">The effect.</param>
		/// <returns>BoolState.True if the effect is supported; otherwise, BoolState.False.</returns>
		public static BoolState SupportsEffect(VisualEffect effect)
		{
			return EnumerableExtensions.GetConsistentValue(ShapesToFormat.Select(s => s.SupportsEffect(effect) ? BoolState.True : BoolState.False), BoolState.False, BoolState.Indeterminate);
		}

		/// <summary>
		/// Determines whether appearance supports effect.
		/// </summary>
		/// <param name="appearances">The appearances.</param>
		/// <param name="effect">The effect.</param>
		/// <returns>BoolState.True if the effect is supported; otherwise, BoolState.False.</returns>
		public static BoolState SupportsEffect(System.Collections.Generic.IReadOnlyList<IAppearance> appearances, VisualEffect effect)
		{
			return appearances.EmptyIfNull().Select(a => a.SupportsEffect(effect) ? BoolState.True : BoolState.False).GetConsistentValue(BoolState.False, BoolState.Indeterminate);
		}
		#region Shape Effects
		/// <summary>
		/// Gets or sets the type of the reflection.
		/// </summary>
		/// <value>The type of the reflection.</value>
		public static ReflectionType ReflectionType
		{
			get
			{
				return ShapesToFormat.Select(s => s.Appearance.ReflectionType).GetConsistentValue(ReflectionType.None, GetInvalidEnumValue<ReflectionType>());
			}
			set
			{
				var shapes = ShapesToFormat;
				using (var history = UndoManager.BeginUndoGrouping(Resources.Reflection))
				{
					foreach (var shape in shapes)
					{
						history.Add(shape.Appearance);

						shape.Appearance.ReflectionType = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the type of the glow.
		/// </summary>
		/// <value>The type of the glow.</value>
		public static GlowType GlowType
		{
			get
			{
				return ShapesToFormat.Select(s => s.Appearance.GlowType).GetConsistentValue(GlowType.None, GetInvalidEnumValue<GlowType>());
			}
			set
			{
				var shapes = ShapesToFormat;
				using (var history = UndoManager.BeginUndoGrouping(Resources.Glow))
				{
					foreach (var shape in shapes)
					{
						history.Add(shape.Appearance);

						shape.Appearance.GlowType = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the type of the soft edge.
		/// </summary>
		/// <value>The type of the soft edge.</value>
		public static SoftEdgeType SoftEdgeType
		{
			get
			{
				return ShapesToFormat.Select(s => s.Appearance.SoftEdgeType).GetConsistentValue(SoftEdgeType.None);
			}
			set
			{
				var shapes = ShapesToFormat;
				using (var history = UndoManager.BeginUndoGrouping(Resources.SoftEdge))
				{
					foreach (var shape in shapes)
					{
						history.Add(shape.Appearance);

						shape.Appearance.SoftEdgeType = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the shadow preset.
		/// </summary>
		/// <value>The preset.</value>
		public static ShadowPreset ShadowPreset
		{
			get
			{
				return ShapesToFormat.Select(s => s.Appearance.Shadow.Preset).GetConsistentValue(ShadowPreset.None);
			}
			set
			{
				var shapes = ShapesToFormat;
				using (var history = UndoManager.BeginUndoGrouping(Resources.Shadow))
				{
					foreach (var shape in shapes)
					{
						history.Add(shape.Appearance);

						shape.Appearance.Shadow.Preset = value;
					}
				}
			}
		}
		#endregion
		#region Text Commands
		/// <summary>
		/// Inserts the symbol at the current text cursor location.
		/// </summary>
		public static void InsertSymbol()
		{
			ITextEditor editor = TextEditor;

			if (editor != null)
			{
				var font = FontName;
				char symbol = '\0';
				// The first selected character is passed to the symbol dialog as its initial
				// choice. '\0' means nothing is preselected.
				if (!string.IsNullOrEmpty(editor.Control.Document.Selection.Text))
				{
					symbol = editor.Control.Document.Selection.Text[0];
				}

				editor.BeginEdit();
				try
				{
					if (Symbols.Show(ref font, ref symbol))
					{
						editor.InsertSymbol(font, symbol);
					}

					// Make sure we are focused!
					if (editor.Control.Control != null)
					{
						editor.Control.Control.Focus();
					}

					ZaldarenApplication.MainForm.Invalidate(true);
				}
				finally
				{
					// EndEdit runs in finally, so closing the dialog with an error still ends the
					// edit session.
					editor.EndEdit();
				}
			}
		}
		#endregion


		#region Shapes: Quick Styles and Shape State
		/// <summary>
		/// Gets or sets the quick style.
		/// </summary>
		/// <value>The quick style.</value>
		public static IQuickStyle QuickStyle
		{
			get
			{
				return ShapesToFormat.Select(s => s.Appearance.QuickStyle).GetConsistentValue<IQuickStyle>(null);
			}
			set
			{
				var shapes = ShapesToFormat;
				using (var history = UndoManager.BeginUndoGrouping(Resources.RibbonQuickStylesCommandTransactionName))
				{
					foreach (var shape in shapes)
					{
						history.Add(shape.Appearance);

						shape.Appearance.QuickStyle = value;
						shape.MakeDirty(true);
					}
				}

				Command.NotifyQuickStyleChanged();
			}
		}

		/// <summary>
		/// Gets the type of the quick style.
		/// </summary>
		/// <value>The type of the quick style.</value>
		public static QuickStyleType QuickStyleType
		{
			get
			{
				return ShapesToFormat.Select(s => s.QuickStyleType).GetConsistentValue(QuickStyleType.Default);
			}
		}

		/// <summary>
		/// Gets or sets the object states of the current shape (editing context).
		/// </summary>
		/// <value>The object context.</value>
		public static IShapeStates ShapeStates
		{
			get
			{
				return ShapesToFormat.Select(s => s.States).GetOnlyOrDefault();
			}
		}

		/// <summary>
		/// Gets or sets the shape state of the current shape (editing context).
		/// </summary>
		/// <value>The shape state.</value>
		public static IShapeStateInfo ShapeState
		{
			get
			{
				return ShapesToFormat.Select(s => s.EditingContextState).GetOnlyOrDefault();
			}
			set
			{
				foreach (var shape in ShapesToFormat)
				{
					shape.EditingContextState = value;
				}

				// Cause a change of state as we change our state (editing context) via the state gallery...
				Shapes = Shapes;

				OnShapeStateChange(EventArgs.Empty);
			}
		}
		#endregion

		#region Background
		/// <summary>
		/// Gets the current background style or null.
		/// </summary>
		/// <value>The slide size.</value>
		public static IBackgroundStyle BackgroundStyle
		{
			get
			{
				return Slides.Select(s => s.Appearance.BackgroundStyle).GetConsistentValue<IBackgroundStyle>(null);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to hide the current/selected slides background graphics.
		/// </summary>
		/// <value>The hide background graphics.</value>
		public static bool HideBackgroundGraphics
		{
			get
			{
				return Slides.Select(s => s.HideBackgroundGraphics).GetConsistentValue(false);
			}
			set
			{
				var slides = Slides;
				using (var history = UndoManager.BeginUndoGrouping(Resources.Background))
				{
					foreach (var slide in slides)
					{
						if (slide.CanHideBackgroundGraphics)
						{
							history.Add(slide);

							slide.HideBackgroundGraphics = value;
						}
					}
				}
			}
		}
		#endregion

		#region Pictures
		/// <summary>
		/// Occurs when the shape state has changed, observers should then refresh any UI.
		/// </summary>
		public static event EventHandler ShapeStateChange;

		private static void OnShapeStateChange(EventArgs e)
		{
			if (ShapeStateChange != null)
			{
				ShapeStateChange(null, e);
			}
		}

		/// <summary>
		/// Resets the picture.
		/// </summary>
		/// <param name="resetSize">if set to <c>true</c> reset size.</param>
		public static void ResetPicture(bool resetSize)
		{
			var shapes = Shapes;
			if (shapes.Count > 0)
			{
				using (var history = UndoManager.BeginUndoGrouping(Resources.PictureResetText))
				{
					foreach (var shape in shapes)
					{
						if (shape is IPictureShape picture)
						{
							history.Add(picture);

							picture.Reset(resetSize);
						}
					}
				}
			}

			// Deselect crop...
			Command.GetCommand("RibbonPictureCrop").Checked = false;

			NotifyChange();
		}

		/// <summary>
		/// Sets the transparent color.
		/// </summary>
		/// <param name="color">The color.</param>
		public static void SetTransparentColor(System.Drawing.Color color)
		{
			foreach (var shape in ShapesToFormat)
			{
				if (shape is IPictureShape picture)
				{
					picture.ColorKey = color;
				}
			}
		}

		/// <summary>
		/// Sets a picture style on all pictures selected.
		/// </summary>
		/// <remarks>
		/// This method behave's the same way as PowerPoint, namely if the locked ratio is affected all shapes will adopt the default aspect ratio, this includes ANY shape selected...
		/// </remarks>
		/// <param name="pictureStyle">The picture style.</param>
		/// <exception cref="System.ArgumentNullException">pictureStyle.</exception>
		public static void SetPictureStyle(IPictureStyle pictureStyle)
		{
			if (pictureStyle == null)
			{
				throw new ArgumentNullException(nameof(pictureStyle));
			}

			var shapes = ShapesToFormat;
			using (var history = UndoManager.BeginUndoGrouping(Resources.FormatPicture))
			{
				foreach (var shape in shapes)
				{
					if (shape is IPictureShape || shape.PlaceholderType == PlaceholderType.Media)
					{
						var appearance = shape.Appearance;

						history.Add(appearance);

						appearance.SetPictureStyle(pictureStyle);

						// The fill is recalculated after the style is set, before the renderer is
						// replaced.
						appearance.Change(false); // Re-calculate any fill/picture...

						// If pictures are ovals, you need to draw them and vice-versa, so change the renderer accordingly...
						if (pictureStyle.Renderer != null)
						{
							// Shapes whose renderer type is None keep no renderer. The others get
							// a fresh renderer restored from the style's saved state, so the
							// style's own renderer is not shared between shapes.
							if (shape.ShapeRendererType != ShapeRendererType.None)
							{
								var renderer = ShapeRendererCreator.Create(pictureStyle.Renderer.GetType(), shape);

								var state = pictureStyle.Renderer.Save();
								renderer.Restore(state);

								shape.Renderer = renderer;
							}
						}

						shape.MakeDirty(true);
					}
				}
			}
		}

		/// <summary>
		/// Sets the slide background style.
		/// </summary>
		/// <param name="backgroundStyle">The background style.</param>
		/// <param name="applyToAll">if set to <c>true</c> to apply to all.</param>
		/// <exception cref="System.ArgumentNullException">pictureStyle.</exception>
		public static void SetSlideBackgroundStyle(IBackgroundStyle backgroundStyle, bool applyToAll)
		{
			if (backgroundStyle == null)
			{
				throw new ArgumentNullException(paramName: nameof(backgroundStyle));
			}

			var slide = ProjectProvider.CurrentSlideBase;

			// Make sure we have a slide and not a layout/master...
			applyToAll = applyToAll && slide is ISlide;

			if (slide != null)
			{
				using (var history = UndoManager.BeginUndoGrouping(Resources.Background))
				{
					if (applyToAll)
					{
						var master = slide.MasterSlide;
						// Every slide on this master is reset first, so that each one takes the
						// master's new background instead of keeping its own.
						foreach (var scene in ProjectProvider.Current.GetAllScenes())
						{
							foreach (var s in scene.Slides)
							{
								if (s.MasterSlide == master)
								{
									s.Reset();
								}
							}
						}

						master.ColorScheme = backgroundStyle.ColorScheme;
						history.Add(master.Appearance);
						master.Appearance.BackgroundStyle = backgroundStyle;

						// Fire any notifications, NOTE: Do this before resetting layouts, so they inherit as required, they are events, and it's leftover code...
						master.PerformBackgroundStyleChanged();

						// This resets them to the new master/slide values
						foreach (var layout in master.Layouts)
						{
							layout.Reset();
						}

						slide.MakeDirty(true);
					}
					else
					{
						foreach (var s in Slides)
						{
							s.ColorScheme = backgroundStyle.ColorScheme;
							history.Add(s.Appearance);
							s.Appearance.BackgroundStyle = backgroundStyle;
							s.MakeDirty(true);
						}
					}
				}
			}
		}
		#endregion
#region Standard Shape Types

		/// <summary>
		/// Gets the character shape selected, only set if one shape is selected and it is a character.
		/// </summary>
		/// <value>The character shape.</value>
		internal static ICharacterShape CharacterShape
		{
			get
			{
				return Shapes.FirstOrDefault() as ICharacterShape;
			}
		}
#endregion

#region Web Object
		/// <summary>
		/// Gets the web object shape selected, only set if one shape is selected and it is a web object.
		/// </summary>
		/// <value>The web object shape.</value>
		public static IWebObjectShape WebObject
		{
			get
			{
				return Shapes.FirstOrDefault() as IWebObjectShape;
			}
		}
#endregion

#region Picture
		/// <summary>
		/// Gets the picture selected, only set if one shape is selected and it is a picture.
		/// </summary>
		/// <value>The picture.</value>
		public static IPictureShape Picture
		{
			get
			{
				return Shapes.FirstOrDefault() as IPictureShape;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to zoom picture to fit, the value obtained in the getter is used for all shapes selected that are pictures.
		/// </summary>
		/// <value><c>true</c> if zoom to fit; otherwise, <c>false</c>.</value>
		public static bool ZoomPicture
		{
			get
			{
				return EnumerableExtensions.GetConsistentValue(Shapes.OfType<IPictureShape>().Select(ps => ps.Zoom), false);
			}
			set
			{
				foreach (var shape in Shapes)
				{
					if (shape is IPictureShape pictureShape)
					{
						pictureShape.Zoom = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the picture brightness.
		/// </summary>
		/// <value>The picture brightness.</value>
		public static PictureBrightness PictureBrightness
		{
			get
			{
				return EnumerableExtensions.GetConsistentValue(Shapes.OfType<IPictureShape>().Select(ps => ps.Brightness), PictureBrightness.Normal);
			}
			set
			{
				var shapes = Shapes;
				using (var history = UndoManager.BeginUndoGrouping(Resources.Brightness))
				{
					foreach (var shape in shapes)
					{
						if (shape is IPictureFormat pictureFormat)
						{
							history.Add(pictureFormat);

							pictureFormat.Brightness = value;
						}
					}
				}

				NotifyChange();
			}
		}

		/// <summary>
		/// Gets or sets the picture contrast.
		/// </summary>
		/// <value>The picture contrast.</value>
		public static PictureContrast PictureContrast
		{
			get
			{
				return EnumerableExtensions.GetConsistentValue(Shapes.OfType<IPictureFormat>().Select(pf => pf.Contrast), PictureContrast.Normal);
			}
			set
			{
				var shapes = Shapes;
				using (var history = UndoManager.BeginUndoGrouping(Resources.Contrast))
				{
					foreach (var shape in shapes)
					{
						if (shape is IPictureFormat pictureFormat)
						{
							history.Add(pictureFormat);

							pictureFormat.Contrast = value;
						}
					}
				}

				NotifyChange();
			}
		}

		/// <summary>
		/// Gets or sets the picture recolor.
		/// </summary>
		/// <value>The picture recolor.</value>
		public static PictureRecolor PictureRecolor
		{
			get
			{
				return EnumerableExtensions.GetConsistentValue(Shapes.OfType<IPictureFormat>().Select(pf => pf.Recolor), PictureRecolor.None);
			}
			set
			{
				var shapes = Shapes;

				var pictures = new List<IPictureFormat>();

				foreach (var shape in shapes)
				{
					if (shape is IPictureFormat pictureFormat)
					{
						pictures.Add(pictureFormat);
					}
				}

				SetPictureRecolor(pictures, value);
			}
		}

		internal static void SetPictureRecolor(IList<IPictureFormat> pictures, PictureRecolor recolor)
		{
			if (pictures == null)
			{
				throw new ArgumentNullException(nameof(pictures));
			}

			using (var history = UndoManager.BeginUndoGrouping(Resources.Recolor))
			{
				foreach (var pictureFormat in pictures)
				{
					history.Add(pictureFormat);

					pictureFormat.Recolor = recolor;
				}
			}
		}

		/// <summary>
		/// Gets or sets the picture variation.
		/// </summary>
		/// <value>The picture variation.</value>
		public static ThemeColor PictureVariation
		{
			get
			{
				return EnumerableExtensions.GetConsistentValue(Shapes.OfType<IPictureFormat>().Select(pf => pf.RecolorVariation), ThemeColor.Empty);
			}
			set
			{
				var shapes = Shapes;
				using (var history = UndoManager.BeginUndoGrouping(Resources.RecolorPicture))
				{
					foreach (var shape in shapes)
					{
						if (shape is IPictureFormat pictureFormat)
						{
							history.Add(pictureFormat);

							pictureFormat.RecolorVariation = value;
						}
					}
				}
			}
		}
#endregion

		/// <summary>
		/// Gets or sets the shape height.
		/// </summary>
		/// <value>The shape height.</value>
		public static float ShapeHeight
		{
			get
			{
				return EnumerableExtensions.GetConsistentValue(ShapesToFormatWithGroups.Select(s => s.VisibleHeight), float.MaxValue);
			}
			set
			{
				// Persist the value in the event it shows as negative...
				value = Math.Abs(value);

				var shapes = ShapesToFormatWithGroups;

				using (var history = UndoManager.BeginUndoGrouping(Resources.ResizeObject))
				{
					foreach (var shape in shapes)
					{
						var parent = shape.Layer.GetParent() as GroupLayer;

						history.Add(shape);

						if (parent != null)
						{
							history.Add(parent.Shape);
						}

						shape.Layer.SaveLocation();
						shape.Layer.NotifyMoving(MoveReason.PropertyEdit, null);

						var originalGroupLocation = RectangleF.Empty;
						if (parent != null)
						{
							originalGroupLocation = parent.Location;
						}

						// Size the layer as we are faking out the observer...
						var originalLayerSize = shape.Layer.ApparentBounds;

						var chgRect = shape.Location;

						// The ratio is width over height, taken before the height changes.
						// Math.Max(1, ...) keeps a zero height from dividing by zero. Example: a
						// 200 × 100 shape gives ratio 2, so a new height of 50 with the aspect
						// ratio locked gives a width of 100.
						var ratio = Math.Abs(chgRect.Width) / Math.Max(1, Math.Abs(chgRect.Height));

						if (shape.FlippedXAxis)
						{
							// A shape flipped on the X axis keeps a negative height. Y is moved to
							// the old bottom plus the new height, and the height is stored
							// negated, so the rectangle keeps its flipped orientation.
							chgRect.Y = chgRect.Bottom + value;
							chgRect.Height = -value;
						}
						else
						{
							chgRect.Height = value;
						}

						// The width only follows the height when the aspect ratio is locked and
						// neither side is zero. A zero side would make the stored ratio
						// meaningless.
						if (shape.LockAspectRatio && chgRect.Width != 0 && chgRect.Height != 0)
						{
							chgRect.Width = (Math.Abs(chgRect.Height) * ratio) * (shape.FlippedYAxis ? -1 : 1);

							// With a Y flip the width is negative, so X is moved by the change in
							// absolute width to keep the opposite edge where it was.
							if (shape.FlippedYAxis)
							{
								chgRect.X = chgRect.X - (Math.Abs(shape.Location.Width) - Math.Abs(chgRect.Width));
							}
						}

						shape.SetLocation(chgRect);

						// Position the apparent bounds only if the shape is not in a group (during a resize) and correct as we are going to resize the groups layout (it restores the layers location too), still a bit buggy...
						if (shape.Layer.Rotated && parent == null)
						{
							var newLayerSize = shape.Layer.ApparentBounds;
							var topLeft = originalLayerSize.TopLeft();
							var widthDiff = newLayerSize.Width - originalLayerSize.Width;
							var heightDiff = newLayerSize.Height - originalLayerSize.Height;

							// The rotation is compared in the half-open quadrants (0,90], (90,180]
							// and (180,270]. Anything else, including exactly 0, keeps the
							// original top-left corner.
							if (shape.Rotation > 0 && shape.Rotation <= 90)
							{
								shape.Layer.ApparentBoundsOrigin = new PointF(topLeft.X - widthDiff, topLeft.Y);
							}
							else if (shape.Rotation > 90 && shape.Rotation <= 180)
							{
								shape.Layer.ApparentBoundsOrigin = new PointF(topLeft.X - widthDiff, topLeft.Y - heightDiff);
							}
							else if (shape.Rotation > 180 && shape.Rotation <= 270)
							{
								shape.Layer.ApparentBoundsOrigin = new PointF(topLeft.X, topLeft.Y - heightDiff);
							}
							else
							{
								shape.Layer.ApparentBoundsOrigin = topLeft;
							}
						}

						shape.Layer.NotifyMoved(MoveReason.PropertyEdit, null);

						UpdateParentLocation(parent, originalGroupLocation);
					}
				}
				if (shapes.Any())
				{
					ProjectProvider.Current.NotifyShapeMoved(new List<IShape>(shapes).AsReadOnly(), MoveReason.PropertyEdit);
				}
			}
		}

		/// <summary>
		/// Gets or sets the shape width.
		/// </summary>
		/// <value>The shape width.</value>
		public static float ShapeWidth
		{
			get
			{
				return EnumerableExtensions.GetConsistentValue(ShapesToFormatWithGroups.Select(s => s.VisibleWidth), float.MaxValue);
			}
			set
			{
				// Persist the value in the event it shows as negative...
				value = Math.Abs(value);

				var shapes = ShapesToFormatWithGroups;

				using (var history = ProjectFile.Current.UndoManager.BeginUndoGrouping(Resources.ResizeObject))
				{
					foreach (var shape in shapes)
					{
						var parent = shape.Layer.GetParent() as GroupLayer;

						history.Add(shape);

						if (parent != null)
						{
							history.Add(parent.Shape);
						}

						shape.Layer.SaveLocation();
						shape.Layer.NotifyMoving(MoveReason.PropertyEdit, null);

						var originalGroupLocation = RectangleF.Empty;
						if (parent != null)
						{
							originalGroupLocation = parent.Location;
						}

						// Size the layer as we are faking out the observer...
						var originalLayerSize = shape.Layer.ApparentBounds;

						var chgRect = shape.Location;

						// This is the mirror of the height setter. Here the ratio is height over
						// width, so a 200 × 100 shape gives 0.5, and a new width of 300 with the
						// aspect ratio locked gives a height of 150.
						var ratio = Math.Abs(chgRect.Height) / Math.Max(1, Math.Abs(chgRect.Width));

						if (shape.FlippedYAxis)
						{
							// A shape flipped on the Y axis keeps a negative width. X moves to the
							// old right edge plus the new width, and the width is stored negated.
							chgRect.X = chgRect.Right + value;
							chgRect.Width = -value;
						}
						else
						{
							chgRect.Width = value;
						}

						if (shape.LockAspectRatio && chgRect.Width != 0 && chgRect.Height != 0)
						{
							chgRect.Height = Math.Abs(chgRect.Width) * ratio * (shape.FlippedXAxis ? -1 : 1);

							if (shape.FlippedXAxis)
							{
								chgRect.Y = chgRect.Y - (Math.Abs(shape.Location.Height) - Math.Abs(chgRect.Height));
							}
						}

						shape.SetLocation(chgRect);

						// Position the apparent bounds only if the shape is not in a group (during a resize) and correct as we are going to resize the groups layout (it restores the layers location too), still a bit buggy...
						if (shape.Layer.Rotated && parent == null)
						{
							var newLayerSize = shape.Layer.ApparentBounds;
							var topLeft = originalLayerSize.TopLeft();
							var widthDiff = newLayerSize.Width - originalLayerSize.Width;
							var heightDiff = newLayerSize.Height - originalLayerSize.Height;

							// The corner chosen per quadrant differs from the height setter
							// because here the width changes, not the height.
							if (shape.Rotation > 0 && shape.Rotation <= 90)
							{
								shape.Layer.ApparentBoundsOrigin = topLeft;
							}
							else if (shape.Rotation > 90 && shape.Rotation <= 180)
							{
								shape.Layer.ApparentBoundsOrigin = new PointF(topLeft.X - widthDiff, topLeft.Y);
							}
							else if (shape.Rotation > 180 && shape.Rotation <= 270)
							{
								shape.Layer.ApparentBoundsOrigin = new PointF(topLeft.X - widthDiff, topLeft.Y - heightDiff);
							}
							else
							{
								shape.Layer.ApparentBoundsOrigin = new PointF(topLeft.X, topLeft.Y - heightDiff);
							}
						}

						shape.Layer.NotifyMoved(MoveReason.PropertyEdit, null);

						UpdateParentLocation(parent, originalGroupLocation);
					}
				}
				if (shapes.Any())
				{
					ProjectProvider.Current.NotifyShapeMoved(new List<IShape>(shapes).AsReadOnly(), MoveReason.PropertyEdit);
				}
			}
		}

		/// <summary>
		/// Gets or sets the length of the shape.
		/// </summary>
		/// <value>The length of the shape.</value>
		public static float ShapeLength
		{
			get
			{
				// Plain lines use their own length. An end point uses the length of its motion
				// path when that is a line. The lengths count as equal within float.Epsilon.
				return EnumerableExtensions.GetConsistentValue(ShapesToFormatWithGroups.Select(s => (s as ILine ?? (s as IEndPoint)?.MotionPath as ILine)).Where(l => l != null).Select(l => l.Length), float.MaxValue, (l1, l2) => Math.Abs(l1 - l2) <= float.Epsilon);
			}
			set
			{
				// Persist the value in the event it shows as negative...
				value = Math.Abs(value);

				using (var history = ProjectFile.Current.UndoManager.BeginUndoGrouping(Resources.ResizeObject))
				{
					foreach (var shape in ShapesToFormatWithGroups)
					{
						if ((shape as ILine ?? (shape as IEndPoint)?.MotionPath as ILine) is ILine line)
						{
							history.Add(line);

							line.Layer.SaveLocation();
							line.Layer.NotifyMoving(MoveReason.PropertyEdit, null);

							line.Length = value;

							line.Layer.NotifyMoved(MoveReason.PropertyEdit, null);
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the shape rotation.
		/// </summary>
		/// <value>The shape rotation.</value>
		/// <remarks>This method does not rotate anything attached via Rotation Points and Rotation Slices.</remarks>
		public static float ShapeRotation
		{
			get
			{
				return EnumerableExtensions.GetConsistentValue(ShapesToFormatWithGroups.Select(s => s.Rotation), float.MaxValue, (r1, r2) => Math.Abs(r1 - r2) <= float.Epsilon);
			}
			set
			{
				// Persist the value...
				value = ImagingHelper.NormalizeAngle(value);

				var shapes = ShapesToFormatWithGroups;

				using (var history = ProjectFile.Current.UndoManager.BeginUndoGrouping(Resources.ResizeObject))
				{
					foreach (var shape in shapes)
					{
						history.Add(shape);

						shape.Layer.SaveLocation();
						shape.Layer.NotifyMoving(MoveReason.PropertyEdit, null);

						shape.Rotation = value;

						shape.Layer.NotifyMoved(MoveReason.PropertyEdit, null);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the shape rounded corner radius all.
		/// </summary>
		/// <value>The shape rounded corner radius all.</value>
		public static float ShapeRoundedCornerRadiusAll
		{
			get
			{
				return GetRoundedCornerProperty(rc => rc.RadiusAll);
			}
			set
			{
				SetRoundedCornerProperty(shape => shape.RoundedCorners = shape.RoundedCorners.NewAll(value));
			}
		}

		/// <summary>
		/// Gets or sets the shape rounded corner radius top left.
		/// </summary>
		/// <value>The shape rounded corner radius top left.</value>
		public static float ShapeRoundedCornerRadiusTopLeft
		{
			get
			{
				return GetRoundedCornerProperty(rc => rc.RadiusTopLeft);
			}
			set
			{
				SetRoundedCornerProperty(shape => shape.RoundedCorners = shape.RoundedCorners.NewTopLeft(value));
			}
		}

		/// <summary>
		/// Gets or sets the shape rounded corner radius top right.
		/// </summary>
		/// <value>The shape rounded corner radius top right.</value>
		public static float ShapeRoundedCornerRadiusTopRight
		{
			get
			{
				return GetRoundedCornerProperty(rc => rc.RadiusTopRight);
			}
			set
			{
				SetRoundedCornerProperty(shape => shape.RoundedCorners = shape.RoundedCorners.NewTopRight(value));
			}
		}

		/// <summary>
		/// Gets or sets the shape rounded corner radius bottom right.
		/// </summary>
		/// <value>The shape rounded corner radius bottom right.</value>
		public static float ShapeRoundedCornerRadiusBottomRight
		{
			get
			{
				return GetRoundedCornerProperty(rc => rc.RadiusBottomRight);
			}
			set
			{
				SetRoundedCornerProperty(shape => shape.RoundedCorners = shape.RoundedCorners.NewBottomRight(value));
			}
		}

		/// <summary>
		/// Gets or sets the shape rounded corner radius bottom left.
		/// </summary>
		/// <value>The shape rounded corner radius bottom left.</value>
		public static float ShapeRoundedCornerRadiusBottomLeft
		{
			get
			{
				return GetRoundedCornerProperty(rc => rc.RadiusBottomLeft);
			}
			set
			{
				SetRoundedCornerProperty(shape => shape.RoundedCorners = shape.RoundedCorners.NewBottomLeft(value));
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the shape rounded corners use percentages.
		/// </summary>
		/// <value>The shape rounded corners use percentages.</value>
		public static bool? ShapeRoundedCornersUsePercentages
		{
			get
			{
				if (ShapesToFormat.Any())
				{
					bool? usePct = ShapesToFormat.First().RoundedCorners?.UsePercentages;

					// A shape with no rounded corners only counts as a mismatch when the first
					// shape has a value. Two shapes without corners agree on null.
					if (!ShapesToFormat.Any(shape =>
					{
						var rc = shape.RoundedCorners;

						if (rc == null)
						{
							// NOTE: If no radius, then we only want 'usePercentages' IF it is not null, as by default it is OFF, and mismatches are allowed...
							return usePct.HasValue;
						}

						return rc.UsePercentages != usePct;
					}))
					{
						return usePct;
					}

					return null;
				}

				return null;
			}
			set
			{
				SetRoundedCornerProperty(shape => shape.RoundedCorners = shape.RoundedCorners.NewUsePercentages(value ?? false));
			}
		}

		/// <summary>
		/// Return whether or not rounded corners are supported by the shape
		/// </summary>
		public static bool SupportsRoundedCorners
		{
			get
			{
				if (ShapesToFormat.Any())
				{
					return ShapesToFormat.All(shape => shape.SupportsRoundedCorners);
				}

				return false;
			}
		}

		/// <summary>
		/// Gets the value of a rounded corner property, for the specified getter method.  If all shapes don't match or there are no shapes that support rounded corners it return float.MaxValue.
		/// </summary>
		/// <param name="getCornerValue">The function to call to get the rounded corner value.</param>
		/// <returns>
		/// The rounded corner value, or if not supported or in-consistent across shapes float.MaxValue.
		/// </returns>
		private static float GetRoundedCornerProperty(Func<RoundedCorners, float?> getCornerValue)
		{
			var shapes = ShapesToFormat;

			// If there are no shapes, return a max value...
			if (!shapes.Any() || shapes.Any(shape => shape.RoundedCorners == null))
			{
				return float.MaxValue;
			}

			// Get the first shape we will check this one is equal to...
			var sampleRadius = shapes.First().EditingContextShape().RoundedCorners;
			// Values are read from the editing-context shape, which may differ from the selected
			// shape. A missing corner value becomes MaxValue.
			var radius = getCornerValue(sampleRadius).GetValueOrDefault(float.MaxValue);

			if (!shapes.Any(shape => !FloatingPointHelper.Equal(getCornerValue(shape.EditingContextShape().RoundedCorners).GetValueOrDefault(float.MaxValue), radius)))
			{
				return radius;
			}

			return float.MaxValue;
		}

		/// <summary>
		/// Sets the value of a rounded corner property, using the specified setter method.
		/// </summary>
		/// <param name="setCornerValue">The set corner value.</param>
		private static void SetRoundedCornerProperty(Action<IShape> setCornerValue)
		{
			// Shapes that do not support rounded corners are skipped silently. If none support
			// them, nothing is recorded.
			var shapes = ShapesToFormat.Where(shape => shape.SupportsRoundedCorners).ToList();

			if (shapes.Count == 0)
			{
				return;
			}

			// Without a current project file there is no undo group, but the values are still
			// applied.
			using (var transaction = ProjectFile.Current?.UndoManager.BeginUndoGrouping(Resources.RoundedCornersTransactionName))
			{
				foreach (var shape in shapes)
				{
					transaction?.Add(shape);

					setCornerValue(shape.EditingContextShape());
				}

				NotifyRoundedCornerChanged();
			}
		}
		/// <summary>
		/// Occurs when the rounded corners changes, observers notified to refresh UI.
		/// </summary>
		public static event EventHandler RoundedCornerChanged;

		/// <summary>
		/// Notifies the rounded corner changed.
		/// </summary>
		public static void NotifyRoundedCornerChanged()
		{
			RoundedCornerChanged?.Invoke(null, EventArgs.Empty);
		}

		/// <summary>
		/// Update the location of the parent group layers so the border doesn't skew when resizing/rotating a child.
		/// </summary>
		private static void UpdateParentLocation(GroupLayer parent, RectangleF originalGroupLocation)
		{
			// Only rotated groups need this correction. A null parent or an unrotated group
			// returns at once.
			if (parent == null || !parent.Rotated)
			{
				return;
			}

			var layers = parent.Layers.OfType<ShapeLayer>().Where(layer => layer.GetParent() == parent).ToList();
			// This takes the bounds of the group's direct children only, rotates their centre
			// about the group's centre from before the resize, and moves the group by the
			// difference from its current computed centre. Example: if the rotated children's
			// centre lands at (105, 50) and the group's centre is (100, 50), the group moves 5 to
			// the right and then lays out its children again.
			var centerOfChildren = ImagingHelper.RotatePoint(
				ImagingHelper.CenterPt(
					RectangleF.FromLTRB(
						layers.Min(layer => layer.RotatedLocation.Left),
						layers.Min(layer => layer.RotatedLocation.Top),
						layers.Max(layer => layer.RotatedLocation.Right),
						layers.Max(layer => layer.RotatedLocation.Bottom))
						),
				ImagingHelper.CenterPt(originalGroupLocation),
				parent.Rotation);

			var centerOfComputedRect = ImagingHelper.CenterPt(parent.Location);

			parent.Left += centerOfChildren.X - centerOfComputedRect.X;
			parent.Top += centerOfChildren.Y - centerOfComputedRect.Y;

			parent.LayoutChildren();
		}

		/// <summary>
		/// Gets or sets the shape location.
		/// </summary>
		/// <value>The shape location.</value>
		public static PointF ShapeLocation
		{
			get
			{
				PointF? location = null;
				// Location is compared per axis after rounding to whole units, so 10.4 and 10.2
				// agree on 10. A differing axis becomes MaxValue while the other axis keeps its
				// value. The loop stops early once both axes are mixed.
				foreach (var z in ShapesToFormatWithGroups.Where(shape => shape.Location.X != float.MaxValue && shape.Location.Y != float.MaxValue).Select(shape => shape.Layer.ApparentBounds.Location))
				{
					if (location == null)
					{
						location = z;
					}
					else
					{
						if (location.Value.X.RoundToInt() != z.X.RoundToInt())
						{
							location = new PointF(float.MaxValue, location.Value.Y);
						}
						if (location.Value.Y.RoundToInt() != z.Y.RoundToInt())
						{
							location = new PointF(location.Value.X, float.MaxValue);
						}
						if (location.Value.X == float.MaxValue && location.Value.Y == float.MaxValue)
						{
							break;
						}
					}
				}
				return location ?? new PointF(float.MaxValue, float.MaxValue);
			}
			set
			{
				using (var history = UndoManager.BeginUndoGrouping(Resources.MoveObject))
				{
					foreach (var shape in ShapesToFormatWithGroups)
					{
						// Moving an end point changes its motion path, so the path is what the
						// undo group records.
						if (shape is IEndPoint endpoint)
						{
							history.Add(endpoint.MotionPath);
						}
						else
						{
							history.Add(shape);
						}

						shape.Layer.SaveLocation();
						shape.Layer.NotifyMoving(MoveReason.PropertyEdit, null);

						// MaxValue on an axis means "mixed, leave as is". That shape keeps its
						// current coordinate on that axis.
						shape.Layer.ApparentBoundsOrigin = new PointF(FloatingPointHelper.Equal(float.MaxValue, value.X) ? shape.Layer.ApparentBounds.X : value.X, FloatingPointHelper.Equal(float.MaxValue, value.Y) ? shape.Layer.ApparentBounds.Y : value.Y);

						shape.Layer.NotifyMoved(MoveReason.PropertyEdit, null);
					}
				}

				if (ShapesToFormat.Any())
				{
					ProjectProvider.Current.NotifyShapeMoved(new List<IShape>(ShapesToFormatWithGroups).AsReadOnly(), MoveReason.PropertyEdit);
				}
			}
		}

		/// <summary>
		/// Gets or sets the start time of the shape.
		/// </summary>
		/// <value>The start time.</value>
		public static int ShapeStartTime
		{
			get
			{
				return EnumerableExtensions.GetConsistentValue(Shapes.Select(s => s.StartTime), -1);
			}
			set
			{
				foreach (var shape in Shapes)
				{
					shape.StartTime = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the shape duration.
		/// </summary>
		/// <value>The shape duration.</value>
		public static int ShapeDuration
		{
			get
			{
				return EnumerableExtensions.GetConsistentValue(Shapes.Select(s => s.Duration), -1);
			}
			set
			{
				foreach (var shape in Shapes)
				{
					shape.Duration = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the shape pause (when true, the duration is ignored).
		/// </summary>
		/// <value>The shape pause.</value>
		public static BoolState ShapePause
		{
			get
			{
				return EnumerableExtensions.GetConsistentValue(Shapes.Select(s => s.Pause ? BoolState.True : BoolState.False), BoolState.False, BoolState.Indeterminate);
			}
			set
			{
				foreach (var shape in Shapes)
				{
					shape.Pause = value == BoolState.True;
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the selection is consistent.
		/// </summary>
		/// <value>
		///   <c>true</c> if selection is consistent; otherwise, <c>false</c>.
		/// </value>
		public static bool SelectionIsConsistent
		{
			get
			{
				// This is false as soon as any font or paragraph property is null, meaning mixed
				// across the selection.
				return Bold != null && Italic != null && !string.IsNullOrEmpty(FontName) && ForeColor != null && FontSize != null && CharacterSpacing != null && StrikeOut != null && Underline != null && Subscript != null && Superscript != null && FirstLineMargin != null && IndentLevel != null && TextAlign != null && LeadingMargin != null && LineSpacing != null && LineSpacingRule != null && SpaceAfter != null && SpaceBefore != null && BackColor != null;
			}
		}

		/// <summary>
		/// Gets or sets the theme colors override, used for AI and also SalesForce integration.
		/// </summary>
		/// <value>The theme colors override.</value>
		/// <remarks>should only set this property from the UI thread.  when the colors are overwritten, always use IDeckStyleService to reset the deckstyle.</remarks>
		public static IThemeColors ThemeColorsOverride { get; set; }

		/// <summary>
		/// Gets or sets the theme fonts override, used for AI and also SalesForce integration.
		/// </summary>
		/// <value>The theme colors override.</value>
		/// <remarks>should only set this property from the UI thread. when the fonts are overwritten, always use IDeckStyleService to reset the deckstyle.</remarks>
		public static IThemeFonts ThemeFontsOverride { get; set; }

		/// <summary>
		/// Gets or sets the theme fonts override, used for AI and also SalesForce integration.
		/// </summary>
		/// <value>The theme colors override.</value>
		/// <remarks>should only set this property from the UI thread. when the text styles are overwritten, always use IDeckStyleService to reset the deckstyle.</remarks>
		public static ITextStyles TextStylesOverride { get; set; }



		#region Radio Buttons
		/// <summary>
		/// Gets or sets the radio button quick style.
		/// </summary>
		/// <value>The radio button quick style.</value>
		public static IQuickStyle RadioButtonQuickStyle
		{
			get
			{
				return Shapes.OfType<IRadioButtonShape>().Select(rbs => rbs.ButtonAppearance.QuickStyle).GetConsistentValue<IQuickStyle>(null);
			}
			set
			{
				var shapes = Shapes;
				var quickStyle = RadioButtonShapeRenderer.QuickStyleToRadioStyle(value);

				foreach (var shape in shapes)
				{
					AdornedShapeButtonAppearanceStyleApplier.ApplyQuickStyleToAdornedShape(shape, value, quickStyle);
				}
			}
		}

		/// <summary>
		/// Gets or sets the fill color for a linked radio button.
		/// </summary>
		/// <value>The fill color.</value>
		public static ThemeColor RadioButtonFillColor
		{
			get
			{
				return Shapes.OfType<IRadioButtonShape>().Select(button =>
				{
					IAppearance appearance = button.ButtonAppearance;
					if (appearance.FillType != FillType.Solid)
					{
						return (ThemeColor?)null;
					}
					// Leading Empty colours are skipped. A non-solid fill gives null, which makes
					// the result mixed and then Empty.
					return appearance.SolidFill.Color;
				}).SkipWhile(color => color == ThemeColor.Empty).GetConsistentValue<ThemeColor?>(null) ?? ThemeColor.Empty;
			}
		}
		/// <summary>
		/// Occurs when the last fill color changes, that is a new color is chosen.
		/// </summary>
		public static event EventHandler RadioButtonLastFillColorChanged;

		private static void OnRadioButtonLastFillColorChanged(EventArgs e)
		{
			RadioButtonLastFillColorChanged?.Invoke(null, e);
		}

		static ThemeColor radiobuttonlastfillcolor = ThemeColor.FromColor(Color.White);
		/// <summary>
		/// Gets or sets the last fill color for a radio button.
		/// </summary>
		/// <value>The last fill color.</value>
		public static ThemeColor RadioButtonLastFillColor
		{
			get
			{
				return radiobuttonlastfillcolor;
			}
			set
			{
				if (radiobuttonlastfillcolor != value)
				{
					radiobuttonlastfillcolor = value;
					OnRadioButtonLastFillColorChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Sets the fill color for a linked radio button.
		/// </summary>
		/// <value>The fill color.</value>
		public static ThemeColor RadioFillColor
		{
			set
			{
				var shapes = Shapes;
				using (var history = BeginUndoGrouping(Resources.FillEffects))
				{
					foreach (var shape in shapes)
					{
						if (shape is IRadioButtonShape radio)
						{
							history.Add(radio.ButtonAppearance);

							radio.ButtonAppearance.FillType = FillType.Solid;
							MaintainColorSchemeOverride(radio.ButtonAppearance, () =>
							{
								radio.ButtonAppearance.SolidFill.Color = value;
							});
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets the fill gradient for the radio button.
		/// </summary>
		/// <param name="type">The gradient type.</param>
		/// <param name="angle">The gradient angle.</param>
		/// <param name="color1">Color1.</param>
		/// <param name="color2">Color2.</param>
		/// <param name="color3">Color3.</param>
		public static void SetRadioButtonGradientFill(GradientType type, int angle, ThemeColor color1, ThemeColor color2, ThemeColor color3)
		{
			var shapes = Shapes;
			using (var history = BeginUndoGrouping(Resources.FillEffects))
			{
				foreach (var shape in shapes)
				{
					if (shape is IRadioButtonShape radio)
					{
						var appearance = radio.ButtonAppearance;

						history.Add(appearance);

						appearance.FillType = FillType.Gradient;
						appearance.GradientFill.Type = type;

						appearance.GradientFill.Angle = angle;

						appearance.GradientFill.SetStops((0, color1), (50, color2), (100, color3));
					}
				}
			}
		}
		/// <summary>
		/// Gets or sets the outline color for a linked radio button.
		/// </summary>
		/// <value>The outline color.</value>
		public static ThemeColor RadioButtonOutlineColor
		{
			get
			{
				return Shapes.OfType<IRadioButtonShape>().Select(button =>
				{
					IAppearance appearance = button.ButtonAppearance;
					if (appearance.LineType != LineType.Solid)
					{
						return (ThemeColor?)null;
					}
					return appearance.SolidLine.Color;
				}).SkipWhile(color => color == ThemeColor.Empty).GetConsistentValue<ThemeColor?>(null) ?? ThemeColor.Empty;
			}
		}
		/// <summary>
		/// Occurs when the last outline color changes, that is a new color is chosen.
		/// </summary>
		public static event EventHandler RadioButtonLastLineColorChanged;

		private static void OnRadioButtonLastLineColorChanged(EventArgs e)
		{
			RadioButtonLastLineColorChanged?.Invoke(null, e);
		}

		static ThemeColor radiobuttonlastlinecolor = ThemeColor.FromTheme(ThemeColorType.Accent1);
		/// <summary>
		/// Gets or sets the last outline color for a linked radio button.
		/// </summary>
		/// <value>The last outline color.</value>
		public static ThemeColor RadioButtonLastLineColor
		{
			get
			{
				return radiobuttonlastlinecolor;
			}
			set
			{
				if (radiobuttonlastlinecolor != value)
				{
					radiobuttonlastlinecolor = value;
					OnRadioButtonLastLineColorChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Sets the outline color for the linked radio button.
		/// </summary>
		/// <value>The line color.</value>
		public static ThemeColor RadioLineColor
		{
			set
			{
				var shapes = Shapes;
				using (var history = BeginUndoGrouping(Resources.LineColor))
				{
					foreach (var shape in shapes)
					{
						if (shape is IRadioButtonShape radio)
						{
							history.Add(radio.ButtonAppearance);

							radio.ButtonAppearance.LineType = LineType.Solid;
							MaintainColorSchemeOverride(radio.ButtonAppearance, () =>
							{
								radio.ButtonAppearance.SolidLine.Color = value;
							});
						}
					}
				}
			}
		}

		static ThemeColor lastradiobuttoncolor = ThemeColor.FromTheme(ThemeColorType.Accent1);
		/// <summary>
		/// Occurs when the last radio button color changes, that is a new color is chosen.
		/// </summary>
		public static event EventHandler LastRadioButtonColorChanged;

		private static void OnLastRadioButtonColorChanged(EventArgs e)
		{
			LastRadioButtonColorChanged?.Invoke(null, e);
		}
		/// <summary>
		/// Gets or sets the last outline color for a linked radio button.
		/// </summary>
		/// <value>The last outline color.</value>
		public static ThemeColor LastRadioButtonColor
		{
			get
			{
				return lastradiobuttoncolor;
			}
			set
			{
				if (lastradiobuttoncolor != value)
				{
					lastradiobuttoncolor = value;
					OnLastRadioButtonColorChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the radio color associated with the radio buttons.
		/// </summary>
		/// <value>The radio color.</value>
		public static ThemeColor RadioButtonColor
		{
			get
			{
				return EnumerableExtensions.GetConsistentValue(Shapes.OfType<IRadioButtonShape>().Select(rbs => rbs.RadioColor),
					ThemeColor.Empty, ThemeColor.FromColor(Color.Transparent));
			}
			set
			{
				var shapes = Shapes;
				using (BeginUndoGrouping(Resources.LineColor))
				{
					foreach (var shape in shapes)
					{
						if (shape is IRadioButtonShape radio)
						{
							radio.RadioColor = value;
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets the line weight for the radio button.
		/// </summary>
		/// <value>The line weight.</value>
		public static float RadioButtonLineWeight
		{
			set
			{
				var shapes = Shapes;
				using (var history = BeginUndoGrouping(Resources.LineWidth))
				{
					foreach (var shape in shapes)
					{
						if (shape is IRadioButtonShape radio)
						{
							history.Add(radio.ButtonAppearance);

							radio.ButtonAppearance.LineStyle.LineWidth = value;
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets the picture fill for the radio button.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="tile">if set to <c>true</c> [tile].</param>
		public static void SetRadioPictureFill(string fileName, bool tile)
		{
			var shapes = ShapesToFormat;
			using (var image = System.Drawing.Image.FromFile(fileName))
			{
				using (var history = BeginUndoGrouping(Resources.FillEffects))
				{
					foreach (var shape in shapes)
					{
						if (shape is IRadioButtonShape radio)
						{
							history.Add(radio.ButtonAppearance);

							radio.ButtonAppearance.FillType = FillType.Picture;
							radio.ButtonAppearance.PictureFill.Tile = tile;
							radio.ButtonAppearance.PictureFill.Image = image;
						}
					}
				}
			}
		}
		#endregion

		#region Check Boxes
		/// <summary>
		/// Gets or sets the check button quick style.
		/// </summary>
		/// <value>The check button quick style.</value>
		public static IQuickStyle CheckBoxQuickStyle
		{
			get
			{
				return Shapes.OfType<ICheckBoxShape>().Select(cbs => cbs.ButtonAppearance.QuickStyle).GetConsistentValue<IQuickStyle>(null);
			}
			set
			{
				var shapes = Shapes;
				var quickStyle = CheckBoxShapeRenderer.QuickStyleToCheckStyle(value);

				foreach (var shape in shapes)
				{
					AdornedShapeButtonAppearanceStyleApplier.ApplyQuickStyleToAdornedShape(shape, value, quickStyle);
				}
			}
		}

		/// <summary>
		/// Gets or sets the fill color for a standard/linked check box.
		/// </summary>
		/// <value>The fill color.</value>
		public static ThemeColor CheckBoxFillColor
		{
			get
			{
				return Shapes.OfType<ICheckBoxShape>().Select(cbs =>
				{
					IAppearance appearance = cbs.ButtonAppearance;
					if (appearance.FillType != FillType.Solid)
					{
						return ThemeColor.Empty;
					}
					return appearance.SolidFill.Color;
				}).GetConsistentValue(ThemeColor.Empty);
			}
		}

		/// <summary>
		/// Occurs when the last fill color changes, that is a new color is chosen.
		/// </summary>
		public static event EventHandler CheckBoxLastFillColorChanged;

		private static void OnCheckBoxLastFillColorChanged(EventArgs e)
		{
			CheckBoxLastFillColorChanged?.Invoke(null, e);
		}

		static ThemeColor checkboxbuttonlastfillcolor = ThemeColor.FromColor(Color.White);
		/// <summary>
		/// Gets or sets the last fill color for a standard/linked check box.
		/// </summary>
		/// <value>The last fill color.</value>
		public static ThemeColor CheckBoxLastFillColor
		{
			get
			{
				return checkboxbuttonlastfillcolor;
			}
			set
			{
				if (checkboxbuttonlastfillcolor != value)
				{
					checkboxbuttonlastfillcolor = value;
					OnCheckBoxLastFillColorChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Sets the fill color for a standard/linked check box.
		/// </summary>
		/// <value>The fill color.</value>
		public static ThemeColor CheckFillColor
		{
			set
			{
				var shapes = Shapes;
				using (var history = BeginUndoGrouping(Resources.FillEffects))
				{
					foreach (var shape in shapes)
					{
						if (shape is ICheckBoxShape checkbox)
						{
							history.Add(checkbox.ButtonAppearance);

							checkbox.ButtonAppearance.FillType = FillType.Solid;
							MaintainColorSchemeOverride(checkbox.ButtonAppearance, () =>
							{
								checkbox.ButtonAppearance.SolidFill.Color = value;
							});
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets the fill gradient for the standard/linked check box.
		/// </summary>
		/// <param name="type">The gradient type.</param>
		/// <param name="angle">The gradient angle.</param>
		/// <param name="color1">Color1.</param>
		/// <param name="color2">Color2.</param>
		/// <param name="color3">Color3.</param>
		public static void SetCheckBoxGradientFill(GradientType type, int angle, ThemeColor color1, ThemeColor color2, ThemeColor color3)
		{
			var shapes = Shapes;
			using (var history = BeginUndoGrouping(Resources.FillEffects))
			{
				foreach (var shape in shapes)
				{
					if (shape is ICheckBoxShape checkbox)
					{
						var appearance = checkbox.ButtonAppearance;

						history.Add(appearance);

						appearance.FillType = FillType.Gradient;
						appearance.GradientFill.Type = type;

						appearance.GradientFill.Angle = angle;

						appearance.GradientFill.SetStops((0, color1), (50, color2), (100, color3));
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the outline color for a standard/linked check box.
		/// </summary>
		/// <value>The outline color.</value>
		public static ThemeColor CheckBoxOutlineColor
		{
			get
			{
				return Shapes.OfType<ICheckBoxShape>().Select(button =>
				{
					IAppearance appearance = button.ButtonAppearance;
					if (appearance.LineType != LineType.Solid)
					{
						return (ThemeColor?)null;
					}
					return appearance.SolidLine.Color;
				}).SkipWhile(color => color == ThemeColor.Empty).GetConsistentValue<ThemeColor?>(null) ?? ThemeColor.Empty;
			}
		}

		/// <summary>
		/// Occurs when the last outline color changes, that is a new color is chosen.
		/// </summary>
		public static event EventHandler CheckBoxLastLineColorChanged;

		private static void OnCheckBoxLastLineColorChanged(EventArgs e)
		{
			CheckBoxLastLineColorChanged?.Invoke(null, e);
		}

		static ThemeColor checkboxbuttonlastlinecolor = ThemeColor.FromTheme(ThemeColorType.Accent1);
		/// <summary>
		/// Gets or sets the last outline color for a standard/linked check box.
		/// </summary>
		/// <value>The last outline color.</value>
		public static ThemeColor CheckBoxLastLineColor
		{
			get
			{
				return checkboxbuttonlastlinecolor;
			}
			set
			{
				if (checkboxbuttonlastlinecolor != value)
				{
					checkboxbuttonlastlinecolor = value;
					OnCheckBoxLastLineColorChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Sets the outline color for the standard/linked check box.
		/// </summary>
		/// <value>The line color.</value>
		public static ThemeColor CheckLineColor
		{
			set
			{
				var shapes = Shapes;
				using (var history = BeginUndoGrouping(Resources.LineColor))
				{
					foreach (var shape in shapes)
					{
						if (shape is ICheckBoxShape checkbox)
						{
							history.Add(checkbox.ButtonAppearance);

							checkbox.ButtonAppearance.LineType = LineType.Solid;
							MaintainColorSchemeOverride(checkbox.ButtonAppearance, () =>
							{
								checkbox.ButtonAppearance.SolidLine.Color = value;
							});
						}
					}
				}
			}
		}

		/// <summary>
		/// Setting a colour can change the appearance's colour-scheme override. The override is
		/// saved before the change and put back after it.
		/// </summary>
		private static void MaintainColorSchemeOverride(IAppearance appearance, System.Action setAction)
		{
			// Encapsulates the operation and restores the colorscheme in case its set to the slide colors...
			var currentColorScheme = appearance.ColorSchemeOverride;

			setAction();

			appearance.ColorSchemeOverride = currentColorScheme;
		}

		static ThemeColor lastcheckboxbuttoncolor = ThemeColor.FromTheme(ThemeColorType.Accent1);
		/// <summary>
		/// Occurs when the last check box color changes, that is a new color is chosen.
		/// </summary>
		public static event EventHandler LastCheckBoxColorChanged;

		private static void OnLastCheckBoxColorChanged(EventArgs e)
		{
			LastCheckBoxColorChanged?.Invoke(null, e);
		}

		/// <summary>
		/// Gets or sets the last outline color for a standard/linked check box.
		/// </summary>
		/// <value>The last outline color.</value>
		public static ThemeColor LastCheckBoxColor
		{
			get
			{
				return lastcheckboxbuttoncolor;
			}
			set
			{
				if (lastcheckboxbuttoncolor != value)
				{
					lastcheckboxbuttoncolor = value;
					OnLastCheckBoxColorChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the check color associated with the radio buttons.
		/// </summary>
		/// <value>The check color.</value>
		public static ThemeColor CheckBoxColor
		{
			get
			{
				return EnumerableExtensions.GetConsistentValue(Shapes.OfType<ICheckBoxShape>().Select(cbs => cbs.CheckColor),
					ThemeColor.Empty, ThemeColor.FromColor(Color.Transparent));
			}
			set
			{
				foreach (var shape in Shapes)
				{
					if (shape is ICheckBoxShape cbShape)
					{
						cbShape.CheckColor = value;
					}
				}
			}
		}

		/// <summary>
		/// Sets the line weight for the standard/linked check box.
		/// </summary>
		/// <value>The line weight.</value>
		public static float CheckBoxLineWeight
		{
			set
			{
				var shapes = Shapes;
				using (var history = BeginUndoGrouping(Resources.LineWidth))
				{
					foreach (var shape in shapes)
					{
						if (shape is ICheckBoxShape checkbox)
						{
							history.Add(checkbox.ButtonAppearance);

							checkbox.ButtonAppearance.LineStyle.LineWidth = value;
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets the picture fill for the standard/linked check box.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="tile">if set to <c>true</c> [tile].</param>
		public static void SetCheckPictureFill(string fileName, bool tile)
		{
			var shapes = ShapesToFormat;
			using (var image = System.Drawing.Image.FromFile(fileName))
			{
				using (var history = BeginUndoGrouping(Resources.FillEffects))
				{
					foreach (var shape in shapes)
					{
						if (shape is ICheckBoxShape check)
						{
							history.Add(check.ButtonAppearance);

							check.ButtonAppearance.FillType = FillType.Picture;
							check.ButtonAppearance.PictureFill.Tile = tile;
							check.ButtonAppearance.PictureFill.Image = image;
						}
					}
				}
			}
		}
		#endregion

		#region Buttons
		/// <summary>
		/// Gets or sets the button quick style.
		/// </summary>
		/// <value>The button quick style.</value>
		public static IQuickStyle ButtonQuickStyle
		{
			set
			{
				var shapes = Shapes;
				var quickStyle = ButtonShapeRenderer.QuickStyleToButtonStyle(value);

				using (var history = BeginUndoGrouping(Resources.LineColor))
				{
					foreach (var shape in shapes)
					{
						if (shape is IButtonShape button)
						{
							history.Add(button);

							button.Appearance.QuickStyle = value;
							button.Style = quickStyle;
							button.MakeDirty(true);
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the pictogram value.
		/// </summary>
		public static Pictogram Pictogram
		{
			set
			{
				var shapes = Shapes;
				using (var history = UndoManager.BeginUndoGrouping(Resources.ButtonIcon))
				{
					foreach (var shape in shapes)
					{
						if (shape is IButtonShape button)
						{
							history.Add(button);

							button.Pictogram = value;
						}
					}
				}
				BaseCommand.SlideView.Commit(true, false);
			}
		}

		public static PictogramAlign PictogramAlign
		{
			get
			{
				// The WithText flag is masked out so that only the alignment part is compared and
				// shown.
				return EnumerableExtensions.GetConsistentValue(Shapes.OfType<IButtonShape>().Select(b => b.PictogramAlign & ~PictogramAlign.Text), PictogramAlign.Default);
			}
			set
			{
				var shapes = Shapes;
				using (var history = UndoManager.BeginUndoGrouping(Resources.ButtonIcon))
				{
					foreach (var shape in shapes)
					{
						if (shape is IButtonShape button)
						{
							history.Add(button);

							// & binds tighter than |, so this keeps each button's own WithText
							// flag and replaces only the alignment.
							button.PictogramAlign = value | button.PictogramAlign & PictogramAlign.Text;
						}
					}
				}
				BaseCommand.SlideView.Commit(true, false);
			}
		}

		public static bool PictogramAlignWithText
		{
			get
			{
				return EnumerableExtensions.GetConsistentValue(Shapes.OfType<IButtonShape>().Select(b => (b.PictogramAlign & PictogramAlign.Text) > 0), false);
			}
			set
			{
				var shapes = Shapes;
				using (var history = UndoManager.BeginUndoGrouping(Resources.ButtonIcon))
				{
					foreach (var shape in shapes)
					{
						if (shape is IButtonShape button)
						{
							history.Add(button);

							if (value)
							{
								button.PictogramAlign |= PictogramAlign.Text;
							}
							else
							{
								button.PictogramAlign &= ~PictogramAlign.Text;
							}
						}
					}
				}
				BaseCommand.SlideView.Commit(true, false);
			}
		}

		/// <summary>
		/// Raises the event that the last pictogram color changed.
		/// </summary>
		private static void OnLastPictogramColorChanged(EventArgs e)
		{
			LastPictogramColorChanged?.Invoke(null, e);
		}

		static ThemeColor lastpictogramcolor = ThemeColor.FromTheme(ThemeColorType.Accent2);
		/// <summary>
		/// Gets or sets the last pictogram color.
		/// </summary>
		/// <value>The last pictogram color.</value>
		public static ThemeColor LastPictogramColor
		{
			get
			{
				return lastpictogramcolor;
			}
			set
			{
				if (lastpictogramcolor != value)
				{
					lastpictogramcolor = value;
					OnLastPictogramColorChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Occurs when the last pictogram color changes, that is a new color is chosen.
		/// </summary>
		public static event EventHandler LastPictogramColorChanged;
		/// <summary>
		/// Gets or sets the pictogram color of the selected buttons.
		/// </summary>
		/// <value>The pictogram color.</value>
		public static ThemeColor PictogramColor
		{
			get
			{
				return EnumerableExtensions.GetConsistentValue(Shapes.OfType<IButtonShape>().Select(b => b.PictogramColor),
					ThemeColor.Empty, ThemeColor.FromColor(Color.Transparent));
			}
			set
			{
				var shapes = Shapes;
				using (var history = UndoManager.BeginUndoGrouping(Resources.IconColor))
				{
					foreach (var shape in shapes)
					{
						if (shape is IButtonShape button)
						{
							history.Add(button);

							button.PictogramColor = value;
						}
					}
				}
				BaseCommand.SlideView.Commit(true, false);
			}
		}

		public static Color PictogramAutomaticColor
		{
			get
			{
				var button = Shapes.OfType<IButtonShape>().FirstOrDefault();

				if (button != null)
				{
					return button.DefaultPictogramColor.ToColor(button.ThemeColors, button.ColorScheme);
				}

				return Color.Empty;
			}
		}
		#endregion

		#region MarkerIcon
		/// <summary>
		/// Gets or sets the marker pictogram value.
		/// </summary>
		public static Pictogram MarkerPictogram
		{
			get
			{
				return EnumerableExtensions.GetConsistentValue(Shapes.OfType<IMarkerShape>().Select(ms => ms.Pictogram), Pictogram.None);
			}
			set
			{
				var shapes = Shapes;
				using (var history = UndoManager.BeginUndoGrouping(Resources.MarkerIcon))
				{
					foreach (var shape in shapes)
					{
						if (shape is IMarkerShape marker)
						{
							history.Add(marker);

							marker.Pictogram = value;
						}
					}
				}
				BaseCommand.SlideView.Commit(true, false);
			}
		}
		#endregion

		#region Clipboard/Undo
		static Zaldaren.Design.Clipboard.ClipboardCoordinator clipboardcoordinator = null;
		private static Zaldaren.Design.Clipboard.ClipboardCoordinator ClipboardCoordinator
		{
			get => clipboardcoordinator ??= Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<Zaldaren.Design.Clipboard.ClipboardCoordinator>();
		}

		/// <summary>
		/// Checks the system clipboard for changes...
		/// </summary>
		public static void NotifySystemClipboardChange()
		{
			if (Features.ClipboardCoordinator.IsAvailable())
			{
				ClipboardCoordinator.RefreshSnapshot();
			}

			NotifyClipboardChange();
		}

		static bool clipboardChanging = false;

		/// <summary>
		/// Notifies the commands that the clipboard has changed.
		/// </summary>
		public static void NotifyClipboardChange()
		{
			// These flags stop re-entry when a handler triggers the same notification. Reset
			// happens in finally, so an exception cannot leave notifications blocked.
			if (clipboardChanging)
			{
				return;
			}

			clipboardChanging = true;
			try
			{
				Command.NotifyClipboardChanged();
			}
			finally
			{
				clipboardChanging = false;
			}
		}

		/// <summary>
		/// Occurs when the system changes the Redo.
		/// </summary>
		public static event EventHandler UndoRedoChange;

		static bool undoredochanging = false;

		private static void OnUndoRedoChange(EventArgs e)
		{
			Command.NotifyHistoryChanged();

			if (UndoRedoChange != null)
			{
				UndoRedoChange(null, e);
			}
		}

		/// <summary>
		/// Gets a value indicating whether we are changing undo/redo.
		/// </summary>
		/// <value><c>true</c> if changing; otherwise, <c>false</c>.</value>
		public static bool UndoRedoChanging
		{
			get { return undoredochanging; }
		}

		/// <summary>
		/// Generates the <see cref="UndoRedoChange"/> event.
		/// </summary>
		public static void NotifyUndoRedoChange()
		{
			if (UndoRedoChanging)
			{
				return;
			}

			undoredochanging = true;
			try
			{
				OnUndoRedoChange(EventArgs.Empty);
			}
			finally
			{
				undoredochanging = false;
			}
		}
		#endregion

		#region Change
		/// <summary>
		/// Occurs when the collection has changed, called whenever observers should now refresh their UI.
		/// </summary>
		public static event EventHandler Change;
		private static void OnChange(EventArgs e)
		{
			if (Change != null)
			{
				Change(null, e);
			}
		}

		static bool changing = false;

		/// <summary>
		/// Gets a value indicating whether to suppress change events.
		/// </summary>
		/// <value><c>true</c> if changing; otherwise, <c>false</c>.</value>
		public static bool Changing
		{
			get
			{
				return changing;
			}
		}

		/// <summary>
		/// Calls OnChange but first checks to see if it is already changing..
		/// </summary>
		public static void NotifyChange()
		{
			// Setters check Changing, so values pushed back into the ribbon while this event runs
			// are not written to the text again.
			if (Changing)
			{
				return;
			}

			changing = true;
			try
			{
				OnChange(EventArgs.Empty);
			}
			finally
			{
				changing = false;
			}
		}

		/// <summary>
		/// Handles the SelectionChanged event of the editor control.  This method calls NotifyChange.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private static void editor_SelectionChanged(object sender, EventArgs e)
		{
			NotifyChange();
		}

		/// <summary>
		/// Handles the FormattingChanged event of the editor control.  This method calls NotifyChange.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private static void editor_FormattingChanged(object sender, EventArgs e)
		{
			NotifyChange();
		}

		/// <summary>
		/// Handles the ClipboardChanged event of the clipboard control.  This method calls NotifyClipboardChanged and if the selection is the same as the editor control we must refresh our shapes...
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private static void clipboardBinding_ClipboardChanged(object sender, EventArgs e)
		{
			NotifyClipboardChange();
		}

		/// <summary>
		/// Handles the UndoRedoChange event of the undo-redo binding control.  This method calls NotifyUndoRedoChanged..
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private static void undoRedoBinding_UndoRedoChanged(object sender, EventArgs e)
		{
			NotifyUndoRedoChange();
		}
		#endregion


		#region Ruler Colors
		/// <summary>
		/// The constant colorContextNone.
		/// </summary>
		public static readonly string ColorContextNone = "None";

		/// <summary>
		/// The constant colorContextFontColor.
		/// </summary>
		public static readonly string ColorContextFontColor = "FontColor";

		/// <summary>
		/// The constant colorContextFontHighlight.
		/// </summary>
		public static readonly string ColorContextFontHighlight = "FontHighlight";

		/// <summary>
		/// The constant colorContextFillColor.
		/// </summary>
		public static readonly string ColorContextFillColor = "FillColor";

		/// <summary>
		/// The constant colorContextOutlineColor.
		/// </summary>
		public static readonly string ColorContextOutlineColor = "OutlineColor";

		/// <summary>
		/// The constant colorContextRecolorVariation.
		/// </summary>
		public static readonly string ColorContextRecolorVariation = "RecolorVariation";

		/// <summary>
		/// Gets the color context radio fill color.
		/// </summary>
		/// <value>The color context radio fill color.</value>
		public static readonly string ColorContextRadioFillColor = "RadioFillColor";

		/// <summary>
		/// Gets the color context radio outline color.
		/// </summary>
		/// <value>The color context radio outline color.</value>
		public static readonly string ColorContextRadioOutlineColor = "RadioOutlineColor";

		/// <summary>
		/// Gets the color context radio button color.
		/// </summary>
		/// <value>The color context radio button color.</value>
		public static readonly string ColorContextRadioButtonColor = "RadioButtonColor";

		/// <summary>
		/// Gets the color context check fill color.
		/// </summary>
		/// <value>The color context check fill color.</value>
		public static readonly string ColorContextCheckFillColor = "CheckFillColor";

		/// <summary>
		/// Gets the color context check outline color.
		/// </summary>
		/// <value>The color context check outline color.</value>
		public static readonly string ColorContextCheckOutlineColor = "CheckOutlineColor";

		/// <summary>
		/// Gets the color context check box color.
		/// </summary>
		/// <value>The color context check box color.</value>
		public static readonly string ColorContextCheckBoxColor = "CheckBoxColor";

		/// <summary>
		/// The constant colorContextPictogramColor.
		/// </summary>
		public static readonly string ColorContextPictogramColor = "PictogramColor";
		#endregion

		#region IUserInterfaceContext
		/// <summary>
		/// This single instance exists only to satisfy IUserInterfaceContext. All state is static.
		/// </summary>
		static IUserInterfaceContext instance = null;

		/// <summary>
		/// Gets the instance, only returns instance that is bound to the UserInterfaceContext.
		/// </summary>
		/// <value>The instance.</value>
		public static IUserInterfaceContext Instance
		{
			get
			{
				return instance ??= new FormatterContext();
			}
		}

		private FormatterContext()
		{
		}

		Zaldaren.Model.IClipboard IUserInterfaceContext.ClipboardBinding
		{
			get
			{
				return ClipboardBinding;
			}
			set
			{
				ClipboardBinding = value;
			}
		}

		static Zaldaren.Model.IClipboard clipboardbinding = null;
		/// <summary>
		/// Gets or sets the clip board the formatter context is the current user interface context. The clipboard is set to the application one by default.
		/// </summary>
		/// <value>The clipboard.</value>
		public static IClipboard ClipboardBinding
		{
			get
			{
				// With no explicit binding, the project is the clipboard target as long as one is
				// open.
				if (clipboardbinding == null && ProjectProvider.Current != null)
				{
					return ProjectProvider.Current;
				}
				return clipboardbinding;
			}
			set
			{
				if (clipboardbinding != value)
				{
					if (clipboardbinding != null)
					{
						Loggers.FormatterContext.LogInformation("Detach clipboard from {ClipboardBinding}", clipboardbinding.ToString() ?? string.Empty);

						clipboardbinding.ClipboardChanged -= clipboardBinding_ClipboardChanged;
					}

					clipboardbinding = value;

					if (clipboardbinding != null)
					{
						Loggers.FormatterContext.LogInformation("Attach clipboard to {ClipboardBinding}", clipboardbinding.ToString() ?? string.Empty);

						clipboardbinding.ClipboardChanged += clipboardBinding_ClipboardChanged;
					}
					else
					{
						Loggers.FormatterContext.LogInformation("Attach clipboard to Project");
					}

					NotifyClipboardChange();
				}
			}
		}

		static Zaldaren.Model.IUndoRedo undoredobinding = null;
		/// <summary>
		/// Gets or sets the clip board the formatter context is the current user interface context.
		/// </summary>
		/// <value>The clipboard.</value>
		public static IUndoRedo UndoRedoBinding
		{
			get
			{
				if (undoredobinding == null && ProjectFile.Current != null)
				{
					return ProjectProvider.Current;
				}
				return undoredobinding;
			}
			set
			{
				if (undoredobinding != value)
				{
					if (undoredobinding != null)
					{
						Loggers.FormatterContext.LogInformation("Detach undo-redo from {UndoRedoBinding}", undoredobinding.ToString() ?? string.Empty);

						undoredobinding.UndoRedoChanged -= undoRedoBinding_UndoRedoChanged;
					}

					undoredobinding = value;

					if (undoredobinding != null)
					{
						Loggers.FormatterContext.LogInformation("Attach undo-redo to {UndoRedoBinding}", undoredobinding.ToString() ?? string.Empty);

						undoredobinding.UndoRedoChanged += undoRedoBinding_UndoRedoChanged;
					}

					if (undoredobinding == null)
					{
						Loggers.FormatterContext.LogInformation("Attach undo-redo to project");
					}
					else
					{
						Loggers.FormatterContext.LogInformation("Attach undo-redo from {UndoRedoBinding}", undoredobinding.ToString() ?? string.Empty);
					}

					NotifyUndoRedoChange();
				}
			}
		}
		#endregion

		/// <summary>
		/// Clears this instance, removes all shapes and slides selected.
		/// </summary>
		public static void Clear()
		{
			// The bindings and editor are cleared before the selection. Setting Shapes last raises
			// the update notification with everything else already empty.
			ClipboardBinding = null;
			UndoRedoBinding = null;
			TextEditor = null;
			Slides = new List<ISlideBase>(0).AsReadOnly();
			Shapes = new List<IShape>(0).AsReadOnly();
		}

		private static ITextFont GetFontToFormat()
		{
			return GetRangeToFormat().Font;
		}

		private static ITextPara GetParagraphToFormat()
		{
			return GetRangeToFormat().Paragraph;
		}

		private static ITextRange GetRangeToFormat()
		{
			// The shape may narrow or widen the range to format. Otherwise the editor's selection
			// is used. An editor must be set before this is called.
			return editor.Shape?.GetRangeToFormat(editor.Control) ?? editor.Control.Document.Selection;
		}
	}
}
