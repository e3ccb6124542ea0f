/*
 * One choice of a free-form interaction. It holds display text with per-language variants, a shape
 * GUID and a match-shape GUID (each paired with a remembered first-child GUID of a group), two
 * numbers with a comparison type, and scoring data. Each public setter ignores an equal value;
 * otherwise it opens an undo group for this object, assigns the field, then asks the owning
 * interaction to notify. State is copied through three paths that must list the same fields: XML,
 * ISerializable (also used by undo Save/Restore), and the copy constructor. Translation members
 * read primary-language text from the text field and other languages from a lazily created
 * LocalizedString.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using Zaldaren;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Localization;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.TabOrder;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Globalization.HumanTranslationReview;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Properties;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;
using ElbeLia.Quiz;
using Zaldaren.Translation;
using Zaldaren.Undo;

namespace ElbeLia.Shapes.Interactions
{
	[Serializable]
	public sealed class InteractionFreeFormChoice : CollectionItem, IInteractionFreeFormChoice, IHistoryData
	{
		public const string LocalName = "intrFreeChoice";
		protected override XName XName => LocalName;

		/// <summary>
		/// Owning interaction. Only the first constructor sets it, so after copying or reading XML
		/// the Interaction setter must be used before Slide is read, because Slide dereferences it.
		/// </summary>
		private IFreeFormInteractionBaseShape interaction;
		private LocalizedString localizedTextString;
		/// <summary>
		/// Primary-language text; values for other languages are kept in localizedTextString.
		/// </summary>
		private string text = string.Empty;
		/// <summary>
		/// Each shape GUID has a companion holding the first child of the group that was assigned,
		/// which lets ValidateGuid find the group again after the group's own GUID no longer
		/// resolves.
		/// </summary>
		private Guid shapemaingroupguid = Guid.Empty;
		private Guid shapeguid = Guid.Empty;
		private Guid matchshapemaingroupguid = Guid.Empty;
		private Guid matchshapeguid = Guid.Empty;
		private double numbera;
		private double numberb;
		private InteractionNumericCompareType numericcomparetype;
		private IScoringData scoringdata;
		private TranslationUnitLoadResult loadresult;

		public InteractionFreeFormChoice(IFreeFormInteractionBaseShape interaction)
		{
			// Only this constructor creates fresh scoring data; the copy constructor clones it and
			// ReadXElement rebuilds it.
			this.scoringdata = new ShapeScoringData();
			this.interaction = interaction;
		}

		public InteractionFreeFormChoice(InteractionFreeFormChoice other, CopyOptions copyOptions) : base(other, copyOptions)
		{
			this.scoringdata = ObjectCloner.CloneMember(other.scoringdata, copyOptions);
			this.text = other.text;
			this.shapeguid = other.shapeguid;
			this.matchshapeguid = other.matchshapeguid;
			this.shapemaingroupguid = other.shapemaingroupguid;
			this.matchshapemaingroupguid = other.matchshapemaingroupguid;
			this.numericcomparetype = other.numericcomparetype;
			this.numbera = other.numbera;
			this.numberb = other.numberb;
			this.localizedTextString = ObjectCloner.CloneMember(other.localizedTextString, copyOptions);
		}

		public InteractionFreeFormChoice(XElement xelement, IXContext context) : base(xelement, context)
		{
		}

		public ISlideBase Slide => this.Interaction.Slide;

		public IFreeFormInteractionBaseShape Interaction
		{
			get { return this.interaction; }
			set { this.interaction = value; }
		}

		void NotifyChange()
		{
			// Null-conditional, so edits made before an owner is attached just skip the
			// notification.
			this.Interaction?.NotifyChange();
		}

		/// <summary>
		/// Called before each field is assigned, so the undo group receives this object while it
		/// still holds the old value; with no undo manager the edit is not recorded.
		/// </summary>
		private void AddHistory(string name)
		{
			if (this.UndoManager != null)
			{
				using (IUndoGroup group = this.UndoManager.BeginUndoGrouping(name, null))
					group.Add(this);
			}
		}

		public string Text
		{
			get { return this.LocalizedText; }
			set
			{
				// Compares against the value in the current display language, not against the
				// primary text field.
				if (this.LocalizedText != value)
				{
					this.AddHistory(CaptureResources.Resources.TextChange);
					this.LocalizedText = value;
					this.NotifyChange();
				}
			}
		}


		public string GetTextForLanguage(ILanguage language)
		{
			// The primary text is passed as the fallback for the lookup.
			return this.LocalizedTextString.Get(ProjectProvider.Current.Languages, language, this.text);
		}

		/// <summary>
		/// Stays null until first touched, which is what lets CreateXElement skip the localizedText
		/// element.
		/// </summary>
		private LocalizedString LocalizedTextString => this.localizedTextString ?? (this.localizedTextString = new LocalizedString());

		string LocalizedText
		{
			// Current?. lets this getter run with no current project; the setter,
			// GetTextForLanguage and SetLocalizedText dereference it directly.
			get { return this.LocalizedTextString[ProjectProvider.Current?.Languages, this.text]; }
			set { LocalizedTextString.Set(ProjectProvider.Current.Languages, value, ref this.text); }
		}

		public Guid ShapeGuid
		{
			// The getter can rewrite the stored GUIDs through the refs (see ValidateGuid).
			get { return this.ValidateGuid(ref this.shapeguid, ref this.shapemaingroupguid); }
			set
			{
				if (this.shapeguid != value)
				{
					this.AddHistory(CaptureResources.Resources.ShapeChange);
					this.AddGroupGuid(value, ref this.shapemaingroupguid);
					this.shapeguid = value;
					this.NotifyChange();
				}
			}
		}

		public Guid MatchShapeGuid
		{
			get { return this.ValidateGuid(ref this.matchshapeguid, ref this.matchshapemaingroupguid); }
			set
			{
				if (this.matchshapeguid != value)
				{
					this.AddHistory(CaptureResources.Resources.ShapeChange);
					this.AddGroupGuid(value, ref this.matchshapemaingroupguid);
					this.matchshapeguid = value;
					this.NotifyChange();
				}
			}
		}

		/// <summary>
		/// Remaps every stored GUID equal to the old one, plus the scoring feedback GUID. Fields
		/// are written directly, so no undo entry or change notification results.
		/// </summary>
		public void UpdateGuids(GuidChangedEventArgs e)
		{
			if (this.shapeguid == e.OldGuid)
				this.shapeguid = e.NewGuid;
			if (this.matchshapeguid == e.OldGuid)
				this.matchshapeguid = e.NewGuid;

			if (this.shapemaingroupguid == e.OldGuid)
				this.shapemaingroupguid = e.NewGuid;
			if (this.matchshapemaingroupguid == e.OldGuid)
				this.matchshapemaingroupguid = e.NewGuid;

			if (this.HasScoringData)
			{
				var scoring = this.GetScoringDataInstance();
				if (e.OldGuid == scoring.FeedbackGuid)
					scoring.FeedbackGuid = e.NewGuid;
			}
		}

		/// <summary>
		/// Resolves the GUID to report. If the shape still exists inside a group, the group's GUID
		/// is returned and the companion is refreshed. If the shape is gone, the companion child is
		/// used: when it is still grouped, its parent group's GUID is stored and returned. For
		/// example, group G with children A and B is assigned (stored G, companion A); if G later
		/// resolves only as G2 holding A, the getter stores and returns G2.
		/// </summary>
		private Guid ValidateGuid(ref Guid shapeGuid, ref Guid groupMainShapeGuid)
		{
			IShape shape = this.Slide.GetShape(shapeGuid);
			if (shape == null)
			{
				IShape groupShape = this.Slide.GetShape(groupMainShapeGuid);
				if (groupShape != null)
				{
					if (groupShape.IsGrouped)
					{
						if (groupShape.Parent is IGroup group)
						{
							shapeGuid = group.Guid;
							return shapeGuid;
						}
					}
					else
					{
						// The remembered child exists but is no longer grouped; its own GUID is
						// returned without being stored.
						return groupShape.Guid;
					}
				}
			}
			else if (shape.IsGrouped)
			{
				if (shape.Parent is IGroup group)
				{
					// Refreshes the companion to the group's current first child, so a later
					// lookup through it finds this same group.
					groupMainShapeGuid = group.Children.AsReadOnly()[0].Guid;
					return group.Guid;
				}
			}

			return shapeGuid;
		}

		private void AddGroupGuid(Guid shapeGuid, ref Guid groupMainShapeGuid)
		{
			IShape shape = this.Slide.GetShape(shapeGuid);
			// Reset first, so the companion is kept only when the new shape is itself a group with
			// at least one child.
			groupMainShapeGuid = Guid.Empty;
			if (shape != null)
			{
				if (shape is IGroup group)
				{
					IReadOnlyList<IShape> shapes = group.Children.AsReadOnly();
					if (shapes.Count > 0)
						groupMainShapeGuid = shapes[0].Guid;
				}
			}
		}

		#region  numbers and enums
		public double NumberA
		{
			get { return this.numbera; }
			set
			{
				// Exact double comparison; any difference, however small, creates an undo entry.
				if (this.numbera != value)
				{
					this.AddHistory(CaptureResources.Resources.NumberChange);
					this.numbera = value;
					this.NotifyChange();
				}
			}
		}

		public double NumberB
		{
			get { return this.numberb; }
			set
			{
				if (this.numberb != value)
				{
					this.AddHistory(CaptureResources.Resources.NumberChange);
					this.numberb = value;
					this.NotifyChange();
				}
			}
		}

		public InteractionNumericCompareType NumericCompareType
		{
			get { return this.numericcomparetype; }
			set
			{
				if (this.numericcomparetype != value)
				{
					this.AddHistory(CaptureResources.Resources.ComparisonChange);
					this.numericcomparetype = value;
					this.NotifyChange();
				}
			}
		}
		#endregion

		#region Implementation of IScoringDataProvider
		public IScoringData GetScoringDataInstance()
		{
			return this.scoringdata;
		}

		/// <summary>
		/// Always true, so callers such as UpdateGuids and MetaData always reach the scoring data.
		/// </summary>
		public bool HasScoringData
		{
			get { return true; }
		}
		#endregion

		#region Implementation of IXElementCreator
		/// <summary>
		/// When the writer targets one language, "text" holds that language's value instead of the
		/// primary text.
		/// </summary>
		public override XElement CreateXElement(IXWriter writer)
		{
			XElement xelement = base.CreateXElement(writer);
			xelement.Add
			(
				( (IXElementCreator)this.scoringdata ).CreateXElement(writer, "scoringData"),
				new XElement("text", writer.Language == null ? this.text : this.GetTextForLanguage(writer.Language)),
				new XAttribute("shpG", this.shapeguid),
				new XAttribute("matchShpG", this.matchshapeguid),
				new XAttribute("shpMainGrpG", this.shapemaingroupguid),
				new XAttribute("matchShpMainGrpG", this.matchshapemaingroupguid),
				EnumValue.ToXAttribute("compType", this.numericcomparetype),
				new XAttribute("numA", this.numbera),
				new XAttribute("numB", this.numberb)
			);

			// Per-language variants are written only for a full, language-neutral save, and only
			// when the localized string was ever created.
			if (this.localizedTextString != null && writer.Language == null)
				xelement.Add(this.localizedTextString.CreateXElement(writer, "localizedText"));

			return xelement;
		}

		public override void ReadXElement(XElement xelement, IXContext context)
		{
			base.ReadXElement(xelement, context);
			// The Guid and double casts below throw when an attribute is absent, while the string
			// cast on a missing "text" element yields null.
			this.scoringdata = new ShapeScoringData(xelement.Element("scoringData"), context);
			this.text = (string)xelement.Element("text");
			this.shapeguid = (Guid)xelement.Attribute("shpG");
			this.matchshapeguid = (Guid)xelement.Attribute("matchShpG");
			this.shapemaingroupguid = (Guid)xelement.Attribute("shpMainGrpG");
			this.matchshapemaingroupguid = (Guid)xelement.Attribute("matchShpMainGrpG");
			this.numericcomparetype = xelement.Attribute<InteractionNumericCompareType>("compType");
			this.numbera = (double)xelement.Attribute("numA");
			this.numberb = (double)xelement.Attribute("numB");

			var localizedTextElement = xelement.Element("localizedText");
			if (localizedTextElement != null)
				this.localizedTextString = new LocalizedString(localizedTextElement, context);
		}
		#endregion

		#region Serialization
		private InteractionFreeFormChoice(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			SetObjectData(info, context);
		}

		/// <summary>
		/// Keys written here must match those recognised in SetObjectData; Save and Restore depend
		/// on the same set.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("scoringdata", this.scoringdata);
			info.AddValue("text", this.text);
			info.AddValue("shapeguid", this.shapeguid);
			info.AddValue("matchshapeguid", this.matchshapeguid);

			info.AddValue("shapemaingroupguid", this.shapemaingroupguid);
			info.AddValue("matchshapemaingroupguid", this.matchshapemaingroupguid);

			info.AddValue("numericcomparetype", this.numericcomparetype);
			info.AddValue("numbera", this.numbera);
			info.AddValue("numberb", this.numberb);

			info.AddValue("localizedText", this.localizedTextString);
		}

		public IHistoryState Save()
		{
			return HistoryState.FromISerializable(this, true, false);
		}

		/// <summary>
		/// Reapplies the saved entries through SetObjectData, then notifies once; no new undo entry
		/// is added.
		/// </summary>
		public void Restore(IHistoryState state)
		{
			var context = new StreamingContext(StreamingContextStates.Other, state);
			this.SetObjectData(state.Info, context);
			this.NotifyChange();
		}

		/// <summary>
		/// Handles one entry per call. Base-class keys are tried first, and it returns true at the
		/// first key that matches; false means the entry matched no known key.
		/// </summary>
		protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
		{
			if (base.SetObjectData(entry, c, context))
				return true;

			object val;

			if ((val = Serialization.GetValue(entry, "scoringdata")) != null)
			{
				this.scoringdata = (IScoringData)val;
				return true;
			}

			val = null;
			if ((val = Serialization.GetValue(entry, "numericcomparetype")) != null)
			{
				this.numericcomparetype = (InteractionNumericCompareType)val;
				return true;
			}

			if (Serialization.GetString(entry, c, "text", ref this.text))
				return true;

			if (Serialization.GetGuid(entry, c, "matchshapeguid", ref this.matchshapeguid))
				return true;
			if (Serialization.GetGuid(entry, c, "shapeguid", ref this.shapeguid))
				return true;

			if (Serialization.GetGuid(entry, c, "shapemaingroupguid", ref this.shapemaingroupguid))
				return true;
			if (Serialization.GetGuid(entry, c, "matchshapemaingroupguid", ref this.matchshapemaingroupguid))
				return true;

			if (Serialization.GetDouble(entry, c, "numbera", ref this.numbera))
				return true;
			if (Serialization.GetDouble(entry, c, "numberb", ref this.numberb))
				return true;


			// No key is checked after this one, so its result only reaches the caller.
			if ((val = Serialization.GetValue(entry, "localizedText")) != null)
			{
				this.localizedTextString = (LocalizedString)val;
				return true;
			}

			return false;
		}
		#endregion

		#region Implementation of ITranslationUnit
		TranslationsPath ITranslationUnitIdentity.Path => TranslationsPathFactory.Create(PlayerObjectType.Slide, this.Slide, this.UniqueKey);
		string ITranslationUnitIdentity.ParentId => TranslationUnitHelper.GetParentId(this.Slide);
		string ITranslationUnitIdentity.Id => this.UniqueKey;
		/// <summary>
		/// All source members expose the raw primary-language text.
		/// </summary>
		string IWordTranslationUnit.SourceRtf => this.text;
		string ITranslationTextUnit.SourceDocument => this.text;
		string ITranslationTextUnit.SourceCheckSum => LocalizedString.CalculateCheckSumForSourceText(this.text);
		public string FlattenedSourceDocument => this.text;
		string ITranslationTextUnit.SourceText => this.text;

		string IWordTranslationUnit.TargetRtf
		{
			// Target setters go through Text, so they add undo history and notify like an edit,
			// unlike SetLocalizedText.
			set => this.Text = value;
		}

		string IXliffTranslationUnit.TargetDocument
		{
			set => this.Text = value;
		}

		string IXliffTranslationUnit.TargetText
		{
			set => this.Text = value;
		}

		void ITranslationTextUnit.SetTargetDocumentForLanguage(TranslationArgs args)
		{
			this.SetLocalizedText(args);
		}

		void ITranslationTextUnit.SetTargetTextForLanguage(TranslationArgs args)
		{
			this.SetLocalizedText(args);
		}

		void ITranslationTextUnit.SetSourceCheckSumForAllLanguages()
		{
			this.LocalizedTextString.SetSourceCheckSumForAllLanguages(((ITranslationTextUnit)this).SourceCheckSum);
		}

		/// <summary>
		/// Primary-language values go straight into text; others go into the localized string with
		/// the source checksum. It notifies only for the display language, always marks the object
		/// dirty, and adds no undo entry.
		/// </summary>
		private void SetLocalizedText(TranslationArgs args)
		{
			ILanguages languages = ProjectProvider.Current.Languages;
			if (Equals(args.Language, languages.PrimaryLanguage))
			{
				this.text = args.Value;
			}
			else
			{
				this.LocalizedTextString.Set(args.Language, args.Value, args.SourceChecksum);
			}

			if (Equals(args.Language, languages.DisplayLanguage))
			{
				this.NotifyChange();
			}

			this.MakeDirty();
		}

		string IWordTranslationUnit.ParentDisplayName => this.Interaction.DisplayName;
		string ITranslationUnitIdentity.DisplayName => CaptureResources.Resources.Choice;

		TranslationUnitLoadResult IXliffTranslationUnit.LoadResult
		{
			get { return this.loadresult; }
			set { this.loadresult = value; }
		}
		void IWordTranslationUnit.FixHyperLinks(IList<WordHyperLink> hyperlinks) { }

		/// <summary>
		/// CorrectAnswer is set only when the scoring data marks this choice as correct.
		/// </summary>
		public TranslationMetaData MetaData => new TranslationMetaData(this)
		{
			CorrectAnswer = this.HasScoringData && this.GetScoringDataInstance().Correct ? new TranslationMetaData.CorrectAnswerData() { } : null
		};

		public IEnumerable<string> GroupIds => new List<string> { ((ITranslationUnitIdentity)this).Path.JumpToContextId };
		IList<WordHyperLink> IWordTranslationUnit.GetWordHyperlinks()
		{
			return null;
		}
		public TranslationUnitFormat TranslationUnitFormat => TranslationUnitFormat.PlainText;
		/// <summary>
		/// Checks only for null or empty, whereas ShouldBeTranslatedForLanguage also rejects
		/// whitespace; text of "  " passes here but is never needed for any language.
		/// </summary>
		bool ITranslationUnitIdentity.ShouldBeTranslated => !string.IsNullOrEmpty(((ITranslationTextUnit)this).SourceText);

		public bool ShouldBeTranslatedForLanguage(ILanguage language, string sourceCheckSum)
		{
			return
				!string.IsNullOrWhiteSpace(this.text)
				&& this.LocalizedTextString.ShouldBeTranslatedForLanguage(language, sourceCheckSum);
		}

		/// <summary>
		/// Non-primary languages use the localized string's language indexer, not the Get overload
		/// that GetTextForLanguage gives the primary text as a fallback.
		/// </summary>
		private string GetLocalizedStringForLanguage(ILanguage language)
		{
			ILanguages languages = ProjectProvider.Current.Languages;
			if (Equals(language, languages.PrimaryLanguage))
				return this.text;
			return this.LocalizedTextString[language];
		}

		public string GetLocalizedTextForLanguage(ILanguage language)
		{
			return this.GetLocalizedStringForLanguage(language);
		}

		public string GetLocalizedDocumentForLanguage(ILanguage language)
		{
			return this.GetLocalizedStringForLanguage(language);
		}

		#endregion

		#region Implementation of ITranslationNode

		public IEnumerable<Zaldaren.ProjectVisitor.IProjectNode> GetNodes()
		{
			// A choice has no child nodes.
			yield break;
		}

		public Guid TranslationNodeGuid => this.Guid;

		#endregion
	}
}
