namespace Zaldaren.Bridgewater.Player.Events.Object.Slide {
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using Zaldaren.Translation;
	using Newtonsoft.Json;

	/// <summary>
	/// Action triggered at regular intervals during the playback of a timeline.
	/// </summary>
	public sealed class bwEvtTimeline : bwEvent {
		/// <summary>
		/// Constant for the name of the node in an XML document when this object is serialized.
		/// </summary>
		[XmlIgnore]
		public const string XML_NODE_NAME = "event";

		/// <summary>
		/// Constant for the kind name of this event when serialized to JSON.
		/// </summary>
		public const string JsonKindFieldName = "ontimelinetick";

		/// <summary>
		/// Gets the derived timing for alternative languages.
		/// </summary>
		[XmlIgnore]
		[JsonIgnore]
		public Dictionary<ILanguage, int> VariantTimes { get; } = new Dictionary<ILanguage, int>();

		/// <summary>
		/// Public empty constructor for serialization.
		/// </summary>
		public bwEvtTimeline() { }

		/// <summary>
		/// Public constructor.
		/// </summary>
		/// <param name="timeInMilliseconds">Time in milliseconds to raise this event.</param>
		/// <param name="variantTimesInMilliseconds">Times in milliseconds for alternative languages.</param>
		public bwEvtTimeline(int timeInMilliseconds, Dictionary<ILanguage, int> variantTimesInMilliseconds = null) {
			Time = timeInMilliseconds;
			// When no dictionary is passed, this replaces the initialised empty dictionary with
			// null, so readers must check for null.
			VariantTimes = variantTimesInMilliseconds;
		}

		#region Accessors

		/// <summary>
		/// Gets the millisecond marker for this event.
		/// </summary>
		[XmlAttribute("time")]
		public int Time { get; set; }

		/// <summary>
		/// Taken from http://msdn.microsoft.com/en-us/library/system.object.equals.aspx
		/// </summary>
		/// <returns>True if objects are the same.</returns>
		public override bool Equals(object obj) {
			bwEvtTimeline tempEvent = obj as bwEvtTimeline;
			// Only the millisecond marker is compared. Two ticks at 1500 ms are equal even with
			// different variant times or actions.
			return ((object)tempEvent != null && Time == tempEvent.Time);
		}

		/// <summary>
		/// Gets the hash code for this object.
		/// </summary>
		public override int GetHashCode() {
			// The hash comes from the time alone, which keeps it consistent with Equals.
			return Time.GetHashCode();
		}

		#endregion Accessors
	}
}
