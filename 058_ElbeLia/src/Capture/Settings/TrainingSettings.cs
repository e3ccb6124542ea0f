/*
 * Holds how a training recording behaves: its mode, hint captions, feedback flags, attempt limit,
 * cursor options, language and whether to create a result slide. CreateDefault picks one of three
 * preset builders by RecordingMode, and each preset gets the language that matches the Workspace
 * culture. Each field round-trips by two routes: CreateXElement and ReadXElement through XML
 * attributes plus a lang child element, and GetObjectData and the private constructor through a
 * SerializationInfo. Two properties are not stored at all and are derived from the mode on each
 * read. ShowTryAgainFeedback can also report a value other than the one stored.
 */
using Enums = Zaldaren.Enums;
using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml.Linq;

using Zaldaren.Design;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Capture.Interfaces;

using ILanguage = Zaldaren.Capture.Recording.ILanguage;

namespace ElbeLia.Capture.Settings;

[Serializable]
public sealed class TrainingSettings : ITrainingSettings, IXElementCreator
{
	#region Public Methods

	/// <summary>
	/// Only View, Try and Test have presets. Any other mode falls through the switch and returns
	/// null, so callers must be ready for that.
	/// </summary>
	public static TrainingSettings CreateDefault(RecordingMode mode)
	{
		TrainingSettings retVal = null;
		switch (mode)
		{
			case RecordingMode.View:
				retVal = TrainingSettings.CreateDefaultViewSettings();
				break;
			case RecordingMode.Try:
				retVal = TrainingSettings.CreateDefaultTrySettings();
				break;
			case RecordingMode.Test:
				retVal = TrainingSettings.CreateDefaultTestSettings();
				break;
		}
		return retVal;
	}

	private static TrainingSettings CreateDefaultViewSettings()
	{
		// The View preset always shows captions, highlights clicks and shows the mouse, and it
		// gives no feedback of any kind.
		return new TrainingSettings
		{
			recordingMode = RecordingMode.View,
			showHintCaptions = HintCaptionSetting.AlwaysShow,
			convertTooltipsToRollover = false,
			addClickHighlightBoxes = true,
			showMouse = true,
			showCorrectFeedback = false,
			showIncorrectFeedback = false,
			showTryAgainFeedback = false,
			maxAttempts = 0,
			showHandCursorWhenHovering = false,
			language = TrainingSettings.GetDefaultLanguage (),
			createResultSlide = false
		};
	}

	private static TrainingSettings CreateDefaultTrySettings()
	{
		// The Try preset shows captions only on hover, gives incorrect and try-again feedback, and
		// turns on the hand cursor.
		return new TrainingSettings
		{
			recordingMode = RecordingMode.Try,
			showHintCaptions = HintCaptionSetting.OnHover,
			convertTooltipsToRollover = false,
			addClickHighlightBoxes = false,
			showMouse = false,
			showCorrectFeedback = false,
			showIncorrectFeedback = true,
			showTryAgainFeedback = true,
			maxAttempts = 0,
			showHandCursorWhenHovering = true,
			language = TrainingSettings.GetDefaultLanguage (),
			createResultSlide = false
		};
	}

	private static TrainingSettings CreateDefaultTestSettings()
	{
		// The Test preset differs from Try by showing no hint captions, leaving the hand cursor
		// off and creating a result slide.
		return new TrainingSettings
		{
			recordingMode = RecordingMode.Test,
			showHintCaptions = HintCaptionSetting.None,
			convertTooltipsToRollover = false,
			addClickHighlightBoxes = false,
			showMouse = false,
			showCorrectFeedback = false,
			showIncorrectFeedback = true,
			showTryAgainFeedback = true,
			maxAttempts = 0,
			showHandCursorWhenHovering = false,
			language = GetDefaultLanguage (),
			createResultSlide = true
		};
	}

	/// <summary>
	/// Maps the three named cultures to fixed code and description pairs. Every other culture,
	/// including an unset one, gets en-us English. A new instance is returned on each call, so
	/// presets never share a Language.
	/// </summary>
	private static Language GetDefaultLanguage()
	{
		switch (Workspace.ZaldarenCulture)
		{
			case Zaldaren.Windows.Forms.ZaldarenCultureCode.French:
				return new Language("fr", "French");
			case Zaldaren.Windows.Forms.ZaldarenCultureCode.German:
				return new Language("ge", "German");
			case Zaldaren.Windows.Forms.ZaldarenCultureCode.Spanish:
				return new Language("sp", "Spanish");
			default:
				return new Language("en-us", "English");
		}
	}

