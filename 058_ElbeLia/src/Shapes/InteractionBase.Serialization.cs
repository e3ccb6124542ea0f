/*
 * Saves and restores an interaction's settings in two separate formats. The XML path writes every
 * setting into one "intrProps" child element in CreateXElement and reads it back in ReadXElement.
 * The SerializationInfo path stores named values in GetObjectData, and SetObjectData reads them
 * back one entry at a time. After a graph is restored, OnDeserialization reattaches the archived
 * feedback sub-slides to the shape's slide, and OnDeserializationComplete runs a project upgrade
 * step. Each writer has a paired reader with matching key names, so renaming a key on one side
 * alone breaks loading.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Package;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Quiz;
using ElbeLia.Shapes.Simple.Buttons;
using Zaldaren.Timeline.Model;

namespace ElbeLia.Shapes
{
    public abstract partial class InteractionBase : DragDropPanel, IInteractionBaseShape, ISerializable, IXSerializable,
        IDeserializationCallback, ITranslationItemsProvider, IScoringDataProvider,
        IAiSubInputProvider, IManifestFeatureData, IIssueProviders, INotifyCheckedChanged, INotifySlidePasted
    {
        /// <summary>
        /// Static readonly rather than const, so other assemblies read these strings at run time
        /// instead of compiling the literal values into their own code.
        /// </summary>
        public static readonly string QuestionLayoutName = "Question";
        public static readonly string QuestionWithMediaLayoutName = "Question with Media";
        public static readonly string ParentInteractionTypeKey = "ParentInteractionType";

        /// <summary>
        /// Private parameterless, void-returning delegate type, declared at class scope so any part
        /// of the partial class can use it.
        /// </summary>
        private delegate void StageHandler();

        #region Designer Code

        /// <summary>
        /// Writes the <see cref="InteractionBase"/> to an XML element.
        /// </summary>
        /// <param name="writer">The XML writer.</param>
        /// <returns>The created XML element.</returns>
        public override XElement CreateXElement(IXWriter writer)
        {
            // The base shape writes its own data first, and the interaction settings are appended
            // as a child of that same element. ReadXElement mirrors this order.
            var element = base.CreateXElement(writer);

            // LINQ to XML skips null content, so the archived sub-slides element is left out when
            // the collection is empty. The tip text is a child element rather than an attribute.
            // Enum values go through EnumValue.ToXAttribute and are read back with the generic
            // Attribute<T> helper. Each attribute name here must match the one ReadXElement looks
            // up.
            element.Add(new XElement("intrProps",
                EnumValue.ToXAttribute("feedbk", this.feedbacktype),
                EnumValue.ToXAttribute("score", this.scoretype),
                EnumValue.ToXAttribute("branch", this.branchtype),
                new XAttribute("corPts", this.correctPoints),
                new XAttribute("incPts", this.incorrectpoints),
                new XAttribute("incFbG", this.incorrectfeedbackguid),
                new XAttribute("corFbG", this.correctfeedbackguid),
                new XAttribute("thankFbG", this.thankyoufeedbackguid),
                new XAttribute("tryFbG", this.tryagainfeedbackguid),
                ArchivedFeedbackSubSlides.Count > 0
                    ? ArchivedFeedbackSubSlides.CreateXElement(writer, ArchivedFeedbackSubSlidesLocalName)
                    : null,
                new XAttribute("showCorFb", this.showinteractioncorrectfeedback),
                new XAttribute("showIncFb", this.showinteractionincorrectfeedback),
                new XAttribute("showTryFb", this.showinteractiontryagainfeedback),
                new XAttribute("shuffle", this.shuffle),
                EnumValue.ToXAttribute("attempts", this.attempts),
                new XAttribute("skip", this.usermayskip),
                new XAttribute("resultFbG", this.resultsfeedbackguid),
                new XAttribute("intrG", interactionIdGuid),
                new XAttribute("max", this.maxchoices),
                EnumValue.ToXAttribute("playBk", this.playbacktype),
                new XAttribute("defFb", this.defaultfeedback),
                new XAttribute("titleBoxG", this.titleboxguid),
                new XAttribute("prevBtnG", this.prevbuttonguid),
                new XAttribute("nextBtnG", this.nextbuttonguid),
                new XAttribute("showTip", this.showstarttip),
                new XElement("tipText", this.starttiptext),
                new XAttribute("sndG", this.soundguid),
                new XAttribute("reviewFbG", this.reviewfeedbackguid),
                EnumValue.ToXAttribute("subm", this.submissiontype),
                new XAttribute("mediaG", this.mediaguid),
                EnumValue.ToXAttribute("keys", this.shortcutkeys),
                new XAttribute("revNav", this.enableRevisitNavigation),
                excludeFromQuizIDs.CreateXElement(
                    "exclQuizLst",
                    item => new XElement("quiz", item.ToString()))));

                // The manifest gets a feature reference only when revisit navigation is turned
                // off. The cast requires the writer passed in to also implement IModelWriter, or
                // it throws InvalidCastException.
                if (this.EnableRevisitNavigation == false)
                {
                    ((IModelWriter)writer).AddFeatureReference(ManifestFeatures.RevisitQuestionNavigationOption.FeatureName);
                }

            return element;
        }

        /// <summary>
        /// Initializes the <see cref="InteractionBase"/> from an XML element.
        /// </summary>
        /// <param name="xelement">The source XML element.</param>
        /// <param name="context">XContext object.</param>
        public override void ReadXElement(XElement xelement, IXContext context)
        {
            // Base properties are restored before the interaction settings, matching the write
            // order in CreateXElement.
            base.ReadXElement(xelement, context);

            // All interaction settings are read from the single "intrProps" child that
            // CreateXElement produces.
            var element = xelement.Element("intrProps");

            this.feedbacktype = element.Attribute<InteractionFeedbackType>("feedbk");
            this.scoretype = element.Attribute<InteractionScoreType>("score");
            this.branchtype = element.Attribute<InteractionBranchType>("branch");
            // Explicit casts from XAttribute to int, bool or Guid throw when the attribute is
            // missing. So every attribute read this way must be present, unlike "revNav" below.
            this.correctPoints = (int) element.Attribute("corPts");
            this.incorrectpoints = (int) element.Attribute("incPts");
            this.incorrectfeedbackguid = (Guid) element.Attribute("incFbG");
            this.correctfeedbackguid = (Guid) element.Attribute("corFbG");
            this.thankyoufeedbackguid = (Guid) element.Attribute("thankFbG");
            this.tryagainfeedbackguid = (Guid) element.Attribute("tryFbG");
            // An absent element gives null, not an empty collection. Because CreateXElement omits
            // the element when Count is 0, an empty set of archived sub-slides comes back from XML
            // as null.
            this.ArchivedFeedbackSubSlides = element.HasElement(ArchivedFeedbackSubSlidesLocalName)
                ? context.Create<SubSlides>(element.Element(ArchivedFeedbackSubSlidesLocalName))
                : null;
            this.showinteractioncorrectfeedback = (bool) element.Attribute("showCorFb");
            this.showinteractionincorrectfeedback = (bool) element.Attribute("showIncFb");
            this.showinteractiontryagainfeedback = (bool) element.Attribute("showTryFb");
            this.shuffle = (bool) element.Attribute("shuffle");
            this.attempts = element.Attribute<InteractionAttempts>("attempts");
            this.usermayskip = (bool) element.Attribute("skip");
            this.resultsfeedbackguid = (Guid) element.Attribute("resultFbG");
            interactionIdGuid = (Guid) element.Attribute("intrG");
            this.maxchoices = (int) element.Attribute("max");
            this.playbacktype = element.Attribute<InteractionPlaybackType>("playBk");
            this.defaultfeedback = (bool) element.Attribute("defFb");
            this.titleboxguid = (Guid) element.Attribute("titleBoxG");
            this.prevbuttonguid = (Guid) element.Attribute("prevBtnG");
            this.nextbuttonguid = (Guid) element.Attribute("nextBtnG");
            this.showstarttip = (bool) element.Attribute("showTip");
            // Casting a missing element to string yields null instead of throwing, so the tip text
            // is the one optional value in this list.
            this.starttiptext = (string) element.Element("tipText");
            this.soundguid = (Guid) element.Attribute("sndG");
            this.reviewfeedbackguid = (Guid) element.Attribute("reviewFbG");
            this.submissiontype = element.Attribute<InteractionSubmissionType>("subm");
            this.mediaguid = (Guid) element.Attribute("mediaG");
            this.shortcutkeys = element.Attribute<Keys>("keys");
            // Each "quiz" child's text is parsed with new Guid, which throws FormatException on
            // text that is not a valid GUID. The result replaces the whole set.
            excludeFromQuizIDs = element.Element("exclQuizLst").ToHashSet(item => new Guid(item.Value));

            // "revNav" is optional. A document without it leaves enableRevisitNavigation at the
            // value the field already holds.
            if (element.HasAttribute("revNav"))
            {
                this.enableRevisitNavigation = (bool)element.Attribute("revNav");
            }
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// Called for deserialization.
        /// </summary>
        /// <param name="info"><see cref="SerializationInfo"/> object.</param>
        /// <param name="context"><see cref="StreamingContext"/> object.</param>
        protected InteractionBase(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Write the shape to a <see cref="SerializationInfo"/> object..
        /// </summary>
        /// <param name="info"><see cref="SerializationInfo"/> object.</param>
        /// <param name="context"><see cref="StreamingContext"/> object.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Every key added here is matched by a branch in SetObjectData. The base data is
            // written first so the base class can claim its own entries when reading.
            base.GetObjectData(info, context);
            info.AddValue("feedbacktype", this.feedbacktype);
            info.AddValue("scoretype", this.scoretype);
            info.AddValue("branchtype", this.branchtype);
            // The key is all lower case although the field is correctPoints. SetObjectData looks
            // up the same lower-case key "correctpoints".
            info.AddValue("correctpoints", correctPoints);
            info.AddValue("incorrectpoints", this.incorrectpoints);
            info.AddValue("incorrectfeedbackguid", this.incorrectfeedbackguid);
            info.AddValue("correctfeedbackguid", this.correctfeedbackguid);
            info.AddValue("thankyoufeedbackguid", this.thankyoufeedbackguid);
            info.AddValue("tryagainfeedbackguid", this.tryagainfeedbackguid);
            // The sub-slides object is stored as a whole value under its own key. SetObjectData
            // restores it through the typed GetValue overload.
            info.AddValue("archivedFeedbackSubSlides", this.ArchivedFeedbackSubSlides);
            info.AddValue("showinteractioncorrectfeedback", this.showinteractioncorrectfeedback);
            info.AddValue("showinteractionincorrectfeedback", this.showinteractionincorrectfeedback);
            info.AddValue("showinteractiontryagainfeedback", this.showinteractiontryagainfeedback);
            info.AddValue("shuffle", this.shuffle);
            info.AddValue("attempts", this.attempts);
            info.AddValue("usermayskip", this.usermayskip);
            info.AddValue("resultsfeedbackguid", this.resultsfeedbackguid);
            info.AddValue("interactionIdGuid", interactionIdGuid);
            info.AddValue("maxchoices", this.maxchoices);
            info.AddValue("playbacktype", this.playbacktype);
            info.AddValue("defaultfeedback", this.defaultfeedback);
            info.AddValue("titleboxguid", this.titleboxguid);
            info.AddValue("prevbuttonguid", this.prevbuttonguid);
            info.AddValue("nextbuttonguid", this.nextbuttonguid);
            info.AddValue("showstarttip", this.showstarttip);
            info.AddValue("starttiptext", this.starttiptext);
            info.AddValue("soundguid", this.soundguid);
            info.AddValue("reviewfeedbackguid", this.reviewfeedbackguid);
            info.AddValue("submissiontype", this.submissiontype);
            info.AddValue("mediaguid", this.mediaguid);
            info.AddValue("shortcutkeys", this.shortcutkeys);
            // The GUID set is stored as a List<string>. SetObjectData casts the entry back to
            // List<string> and parses each string, so both sides must keep that element type.
            info.AddValue("excludefromquizids", this.excludeFromQuizIDs.Select(guid => guid.ToString()).ToList());
            info.AddValue("enableRevisitNavigation", this.enableRevisitNavigation);
        }

        /// <summary>
        /// Invoked when the whole graph has been deserialized.
        /// </summary>
        /// <param name="sender">The object that initiated the callback. The sender parameter can be null.</param>
        /// <exception cref="SerializationException">An object in the set failed to deserialize. The
        /// <see cref="SerializationInfo"/> for the object also throws this exception.</exception>
        public override void OnDeserialization(object sender)
        {
            // The base class finishes its own fix-ups before this shape adjusts its children.
            base.OnDeserialization(sender);

            // The restored sub-slides are pointed at this shape's slide. If Slide is not an
            // ISlide, the "as" cast assigns null.
            this.ArchivedFeedbackSubSlides.Slide = this.Slide as ISlide;

            this.NotifyChange(); // force UI update
        }

        /// <summary>
        /// Runs CreateSubmitTriggers for projects whose version string contains either of two build
        /// numbers. Contains is a substring test, so "1.0.1107" matches "1.0.1107" and also
        /// "1.0.11070". A null project skips the upgrade entirely.
        /// </summary>
        private void UpgradeProject(IProject project)
        {
            if (project != null)
            {
                var version = project.ProjectFile.Properties.Version;
                if (version.Contains("1.0.1107") ||
                    version.Contains("1.0.1108"))
                {
                    CreateSubmitTriggers();
                }
            }
        }

        /// <summary>
        /// Sets the specified object data field.
        /// </summary>
        /// <param name="entry">Serialization entry.</param>
        /// <param name="c">Format converter.</param>
        /// <param name="context">Streaming context.</param>
        /// <returns><see langword="true"/> if the property was read; otherwise <see langword="false" />.</returns>
        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c,
            StreamingContext context)
        {
            // The base class is offered each entry first. If it recognises the name, this method
            // stops and reports the entry as handled.
            if (base.SetObjectData(entry, c, context))
            {
                return true;
            }

            object obj;
            // The branches are tried in order, and the first one whose helper reports a match
            // (non-null or true) consumes the entry. Each entry is therefore assigned to at most
            // one field per call.
            if ((obj = Serialization.GetValue(entry, "feedbacktype")) != null)
            {
                this.feedbacktype = (InteractionFeedbackType) obj;
            }
            else if ((obj = Serialization.GetValue(entry, "scoretype")) != null)
            {
                this.scoretype = (InteractionScoreType) obj;
            }
            else if ((obj = Serialization.GetValue(entry, "branchtype")) != null)
            {
                this.branchtype = (InteractionBranchType) obj;
            }
            else if ((obj = Serialization.GetValue(entry, "attempts")) != null)
            {
                this.attempts = (InteractionAttempts) obj;
            }
            else if ((obj = Serialization.GetValue(entry, "playbacktype")) != null)
            {
                this.playbacktype = (InteractionPlaybackType) obj;
            }
            else if ((obj = Serialization.GetValue(entry, "submissiontype")) != null)
            {
                this.submissiontype = (InteractionSubmissionType) obj;
            }
            else if (Serialization.GetInt32(entry, c, "correctpoints", ref this.correctPoints))
            {
            }
            else if (Serialization.GetInt32(entry, c, "incorrectpoints", ref this.incorrectpoints))
            {
            }
            else if (Serialization.GetGuid(entry, c, "correctfeedbackguid", ref this.correctfeedbackguid))
            {
            }
            else if (Serialization.GetGuid(entry, c, "incorrectfeedbackguid", ref this.incorrectfeedbackguid))
            {
            }
            else if (Serialization.GetGuid(entry, c, "thankyoufeedbackguid", ref this.thankyoufeedbackguid))
            {
            }
            else if (Serialization.GetGuid(entry, c, "tryagainfeedbackguid", ref this.tryagainfeedbackguid))
            {
            }
            else if (Serialization.GetValue(entry, "archivedFeedbackSubSlides", out SubSlides archivedFeedbackSubSlides))
            {
                // The typed out-parameter overload returns the sub-slides already cast, so no
                // separate cast is needed here.
                this.ArchivedFeedbackSubSlides = archivedFeedbackSubSlides;
            }
            else if (Serialization.GetBoolean(entry, c, "showinteractioncorrectfeedback",
                ref this.showinteractioncorrectfeedback))
            {
            }
            else if (Serialization.GetBoolean(entry, c, "showinteractionincorrectfeedback",
                ref this.showinteractionincorrectfeedback))
            {
            }
            else if (Serialization.GetBoolean(entry, c, "showinteractiontryagainfeedback",
                ref this.showinteractiontryagainfeedback))
            {
            }
            else if (Serialization.GetBoolean(entry, c, "shuffle", ref this.shuffle))
            {
            }
            else if (Serialization.GetBoolean(entry, c, "usermayskip", ref this.usermayskip))
            {
            }
            else if (Serialization.GetBoolean(entry, c, "defaultfeedback", ref this.defaultfeedback))
            {
            }
            else if (Serialization.GetGuid(entry, c, "resultsfeedbackguid", ref this.resultsfeedbackguid))
            {
            }
            else if (Serialization.GetGuid(entry, c, "interactionIdGuid", ref interactionIdGuid))
            {
            }
            else if (Serialization.GetInt32(entry, c, "maxchoices", ref this.maxchoices))
            {
            }
            else if (Serialization.GetGuid(entry, c, "titleboxguid", ref this.titleboxguid))
            {
            }
            else if (Serialization.GetGuid(entry, c, "prevbuttonguid", ref this.prevbuttonguid))
            {
            }
            else if (Serialization.GetGuid(entry, c, "nextbuttonguid", ref this.nextbuttonguid))
            {
            }
            else if (Serialization.GetBoolean(entry, c, "showstarttip", ref this.showstarttip))
            {
            }
            else if (Serialization.GetString(entry, c, "starttiptext", ref this.starttiptext))
            {
            }
            else if (Serialization.GetGuid(entry, c, "soundguid", ref this.soundguid))
            {
            }
            else if (Serialization.GetGuid(entry, c, "mediaguid", ref this.mediaguid))
            {
            }
            else if (Serialization.GetGuid(entry, c, "reviewfeedbackguid", ref this.reviewfeedbackguid))
            {
            }
            else if (Serialization.GetBoolean(entry, c, "enableRevisitNavigation", ref this.enableRevisitNavigation))
            {
            }
            else if ((obj = Serialization.GetValue(entry, "excludefromquizids")) != null)
            {
                // Rebuilds the set from the string list written by GetObjectData. A string that is
                // not a valid GUID makes new Guid throw.
                excludeFromQuizIDs = new HashSet<Guid>(((List<string>) obj).Select(guidString => new Guid(guidString)));
            }
            else if ((obj = Serialization.GetValue(entry, "shortcutkeys")) != null)
            {
                // The stored object is unboxed straight to Keys. That matches the enum value
                // GetObjectData adds under "shortcutkeys".
                this.shortcutkeys = (Keys) obj;
            }
            else
            {
                // No key matched, so false tells the caller this entry belongs to neither this
                // class nor its base.
                return false;
            }

            // Reached from any matched branch, including the empty-bodied ones.
            return true;
        }

        /// <summary>
        /// Invoked when deserialization is complete.
        /// </summary>
        /// <param name="sender">The object that implemented the
        /// <see cref="IDeserializationCallback" /> interface and initiated the deserialization event.</param>
        public override void OnDeserializationComplete(object sender)
        {
            // The base completion logic runs before the upgrade. When sender is not an IProject,
            // the "as" cast gives null and UpgradeProject does nothing.
            base.OnDeserializationComplete(sender);

            UpgradeProject(sender as IProject);
        }

        #endregion
    }
}
