/*
 * Models a free-form text-entry quiz interaction that owns a text entry shape and an optional
 * submit shape on its slide, referring to both by Guid instead of holding the objects. At design
 * time the Guid setters record undo history and mark the project dirty, and the create, remove and
 * position methods keep the two shapes laid out as one field with a button at its right edge. At
 * publish time the text box's Text becomes the response, and the choices are folded into one
 * correct answer, or into one neutral answer for a survey. For each output language it also builds
 * a hidden review graphic that lists the accepted answers. The five ids are written and read in
 * matching pairs through XML attributes and through SerializationInfo entries.
 */
namespace ElbeLia.Shapes.Interactions;

using CaptureResources = ElbeLia.Properties.CaptureResources;
using Zaldaren;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Actions.Quizzing;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Events.Object.Slide;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Localization;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging.Text.Providers;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model.Text;
using Zaldaren.Player;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;
using ElbeLia.Shapes.Controls;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Publishing;
using Action = Zaldaren.Design.Triggers.Action;

[Serializable]
public class FreeFormTextEntryInteraction : FreeFormInteractionBase, IFreeFormTextEntryInteractionShape, ITranslationItemsProvider
{
   /// <summary>
   /// Returned as the XName of this shape's serialized element.
   /// </summary>
   public const string LocalName = "freeTextEntryIntr";
   protected Guid textEntryGuid;
   protected Guid submitguid;
   Guid variableguid;
   bool casesensitive;
   protected override XName XName => LocalName;
   /// <summary>
   /// Empty unless CreateSubmitButton made a button for this interaction; it lets removal tell a
   /// generated button apart from a shape the user picked through SubmitGuid.
   /// </summary>
   private Guid createdsubmitbuttonguid = Guid.Empty;

   public FreeFormTextEntryInteraction() { }

   /// <summary>
   /// Copies all five ids as they are, so the copy points at the same shape Guids; UpdateGuids is
   /// how they follow ids that are changed later.
   /// </summary>
   public FreeFormTextEntryInteraction(
      FreeFormTextEntryInteraction other,
      CopyOptions copyOptions)
      : base(other, copyOptions)
   {
      this.textEntryGuid = other.textEntryGuid;
      this.variableguid = other.variableguid;
      this.casesensitive = other.casesensitive;
      this.submitguid = other.submitguid;
      this.createdsubmitbuttonguid = other.createdsubmitbuttonguid;
   }

   public FreeFormTextEntryInteraction(XElement xelement, IXContext context) : base(xelement, context) { }

   protected FreeFormTextEntryInteraction(SerializationInfo info, StreamingContext context) : base(info, context) { }

   public override InteractionType InteractionType => InteractionType.FreeFormTextEntry;

   protected override eAccType DefaultChoiceAccType => eAccType.text;

   public override bool SupportsShuffle => false;

   public override InteractionScoreType SupportedScoreTypes => InteractionScoreType.None;

   public override InteractionFeedbackType SupportedFeedbackTypes =>
      InteractionFeedbackType.ByInteraction | InteractionFeedbackType.None;

   public Guid TextEntryGuid
   {
      get => this.textEntryGuid;
      set
      {
         if (this.textEntryGuid != value)
         {
            this.AddHistory(CaptureResources.Resources.ChangeTextEntry);
            this.textEntryGuid = value;
            this.MakeDirty();
         }
      }
   }

   /// <summary>
   /// Choosing a new submit shape also attaches a submit trigger to it, but only when the Guid
   /// resolves to a shape in Shapes; CreateSubmitTrigger skips shapes that already carry one.
   /// </summary>
   public Guid SubmitGuid
   {
      get => this.submitguid;
      set
      {
         if (this.submitguid != value)
         {
            this.AddHistory(CaptureResources.Resources.ChangeSubmitButton);
            this.submitguid = value;

            var shape = this.Shapes.GetShape(this.submitguid);
            if (shape != null)
            {
               this.CreateSubmitTrigger(shape);
            }

            this.MakeDirty();
         }
      }
   }

   public Guid VariableGuid
   {
      get => this.variableguid;
      set
      {
         if (this.variableguid != value)
         {
            this.AddHistory(CaptureResources.Resources.ChangeVariable);
            this.variableguid = value;
            this.MakeDirty();
         }
      }
   }

   /// <summary>
   /// Unlike the other setters, this one records history and marks the object dirty even when the
   /// value does not change.
   /// </summary>
   public bool CaseSensitive
   {
      get => this.casesensitive;
      set
      {
         this.AddHistory(CaptureResources.Resources.CaseSensitive);
         this.casesensitive = value;
         this.MakeDirty();
      }
   }