	#endregion

	#region Constructors

	public TrainingSettings ()
	{

	}

	public TrainingSettings (XElement xelement, IXContext context)
	{
		ReadXElement (xelement, context);
	}

	#endregion

	#region IXElementCreator Methods

	/// <summary>
	/// The language is written as a child element named lang and everything else as attributes. The
	/// cast means a Language value set from outside must also implement IXElementCreator, or
	/// writing throws InvalidCastException.
	/// </summary>
	public XElement CreateXElement(IXWriter writer, XName name)
	{
		return new XElement(name,
			EnumValue.ToXAttribute("mode", recordingMode),
			EnumValue.ToXAttribute("captions", showHintCaptions),
			new XAttribute("rollOvr", convertTooltipsToRollover),
			new XAttribute("highLight", addClickHighlightBoxes),
			new XAttribute("mouse", showMouse),
			new XAttribute("corr", showCorrectFeedback),
			new XAttribute("inc", showIncorrectFeedback),
			new XAttribute ("try", showTryAgainFeedback),
			new XAttribute("max", maxAttempts),
			new XAttribute ("handCur", showHandCursorWhenHovering),
			((IXElementCreator)language).CreateXElement(writer, "lang"),
			new XAttribute("results", createResultSlide));
	}

	private void ReadXElement(XElement xelement, IXContext context)
	{
		// Every attribute written by CreateXElement is required here. The explicit bool and int
		// casts throw on a missing attribute instead of falling back to a default.
		recordingMode = xelement.Attribute<RecordingMode> ("mode");
		showHintCaptions = xelement.Attribute<HintCaptionSetting> ("captions");
		convertTooltipsToRollover = (bool)xelement.Attribute ("rollOvr");
		addClickHighlightBoxes = (bool)xelement.Attribute ("highLight");
		showMouse = (bool)xelement.Attribute ("mouse");
		showCorrectFeedback = (bool)xelement.Attribute ("corr");
		showIncorrectFeedback = (bool)xelement.Attribute ("inc");
		showTryAgainFeedback = (bool)xelement.Attribute("try");
		maxAttempts = (int)xelement.Attribute ("max");
		showHandCursorWhenHovering= (bool)xelement.Attribute("handCur");
		// Always builds a concrete Language from the lang child, whatever ILanguage type was
		// present when the element was written.
		language = new Language (xelement.Element("lang"), context);
		createResultSlide = (bool)xelement.Attribute("results");
	}

	#endregion

	#region Surrogate Constructor and GetObjectData method

	/// <summary>
	/// Each fallback passed is the field's current value. In this freshly built instance that is
	/// false or 0, so those are the values a missing entry would be given. The keys must match the
	/// names used in GetObjectData.
	/// </summary>
	private TrainingSettings(SerializationInfo info, StreamingContext context)
	{
		this.recordingMode = (RecordingMode)Serialization.GetValue(info, "recordingMode", typeof(RecordingMode));
		this.showHintCaptions = (HintCaptionSetting)Serialization.GetValue(info, "showHintCaptions", typeof(HintCaptionSetting));
		this.convertTooltipsToRollover = Serialization.GetBoolean(info, "convertTooltipsToRollover", this.convertTooltipsToRollover);
		this.addClickHighlightBoxes = Serialization.GetBoolean(info, "addClickHighlightBoxes", this.addClickHighlightBoxes);
		this.showMouse = Serialization.GetBoolean(info, "showMouse", this.showMouse);
		this.showCorrectFeedback = Serialization.GetBoolean(info, "showCorrectFeedback", this.showCorrectFeedback);
		this.showIncorrectFeedback = Serialization.GetBoolean(info, "showIncorrectFeedback", this.showIncorrectFeedback);
		this.showTryAgainFeedback = Serialization.GetBoolean(info, "showTryAgainFeedback", this.showTryAgainFeedback);
		this.maxAttempts = Serialization.GetInt32(info, "maxAttempts", this.maxAttempts);
		this.showHandCursorWhenHovering = Serialization.GetBoolean(info, "showHandCursorWhenHovering", this.showHandCursorWhenHovering);
		// The cast to Language means a stream holding another ILanguage type fails at this line.
		this.language = (Language)Serialization.GetValue(info, "language", typeof(Language));
		this.createResultSlide = Serialization.GetBoolean(info, "createResultSlide", this.createResultSlide);
	}

