namespace ElbeLia.Shapes;

using Zaldaren;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;

/// <summary>
/// Flashback video with linked audio.
/// </summary>
[Serializable]
public sealed class FlashbackVideoLinkedAudio
	: FlashbackVideo
{
	/// <summary>
	/// Hides the base LocalName so this subclass reads and writes its own XML element name; the
	/// XName override below returns this value rather than the base one, which keeps linked-audio
	/// videos distinct from plain flashback videos when saved and reloaded.
	/// </summary>
	public new const string LocalName = "flashVidSnd";

	/// <inheritdoc/>
	protected override XName XName => LocalName;

	/// <summary>
	/// Initializes a new instance of the <see cref="FlashbackVideoLinkedAudio"/> class.
	/// </summary>
	public FlashbackVideoLinkedAudio() { }

	/// <summary>
	/// Initializes a new instance of the <see cref="FlashbackVideoLinkedAudio"/> class as a copy of the given instance.
	/// </summary>
	/// <param name="other">The instance to evolve from.</param>
	/// <param name="copyOptions">The cloning options.</param>
	public FlashbackVideoLinkedAudio(FlashbackVideoLinkedAudio other, CopyOptions copyOptions) : base(other, copyOptions) { }

	/// <summary>
	/// Initializes a new instance from serialized data.
	/// </summary>
	/// <param name="xelement">The serialized data.</param>
	public FlashbackVideoLinkedAudio(XElement xelement, IXContext context) : base(xelement, context) { }

	/// <summary>
	/// Initializes a new instance from serialized data.
	/// </summary>
	/// <param name="info">The serialized data.</param>
	/// <param name="context">The streaming context.</param>
	private FlashbackVideoLinkedAudio(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
