/*
 * Defines a text box shape that owns a hyperlink table and carries it through copy, clone, XML and
 * binary serialization, paste and undo restore. Changes to text, size, vertical alignment and text
 * direction mark the table dirty. Export writes a text metafile for each non-adornment state, or
 * one default text when there are no states, and adds hyperlink metafiles or trigger link ids.
 * Static helpers replace variable references in RTF with player expressions and register the fonts
 * and character ranges to embed. AddHyperlinks turns the table into player link data with styled
 * states and hot areas.
 */
using CharacterRange = Zaldaren.AxInterop.ShockwaveFlashObjects.SwfGen.CharacterRange;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Text.RegularExpressions;
using Zaldaren.AxInterop.ShockwaveFlashObjects.SwfGen;
using Zaldaren.Bridgewater.Common.Drawing;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Properties;
using Zaldaren.Design.TextStyles.Model;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Globalization;
using Zaldaren.Model.Text;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text.Forms;
using static Zaldaren.Text.Forms.Instances;
using Zaldaren.Drawing.Text;
using Zaldaren.Enums;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Text;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Publishing;
using Color = System.Drawing.Color;
using Image = System.Drawing.Image;

namespace Zaldaren.Design.Shapes
{
    [Serializable]
    public class TextBox : TextBoxBase, ITextBox,
        ISerializable, ICloneable, IXSerializable, IDeserializationCallback, IHistoryData, ITimeCollectionItem, 
        ITimeManagerCollectionItem, IAssetUser, IAssetConsumer, ITranslationItemsProvider, IScoringDataProvider, IManifestFeatureData, IIssueProvider, IHyperlinkSource, ITranslationUnitWithHyperlinks, IWordTranslationUnit, IXliffTranslationUnit, INotifySlidePasted
    {
        /// <summary>
        /// Hides the base constant and serves as the XML element name through XName.
        /// </summary>
        public new const string LocalName = "textBox";
        protected override XName XName => LocalName;

        /// <summary>
        /// Stays null until Initialize, a copy, a clone or deserialization sets it, and
        /// ReadXElement leaves it null when no table element exists, which is why the change
        /// handlers use ?. on it.
        /// </summary>
        IHyperlinkList hyperlinks;

        public IHyperlinkList Hyperlinks => hyperlinks;

        IHyperlinkList ITextBox.Hyperlinks => Hyperlinks;

        /// <summary>
        /// Takes whatever list the source's Hyperlinks returns and points its Source at this box;
        /// when the source is a TextBox, that is the same list object.
        /// </summary>
        public override void CopyFrom(IShape source)
        {
            base.CopyFrom(source);

            if (source is ITextBox sourceTextBox)
            {
                hyperlinks = sourceTextBox.Hyperlinks;
                hyperlinks.Source = this;
            }
        }

        public override void Initialize(ISlideBase slide)
        {
            //don'let undo manager record these
            base.Initialize(slide);

            using (UndoManager.DisableUndoRegistration())
            {
                name = DefaultTypeName;
                // A fresh table owned by this box is created, so an initialized text box always
                // has a hyperlink list.
                hyperlinks = new HyperlinkTable(this);
                Center();

                SelectOnly(ShapeSelectionReason.Added);
                SetDefaultShapeAppearance();
            }
		}

        protected override string DefaultTypeName
        {
            get { return Properties.Resources.TextBox; }
        }

		public TextBox()
        {
        }

        public TextBox(TextBox other, CopyOptions copyOptions):
            base(other, copyOptions)
        {
            // When CloneMember yields null, a new empty table is used instead; in both cases
            // Source is then set to the new box.
            hyperlinks = other.hyperlinks.CloneMember(copyOptions) ?? new HyperlinkTable(this);
            hyperlinks.Source = this;
        }

        public override bool CanReference => true;

        /// <summary>
        /// Returns true only when the appearance is hidden; a visible box is never reported as
        /// deletable when empty.
        /// </summary>
        public override bool DeleteIfEmpty => !Appearance.Visible;

        protected override void OnPlaceholderTypeChanged(EventArgs e)
        {
            SetDefaultShapeAppearance();
        }

        public override IList<object> GetDefaultShapeAppearanceKeys()
        {
            // Only free text boxes use the "TextBox" appearance key; placeholders return null.
            return Placeholder == null ? new[] {"TextBox"} : null;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            hyperlinks?.MakeDirty();
            // Besides dirtying the hyperlinks, every text edit flags the issue data as changed by
            // the user.
            IssueData.UserChanged = true;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // The hyperlinks are marked dirty before the base handler runs, so anything the base
            // raises already sees them dirty.
            hyperlinks?.MakeDirty();
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Title placeholders never animate by first level, whatever SupportsFirstLevelAnimation
        /// returns.
        /// </summary>
        public override bool SupportsEntranceAnimationByFirstLevel => PlaceholderType != PlaceholderType.Title && SupportsFirstLevelAnimation;

        public override bool SupportsExitAnimationByFirstLevel => PlaceholderType != PlaceholderType.Title && SupportsFirstLevelAnimation;

        public override bool SupportsMergeShapes => true;

        protected override Resources.StockImages TimeLayerIconType
        {
            get
            {
                return PlaceholderType == PlaceholderType.Title
                    ? Resources.StockImages.Shapes16_textBox_title
                    : Resources.StockImages.Shapes16_textBox;
            }
        }

        protected override Type LayerType => typeof(TextBoxLayer);

        protected override void OnVerticalAlignChange(EventArgs e)
        {
            base.OnVerticalAlignChange(e);
            hyperlinks?.MakeDirty();
        }

        protected override void OnTextDirectionChange(EventArgs e)
        {
            base.OnTextDirectionChange(e);
            hyperlinks?.MakeDirty();
        }

        protected internal override void Export(ExportShapeArgs args)
        {
            var slide = args.Slide;
            var service = args.Service;
            var stageObj = args.StageObject;
            object context = args.Context;
            // With any states present, each non-adornment state is exported on its own; with none,
            // the box itself is exported once as the default.
            var states = new List<IShapeStateInfo>(States.AsReadOnly().Cast<IShapeStateInfo>());

            if (states.Count > 0)
            {
                var stateAdornments = ShapeStateAdornmentsFactory.GetShapeStateAdornments(this);

                foreach (var state in states)
                {
                    if (state.IsAdornment == false)
                    {
                        var stateName = state.Name;

                        // Exporting "Normal" as "_default" gives the same key shape as the
                        // no-state branch, txt__default_ followed by UniqueKey.
                        if (stateName == "Normal")
                            stateName = "_default";

                        // Falls back to this box when the state has no text box of its own.
                        ITextBox stateShape = state.ShapeOnState as ITextBox ?? this;

                        // For example, a state named Hover yields "txt_Hover_" followed by
                        // UniqueKey.
                        var textBoxKey = "txt_" + stateName + "_" + UniqueKey;
                        var textBoxState = "";
                        var textBoxDefaultState = "";

                        // Without a shape on the state, both texts stay empty strings and the
                        // state metafile is exported with empty text.
                        if (state.ShapeOnState != null)
                        {
                            if (service.LanguageOutputType != LanguageOutputType.None)
                            {
                                // This code asks for correct multiple language text

                                var language = service.PublishSettings.Language;

                                textBoxState = state.ShapeOnState.GetTextForLanguage(language);
                                textBoxDefaultState = state.ShapeOnState.InternalTextForLanguage(language);

                                // A non-default state with no internal text borrows the internal
                                // text of the default state's default shape, which becomes the
                                // default text passed to ExportObjectStates.
                                if (!state.IsDefault && string.IsNullOrEmpty(textBoxDefaultState))
                                {
                                    var defaultShape = state.ShapeOnSlide.States.Default.DefaultShape;

                                    if (defaultShape != null)
                                        textBoxDefaultState = defaultShape.InternalTextForLanguage(language);
                                }
                            }
                            else
                            {
                                // This is what we normally do.

                                textBoxState = state.ShapeOnState.Text;
                                textBoxDefaultState = state.ShapeOnState.InternalText;

                                if (!state.IsDefault && string.IsNullOrEmpty(textBoxDefaultState))
                                {
                                    var defaultShape = state.ShapeOnSlide.States.Default.DefaultShape;

                                    if (defaultShape != null)
                                        textBoxDefaultState = defaultShape.InternalText;
                                }
                            }
                        }

                        if (!service.Scrubbing)
                        {
                            // to avoid overlapping hyperlinks, ensure they are validated before use
                            Hyperlinks.Validate();
                            // The hyperlink text comes from this box, not the state shape, and
                            // uses the publish language when language output is enabled.
                            var hyperlinkText = service.LanguageOutputType != LanguageOutputType.None
                                ? GetDisplayTextForLanguage(service.PublishSettings.Language)
                                : DisplayText;
                            foreach (ITextHyperlink hyperlink in Hyperlinks)
                            {
                                // Each hyperlink gets its own metafile, keyed by the hyperlink id.
                                stateShape.ExportMetafile(slide,
                                    service,
                                    state,
                                    ShapeStateAdornment.None,
                                    hyperlinkText,
                                    hyperlink.Id.ToString(),
                                    hyperlink,
                                    stageObj,
                                    PaintState.Export | PaintState.RawTextData,
                                    context: context);
                            }
                        }
                        // The state's full text metafile is exported with no hyperlink, under the
                        // state key.
                        stateShape.ExportMetafile(slide, service, state, ShapeStateAdornment.None, textBoxState, textBoxKey,
                            null, stageObj, PaintState.Export | PaintState.RawTextData,
                            context: context);

                        // Adornment states are exported here together with the state and its
                        // default text.
                        ExportObjectStates(slide, service, stageObj, state, stateAdornments, stateName, textBoxDefaultState, context: context);
                    }
                }
            }
            else
            {
                var textKey = "txt__default_" + UniqueKey;

                // The no-state text is resolved with the stage object's drawing theme and the
                // publish language.
                var text = GetDisplayText(this, stageObj.DrawingTheme, service.PublishSettings.Language);

                if (!service.Scrubbing)
                {
                    // to avoid overlapping hyperlinks, ensure they are validated before use
                    Hyperlinks.Validate();
                    // Trigger link ids are set only when the text holds variables or all
                    // languages are combined into one output; otherwise no link ids are assigned here.
                    if (HasVariableText || service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
                    {
                        // Each hyperlink whose trigger is found as a hyperlink trigger gets that
                        // hyperlink's id as its link id.
                        foreach (ITextHyperlink hyperlink in Hyperlinks)
                        {
                            if (this.Triggers.FindTriggerByGuid(hyperlink.TriggerGuid) is IHyperLinkTrigger hyperLinkTrigger)
                            {
                                hyperLinkTrigger.LinkId = hyperlink.Id.ToString();
                            }
                        }
                    }

                }
                // Passes this box as the state argument because there are no separate states.
                ExportMetafile(slide, service, this, ShapeStateAdornment.None, text, textKey, 
                    null, stageObj, PaintState.Export | PaintState.RawTextData,
                    context: context);

                // Review adornments are exported only when the box supports review, using
                // "_default" and the same text.
                if (SupportsReview)
                {
                    var stateAdornments = ShapeStateAdornmentsFactory.GetShapeStateAdornments(this);

                    ExportObjectStates(slide, service, stageObj, this, stateAdornments, "_default", text, context: context);
                }
            }
        }

        /// <summary>
        /// Performs an ordinal, case-insensitive linear search. The first entry wins when names
        /// differ only by case, and null is returned when nothing matches or the list is empty.
        /// </summary>
        public static VariableInfo FindVariableByName(List<VariableInfo> variables, string name)
		{
			foreach (VariableInfo variable in variables)
			{
				if (String.Compare(variable.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
				{
					return variable;
				}
			}

			return null;
		}

		/// <summary>
		/// Same as FindAndReplaceVariables without an override, so matches are written back into
		/// rtf.
		/// </summary>
		public static bool WrapVariableText(List<VariableInfo> variables, ref string rtf, IPlayerService service, bwStageObject stageObj, string myPath) => FindAndReplaceVariables(variables, ref rtf, service, stageObj, myPath);

		/// <summary>
		/// Returns whether any reference matched a known variable. Empty text, or text with no '%',
		/// is left untouched and returns false.
		/// </summary>
		public static bool FindAndReplaceVariables(List<VariableInfo> variables, ref string rtf, IPlayerService service, bwStageObject stageObj, string myPath, Action<string, Match> overrideReplacementAction = null)
		{
			bool found = false;

			if (!string.IsNullOrEmpty(rtf) && rtf.Contains("%", StringComparison.Ordinal))
			{
                // The RTF or saved state is loaded into an editor so replacements keep formatting;
                // the editor is disposed on leaving the block.
                using var textEditor = new TextEditor();
                textEditor.LoadRtfOrState(rtf);

                var matches = Regex.Matches(textEditor.Control.Document.Text, Variables.VarRefRegex,
	                RegexOptions.Multiline | RegexOptions.CultureInvariant);

                // Matches are handled from last to first, because each replacement changes the
                // text length and would shift the indexes of earlier matches.
                for (int i = matches.Count - 1; i >= 0; i--)
                {
	                var match = matches[i];

	                var captures = match.Captures;

	                if (captures != null && captures.Count > 0)
	                {
		                // References whose text matches no known variable are left as written.
		                var var = FindVariableByName(variables, captures[0].Value);

		                if (var != null)
		                {
			                found = true;

			                var replacement = GetPlayerVariableReplacement(var, service, myPath, stageObj);

			                // With an override action, the caller receives the replacement and the
			                // match, rtf is not changed here, and found is still set.
			                if (overrideReplacementAction != null)
			                {
				                overrideReplacementAction(replacement, match);
			                }
			                else
			                {
				                ReplaceTextAddFontsToService(textEditor, ref rtf, service, replacement, var, match);
			                }
		                }
	                }
                }
            }

			return found;
		}

		/// <summary>
		/// Builds an entity-style reference of the form &amp;path;. A property variable whose path
		/// contains the attempt-count reference, while content exists, is prefixed with myPath, so
		/// myPath "s1" and path "x" give "&amp;s1.x;". Other property variables use their path, or
		/// _player plus the name when the path is empty. System variables always use _player plus
		/// the name.
		/// </summary>
		internal static string GetPlayerVariableReplacement( VariableInfo variableInfo, IPlayerService service, string myPath, bwStageObject stageObj)
		{
			switch (variableInfo.Type)
			{
				case VariableType.Property:
					{
						if (string.IsNullOrEmpty(variableInfo.Path) == false &&
						    variableInfo.Path.Contains(Variables.AttemptCountVarNameRef, StringComparison.Ordinal) &&
						    service.Content != null)
						{
							return $"&{myPath}.{variableInfo.Path};";
						}
						else
						{
							if (string.IsNullOrEmpty(variableInfo.Path) == false)
							{
								return "&" + variableInfo.Path + ";";
							}
							else
							{
								return "&_player." + variableInfo.Name + ";";
							}
						}
					}
				case VariableType.User:
					{
						if (string.IsNullOrEmpty(variableInfo.Path) == false)
						{
							return "&" + variableInfo.Path + ";";
						}
					}
					// A user variable without a path falls out of the switch to the path lookup
					// below, as does any other variable type.
					break;
				case VariableType.System:
					{
						return "&_player." + variableInfo.Name + ";";
					}
				default:
					break;
			}

			return "&" + TriggerPublish.FindVariablePath(variableInfo.Name, service, stageObj) + ";";
		}

		static void ReplaceTextAddFontsToService(TextEditor textEditor, ref string rtf, IPlayerService service, string replacement, VariableInfo variableInfo, Match match)
		{
			// Traces "ab%Name%" with group 1 "Name" at index 3 and length 4: start is 2, the first
			// removal leaves "abName%", the second removes index 6, and the selection then covers
			// "Name".
			int start = match.Groups[1].Index > 0 ? match.Groups[1].Index - 1 : 0; // assuming matches are never at start of line, we can remove %
			int length = match.Groups[1].Length;

			if (start == -1)
				start = 1;

			//remove variable type character
			textEditor.Control.Select(start, 1);
			textEditor.Control.Document.Selection.Text = String.Empty;

			//remove end variable character
			textEditor.Control.Select(start + length, 1);
			textEditor.Control.Document.Selection.Text = String.Empty;

			// Only the bare name is selected, so that it becomes the replacement target.
			textEditor.Control.Select(start, length);

			// Get the font of the first character - styles may not have been plumbed down so do both checks
			using var font = textEditor.Control.Document.GetRange(start, start + length).Font.GetGdiFont() 
				?? textEditor.Control.Document.GetRange(start, start + 1).Font.GetGdiFont();

			// After insertion, the full replacement is reselected so that the variable name tag
			// and the character ranges apply to the inserted text.
			textEditor.Control.Document.Selection.Text = replacement;
			textEditor.Control.Select(start, replacement.Length);

			// Only the DirectWrite engine records the variable name on the selected style.
			if (TextRenderingEngine.EngineType == RenderingEngineType.DirectWrite)
				((IMutableBoxedStyle) textEditor.Control.Document.Selection).VariableName = variableInfo.Name;

			// The character ranges come from the inserted reference text, not from the variable's
			// value.
			var ranges = new List<CharacterRange>(FontGenerator.GetCharacterRanges(textEditor.Control.Document.Selection.Text));

			// Basic Latin (the numerals) is always embedded, since a variable can show numbers not present in the
			// reference text.
			if (!ranges.Contains(CharacterRange.BasicLatin))
				ranges.Add(CharacterRange.BasicLatin);

			var rargs = new CharacterRange[ranges.Count];
			ranges.CopyTo(rargs);

			// Fonts are registered for embedding only when a font could be read from one of the
			// two ranges.
			if (font != null)
			{
				service.AddTextToEmbed(font.Name, font.Style, PlayerTextType.Label, rargs);
			}

			// After each replacement, rtf receives the editor's document state, so the next match
			// and the caller see the updated text.
			rtf = textEditor.Control.Document.State;
		}

		public void AddHyperlinks(bwStageObject stageObj, bwTextData textData, IHyperlinkList hyperlinkTable, RectangleF paragraphBounds = default(RectangleF))
		{
			// The table is marked dirty and validated before its links and bounds are read.
			hyperlinkTable.MakeDirty();
			hyperlinkTable.Validate();

			// Builds one player link state. The decoration color is set only for underline or
			// highlight decorations and stays null otherwise, and the fore color falls back to the
			// normal color.
			bwLinkState GetLinkState(TextStyles.ITextStyleHyperlinkState hyperlinkStyle,
				TextStyleHyperlinkDecoration hoverDecoration,
				ThemeColor hoverDecorationColor,
				ThemeColor normalForeColor,
				bool normalUnderlined)
			{
				int? decorationColor = null;
				var decoration= hyperlinkStyle.GetDecorationOrDefault(hoverDecoration, normalUnderlined);

				if (decoration is TextStyleHyperlinkDecoration.Underline or TextStyleHyperlinkDecoration.Highlight)
				{
					var actualDecorationColor = hyperlinkStyle.GetDecorationColorOrDefault(hoverDecorationColor, DrawingTheme);
					decorationColor = actualDecorationColor.ToColor(DrawingTheme).ToRgb();
				}

				return new bwLinkState(
					decorationColor,
					hyperlinkStyle.GetForeColorOrDefault(normalForeColor, DrawingTheme).ToColor(DrawingTheme).ToRgb(),
					hyperlinkStyle.GetPublishDecoration(hoverDecoration, normalUnderlined)
				);
			}

			// Add any hyperlinks
			var vectorShape = stageObj as bwVectorShape;

			foreach (ITextHyperlink hyperlink in hyperlinkTable)
			{
				if (hyperlink.Enabled)
				{
					var hyperlinkBounds = hyperlink.GetBounds();

					// An empty paragraphBounds, the default, takes every enabled link; otherwise
					// only links with at least one bound rectangle intersecting the paragraph are
					// taken.
					if (paragraphBounds.IsEmpty || hyperlinkBounds.Any(paragraphBounds.IntersectsWith))
					{
						var linkId = hyperlink.Id.ToString();

						// Removes any text already registered on the vector shape under this link
						// id.
						vectorShape?.RemoveText(linkId);

						// A link whose trigger is a hyperlink trigger gets the link id. A link
						// naming a trigger guid that is not found here as a hyperlink trigger is
						// skipped entirely, and a link with an empty guid goes on without a
						// trigger.
						if (this.Triggers.FindTriggerByGuid(hyperlink.TriggerGuid) is IHyperLinkTrigger hyperLinkTrigger)
						{
							hyperLinkTrigger.LinkId = linkId;
						}
						else if (hyperlink.TriggerGuid != Guid.Empty)
						{
							continue;
						}

						// Links already present in textData under the same id are not added again,
						// so repeated per-paragraph calls add each link once.
						if (textData.Links == null || !textData.Links.Exists(l => l.Id == linkId))
						{
							var linkData = new bwLink(linkId)
							{
								Start = hyperlink.Start,
								Length = hyperlink.Length,
							};

							var stylesHyperlinkStyles = Slide.TextStyles.HyperlinkStyles;

							// With hyperlink styles, three styled states are built; without them,
							// only a hover-colored fill from the stage theme is set.
							if (stylesHyperlinkStyles != null)
							{
								var hyperlinkStyle = Slide.TextStyles.HyperlinkStyle;

								// When there is no hyperlink style, the normal color defaults to
								// the theme hyperlink color, the hover decoration color to empty,
								// and underline to false.
								var normalForeColor =
									hyperlinkStyle?.BlockStyle.BaseSpanStyle.ForegroundColor ??
									ThemeColor.FromTheme(Zaldaren.Enums.ThemeColorType.Hyperlink);
								var hoverDecorationColor =
									hyperlinkStyle?.HyperlinkStyles.Hover.DecorationColor ??
									ThemeColor.Empty;

								var normalUnderlined =
									hyperlinkStyle?.BlockStyle.BaseSpanStyle.FontIsUnderline ??
									false;

								// All three states pass the hover decoration as their fallback
								// decoration.
								linkData.ActiveState = GetLinkState(
									stylesHyperlinkStyles.Active as TextStyles.ITextStyleHyperlinkState,
									stylesHyperlinkStyles.Hover.Decoration,
									hoverDecorationColor,
									normalForeColor,
									normalUnderlined);

								linkData.HoverState = GetLinkState(
									stylesHyperlinkStyles.Hover as TextStyles.ITextStyleHyperlinkState,
									stylesHyperlinkStyles.Hover.Decoration,
									hoverDecorationColor,
									normalForeColor,
									normalUnderlined);

								linkData.VisitedState = GetLinkState(
									stylesHyperlinkStyles.Visited as TextStyles.ITextStyleHyperlinkState,
									stylesHyperlinkStyles.Hover.Decoration,
									hoverDecorationColor,
									normalForeColor,
									normalUnderlined);
							}
							else
							{
								linkData.Fill =
									new bwFill(
										TextStyleHyperlinkStyle.GetHyperlinkHoverColor(stageObj.DrawingTheme));
							}

							// Each bound is rounded and then grown by one unit on every side, so
							// (10.4, 5.6, 20, 8) rounds to (10, 6, 20, 8) and inflates to (9, 5,
							// 22, 10).
							foreach (var hrect in hyperlinkBounds)
							{
								var rect = Rectangle.Round(hrect);
								rect.Inflate(1, 1);
								var rectData = new bwRectData(rect, "", "");
								linkData.HotAreas.Add(rectData);
							}

							textData.AddLink(linkData);
						}
					}
				}
			}
		}

        #region IXSerializable Implementation

        /// <summary>
        /// Used in Deserialization and also in de-serialization of cloned and copied objects.
        /// </summary>
        /// <param name="xelement"></param>
        /// <param name="context"></param>
        public TextBox(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        public override XElement CreateXElement(IXWriter writer)
        {
            var element = base.CreateXElement(writer);

            // A null table writes no child element, which ReadXElement reads back as null.
            if (hyperlinks != null)
            {
                element.Add(hyperlinks.CreateXElement(writer, HyperlinkTable.LocalName));
            }

            return element;
        }

        public override void Paste(ShapePasteEventArgs e)
        {
            base.Paste(e);
            // Pasted boxes get fresh hyperlink ids, and the ids in their text are rewritten to
            // match.
            ReplaceHyperlinks();
        }

	    public void OnSlidePasted(bool isImport)
	    {
		    ReplaceHyperlinks();
	    }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);

            // A missing hyperlink table element leaves hyperlinks null instead of creating an
            // empty table.
            hyperlinks = xelement.HasElement(HyperlinkTable.LocalName) ?
				new HyperlinkTable(xelement.Element(HyperlinkTable.LocalName), context) :
                null;
        }

        /// <summary>
        /// Gets the hyperlink data for a particular link id. If data does not exist, return null.
        /// </summary>
        /// <param name="linkId">GUID of the hyperlink</param>
        /// <returns>IHyperlinkData</returns>
        public IHyperlinkData GetHyperlinkDataForLinkId(Guid linkId)
        {
            // Returns null when the id is not in the table; otherwise the trigger must implement
            // IHyperlinkData, or the cast throws.
            if (Hyperlinks.ContainsKey(linkId))
            {
                return (IHyperlinkData)Triggers.GetTrigger(Hyperlinks[linkId].TriggerGuid);
            }

            return null; 
        }

        #endregion

        #region ISerializable Implementation
        public TextBox(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // Stored under the "hyperlinks" name, which SetObjectData reads back.
            info.AddValue("hyperlinks", hyperlinks);
        }

        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            // Entries that the base class consumes are not examined here.
            if (base.SetObjectData(entry, c, context))
                return true;

            var obj = entry.GetValue("hyperlinks");

            // A null value leaves the table unset and reports the entry as not handled;
            // OnDeserialization later creates an empty table.
            if (obj != null)
            {
                hyperlinks = (IHyperlinkList) obj;
                return true;
            }

            return false;
        }

        protected override void OnRestored(ShapeRestoredEventArgs e)
        {
            base.OnRestored(e);

            if (e.RestoreState is TextRestoreState textRestoreState)
            {
                // Hyperlinks are updated only when the restored text, direction or vertical
                // alignment differs from the current values; old links are kept.
                if (textRestoreState.Text != InternalText || textRestoreState.TextDirection != TextDirection ||
                    textRestoreState.VerticalAlign != VerticalAlign)
                {
                    try
                    {
                        HyperlinkTable.UpdateHyperlinks(this, removeOldLinks: false);
                    }
                    catch (Exception)
                    {
                    }
                    // Runs even when the hyperlink update throws, because the exception is caught
                    // just above.
                    NotifyTextChanged();
                }
            }
        }

        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);

            // Guarantees a table after binary deserialization: an empty one when none was stored,
            // otherwise the stored one with Source pointed back at this box.
            if (hyperlinks == null)
                hyperlinks = new HyperlinkTable(this);
            else
                hyperlinks.Source = this;
        }

        #endregion

        RectangleF IHyperlinkSource.Bounds
        {
            // For example, width 100 with left margin 5 and right margin 7 gives x 5 and width 88.
            get
            {
                // The margins give the origin and are taken off the width and height, so the
                // area stays inside the shape.
                return new RectangleF(TextMarginLeft, TextMarginTop,
                    Width - TextMarginLeft - TextMarginRight, Height - TextMarginTop - TextMarginBottom);
            }
        }

        string IHyperlinkSource.Text
        {
            get { return DisplayText; }
        }

        Zaldaren.Drawing.Imaging.IImageContext IHyperlinkSource.ImageContext
        {
            // Needs an attached layer; the context comes from that layer's collection.
            get { return Layer.Layers.StageContext; }
        }

        void IHyperlinkSource.PaintText(Zaldaren.Drawing.Imaging.PaintLayerEventArgs e)
        {
            // Paints nothing when the layer is not a TextBoxLayer.
            var layer = Layer as TextBoxLayer;

            layer?.OnPaintText(e);
        }

        private void ReplaceHyperlinks()
        {
            // A single map is shared by this box and every text box in its states, so one old id
            // maps to the same clone everywhere and the states stay consistent.
            var replacementMap = new Dictionary<Guid, ITextHyperlink>();

            ReplaceHyperlinks(replacementMap);

            foreach (var state in States)
            {
                foreach (var shape in state.Shapes)
                {
                    if (shape is TextBox textBox)
                    {
                        textBox.ReplaceHyperlinks(replacementMap);
                    }
                }
            }
        }

		private void ReplaceHyperlinks(IDictionary<Guid, ITextHyperlink> replacementMap)
		{
			if (Hyperlinks == null)
				return;

			//Replace any hyperlinks with copies
			foreach (var link in Hyperlinks.ToArray())
			{
				if (!replacementMap.TryGetValue(link.Id, out var replacementLink))
				{
					// Clones the link with the next free id of this table only when no earlier box
					// has already cloned it.
					replacementMap.Add(link.Id, replacementLink = link.Clone(Hyperlinks.NextId()));
				}
				Hyperlinks.Replace(link.Id, replacementLink);
				// The old id is rewritten in both Text and InternalText so that the document
				// references follow the replacement link.
				Text = DocumentStateHelper.ReplaceLinkId(Text, link.Id, replacementLink.Id);
				InternalText = DocumentStateHelper.ReplaceLinkId(InternalText, link.Id, replacementLink.Id);
			}
		}
    }
}
