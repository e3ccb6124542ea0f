/*
 * Supplies the player-publishing side of the project: the root content object, quizzes, timers,
 * windows, languages, variables, scenes and frame that a player service asks for. For the
 * single-item interfaces it mostly returns the project itself, and a null or empty result where
 * this level has nothing to add. Publishing is bracketed by BeginWrite and EndWrite. These fill
 * and then clear the per-asset maximum picture sizes that MaxSizeByAssetGuid reads, and suspend
 * undo registration in between. Variables are split in two: ordinary variables go through
 * GetVariables and property variables through GetPlayerVariables, with the language output type
 * shaping their values. The clipboard and spell-check interface members route copying to guides
 * first, then to a time-layer hook, then to the selected shapes of the active slide.
 */
using Zaldaren.Bridgewater.Common;
using Zaldaren.Bridgewater.Frame;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Bridgewater.Player.Windows;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Design.BackgroundAudio;
using Zaldaren.Design.SlideColors;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Questions;
using Zaldaren.Player;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.ProjectVisitor;
using Zaldaren.Resources;
using Zaldaren.Text;
using Zaldaren.Timeline;
using Zaldaren.Translation;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Windows.Forms.Spelling;
using Zaldaren.Wpf;
using DocumentFormat.OpenXml;
using HtmlAgilityPack;
using MessagePack;
using Microsoft.Extensions.Options;
using Microsoft.VisualStudio.Threading;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Collections.Immutable;
using System.IO.Hashing;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using Zaldaren.Doubles;
using Zaldaren.Drawing.Imaging;
using Serilog;
using SerilogTracing;
using System.Reactive;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Text;
using System.Xml.Serialization;
using Clipboard = System.Windows.Forms.Clipboard;
using DataFormats = System.Windows.Forms.DataFormats;
using DataObject = System.Windows.Forms.DataObject;
using DragDropEffects = System.Windows.Forms.DragDropEffects;
using IDataObject = System.Windows.Forms.IDataObject;
using DragEventArgs = System.Windows.Forms.DragEventArgs;
using RichTextBox = Zaldaren.Windows.Forms.Spelling.RichTextBoxEx;
using IDocument = Zaldaren.Windows.Forms.Spelling.IDocument;
using IClipboard = Zaldaren.Model.IClipboard;