	/// <summary>
	/// Stores the stored fields only. The two mode-derived properties are not written, and
	/// ShowTryAgainFeedback is saved as its raw field, not as the getter's result.
	/// </summary>
	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("recordingMode", this.recordingMode);
		info.AddValue("showHintCaptions", this.showHintCaptions);
		info.AddValue("convertTooltipsToRollover", this.convertTooltipsToRollover);
		info.AddValue("addClickHighlightBoxes", this.addClickHighlightBoxes);
		info.AddValue("showMouse", this.showMouse);
		info.AddValue("showCorrectFeedback", this.showCorrectFeedback);
		info.AddValue("showIncorrectFeedback", this.showIncorrectFeedback);
		info.AddValue("showTryAgainFeedback", this.showTryAgainFeedback);
		info.AddValue("maxAttempts", this.maxAttempts);
		info.AddValue("showHandCursorWhenHovering", this.showHandCursorWhenHovering);
		info.AddValue("language", this.language);
		info.AddValue ("createResultSlide", this.createResultSlide);
	}

	#endregion

	#region ITrainingSettings Properties

	public Enums.RecordingMode RecordingMode
	{
		get => recordingMode;
		set => recordingMode = value;
	}

	public Enums.HintCaptionSetting ShowHintCaptions
	{
		get => showHintCaptions;
		set => showHintCaptions = value;
	}

	public bool ConvertTooltipsToRollover
	{
		get => convertTooltipsToRollover;
		set => convertTooltipsToRollover = value;
	}

	public bool AddClickHighlightBoxes
	{
		get => addClickHighlightBoxes;
		set => addClickHighlightBoxes = value;
	}

	public bool ShowMouse
	{
		get => showMouse;
		set => showMouse = value;
	}

	/// <summary>
	/// Derived from the mode on each read, with no setter and no storage. It is true for Try and
	/// Test and false for View.
	/// </summary>
	public bool AddClickBoxesAndKeyboardInputs
	{
		get => RecordingMode == RecordingMode.Try || RecordingMode == RecordingMode.Test;
	}

	public bool UseInteractionForClickBoxesAndKeyboardInputs
	{
		// True only in Test mode, so a Try recording adds the boxes without this interaction.
		get => RecordingMode == RecordingMode.Test;
	}

	public bool ShowCorrectFeedback
	{
		get => showCorrectFeedback;
		set => showCorrectFeedback = value;
	}

	public bool ShowIncorrectFeedback
	{
		[DebuggerStepThrough]
		get => showIncorrectFeedback;
		[DebuggerStepThrough]
		set => showIncorrectFeedback = value;
	}

	public bool ShowTryAgainFeedback
	{
		[DebuggerStepThrough]
		get
		{
			// A single allowed attempt leaves no chance to retry. For example, with maxAttempts 1
			// and the stored flag true, the getter returns false. With the presets' maxAttempts of
			// 0, it returns the stored flag.
			if (maxAttempts == 1)
			{
				return false;
			}
			return showTryAgainFeedback;
		}
		[DebuggerStepThrough]
		set => showTryAgainFeedback = value;
	}

	public int MaxAttempts
	{
		get => maxAttempts;
		set => maxAttempts = value;
	}

	public bool ShowHandCursorWhenHovering
	{
		get => showHandCursorWhenHovering;
		set => showHandCursorWhenHovering = value;
	}

	public ILanguage Language
	{
		get => language;
		// Any ILanguage is accepted here, but both the XML writer and the surrogate constructor
		// need a Language to succeed.
		set => language = value;
	}

	public bool CreateResultSlide
	{
		get => createResultSlide;
		set => createResultSlide = value;
	}

	#endregion

	/// <summary>
	/// Backing fields for the stored settings. Adding one means updating CreateXElement,
	/// ReadXElement, GetObjectData and the surrogate constructor together, or the round trips will
	/// lose it.
	/// </summary>
	RecordingMode recordingMode;
	HintCaptionSetting showHintCaptions;
	bool convertTooltipsToRollover;
	bool addClickHighlightBoxes;
	bool showMouse;
	bool showCorrectFeedback;
	bool showIncorrectFeedback;
	bool showTryAgainFeedback;
	int maxAttempts;
	bool showHandCursorWhenHovering;
	ILanguage language;
	bool createResultSlide;
}
