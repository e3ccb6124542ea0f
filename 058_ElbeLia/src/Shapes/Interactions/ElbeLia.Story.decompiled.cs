/*
 * Defines quiz interaction shapes that specialise base interaction classes by overriding type
 * names, XML element names, scoring capabilities and layout. The text-entry interaction creates
 * its entry box only when none exists, and places that box 16 units below a title box. The
 * true/false interaction limits choices to two and turns shuffling off. The word-bank interaction
 * owns a separate drop-spot shape on the same slide, linked only by a Guid. It creates that shape
 * in Initialize, sizes it to match its items, saves the Guid in binary and XML form, and publishes
 * the drop spot as the target of drag responses.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using Zaldaren;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Quizzing;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.TabOrder;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;
using ElbeLia.Quiz;
using Zaldaren.Timeline.Model;

namespace ElbeLia.Shapes.Interactions;

/// <summary>
/// Fill-in-the-blank interaction whose answer is typed into a single text entry box, held by the
/// base class as TextBox.
/// </summary>
[Serializable]
public class TextEntryInteraction : FreeFormTextEntryInteraction, ITextEntryInteractionShape, IFreeFormTextEntryInteractionShape, IFreeFormInteractionBaseShape, IInteractionBaseShape, IDragDropPanelShape, IPanelShape, IScrollableControl, IControl, ISwfBaseShape, ITextBoxBase, IShape, IShapeItem, ICollectionItem, ISerializable, ICloneable, IXSerializable, IXElementCreator, IDeserializationCallback, IDisposable, IHistoryData, ITimeCollectionItem, ITimeManagerCollectionItem, IAssetUser, IAssetConsumer, ITranslationItemsProvider, IScoringDataProvider, IManifestFeatureData, IAiSubInputProvider, IIssueProviders, IIssueProvider, IInteraction, IReviewRetryModeVars, IQuizzableItem
{
	/// <summary>
	/// Matches the XName override below, which is the element name used when this shape is written
	/// to XML.
	/// </summary>
	public new const string LocalName = "textEntryIntr";

	protected override XName XName => (XName)"textEntryIntr";

	public TextEntryInteraction()
	{
	}

	public TextEntryInteraction(TextEntryInteraction other, CopyOptions copyOptions)
		: base((FreeFormTextEntryInteraction)(object)other, copyOptions)
	{
	}

	public TextEntryInteraction(XElement xelement, IXContext context)
		: base(xelement, context)
	{
	}

	protected TextEntryInteraction(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{
	}

	/// <summary>
	/// Creates the entry box before the base layout runs, so the base works with a box already
	/// present. CreateTextEntry does nothing when a box already exists.
	/// </summary>
	public override void ApplyLayout(PlaceholderType type)
	{
		CreateTextEntry();
		base.ApplyLayout(type);
	}

	public override InteractionType InteractionType => InteractionType.FillInTheBlank;

	public override InteractionTabStopBehavior TabStopBehavior => InteractionTabStopBehavior.NeverStop;

	protected override string DefaultName => CaptureResources.Resources.FillInTheBlank;

	protected override string InteractionTypeId => "Fill in the Blank";

	/// <summary>
	/// Does nothing, not even the media placement, when either the entry box or the title box is
	/// missing. The box is moved only on initial placement, or when the user has not placed it.
	/// </summary>
	public override void SetLocationRelativeToTitle(ITextBox titleBox, bool initialPlacement)
	{
		Controls.ITextEntryShape textEntry = base.TextBox;
		if (textEntry == null || titleBox == null)
		{
			return;
		}
		float top = textEntry.Top;
		bool reposition = false;
		if (initialPlacement || !((IShapeItem)textEntry).UserDefinedLocation)
		{
			// On a later call, a title whose top is below the box's top leaves the box where it
			// is. Otherwise the box moves when its top is not exactly 16 below the title's bottom.
			// For example, with the title's bottom at 100, a top of 116 stays put and a top of 130
			// moves to 116.
			if (!initialPlacement && titleBox.Top > top)
			{
				reposition = false;
			}
			else if (titleBox.Bottom > top - 16f || top > titleBox.Bottom + 16f)
			{
				reposition = true;
			}
		}
		// The target top is computed even when the box is not moved, because the media placement
		// below always uses it.
		top = titleBox.Bottom + 16f;
		if (reposition)
		{
			bool userDefinedSize = ((IShapeItem)textEntry).UserDefinedSize;
			bool userDefinedLocation = ((IShapeItem)textEntry).UserDefinedLocation;
			float height = textEntry.Height;
			float bottom = top + textEntry.Height;
			// Keeps at least 20 units between the box and the slide's bottom edge. For example,
			// with a slide height of 540, a top of 116 and a height of 420, the bottom is 536. The
			// gap of 4 is under 20, so the height shrinks to 540 - 116 - 20 = 404.
			if ((float)((Shape)this).Slide.Size.Height - bottom < 20f)
			{
				height = (float)((Shape)this).Slide.Size.Height - top - 20f;
			}
			((Shape)this).OnMoving((MoveReason)0);
			textEntry.Location = new RectangleF(textEntry.Left, top, textEntry.Width, height);
			PositionTextBoxAndButton(false);
			((Shape)this).OnMoved((MoveReason)0);
			((IShapeItem)textEntry).UserDefinedLocation = userDefinedLocation;
			((IShapeItem)textEntry).UserDefinedSize = userDefinedSize;
		}
		SetMediaLocationRelativeToTitle(top, initialPlacement);
	}

	public override eInteractionType PublishInteractionType => (eInteractionType)6;

	public override bool IsFreeForm => false;

	/// <summary>
	/// Builds the box through ShapeFactory on this interaction's slide, passing IsNumeric, and
	/// stores its Guid in textEntryGuid for later lookup. Survey interactions cap the input at 256
	/// characters.
	/// </summary>
	public override void CreateTextEntry()
	{
		if (base.TextBox == null)
		{
			InteractionTextEntryBox textEntryBox = ShapeFactory.Create<InteractionTextEntryBox>((System.Action<InteractionTextEntryBox>)delegate(InteractionTextEntryBox shape)
			{
				shape.Initialize(((Shape)this).Slide, IsNumeric);
			});
			textEntryGuid = ((CollectionItem)textEntryBox).Guid;
			if (base.IsSurvey)
			{
				textEntryBox.MaxLength = 256;
			}
		}
	}

	/// <summary>
	/// Always false here. It is internal and virtual, so an overriding subclass changes the kind of
	/// box that CreateTextEntry initialises.
	/// </summary>
	internal virtual bool IsNumeric => false;

	public override InteractionBranchType SupportedBranchTypes => (InteractionBranchType)3;

	public override InteractionFeedbackType SupportedFeedbackTypes => (InteractionFeedbackType)3;

	public override InteractionScoreType SupportedScoreTypes => (InteractionScoreType)3;

	/// <summary>
	/// Calls NotifyChange only after the base has finished restoring the object's state.
	/// </summary>
	public override void OnDeserialization(object sender)
	{
		base.OnDeserialization(sender);
		NotifyChange();
	}
}
/// <summary>
/// Multiple-choice interaction fixed to two choices, with shuffling turned off.
/// </summary>
[Serializable]
public sealed class TrueFalseInteraction : MultipleChoiceInteraction, ITrueFalseInteractionShape, IMultipleChoiceInteractionShape, IInteractionBaseShape, IDragDropPanelShape, IPanelShape, IScrollableControl, IControl, ISwfBaseShape, ITextBoxBase, IShape, IShapeItem, ICollectionItem, ISerializable, ICloneable, IXSerializable, IXElementCreator, IDeserializationCallback, IDisposable, IHistoryData, ITimeCollectionItem, ITimeManagerCollectionItem, IAssetUser, IAssetConsumer, ITranslationItemsProvider, IScoringDataProvider, IManifestFeatureData, IAiSubInputProvider, IIssueProviders, IIssueProvider, IInteraction, IReviewRetryModeVars, IQuizzableItem
{
	public new const string LocalName = "trueFalseIntr";

	protected override XName XName => (XName)"trueFalseIntr";

	/// <summary>
	/// MaxChoices is set after base.Initialize, so the limit of 2 applies to the state the base set
	/// up.
	/// </summary>
	public override void Initialize(ISlideBase slide)
	{
		base.Initialize(slide);
		base.MaxChoices = 2;
	}

	public TrueFalseInteraction()
	{
	}

	public TrueFalseInteraction(TrueFalseInteraction other, CopyOptions copyOptions)
		: base((MultipleChoiceInteraction)(object)other, copyOptions)
	{
	}

	public TrueFalseInteraction(XElement xelement, IXContext context)
		: base(xelement, context)
	{
	}

	private TrueFalseInteraction(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{
	}

	public override eInteractionType PublishInteractionType => (eInteractionType)0;

	public override InteractionType InteractionType => InteractionType.TrueFalse;

	protected override string DefaultName => CaptureResources.Resources.DefaultNameTrueFalse;

	protected override string InteractionTypeId => "True/False";

	public override bool SupportsShuffle => false;

	/// <summary>
	/// Always reads false and ignores any assigned value, in line with SupportsShuffle being false.
	/// </summary>
	public override bool Shuffle
	{
		get
		{
			return false;
		}
		set
		{
		}
	}

	public override InteractionFeedbackType SupportedFeedbackTypes => (InteractionFeedbackType)3;

	public override InteractionScoreType SupportedScoreTypes => (InteractionScoreType)2;
}
/// <summary>
/// Reuses all word-bank behaviour, including the drop spot, and overrides only the default name,
/// type id and InteractionType.
/// </summary>
[Serializable]
public sealed class WhichWordInteraction : WordBankInteraction, IWhichWordInteractionShape, IWordBankInteractionShape, IInteractionBaseShape, IDragDropPanelShape, IPanelShape, IScrollableControl, IControl, ISwfBaseShape, ITextBoxBase, IShape, IShapeItem, ICollectionItem, ISerializable, ICloneable, IXSerializable, IXElementCreator, IDeserializationCallback, IDisposable, IHistoryData, ITimeCollectionItem, ITimeManagerCollectionItem, IAssetUser, IAssetConsumer, ITranslationItemsProvider, IScoringDataProvider, IManifestFeatureData, IAiSubInputProvider, IIssueProviders, IIssueProvider, IInteraction, IReviewRetryModeVars, IQuizzableItem
{
	public new const string LocalName = "whichWordIntr";

	protected override XName XName => (XName)"whichWordIntr";

	public WhichWordInteraction()
	{
	}

	public WhichWordInteraction(WhichWordInteraction other, CopyOptions copyOptions)
		: base((WordBankInteraction)(object)other, copyOptions)
	{
	}

	public WhichWordInteraction(XElement xelement, IXContext context)
		: base(xelement, context)
	{
	}

	private WhichWordInteraction(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{
	}

	protected override string DefaultName => CaptureResources.Resources.DefaultNameWhichWord;

	protected override string InteractionTypeId => "Which Word";

	public override InteractionType InteractionType => InteractionType.WhichWord;
}
/// <summary>
/// Drop-spot shape that WordBankInteraction.CreateDropSpot places on the slide and links to by
/// Guid.
/// </summary>
[Serializable]
public sealed class WordBankDropSpotSL : WordBankDropSpot
{
	public new const string LocalName = "wordBnkDropSpotSL";

	protected override XName XName => (XName)"wordBnkDropSpotSL";

	public WordBankDropSpotSL()
	{
	}

	public WordBankDropSpotSL(WordBankDropSpotSL other, CopyOptions copyOptions)
		: base((WordBankDropSpot)(object)other, copyOptions)
	{
	}

	public WordBankDropSpotSL(XElement xelement, IXContext context)
		: base(xelement, context)
	{
	}

	private WordBankDropSpotSL(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{
	}

	public override string PluralTriggerDescription => CaptureResources.Resources.TheDropSpots;

	protected override string DefaultTypeName => CaptureResources.Resources.DropSpot;

	protected override Autofit LegacyDefaultAutofit => (Autofit)1;

	public override Autofit DrawAutofit => (Autofit)1;

	protected override bwObjectData CreateObjectDataInstance(ObjectDataEventArgs2 e)
	{
		return null;
	}
}
/// <summary>
/// Interaction where word items are dragged onto one drop spot. The drop spot is a separate slide
/// shape, found again through dropspotguid.
/// </summary>
[Serializable]
public class WordBankInteraction : InteractionBase, IWordBankList, IWordBankInteractionShape, IInteractionBaseShape, IDragDropPanelShape, IPanelShape, IScrollableControl, IControl, ISwfBaseShape, ITextBoxBase, IShape, IShapeItem, ICollectionItem, ISerializable, ICloneable, IXSerializable, IXElementCreator, IDeserializationCallback, IDisposable, IHistoryData, ITimeCollectionItem, ITimeManagerCollectionItem, IAssetUser, IAssetConsumer, ITranslationItemsProvider, IScoringDataProvider, IManifestFeatureData, IAiSubInputProvider, IIssueProviders, IIssueProvider, IInteraction, IReviewRetryModeVars, IQuizzableItem
{
	public new const string LocalName = "wordBankIntr";

	/// <summary>
	/// The only link to the drop spot. It stays Guid.Empty until CreateDropSpot, XML reading or
	/// binary deserialization sets it.
	/// </summary>
	private Guid dropspotguid = Guid.Empty;

	protected override XName XName => (XName)"wordBankIntr";

	public override bool IsInteractionAccessible => false;

	public WordBankInteraction()
	{
	}

	public WordBankInteraction(WordBankInteraction other, CopyOptions copyOptions)
		: base((InteractionBase)(object)other, copyOptions)
	{
		// The copy starts out pointing at the source's drop spot Guid. UpdateGuids swaps it when
		// that Guid is remapped.
		dropspotguid = other.dropspotguid;
	}

	public WordBankInteraction(XElement xelement, IXContext context)
		: base(xelement, context)
	{
	}

	protected WordBankInteraction(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{
	}

	public override InteractionType InteractionType => InteractionType.WordBank;

	public override TabOrderSortingMode TabOrderChildSortingMode => (TabOrderSortingMode)1;

	protected override eAccType DefaultChoiceAccType => (eAccType)4;

	/// <summary>
	/// The drop spot is created after base.Initialize has set up the slide it is placed on. Shuffle
	/// is then turned on by default.
	/// </summary>
	public override void Initialize(ISlideBase slide)
	{
		base.Initialize(slide);
		CreateDropSpot();
		base.Shuffle = true;
	}

	protected override IShape TopShape => DropSpot;

	protected override float TopShapeBottomMargin => 26f;

	/// <summary>
	/// Deletes the linked drop spot along with this interaction, if it can still be found on the
	/// slide.
	/// </summary>
	protected override void OnRemoved(EventArgs e)
	{
		base.OnRemoved(e);
		((ITimeCollectionItem)DropSpot)?.Delete();
	}

	/// <summary>
	/// Left empty because choice positions come from DoUniformLayout instead, since
	/// UsesUniformLayout is true.
	/// </summary>
	protected override void LayoutChoices(IShape movedShape)
	{
	}

	/// <summary>
	/// Every new choice is a WordBankItem created on the choice container's slide. It is marked
	/// editable before the caller's initializer runs, so that initializer can change it.
	/// </summary>
	protected override IScoringDataProvider AddChoiceInternal(System.Action<IShape> initializeAction = null)
	{
		return ShapeFactory.Create<WordBankItem>((ISlideBase)(object)base.ChoiceContainer.Slide, (System.Action<WordBankItem>)delegate(WordBankItem choice)
		{
			choice.Editable = true;
			initializeAction?.Invoke((IShape)(object)choice);
		});
	}

	public override ThemeColor DefaultForeColor
	{
		get
		{
			return ThemeColor.FromColor(global::Zaldaren.Drawing.ZaldarenColors.ChoiceForeColor, 100000);
		}
		set
		{
			base.DefaultForeColor = value;
		}
	}

	protected override string DefaultName => CaptureResources.Resources.DefaultNameWordBank;

	protected override string InteractionTypeId => "Word Bank";

	/// <summary>
	/// Uses the same fixed margins for every choice and ignores the choice argument.
	/// </summary>
	protected override IMargins GetChoiceOuterMargins(IShape choice = null)
	{
		return new Margins(15, 15, 4, 11);
	}

	/// <summary>
	/// Keeps the drop-spot link valid when the drop spot's Guid is replaced, for example during a
	/// copy.
	/// </summary>
	public override void UpdateGuids(GuidChangedEventArgs e)
	{
		base.UpdateGuids(e);
		if (e.OldGuid == dropspotguid)
		{
			dropspotguid = e.NewGuid;
		}
	}

	protected override bool ChoicesHaveBuiltInReviewState => true;

	/// <summary>
	/// Adds the drop spot to the shapes the base gathers for review mode.
	/// </summary>
	protected override List<IShape> GetAdditionalShapesForReviewMode()
	{
		List<IShape> additionalShapesForReviewMode = base.GetAdditionalShapesForReviewMode();
		additionalShapesForReviewMode.Add((IShape)(object)DropSpot);
		return additionalShapesForReviewMode;
	}

	/// <summary>
	/// Returns the size of the first item in WordBankItems order. With no items it falls back to
	/// the interaction's width minus 30 by a height of 27, so a width of 300 gives 270 by 27.
	/// </summary>
	private SizeF ItemSize
	{
		get
		{
			IWordBankItemShape[] wordBankItems = WordBankItems;
			foreach (IWordBankItemShape item in wordBankItems)
			{
				return ((IShape)item).Size;
			}
			return new SizeF(((Shape)this).Width - 30f, 27f);
		}
	}

	/// <summary>
	/// Keeps only the choice shapes that are word-bank items, sorted with ArrayList.Sort's default
	/// comparer, so the order comes from the items' own comparison.
	/// </summary>
	public IWordBankItemShape[] WordBankItems
	{
		get
		{
			ArrayList arrayList = new ArrayList();
			IShape[] array = ((IEnumerable<IShape>)base.ChoiceShapes).ToArray();
			foreach (IShape shape in array)
			{
				if (shape is IWordBankItemShape)
				{
					arrayList.Add((object)shape);
				}
			}
			arrayList.Sort();
			return (IWordBankItemShape[])arrayList.ToArray(typeof(IWordBankItemShape));
		}
	}

	/// <summary>
	/// Places the drop spot directly above the interaction, with its top one item height above this
	/// shape's top, and sizes it to ItemSize.
	/// </summary>
	private void CreateDropSpot()
	{
		IWordBankDropSpotShape dropSpot = ShapeFactory.Create<WordBankDropSpotSL>(((Shape)this).Slide, (System.Action<WordBankDropSpotSL>)null);
		((IShape)dropSpot).Location = new RectangleF(((Shape)this).Left, ((Shape)this).Top - ItemSize.Height, ItemSize.Width, ItemSize.Height);
		dropspotguid = ((ICollectionItem)dropSpot).Guid;
	}

	/// <summary>
	/// Looked up on the slide on every access. It is null when no shape has that Guid or the shape
	/// is not a word-bank drop spot.
	/// </summary>
	public IWordBankDropSpotShape DropSpot => ((Shape)this).Slide.GetShape(dropspotguid) as IWordBankDropSpotShape;

	protected override bool UsesUniformLayout => true;

	/// <summary>
	/// Gives the drop spot the same size as the items, then sets each choice's left and right text
	/// margins from the item height. Heights above 28 get 20; others get 10, so the fallback height
	/// of 27 gives 10.
	/// </summary>
	public override void DoUniformLayout()
	{
		base.DoUniformLayout();
		IWordBankDropSpotShape dropSpot = DropSpot;
		SizeF itemSize = ItemSize;
		if (dropSpot != null)
		{
			((IShape)dropSpot).Size = itemSize;
		}
		foreach (ITextBoxBase choiceShape in base.ChoiceShapes)
		{
			if (itemSize.Height > 28f)
			{
				choiceShape.TextMarginLeft = (choiceShape.TextMarginRight = 20);
			}
			else
			{
				choiceShape.TextMarginLeft = (choiceShape.TextMarginRight = 10);
			}
		}
	}

	/// <summary>
	/// After the base layout, moves this shape's top to 26 below the drop spot's bottom and keeps
	/// its bottom edge fixed. For example, with the drop spot's bottom at 100 and this shape's
	/// bottom at 400, the result is a top of 126 and a height of 274.
	/// </summary>
	public override void ApplyLayout(PlaceholderType type)
	{
		base.ApplyLayout(type);
		float num = TopShape.Bottom + TopShapeBottomMargin;
		((Shape)this).Location = new RectangleF(((Shape)this).Left, num, ((Shape)this).Width, ((Shape)this).Bottom - num);
		((IShapeItem)this).UserDefinedSize = false;
		((IShapeItem)this).UserDefinedLocation = false;
		DoUniformLayout();
	}

	/// <summary>
	/// Every move runs the uniform layout again, so the drop spot and the margins stay in step with
	/// the items.
	/// </summary>
	public override void OnMoved(MoveReason moveReason)
	{
		base.OnMoved(moveReason);
		DoUniformLayout();
	}

	/// <summary>
	/// Binary serialization stores the link under the key "dropspotguid", which SetObjectData reads
	/// back.
	/// </summary>
	public override void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		base.GetObjectData(info, context);
		info.AddValue("dropspotguid", (object)dropspotguid);
	}

	/// <summary>
	/// XML form stores the link as the "dropSpotG" attribute, which ReadXElement reads back.
	/// </summary>
	public override XElement CreateXElement(IXWriter writer)
	{
		XElement element = base.CreateXElement(writer);
		element.Add((object)new XAttribute((XName)"dropSpotG", (object)dropspotguid));
		return element;
	}

	public override void ReadXElement(XElement xelement, IXContext context)
	{
		base.ReadXElement(xelement, context);
		// The explicit Guid conversion needs the "dropSpotG" attribute to be present.
		dropspotguid = (Guid)xelement.Attribute((XName)"dropSpotG");
	}

	/// <summary>
	/// The base gets each entry first. A false result means neither the base nor this class
	/// recognised the entry.
	/// </summary>
	protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
	{
		if (base.SetObjectData(entry, c, context))
		{
			return true;
		}
		if (global::Zaldaren.Runtime.Serialization.Serialization.GetGuid(entry, c, "dropspotguid", ref dropspotguid))
		{
			return true;
		}
		return false;
	}

	public void NotifyItemTextChanged()
	{
		DoUniformLayout();
	}

	/// <summary>
	/// With no drop spot, returns an empty condition. Otherwise it compares the drop spot's
	/// DragConnectData path with an empty string. The path uses the trigger's relative key when a
	/// trigger is given, or the slide's key if not.
	/// </summary>
	protected override bwCondition GetValidCondition(ITrigger itrigger)
	{
		bwCondition condition = new bwCondition();
		IWordBankDropSpotShape dropSpot = DropSpot;
		if (dropSpot != null)
		{
			string relativeKey = ((itrigger != null) ? itrigger.GetRelativeKey((ICollectionItem)dropSpot, (object)((Shape)this).Slide) : ((ICollectionItem)((Shape)this).Slide).GetRelativeKey((ICollectionItem)dropSpot, (object)((Shape)this).Slide));
			bwCompare compare = new bwCompare((eCompareOp)5, PlayerUtils.BuildPath(new string[2]
			{
				relativeKey,
				"DragConnectData"
			}), (eValueType)4, "", (eValueType)1);
			condition.Statement = (bwConditionStatement)(object)compare;
		}
		return condition;
	}

	public override eInteractionType PublishInteractionType => (eInteractionType)3;

	public override bool IsTracked => true;

	/// <summary>
	/// After the base adds the choices, registers the drop spot's DragConnectData, keyed by its
	/// UniqueKey, as this interaction's response.
	/// </summary>
	public override void PublishAddChoicesCore(IPlayerService service, bwSlide slide, bwInteraction interactionobj, bwStageObject stageObj)
	{
		base.PublishAddChoicesCore(service, slide, interactionobj, stageObj);
		interactionobj.ResponseDefinition.AddAction((bwAction)(object)new bwActAddResponse(interactionobj.Id, PlayerUtils.BuildPath(new string[2]
		{
			((ICollectionItem)DropSpot).UniqueKey,
			"DragConnectData"
		}), (eValueType)4));
	}

	/// <summary>
	/// Sets each dragged item's connect data to the choice path, so a choice id of "c1" gives
	/// "choices.c1".
	/// </summary>
	public override void PublishExtraChildStageObjectData(IPlayerService service, bwSlideBase slideObj, bwStageObject stageObj, string choiceId)
	{
		(stageObj as bwObjDragItem).ConnectData = "choices." + choiceId;
	}

	public override void PublishAddResponseDefinition(string relativeShapeId, string choiceId, bwInteraction interaction)
	{
	}
}