namespace Zaldaren.Design
{
    public abstract partial class Project : DisposableBase, IProject, IProjectBase, Zaldaren.Model.INamedIdentifiable, Zaldaren.Model.IIdentifiable, IAssetUser, Zaldaren.Model.IAssetConsumer, System.IDisposable, IPlayerDataProvider, Zaldaren.Model.IUndoRedo, Zaldaren.Undo.IUndoManagerActivity, Zaldaren.Windows.Forms.Spelling.ISpellCheckerRules, Zaldaren.Windows.Forms.Spelling.IDocument, System.Collections.IEnumerable, Zaldaren.Player.IPlayerContentProvider, Zaldaren.Model.IClipboard, IBranchList, Zaldaren.Player.IPlayerContent, Zaldaren.Player.IPlayerContentMeta, Zaldaren.Player.IPlayerSearchProvider, Zaldaren.Globalization.ITranslationItemsProvider, Zaldaren.Design.Publish.Player.IPlayerProject, Zaldaren.Design.Publish.IQuizData, Zaldaren.Model.IProjectMetadata, Zaldaren.Globalization.ITranslationNode, Zaldaren.ProjectVisitor.IProjectNode, Zaldaren.Globalization.ITranslationMediaItemsProvider, System.Runtime.Serialization.ISerializable, System.Runtime.Serialization.IDeserializationCallback, Zaldaren.Player.IPlayerScoring, Zaldaren.Player.IPlayerTimer, Zaldaren.Player.IPlayerQuiz, IResizeableProvider, Zaldaren.Player.IPlayerOutline, IPlayerLayoutProvider, Zaldaren.Model.IAssetConsumerSlide, Zaldaren.Design.ErrorList.Issues.IIssueProvider, IProjectLifeTime, Zaldaren.Design.Triggers.ITriggerBranching, Zaldaren.Globalization.IGlobalizationProjectSettings
    {
        public virtual Zaldaren.Bridgewater.Player.bwContent GetContentObject(Zaldaren.Player.IPlayerService service, Zaldaren.Player.IPlayerContent publishContent)
        {
            // The player font name is annotated for HTML5 output by the helper, and the scale is
            // taken as a percentage straight from the player data.
            var font = Zaldaren.Bridgewater.Html5FontHelper.AnnotateHtml5FontName(PlayerData.FontName);
            var fontScale = PlayerData.FontScalingPercentage;

            // The generator is bound to this service, and the content's color groups are produced
            // from the player data's color scheme.
            var slideColorGenerator = new SlideColorGenerator(service);

            // ProjectId comes from a new CommonUtils.GetUniqueKey call on every build, not from
            // the project's own key. CourseId and TinCanLanguage use project-level values when
            // there is no language output, and the publish language otherwise, with an empty
            // default for the course id lookup.
            var content = new bwContent()
            {
                DebugMode = false,
                Tag = service.ContentProvider,
                Version = AssemblyEx.GetEntryAssemblyVersion().ToString(),
                ProjectId = CommonUtils.GetUniqueKey(),
                CourseId = (service.PublishSettings.LanguageOutputType == LanguageOutputType.None) ? CourseIds.Id : CourseIds[service.PublishSettings.Language, string.Empty],
                TinCanVersion = eTinCanVersion.v1_0,
                TinCanLanguage = (service.PublishSettings.LanguageOutputType == LanguageOutputType.None) ? TinCanLanguage : service.PublishSettings.Language.Name,
                DefaultFont = font,
                FontScale = fontScale,
                ColorGroups = slideColorGenerator.GenerateSlideColors(PlayerData.ColorScheme)
            };

            content.Meta.HasMultiLanguageSource = IsMultiLanguageProject;

            content.AddStringGroup(PlayerStringGroups.ChromeSecurityWarning);

        	// The content folder must exist before anything is written into it; CreateDirectory on
        	// an existing folder does not throw, so the check only skips a needless call.
        	if (!System.IO.Directory.Exists(service.ContentFolder))
				System.IO.Directory.CreateDirectory(service.ContentFolder);

            // These flags are recomputed from the current links and buttons on every build, so
            // building content also updates PlayerData as a side effect.
            PlayerData.SetShowSideBar(HasPlayerSideBarLinks());
            PlayerData.SetShowBottomBar(HasPlayerBottomOrCCButtons());

            // Scrubbing and interaction-only output get a frameless "SLIDEONLY" display at the
            // project slide size. Every other output points at frame.swf and frame.xml under the
            // content folder name.
            if (service.Scrubbing || service.InteractionOnly)
                content.Display = new bwDisplay("SLIDEONLY", string.Empty, Size.Width, Size.Height);
            else
            {
                // MP4 output uses the plain content size, while other outputs use the size that
                // includes the frame.
                var frameSize = service.MP4 ? publishContent.Size : publishContent.SizeWithFrame;
                content.Display = new bwDisplay(service.ContentFolderName + "/frame.swf", service.ContentFolderName + "/frame.xml", frameSize.Width, frameSize.Height);
            }

            // The handlers are attached after the display is set, just before the content is
            // returned.
            CreateButtonHandlers(content);

            return content;
        }

        /// <summary>
        /// The project is its own scoring provider.
        /// </summary>
        public virtual IPlayerScoring GetScoring(Zaldaren.Player.IPlayerService service)
        {
            return this;
        }

        /// <summary>
        /// This level has no scoring objects and returns null rather than an empty list.
        /// </summary>
        public virtual List<bwScoring> GetScoringObjects(Zaldaren.Player.IPlayerService service)
        {
            return null;
        }

        /// <summary>
        /// The project is the only quiz at this level, wrapped in a one-element list.
        /// </summary>
        public virtual IList<IPlayerQuiz> GetQuizzes(Zaldaren.Player.IPlayerService service)
        {
            return new List<IPlayerQuiz> { this };
        }