   protected override string DefaultName => CaptureResources.Resources.TextEntryInteraction;

   protected override string InteractionTypeId => "Text Entry Interaction";

   public override bool SlideSupportsInteraction => true;

   public override bool EditableOnInsert => true;

   /// <summary>
   /// Cleans up child shapes only for a live removal: with no undo manager, or while an undo or
   /// redo is running, the text box and button are left where they are.
   /// </summary>
   protected override void OnRemoved(EventArgs e)
   {
      base.OnRemoved(e);

      if (this.UndoManager == null || this.UndoManager.IsUndoingOrRedoing)
      {
         return;
      }

      var shape = this.TextBox;
      if (shape != null)
      {
         this.Shapes.Remove(shape);
      }

      // Only a button this interaction generated is deleted; a user-chosen submit shape stays on
      // the slide.
      if (this.createdsubmitbuttonguid != Guid.Empty)
      {
         this.RemoveSubmitButton();
      }
   }

   /// <summary>
   /// Goes through the TextEntryGuid setter, so the change is recorded in history; initial
   /// positioning then uses the placeholder's rectangle when there is one.
   /// </summary>
   public virtual void CreateTextEntry()
   {
      var textEntry = ShapeFactory.Create<TextEntry>(this.Slide);
      textEntry.Center();
      this.TextEntryGuid = textEntry.Guid;
      this.PositionTextBoxAndButton(true);
   }

   /// <summary>
   /// Deletes the generated button, then strips this interaction's submit trigger from whatever
   /// shape submitguid names. When both ids are the same shape, that shape has usually just been
   /// removed and the second lookup finds nothing.
   /// </summary>
   public void RemoveSubmitButton()
   {
      var submbutton = this.Shapes.GetShape(this.createdsubmitbuttonguid);
      if (submbutton != null)
      {
         this.Shapes.Remove(submbutton);
         submbutton.Delete();
      }

      var previousSubmitButton = this.Shapes.GetShape(this.submitguid);
      if (previousSubmitButton != null)
      {
         var existingTrigger = this.GetSubmitTrigger(previousSubmitButton);
         if (existingTrigger != null)
         {
            previousSubmitButton.Triggers.Remove(existingTrigger);
         }
      }
   }

   /// <summary>
   /// Writes submitguid and createdsubmitbuttonguid directly, so unlike the SubmitGuid setter it
   /// records no history entry of its own.
   /// </summary>
   public void CreateSubmitButton(TextEntrySubmitButtonType buttonType)
   {
      this.RemoveSubmitButton();

      IShape button;

      if (buttonType == TextEntrySubmitButtonType.Hotspot)
      {
         button = ShapeFactory.Create<ClickableAreaRectangleShape>(shape =>
         {
            shape.Initialize(this.Slide, true);
         });
      }
      else
      {
         button = ShapeFactory.Create(typeof(ButtonShape), this.Slide, null);
      }

      this.submitguid = button.Guid;
      this.createdsubmitbuttonguid = button.Guid;

      var txtent = this.TextBox;
      if (txtent != null)
      {
         // Makes a square as tall as the text box, 10 units to its right. The later
         // PositionTextBoxAndButton call moves it, but keeps this width and height.
         button.Location = new RectangleF(txtent.Right + 10, txtent.Top, txtent.Height, txtent.Height);
      }

      this.CreateSubmitTrigger(button);

      this.PositionTextBoxAndButton(false);
   }

   /// <summary>
   /// Finds the trigger that submits this interaction by matching both the action and this
   /// interaction's Guid; returns null when there is none.
   /// </summary>
   ITriggerBase GetSubmitTrigger(IShape shape)
   {
      return shape.Triggers.FirstOrDefault(trig =>
         trig.Data.Action == Action.submitInteraction &&
         trig.Data.SubmitInteractionGuid == this.Guid);
   }

   void CreateSubmitTrigger(IShape shape)
   {
      if (this.GetSubmitTrigger(shape) != null)
      {
         return;
      }

      // An OnClick user trigger that submits this interaction; the project is notified after it is
      // added to the shape.
      var trigger = TriggerBaseCreator.Create(string.Empty, TriggerType.User, data =>
      {
         data.Action = Action.submitInteraction;
         data.SubmitInteractionGuid = this.Guid;
         data.OnStringEvent = "OnClick";
      });

      shape.Triggers.Add(trigger);
      ProjectFile.Current.NotifyTriggerAdded(trigger);
   }

