/*
 * Defines a button shape whose string-table caption depends on which feedback button it
 * represents. The button kind lives in one field. Initialize, the copy constructor, XML reading
 * and binary deserialization set that field. XML writing and binary serialization save it. When
 * the shape's slide is a shape state, the kind is read from that state's shape instead, and both
 * caption lookups follow that value.
 */
using Zaldaren;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;

namespace ElbeLia.Shapes.Simple.Buttons;

[Serializable]
public sealed class FeedBackButtonShape : StringTableButtonShape, IFeedBackButtonShape, Zaldaren.Design.Shapes.ITextBox, IStringTableButtonShape, Zaldaren.Design.Shapes.Simple.Buttons.IButtonShape, Zaldaren.Design.Shapes.Simple.IDrawingShape, Zaldaren.Design.Shapes.ITextBoxBase, Zaldaren.Design.IShape, Zaldaren.Model.IShapeItem, Zaldaren.Collections.ICollectionItem, ISerializable, ICloneable, IXSerializable, IXElementCreator, IDeserializationCallback, IDisposable, Zaldaren.Model.IHistoryData, Zaldaren.Timeline.Model.ITimeCollectionItem, Zaldaren.Timeline.Model.ITimeManagerCollectionItem, IAssetUser, Zaldaren.Model.IAssetConsumer, Zaldaren.Globalization.ITranslationItemsProvider, IScoringDataProvider, IManifestFeatureData, Zaldaren.Design.Ai.IAiSubInputProvider, Zaldaren.Design.ErrorList.Issues.IIssueProviders, Zaldaren.Design.ErrorList.Issues.IIssueProvider
{
	public const string LocalName = "feedBackBtn";

	/// <summary>
	/// Keeps TryAgain unless Initialize, ReadXElement, the copy constructor or deserialization sets
	/// another kind.
	/// </summary>
	private FeedBackButtons feedbackButtonType = FeedBackButtons.TryAgain;

	protected override XName XName => LocalName;

	public void Initialize(ISlideBase slide, FeedBackButtons buttonType)
	{
		// Base initialization runs first, and the kind is stored after it.
		Initialize(slide);
		feedbackButtonType = buttonType;
	}

	public FeedBackButtons FeedbackButtonType
	{
		get
		{
			// On a shape-state slide, the kind comes from the state's shape, not from this
			// object's field.
			if (base.Slide is IShapeState shapeState)
			{
				return (shapeState.Shape as IFeedBackButtonShape).FeedbackButtonType;
			}
			return feedbackButtonType;
		}
	}

	protected override string GetStringTablePlainText()
	{
		return InteractionBase.GetFeedbackButtonText(FeedbackButtonType);
	}

	protected override string GetStringTablePlainTextForLanguage(ILanguage language)
	{
		return InteractionBase.GetFeedbackButtonTextForLanguage(language, FeedbackButtonType);
	}

	public FeedBackButtonShape(XElement xelement, IXContext context)
		: base(xelement, context)
	{
	}

	public override XElement CreateXElement(IXWriter writer)
	{
		XElement xElement = base.CreateXElement(writer);
		// Saves the local field rather than the property, so a kind read from a state's shape is
		// not written here.
		xElement.Add(EnumValue.ToXAttribute("type", feedbackButtonType));
		return xElement;
	}

	public override void ReadXElement(XElement xelement, IXContext context)
	{
		base.ReadXElement(xelement, context);
		// Runs after the base read and reads the kind from the same "type" attribute that
		// CreateXElement writes.
		feedbackButtonType = xelement.Attribute<FeedBackButtons>("type");
	}

	public FeedBackButtonShape()
	{
	}

	public FeedBackButtonShape(FeedBackButtonShape other, CopyOptions copyOptions)
		: base(other, copyOptions)
	{
		feedbackButtonType = other.feedbackButtonType;
	}

	private FeedBackButtonShape(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{
	}

	public override void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		base.GetObjectData(info, context);
		// The key "feedbackbuttontype" must match the one SetObjectData checks when reading.
		info.AddValue("feedbackbuttontype", feedbackButtonType);
	}

	protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
	{
		// Entries the base class recognizes are handled there first. Only the feedbackbuttontype
		// entry is taken here, and returning false reports the entry as unrecognized.
		if (base.SetObjectData(entry, c, context))
		{
			return true;
		}
		object value;
		if ((value = entry.GetValue("feedbackbuttontype")) != null)
		{
			feedbackButtonType = (FeedBackButtons)value;
			return true;
		}
		return false;
	}
}