        public virtual Zaldaren.Bridgewater.Player.Quizzing.bwQuiz GetQuizObject(Zaldaren.Player.IPlayerService service)
        {
            return null;
        }

        /// <summary>
        /// As with quizzes, the project itself is the only timer.
        /// </summary>
        public virtual IList<IPlayerTimer> GetTimers(Zaldaren.Player.IPlayerService service)
        {
            return new List<IPlayerTimer> { this };
        }

        public virtual Zaldaren.Bridgewater.Player.Objects.bwTimer GetTimerObject(Zaldaren.Player.IPlayerService service)
        {
            return null;
        }

        /// <summary>
        /// Five button handlers for previous, next, finish, submit and submit-all are created
        /// against the same content, in this fixed order.
        /// </summary>
        private static void CreateButtonHandlers(bwContent content)
        {
            new PreviousButtonHandler().Create(content);
            new NextButtonHandler().Create(content);
            new FinishButtonHandler().Create(content);
            new SubmitButtonHandler().Create(content);
            new SubmitAllButtonHandler().Create(content);
        }

        /// <summary>
        /// Three windows are always produced, all at the project slide Size: a message window, a
        /// lightbox, and a lightbox whose final flag is true for the controls variant.
        /// </summary>
        public virtual IList<bwWindow> GetWindows(Zaldaren.Player.IPlayerService service)
        {
            var windows = new List<bwWindow>();

            windows.Add(PlayerWindow.CreateWindow("MessageWnd", "StoryWindow", Size));
            windows.Add(PlayerWindow.CreateLightBox(PlayerData, "LightboxWnd", "StoryPopup", Size, false));
            windows.Add(PlayerWindow.CreateLightBox(PlayerData, "LightboxControlsWnd", "StoryPopupControls", Size, true));

            return windows;
        }

        /// <summary>
        /// The default language is the primary language when it is among the published ones, or
        /// else the first published language. For example, publishing en and fr with a de primary
        /// makes en the default. If no languages are published, no entry can be flagged default.
        /// </summary>
        public IList<ILanguage> GetLanguages(Zaldaren.Player.IPlayerService service)
        {
            var languages = service.PublishSettings.Languages;
            var defaultLanguage = Languages.PrimaryLanguage;

            if (!languages.Contains(defaultLanguage))
                defaultLanguage = languages.FirstOrDefault();

            return languages.Select(
                    language => (ILanguage)
                        new bwLanguage(language.Name, Equals(language, defaultLanguage), language.IsRightToLeft)).
               ToList();
        }