   /// <summary>
   /// Fixed height of 30 whatever the top edge; the y argument lets overrides size by position.
   /// </summary>
   protected virtual float GetTextBoxHeight(float y)
   {
      return 30;
   }

   /// <summary>
   /// With initialPositioning the interaction's placeholder (or its own Location) gives the
   /// rectangle; otherwise the text box's current top-left is kept and the interaction's width is
   /// reused. Example: width 300 and button width 40 puts the button at loc.Right - 40 and gives
   /// the text box 300 - 40 - 10 = 250.
   /// </summary>
   public void PositionTextBoxAndButton(bool initialPositioning)
   {
      // The submit shape is looked up on the Slide here, while TextBox looks in Shapes.
      var submitButton = this.Slide.GetShape(this.SubmitGuid);
      var textEntry = this.TextBox;
      if (textEntry != null)
      {
         RectangleF loc = this.Location;
         var placeholder = this.Placeholder;
         if (initialPositioning)
         {
            if (placeholder != null)
            {
               loc = placeholder.Location;
            }
            else
            {
               loc = this.Location;
            }
         }
         else
         {
            loc.Y = textEntry.Top;
            loc.X = textEntry.Left;
         }

         if (submitButton != null)
         {
            int paddingFromButton = 10;
            submitButton.Location = new RectangleF(loc.Right - submitButton.Width, loc.Top, submitButton.Width,
               submitButton.Height);
            textEntry.Location = new RectangleF(loc.Left, loc.Top, loc.Width - submitButton.Width - paddingFromButton,
               GetTextBoxHeight(loc.Top));
         }
         else
         {
            textEntry.Location = new RectangleF(loc.Left, loc.Top, loc.Width, GetTextBoxHeight(loc.Top));
         }
      }
   }

   /// <summary>
   /// After the base layout is applied, the text box and button are fitted to the new placeholder
   /// again.
   /// </summary>
   public override void ApplyLayout(PlaceholderType type)
   {
      base.ApplyLayout(type);

      this.PositionTextBoxAndButton(true);
   }

   /// <summary>
   /// Returns null, and sets no text, when the base AddChoice does not yield a free-form choice.
   /// </summary>
   public IScoringDataProvider AddChoice(string text)
   {
      var choice = this.AddChoice() as IInteractionFreeFormChoice;
      if (choice != null)
      {
         choice.Text = text;
      }

      return choice;
   }

   /// <summary>
   /// Null when the Guid is not found in Shapes or the shape is not an ITextEntryShape.
   /// </summary>
   public ITextEntryShape TextBox => this.Shapes.GetShape(this.textEntryGuid) as ITextEntryShape;

   /// <summary>
   /// Choices pass through with no filtering or reordering.
   /// </summary>
   protected override List<IScoringDataProvider> ValidateChoices(List<IScoringDataProvider> choices)
   {
      return choices;
   }

   /// <summary>
   /// Only the text entry counts as interactive; the submit button and everything else return
   /// false.
   /// </summary>
   public override bool ShapeIsInteractive(IShape s)
   {
      if (s.Guid == this.TextEntryGuid)
      {
         return true;
      }

      return false;
   }
  

   protected override bool PublishInteraction => true;

   public override void UpdateGuids(GuidChangedEventArgs e)
   {
      base.UpdateGuids(e);
      // The text entry, submit and created-button references are remapped here. The variable id
      // is not updated by this method.
      if (e.OldGuid == this.textEntryGuid)
      {
         this.textEntryGuid = e.NewGuid;
      }

      if (e.OldGuid == this.submitguid)
      {
         this.submitguid = e.NewGuid;
      }

      if (e.OldGuid == this.createdsubmitbuttonguid)
      {
         this.createdsubmitbuttonguid = e.NewGuid;
      }
   }

   /// <summary>
   /// Review mode covers only the text entry, looked up on the Slide; the submit button is not
   /// included.
   /// </summary>
   protected override List<IShape> GetShapesForReviewMode()
   {
      var list = new List<IShape>();
      var txtEntry = this.Slide.GetShape(this.TextEntryGuid);
      if (txtEntry != null)
      {
         list.Add(txtEntry);
      }

      return list;
   }

   /// <summary>
   /// The published condition holds when the text box's Text is not the empty string, so an empty
   /// field does not count as a valid submission. With no text box an empty condition is returned.
   /// </summary>
   protected override bwCondition GetValidCondition(ITrigger itrigger)
   {
      var statement = new bwCondition();
      var txtEntry = this.TextBox;
      if (txtEntry != null)
      {
         var path = itrigger.GetRelativeKey(txtEntry, this);
         statement.Statement = new bwCompare(
            eCompareOp.noteq,
            PlayerUtils.BuildPath(path, "Text"),
            eValueType.var,
            "",
            eValueType.str);
      }

      return statement;
   }

   /// <summary>
   /// For graded interactions this shows the review shape built by CreateReviewShapeForLanguage,
   /// using the same id scheme. In every case, survey or not, shape s is disabled in review mode.
   /// </summary>
   protected override void AddReviewModeActions(
      IPlayerService service,
      bwActionGroup actReviewMode,
      bwActionGroup actReviewShowCorrectIncorrect,
      IShape s)
   {
      if (!this.IsSurvey)
      {
         if (service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
         {
            // With all languages in one folder, one if-then per language compares the runtime
            // language variable with the lowercased language name, so only that language's review
            // shape is shown.
            foreach (var lang in service.PublishSettings.Languages)
            {
               var ifThenLang = new bwActIfThen(
                  new bwCompare(
                     eCompareOp.eq,
                     Zaldaren.Design.Triggers.Variables.LanguageVariablePropertyPath,
                     eValueType.str,
                     lang.Name.ToLower(),
                     eValueType.str));
               ifThenLang.AddThenAction(
                  new bwActShow(this.ReviewShapeIdForLanguage(lang)));
               actReviewShowCorrectIncorrect.AddAction(ifThenLang);
            }
         }
         else
         {
            var currentLanguage = service.LanguageOutputType == LanguageOutputType.SingleLanguageFolder
               ? service.PublishSettings.Language
               : null;
            var actReviewShow = new bwActShow(this.ReviewShapeIdForLanguage(currentLanguage));
            actReviewShowCorrectIncorrect.AddAction(actReviewShow);
         }
      }

      var path = this.GetPathForReviewMode(s);
      var actSetEnabled = new bwActSetEnabled(eValueType.str, path, eValueType.boolean, "false");
      actReviewMode.AddAction(actSetEnabled);
   }

   /// <summary>
   /// Always returns null. Its work is the side effect of adding the review graphics to slideBase,
   /// which surveys skip.
   /// </summary>
   public override bwStageObject GetStageObject(IPlayerService service, bwSlideBase slideBase)
   {
      base.GetStageObject(service, slideBase);

      if (!this.IsSurvey)
      {
         if (this.Slide.GetShape(this.TextEntryGuid) is ITextBoxBase txtentry)
         {
            this.CreateReviewShape(service, slideBase, txtentry);
         }
      }

      return null;
   }

   string ReviewShapeId => this.UniqueKey + "_ReviewShape";

   /// <summary>
   /// Example: UniqueKey "k1" with a language named "fr" gives "k1_ReviewShape_fr"; with no
   /// language the result is "k1_ReviewShape".
   /// </summary>
   string ReviewShapeIdForLanguage(ILanguage language)
   {
      if (language != null)
      {
         return this.ReviewShapeId + "_" + language.Name;
      }
      else
      {
         return this.ReviewShapeId;
      }
   }

   protected virtual string GetChoiceReviewText(IInteractionFreeFormChoice choice, ILanguage language)
   {
      if (language != null)
      {
         return choice.GetTextForLanguage(language);
      }

      return choice.Text;
   }

   /// <summary>
   /// The separator placed before every choice after the first in the review list; the empty base
   /// value means no separator.
   /// </summary>
   protected virtual string GetReviewAndOrString(IPlayerService playerService, ILanguage language)
   {
      return string.Empty;
   }

   void CreateReviewShape(IPlayerService playerService, bwSlideBase slideBase, ITextBoxBase textEntryShape)
   {
      if (playerService.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
      {
         foreach (var lang in playerService.PublishSettings.Languages)
         {
            this.CreateReviewShapeForLanguage(lang, playerService, slideBase, textEntryShape);
         }
      }
      else
      {
         // A null language, which happens unless there is a single-language folder, makes the
         // review shape use the unsuffixed id and the neutral text.
         var currentLanguage = playerService.LanguageOutputType == LanguageOutputType.SingleLanguageFolder
            ? playerService.PublishSettings.Language
            : null;
         this.CreateReviewShapeForLanguage(currentLanguage, playerService, slideBase, textEntryShape);
      }
   }

   /// <summary>
   /// Builds one vector graphic: a header taken from the known default text, then each accepted
   /// answer with a check mark, below the interaction. It is hidden at time zero and later shown by
   /// the review-mode actions.
   /// </summary>
   void CreateReviewShapeForLanguage(
      ILanguage language,
      IPlayerService playerService,
      bwSlideBase slideBase,
      ITextBoxBase textEntryShape)
   {
      var txtLoc = this.Location;

      var id = this.ReviewShapeIdForLanguage(language);
      var txtId = "txt_" + id;

      // The graphic has the interaction's width and height at the origin; the text and rectangles
      // added to vectorData carry their own slide coordinates.
      var graphic = new bwVectorShape(id, 0, 0, (int)txtLoc.Width, (int)txtLoc.Height, 0) { FriendlyName = "ReviewShape" };

      graphic.Data = new bwObjectData();
      var text = graphic.AddTextData(txtId, TranslationUnitHelper.GetId(this),
         (textId, linkId, translationUnitId) => new bwTextData(textId, linkId, translationUnitId));
      text.AltText = string.Empty;
      var vectorData = new bwVectorData();
      vectorData.AddText(text.Id, 0, 0);
      vectorData.AltText = string.Empty;
      graphic.Data.VectorData = vectorData;

      // Left-to-right example: Location Left 100, Bottom 200 and an entry width of 300 give y =
      // 220, choicex = 145, width = 255 and imagex = 375, so checks sit right of the text.
      // Right-to-left puts the checks at x + 20 and stretches the text toward the slide's right
      // edge.
      float x = txtLoc.Left;
      float y = txtLoc.Bottom + 20;
      var top = y;
      float choicex = textEntryShape.RightToLeft ? x : x + 45;
      float width = textEntryShape.RightToLeft ? this.Slide.Size.Width - choicex - 20 : textEntryShape.Width - 45;
      float textWidth = textEntryShape.RightToLeft ? width : textEntryShape.Width;
      float imagex = textEntryShape.RightToLeft ? x + 20 : x + width + 20;

      var textEditor = new TextEditor(textEntryShape as ITextBaseFormat);
      try
      {
         var html = playerService.PlayerFrameData.GetKnownString(KnownPlayerString.TextEntryDefaultText);
         if (language != null)
         {
            html = playerService.PlayerFrameData.GetKnownStringForLanguage(language, KnownPlayerString.TextEntryDefaultText);
         }

         // Per-language output swaps this text for the language's known string.
         textEditor.LoadRtfOrState(html);
         textEditor.Control.Document.Scale = DocumentScaleFactor;

         if (language == null)
         {
            SetEntryFont(textEditor, textEntryShape);
         }
         else
         {
            // The state for a per-language answer is taken from the first choice only. With no
            // choices the text box font is used.
            var shape = (IInteractionFreeFormChoice)this.Choices.FirstOrDefault();
            var choicetextentry = textEntryShape as ITextEntryShape;
            if (choicetextentry != null && shape != null)
            {
               // A null state keeps the loaded default text and only applies the entry font.
               var state = shape.GetTextForLanguage(language);
               if (state != null)
               {
                  textEditor.LoadRtfOrState(state);
               }
               else
               {
                  SetEntryFont(textEditor, textEntryShape);
               }
            }
            else
            {
               SetEntryFont(textEditor, textEntryShape);
            }
         }

         var wrappingTextProvider = new WrappingTextProvider();

         // The header is measured 30 narrower than the choice column, but it is laid out at
         // textWidth.
         var h = textEditor.Control.GetNaturalHeight((int)width - 30);
         var txtbounds = new Rectangle((int)x, (int)y, (int)textWidth, h);
         textEditor.Control.LayoutBounds = txtbounds;
         wrappingTextProvider.WrapProvider(textEditor.Control as ITextProvider);
         // The choices start 5 below the header.
         y += h + 5;

         // The space left above a 50-unit bottom margin of the slide.
         var maxTextHeight = this.Slide.Size.Height - y - 50;
         // Measure the full content height first; scale the draw rect if it exceeds available space
         var fullContentHeight = this.DrawReviewChoicesText(playerService, (int)y, (int)width - 30,
            (int)choicex, (int)imagex, 5,
            vectorData, null, textEntryShape, language);
         // Example: content 400 high with 200 available gives a factor of 0.5. The first pass
         // passes no provider, so it only measures.
         float scaleFactor = fullContentHeight > maxTextHeight ? (float)maxTextHeight / fullContentHeight : 1f;
         this.DrawReviewChoicesText(playerService, (int)y, (int)width - 30,
            (int)choicex, (int)imagex, 5,
            vectorData, wrappingTextProvider, textEntryShape, language, scaleFactor);
         playerService.AddText(wrappingTextProvider, txtId, txtId, text);
         vectorData.ClearLineStyle();

         vectorData.StartSolidFill(Color.Transparent);
         // The transparent backing rectangle uses the unscaled content height, so it spans the
         // measured content even when the drawn choices were shrunk.
         vectorData.DrawRectangle(new RectangleF(x, top, width, y - top + fullContentHeight), null);
         vectorData.EndFill();
      }
      finally
      {
         textEditor?.Dispose();
      }

      slideBase.AddObject(graphic);
      // Separate folders reuse an existing time-zero timeline event. Combined output always adds a
      // new event per language.
      var evt = playerService.PublishSettings.LanguageOutputType != LanguageOutputType.CombinedIntoOneFolder
         ? slideBase.Timeline.FindAllEvents<bwEvtTimeline>().FirstOrDefault(e => e.Time == 0)
         : null;
      if (evt == null)
      {
         evt = new bwEvtTimeline(0);
         slideBase.Timeline.AddEvent(evt);
      }

      // Starts hidden; the review-mode show actions reveal it.
      var actHide = new bwActHide(id);
      evt.AddAction(actHide);
   }

   /// <summary>
   /// Gives the whole text the entry field's font (its default name, size and style).
   /// </summary>
   static void SetEntryFont(TextEditor textEditor, ITextBoxBase textEntryShape)
   {
      // Shapes without ITextBaseFormat keep whatever font the loaded text already had. Only name,
      // size, bold and italic are applied.
      if (textEntryShape is not ITextBaseFormat format) return;

      textEditor.Control.SelectAll();
      var font = textEditor.Control.Document.Selection.Font;
      font.Name = format.DefaultFontName;
      font.Size = format.DefaultFontSize;
      font.Bold = (format.DefaultFontStyle & FontStyle.Bold) != 0;
      font.Italic = (format.DefaultFontStyle & FontStyle.Italic) != 0;
   }

   /// <summary>
   /// Only the paragraph direction is copied from the entry, so right-to-left entries list their
   /// answers right to left.
   /// </summary>
   static void SetReviewChoiceFontInformation(TextEditor textEditor, ITextBoxBase textEntryShape)
   {
      textEditor.Control.SelectAll();

      textEditor.Control.Document.Selection.Paragraph.RightToLeft = textEntryShape.RightToLeft;
   }

   /// <summary>
   /// Returns the unscaled total of each choice's natural height plus margin in both passes.
   /// Drawing happens only when textProvider is non-null, and then each choice's height is
   /// multiplied by drawScaleFactor.
   /// </summary>
   int DrawReviewChoicesText(
      IPlayerService playerService,
      int top,
      int width,
      int choicex,
      int imagex,
      int margin,
      bwVectorData vectorData,
      WrappingTextProvider textProvider,
      ITextBoxBase textEntryShape,
      ILanguage language,
      float drawScaleFactor = 1f)
   {
      var isFirstChoice = true;
      int totalContentHeight = 0;

      foreach (IScoringDataProvider item in this.Choices)
      {
         var choice = item as IInteractionFreeFormChoice;
         var andorstr = string.Empty;
         if (!isFirstChoice)
         {
            var str = this.GetReviewAndOrString(playerService, language);
            if (str != string.Empty)
            {
               andorstr = str + " ";
            }
         }

         // A null choice still reaches GetChoiceReviewText, because the cast is not checked here.
         var txt = andorstr + this.GetChoiceReviewText(choice, language);
         var textEditor = new TextEditor(textEntryShape as ITextBaseFormat);
         try
         {
            textEditor.LoadRtfOrState(txt);
            textEditor.Control.Document.Scale = this.DocumentScaleFactor;
            SetReviewChoiceFontInformation(textEditor, textEntryShape);

            var h = textEditor.Control.GetNaturalHeight(width);

            // Counted before scaling, so the measuring pass and the drawing pass return the same
            // total.
            totalContentHeight += h + margin;

            if (textProvider != null)
            {
               h = (int)(h * drawScaleFactor);
               var txtbounds = new Rectangle(choicex, top, width, h);
               textEditor.Control.LayoutBounds = txtbounds;
               textProvider.WrapProvider(textEditor.Control as ITextProvider);

               vectorData.StartSolidFill(Color.Transparent);
               vectorData.DrawRectangle(txtbounds, null);
               vectorData.EndFill();

               // An 18-unit check centred on the choice's row: with h = 30 it is drawn 6 below
               // top.
               DrawReviewCheck(
                  new RectangleF(imagex, top + ((h - 18) / 2f), 18, 18),
                  vectorData,
                  textEntryShape);
            }

            // The next row starts after the scaled height, but the margin itself is not scaled.
            top += h + margin;
            isFirstChoice = false;
         }
         finally
         {
            textEditor?.Dispose();
         }
      }

      return totalContentHeight;
   }

   static void DrawReviewCheck(RectangleF bounds, bwVectorData v, IShape targetShape)
   {
      ButtonShapeRenderer.AddReviewCheck(bounds, v, bounds.Location, targetShape);
   }

   protected override void OnSlideBaseWrite(bwSlideBase slideBase)
   {
      base.OnSlideBaseWrite(slideBase);
      // Lets a key press in the published text entry, found by its unique key, submit the
      // interaction.
      this.AddKeyPressSubmission(slideBase, slideBase.FindObject(this.textEntryGuid.GetUniqueKey()));
   }

   public override eInteractionType PublishInteractionType => eInteractionType.fillin;

   /// <summary>
   /// The choice Guid is both the published choice id and the value written back through choiceid,
   /// so the caller can reference "choices.&lt;guid&gt;".
   /// </summary>
   public static void PublishAddChoice(
      IPlayerService service,
      bwInteraction interactionobj,
      IScoringDataProvider choice,
      ref string choiceid)
   {
      var ffchoice = choice as IInteractionFreeFormChoice;
      var interactionObj = new bwInteractionData(ffchoice.Guid.ToString(), ffchoice.Text);
      choiceid = ffchoice.Guid.ToString();
      interactionobj.AddChoice(interactionObj);
   }

   public override void PublishAddChoicesCore(
      IPlayerService service,
      bwSlide slide,
      bwInteraction interactionobj,
      bwStageObject stageObj)
   {
      var textbox = this.Slide.GetShape(this.TextEntryGuid);
      if (textbox != null)
      {
         // The response is read at runtime from the text box's Text property, using a path
         // relative to the slide.
         interactionobj.ResponseDefinition.AddAction(new bwActAddResponse(
            interactionobj.Id,
            PlayerUtils.BuildPath(
               ((ICollectionItem)this.Slide).GetRelativeKey(textbox, this.Slide),
               "Text"),
            eValueType.str));
      }

      // A survey gets a single neutral, zero-point answer matched by an "other" statement, so any
      // response is accepted.
      if (this.IsSurvey)
      {
         var answer1 = new bwAnswer()
         {
            Id = Guid.NewGuid().GetUniqueKey(),
            Points = 0,
            Status = eStatusType.neutral,
            Evaluate = new bwEvaluate()
         };

         answer1.Evaluate.AddStatement(new bwEvalStatementOther());
         interactionobj.AddAnswer(answer1);
         this.AdjustVars(answer1, slide, 0, eStatusType.neutral);
         this.AddSurveyFeedback(answer1, slide);
      }
      else
      {
         var choices = this.Choices;
         bwAnswer answer1 = null;
         // Replaced by PublishAddChoice before its first use in an evaluate statement.
         var choiceid = "-1";
         for (var i = 0; i < choices.Count; i++)
         {
            PublishAddChoice(service, interactionobj, choices[i], ref choiceid);

            // Every choice adds its statement to this one correct answer, created on the first
            // pass; with no choices no answer is added.
            if (answer1 == null)
            {
               answer1 = new bwAnswer()
               {
                  Id = Guid.NewGuid().GetUniqueKey(),
                  Points = this.CorrectPoints,
                  Status = eStatusType.correct
               };

               interactionobj.AddAnswer(answer1);

               answer1.Evaluate = new bwEvaluate();
            }

            // The boolean given to each equals statement is true when CaseSensitive is off and
            // false when it is on.
            if (!this.CaseSensitive)
            {
               answer1.Evaluate.AddStatement(new bwEvalStatementEquals($"choices.{choiceid}", true));
               // Points, status variables and either the correct-feedback subslide or
               // resume-and-branch are attached once, on the first choice.
               if (i == 0)
               {
                  this.AdjustVars(answer1, slide, this.MaxPoints, eStatusType.correct);
                  if (this.CorrectFeedbackSubslideForPublish == null)
                  {
                     answer1.Actions = answer1.Actions ?? new bwActionList();
                     this.ResumeAndBranchOnEvalAnswer(answer1.Actions, slide, answer1, true);
                  }
                  else
                  {
                     this.AddFeedBack(answer1, this.CorrectFeedbackSubslideForPublish, slide, true);
                  }
               }
            }
            else
            {
               answer1.Evaluate.AddStatement(new bwEvalStatementEquals($"choices.{choiceid}", false));
               if (i == 0)
               {
                  this.AdjustVars(answer1, slide, this.MaxPoints, eStatusType.correct);
                  if (this.CorrectFeedbackSubslideForPublish == null)
                  {
                     answer1.Actions = answer1.Actions ?? new bwActionList();
                     this.ResumeAndBranchOnEvalAnswer(answer1.Actions, slide, answer1, true);
                  }
                  else
                  {
                     this.AddFeedBack(answer1, this.CorrectFeedbackSubslideForPublish, slide, true);
                  }
               }
            }
         }
      }
   }

   /// <summary>
   /// Attribute names must stay in step with ReadXElement.
   /// </summary>
   public override XElement CreateXElement(IXWriter writer)
   {
      var xml = base.CreateXElement(writer);
      xml.Add(
         new XAttribute(XName.Get("textEntryG"), this.textEntryGuid),
         new XAttribute(XName.Get("varG"), this.variableguid),
         new XAttribute(XName.Get("case"), this.casesensitive),
         new XAttribute(XName.Get("submitG"), this.submitguid),
         new XAttribute(XName.Get("submitBtnG"), this.createdsubmitbuttonguid)
      );

      return xml;
   }

   public override void ReadXElement(XElement xelement, IXContext context)
   {
      base.ReadXElement(xelement, context);
      // Each explicit XAttribute-to-Guid or bool conversion throws when the attribute is missing,
      // so all five must be present.
      this.textEntryGuid = (Guid)xelement.Attribute(XName.Get("textEntryG"));
      this.variableguid = (Guid)xelement.Attribute(XName.Get("varG"));
      this.casesensitive = (bool)xelement.Attribute(XName.Get("case"));
      this.submitguid = (Guid)xelement.Attribute(XName.Get("submitG"));
      this.createdsubmitbuttonguid = (Guid)xelement.Attribute(XName.Get("submitBtnG"));
   }

   public override void GetObjectData(SerializationInfo info, StreamingContext context)
   {
      base.GetObjectData(info, context);
      // These keys must match the names tested in SetObjectData.
      info.AddValue("textentryguid", this.textEntryGuid);
      info.AddValue("variableguid", this.variableguid);
      info.AddValue("casesensitive", this.casesensitive);
      info.AddValue("submitguid", this.submitguid);
      info.AddValue("createdsubmitbuttonguid", this.createdsubmitbuttonguid);
   }

   /// <summary>
   /// Handles one entry per call: the base gets first claim, then each key is tried in turn, and
   /// false means the entry was not recognised.
   /// </summary>
   protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
   {
      if (base.SetObjectData(entry, c, context))
      {
         return true;
      }

      if (Serialization.GetGuid(entry, c, "textentryguid", ref this.textEntryGuid))
      {
         return true;
      }

      if (Serialization.GetGuid(entry, c, "variableguid", ref this.variableguid))
      {
         return true;
      }

      if (Serialization.GetBoolean(entry, c, "casesensitive", ref this.casesensitive))
      {
         return true;
      }

      if (Serialization.GetGuid(entry, c, "submitguid", ref this.submitguid))
      {
         return true;
      }

      if (Serialization.GetGuid(entry, c, "createdsubmitbuttonguid", ref this.createdsubmitbuttonguid))
      {
         return true;
      }

      return false;
   }

   /// <summary>
   /// Returns the choices that are translation units; target and language do not affect the result.
   /// </summary>
   IEnumerable<ITranslationTextUnit> ITranslationItemsProvider.GetTranslationTextItemsForTarget(
      TranslationTarget target,
      ILanguage language)
   {
      return this.Choices.OfType<ITranslationTextUnit>();
   }

   /// <summary>
   /// Adds the choices that are project nodes to the base nodes, so visitors reach them as well.
   /// </summary>
   public override IEnumerable<IProjectNode> GetNodes()
   {
      return base.GetNodes().Concat(this.Choices.OfType<IProjectNode>());
   }
}