        /// <summary>
        /// Scrubbed output, or a project without a variable list, yields an empty list rather than
        /// null.
        /// </summary>
        public IList<bwVariable> GetVariables(Zaldaren.Player.IPlayerService service)
        {
            var vars = new List<bwVariable>();

            if (service.Scrubbing || Variables == null)
                return vars;

            // Player (property) variables and system variables are skipped here. Player variables
            // are emitted by GetPlayerVariables.
            foreach (var var in Variables)
            {
                // playerVars are separate
                if (var.VariableType == VariableType.Property || var.VariableType == VariableType.System)
                    continue;

                // convert our type to the vars api
                eVarType type = eVarType.num;
                // Number variables keep their raw value. Any data type the switch does not list
                // falls through with the num type and the raw value.
                string value = var.Value;

                switch (var.VariableDataType)
                {
                    case VariableDataType.Boolean:
                        {
                            type = eVarType.boolean;
                            // Boolean values are lowercased, so a stored "True" is published as
                            // "true".
                            value = var.Value.ToLowerInvariant();
                            break;
                        }
                    case VariableDataType.Number:
                        {
                            type = eVarType.num;
                            break;
                        }
                    case VariableDataType.String:
                        {
                            // In combined output a string variable becomes a localization
                            // reference built from GetValueForLanguage under "manifest". It is
                            // added here, and continue skips the shared Add below so it is not
                            // listed twice.
                            if (service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
                            {
                                type = eVarType.stringL10nRef;
                                var stringRef = LanguageReferenceHelper.CreateLanguageTextReference(service, null, var.GetValueForLanguage, "manifest");

                                vars.Add(new bwVariable(var.Name, type, stringRef, true));
                                continue;
                            }

                            type = eVarType.str;

                            // Separated folders publish the value for that folder's language; any
                            // other output type keeps the stored value.
                            if (service.LanguageOutputType == LanguageOutputType.SeparatedIntoIndividualFolders)
                                value = var.GetValueForLanguage(service.PublishSettings.Language);
                            break;
                        }
                }

                vars.Add(new bwVariable(var.Name, type, value, true));
            }

            return vars;
        }

        /// <summary>
        /// Create a list of pre-defined player variables
        /// </summary>
        /// <param name="service"></param>
        /// <returns></returns>
        public IList<bwPlayerVariable> GetPlayerVariables(Zaldaren.Player.IPlayerService service)
        {
            // These are the same guards as GetVariables, so scrubbed output has no player
            // variables either.
            var playerVars = new List<bwPlayerVariable>();

            if (service.Scrubbing || Variables == null)
                return playerVars;

            // Only property variables are taken, and their name is the property path with the
            // "_playerVars." prefix removed; for example "_playerVars.zoomToFit" becomes
            // "zoomToFit". Any data type other than boolean or number is published as a string.
            playerVars.AddRange(Variables.Where(var => var.VariableType == VariableType.Property)
                                             .Select(var => new bwPlayerVariable(
                                                                var.PropertyPath.Replace("_playerVars.", string.Empty),
                                                                var.VariableDataType == VariableDataType.Boolean ? eVarType.boolean :
                                                                var.VariableDataType == VariableDataType.Number ? eVarType.num : eVarType.str,
                                                                var.Value)));

            // MP4 output forces zoomToFit off when that variable exists; the value becomes "False"
            // through bool.ToString.
            if (service.MP4)
            {
                var var = playerVars.Find(v => v.Name == "zoomToFit");
                if (var != null)
                    var.Value = false.ToString();
            }

            // Enable accessible text in player zoom in multi-language output to enable non-displayed language audio readout.
            if (service.PublishSettings.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder && IsMultiLanguageProject)
            {
                // EnsurePlayerVariable overwrites an existing entry or adds a new one, so project
                // settings for accessibleText are replaced here.
                EnsurePlayerVariable(playerVars, "accessibleText", eVarType.boolean, "true");
            }
            if (IsMultiLanguageProject)
            {
                // In combined output, if the current publish language is not among the published
                // languages, the first published language is used instead.
                var language = service.PublishSettings.Language;
                if (service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder && !service.PublishSettings.Languages.Contains(language))
                    language = service.PublishSettings.Languages.FirstOrDefault();

                // The language code is lowercased. langIsRTL comes from bool.ToString and reads
                // "True" or "False", unlike the "true" literal set for accessibleText.
                EnsurePlayerVariable(playerVars, "langCode", eVarType.str, language.Name.ToLower());
                EnsurePlayerVariable(playerVars, "langIsRTL", eVarType.boolean, language.IsRightToLeft.ToString());
            }
            // Always ensure the display language, even if no header/footer translation exist
            else if (Features.DefaultModernPlayerToCombinedIntoOneFolder.IsAvailable() && service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
            {
                // Projects that are not multi-language get langCode and langIsRTL only when this
                // feature is available and the output is combined into one folder.
                var language = service.PublishSettings.Language;
                EnsurePlayerVariable(playerVars, "langCode", eVarType.str, language.Name.ToLowerInvariant());
                EnsurePlayerVariable(playerVars, "langIsRTL", eVarType.boolean, language.IsRightToLeft.ToString());
            }
            return playerVars;
        }

        /// <summary>
        /// A variable with the same name keeps its original type and only takes the new value;
        /// otherwise a new variable with the given type is appended.
        /// </summary>
        private static void EnsurePlayerVariable(List<bwPlayerVariable> variables, string name, eVarType type, string value)
        {
            var existingVarForLanguageCode = variables.Find(v => v.Name == name);
            if (existingVarForLanguageCode != null)
            {
                existingVarForLanguageCode.Value = value;
                return;
            }

            variables.Add(new bwPlayerVariable(name, type, value));
        }

        /// <summary>
        /// The name is built from the project's UniqueKey, so each project gets its own message
        /// scene name.
        /// </summary>
        public string MessageSceneName { get { return "MsgScene_" + UniqueKey; } }

        public IPlayerSlideBank SlideBank
        {
            // The property goes through the virtual method with a null service, so overrides of
            // GetSlideBank must accept a null service.
            get { return GetSlideBank(null); }
        }
        public string PublishContentName => StockResources.GetString("PublishContent");

        public virtual IPlayerSlideBank GetSlideBank(Zaldaren.Player.IPlayerService service)
        {
            return null;
        }

        /// <summary>
        /// Scrubbing or a project with no background audio gets an empty list; otherwise
        /// AudioPublisher builds the playlists from the project's BackgroundAudio settings.
        /// </summary>
        public IList<bwBackgroundPlaylist> GetBackgroundAudio(Zaldaren.Player.IPlayerService playerService)
        {
            if (BackgroundAudio.NoBackgroundAudio || playerService.Scrubbing)
                return new List<bwBackgroundPlaylist>();

            return AudioPublisher.CreateBackgroundAudio(playerService, this.BackgroundAudio);
        }

        /// <summary>
        /// Return the LWS frame from the player settings
        /// </summary>
        /// <returns></returns>
        public bwFrame GetFrameObject(Zaldaren.Player.IPlayerService service, bwContent content)
        {
            // Frame building is delegated to PlayerData, with this project passed in as the
            // source.
            return PlayerData.GetFrameObject(service, this, content);
        }

        public bwLanguageFrame GetLanguageFrameObject(Zaldaren.Player.IPlayerService service, bwContent content, bwFrame frame, ILanguage language)
        {
            return PlayerData.GetLanguageFrameObject(service, this, content, frame, language);
        }

        /// <summary>
        /// The project's scenes come first, and a PromptScene built from the player data is always
        /// appended as the last scene.
        /// </summary>
        public virtual IList<IPlayerScene> GetScenes(Zaldaren.Player.IPlayerService service)
        {
            var result = new List<IPlayerScene>();
            result.AddRange(Scenes.ToArray());
            result.Add(new PromptScene(PlayerData));

            return result;
        }

        public virtual IPlayerScene GetStartScene
        {
            get
            {
                // The start scene is Primary, unless Primary has no slides. In that case it is the
                // first scene in Scenes order that has slides. If no scene has slides, the empty
                // Primary is returned, and a null Primary is returned as is.
                var startScene = Primary;

                // try and default to the next scene by order if the master scene is somehow empty
                if (startScene != null && startScene.Slides.Count == 0)
                {
                    foreach (IScene scene in Scenes.Where(s => s.Slides.Count > 0))
                    {
                        startScene = scene;
                        break;
                    }
                }

                return startScene;
            }
        }

        public Size MaxSizeByAssetGuid(Guid assetGuid, SizeF targetSize)
        {
            // This reads the map filled by AddMaxPictureAssetSizes. EndWrite clears that map, so
            // results only reflect shapes between BeginWrite and EndWrite.
            return maxPictureAssetSizes.MaxAssetSize(assetGuid, targetSize);
        }

        public bool BackupToReview
        {
            get
            {
                // The value is stored in the project properties and is false when unset.
                return Properties.GetBool(PropBackupToReview, false);
            }
            set
            {
                Properties.SetBool(PropBackupToReview, value, "");
            }
        }

        public bool HideSpellCheckErrors
        {
            get
            {
                // hide spell check errors in non-primary languages
                if (IsMultiLanguageProject && !Equals(Languages.DisplayLanguage, Languages.PrimaryLanguage))
                    return true;

                return SpellChecker.HideErrors;
            }
        }

        /// <summary>
        /// Iterate through all shapes and record the max size of each picture asset encountered.
        /// Use "shapes" if specified, otherwise use project shapes.
        /// </summary>
        /// <param name="shapes"></param>
        public void AddMaxPictureAssetSizes(IEnumerable<IShape> shapes = null)
        {
            // The map is cleared first so sizes from an earlier run cannot stay in the maxima.
            maxPictureAssetSizes.Clear();

            if (shapes == null)
                shapes = GetShapesOfType<IPictureShape>();

            // Master slide and layout picture shapes are appended whether or not the caller
            // supplied shapes. The Concat chain is lazy and is only enumerated when AddShapes
            // reads it.
            foreach (var master in DefaultTheme.MasterSlides)
            {
                shapes = shapes.Concat(master.GetAllShapesAcrossStatesAndLayers().OfType<IPictureShape>());
                foreach (var layout in master.Layouts)
                {
                    shapes = shapes.Concat(layout.GetAllShapesAcrossStatesAndLayers().OfType<IPictureShape>());
                }
            }
            maxPictureAssetSizes.AddShapes(shapes);
        }

        public virtual void BeginWrite()
        {
            // Sizes are gathered before undo registration is disabled, so publishing changes are
            // not recorded. The player cache statistics then start from zero for this write.
            AddMaxPictureAssetSizes();

            UndoManager.DisableUndoRegistration();

            PlayerCache.ResetCacheStatistics();
        }

        public virtual void EndWrite(bool cancelled)
        {
            // Undo registration comes back only when an undo manager exists. The size map is then
            // cleared so MaxSizeByAssetGuid stops seeing this publish's data.
            if (UndoManager != null)
                UndoManager.EnableUndoRegistration();

            maxPictureAssetSizes.Clear();
        }

        bool IPlayerContent.UsesSlide(Guid slideGuid)
        {
            // At this level every slide counts as used.
            return true;
        }

        public IList<bwActionLink> GetActionLinks(Zaldaren.Player.IPlayerService playerService)
        {
            return null;
        }

        // IQuizData contract:
        private IQuizData QuizData => this;

        // implement IPlayerQuiz contract
        public string ReportingName
        {
            // The reporting name is the player title, so setting it also changes that title.
            get { return GetPlayerTitle(); }
            set { SetPlayerTitle(value); }
        }

        /// <summary>
        /// The primary language goes through the ReportingName getter, and every other language
        /// asks PlayerData for its title with the flag set to true.
        /// </summary>
        public string ReportingNameForLanguage(ILanguage language)
        {
            // Use getter
            if (Languages.PrimaryLanguage.Equals(language))
                return ReportingName;

            return PlayerData.GetTitleForLanguage(language, true);
        }

        /// <summary>
        /// Through IQuizData, Creator reads and writes the project's AuthorName.
        /// </summary>
        string IQuizData.Creator { get { return AuthorName; } set { AuthorName = value; } }

        public virtual bool Track
        {
            get
            {
                // Quiz tracking is off unless the property is set.
                return Properties.GetBool(PropQuizTracking, false);
            }
        }

        public virtual int PassPercent
        {
            get
            {
                // The pass percent is 80 when no value is stored.
                return Properties.GetInteger(PropQuizPassPercent, 80);
            }
        }

        public virtual int TimeLimit
        {
            get
            {
                // The time limit is 3600000 when unset, and is read separately from HasTimeLimit,
                // which defaults to false.
                return Properties.GetInteger(PropQuizTimeLimit, 3600000);
            }
        }

        public virtual bool HasTimeLimit
        {
            get
            {
                return Properties.GetBool(PropQuizHasTimeLimit, false);
            }
        }

        public virtual void SpellingLinkClicked(object context, SpellingLinkClickedEventArgs e)
        {
        }

        BlockCollection IDocument.Blocks
        {
            get
            {
                // A new block collection is built on every access from the scenes and player data,
                // so callers should not expect it to stay in sync.
                var blocks = new BlockCollection();

                AddBlocksToSpellCheck(blocks);
                return blocks;
            }
        }

        void IClipboard.Copy()
        {
            // priority 1 is the guides
            if (Guides.CanCopy())
            {
                var obj = new DataObject();
                var data = new GuideClipboardData(Guides.SelectedGuide);

                obj.SetData(GuideClipboardData.XmlDataFormat.Name, false, data.GenerateXmlData());
                ClipboardEx.SetDataObject(obj, true);
                return;
            }

            // priority 2 is the time layer
            var dataObject = new DataObject();
            // The same data object is passed to the time-layer hook and then to the shape copy, so
            // both write into it. If the active shape manager is not a slide, or copying the
            // selected shapes is not allowed, the method returns before the shape copy.
            if (CanCopyTimeLayerContext())
                CopyTimeLayerContext(dataObject);

            if (ShapeContainer?.ActiveShapeManager is not ISlideBase slide || !ProjectProvider.CanCopySelectedShapes(slide))
                return;

            slide.Shapes.Copy(dataObject);
        }

        bool IClipboard.CanCopy
        {
            // Copy is possible when cut is possible or a guide can be copied.
            get { return ((IClipboard)this).CanCut || Guides.CanCopy(); }
        }

        /// <summary>
        /// At this level there is no time-layer context; both hooks default to false or do nothing.
        /// </summary>
        protected virtual bool CanCopyTimeLayerContext()
        {
            return false;
        }

        protected virtual void CopyTimeLayerContext(IDataObject data = null, bool isCutOperation = false)
        {
            // nop
        }

        void IClipboard.Duplicate()
        {
            // Duplicate goes through the clipboard: it copies first, then pastes with ApplyMaster
            // formatting.
            var instance = this as IClipboard;

            instance.Copy();
            instance.Paste(PasteFormatting.ApplyMaster);
        }

        /// <summary>
        /// Duplicate is available exactly when copy is.
        /// </summary>
        bool IClipboard.CanDuplicate { get { return ((IClipboard)this).CanCopy; } }

        bool IClipboard.Paste(PasteFormatting pasteFormatting)
        {
            // The target is the embedded slide if there is one, or else the active slide, which
            // may be null. The method reports success whatever PasteTo does.
            var slide = this.EmbeddedSlide ?? ShapeContainer?.ActiveShapeManager as ISlideBase;
            this.PasteTo(slide, pasteFormatting);
            return true;
        }

        protected virtual void AddBlocksToSpellCheck(BlockCollection blocks)
        {
            // Scene blocks are added before the player data blocks, so they appear in that order
            // in the collection.
            foreach (var scene in Scenes.AsReadOnly())
            {
                scene.AddBlocksToSpellCheck(blocks);
            }

            PlayerData.AddBlocksToSpellCheck(blocks);
        }

        protected IEnumerable<T> GetShapesOfType<T>() where T : class, IShape
        {
            // Shapes are gathered from every slide of every scene across all states and layers and
            // then filtered to T. Master and layout shapes follow. A missing theme or master list
            // yields no master shapes, and nothing is enumerated until the caller iterates.
            var sceneShapes = GetAllScenes()
                .SelectMany(scene => scene.Slides
                    .SelectMany(slide => slide.GetAllShapesAcrossStatesAndLayers())
                    .OfType<T>());

            // Add master slide shapes if they exist.
            var masterShapes = DefaultTheme?.MasterSlides?
                .SelectMany(master =>
                    master.GetAllShapesAcrossStatesAndLayers().OfType<T>()
                        .Concat(master.Layouts
                            .SelectMany(layout => layout.GetAllShapesAcrossStatesAndLayers().OfType<T>())))
                ?? Enumerable.Empty<T>();

            return sceneShapes.Concat(masterShapes);
        }

        private bool ShouldPasteMetafile(List<string> formats)
        {
            // A metafile is pasted only if EnhancedMetafile is offered and a metafile format comes
            // before any text format in the list. For example, [EnhancedMetafile, Text] gives
            // true, while [Rtf, EnhancedMetafile] gives false. MetafilePict without
            // EnhancedMetafile gives false.
            if (formats.Contains(DataFormats.EnhancedMetafile))
            {
                var otherTextFormats = new List<String> { DataFormats.UnicodeText, RichTextBox.CF_RTFNOOBJS, DataFormats.Rtf, DataFormats.Text };

                foreach (var fmt in formats)
                {
                    if (fmt == DataFormats.EnhancedMetafile || fmt == DataFormats.MetafilePict)
                        return true;

                    if (otherTextFormats.Contains(fmt))
                        return false;
                }
            }

            return false;
        }
    }
}
