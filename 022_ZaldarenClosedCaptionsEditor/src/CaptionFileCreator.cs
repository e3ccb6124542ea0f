/*
 * Writes caption cues to an output file in the injected caption format. Before writing, it sends
 * one usage analytics event with the media type, the media duration and the cue count. The stream
 * writer factory and product information are not used here; they are only passed to the format's
 * file writer.
 */
using Zaldaren.ClosedCaptions;
using Zaldaren.ClosedCaptions.Formats;
using Zaldaren.Configuration;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;
using System;
using System.Collections.Generic;

namespace Zaldaren.ClosedCaptionsEditor;

public sealed class CaptionFileCreator : ICaptionFileCreator
{
	private readonly IClosedCaptionsFormat closedCaptionsFormat;

	private readonly IStreamWriterFactory streamWriterFactory;

	private readonly IProductInformationBase productInformation;

	private readonly Zaldaren.Model.ILegacyAnalytics analytics;

	public CaptionFileCreator(IClosedCaptionsFormat closedCaptionsFormat, IStreamWriterFactory streamWriterFactory, IProductInformationBase productInformation, Zaldaren.Model.ILegacyAnalytics analytics)
	{
		this.closedCaptionsFormat = closedCaptionsFormat;
		this.streamWriterFactory = streamWriterFactory;
		this.productInformation = productInformation;
		this.analytics = analytics;
	}

	public void SaveCaptionsToFile(MediaType mediaType, TimeSpan mediaDuration, IList<ICaptionCue> captions, Dictionary<string, string> sourceCheckSums, string outputPath)
	{
		// Analytics is tracked before the write, so the event is still recorded if saving then
		// fails.
		this.LogCaptionsAnalytics(mediaType, mediaDuration, captions);
		// A new writer is created from the format on every save, and the checksum dictionary is
		// passed on unchanged together with the cues and the path.
		this.closedCaptionsFormat.CreateFileWriter(this.streamWriterFactory, this.productInformation).SaveToFile(captions, outputPath, sourceCheckSums);
	}

	private void LogCaptionsAnalytics(MediaType mediaType, TimeSpan mediaDuration, IList<ICaptionCue> captions)
	{
		// The duration is sent as fractional seconds through TotalSeconds, for example 90.5 for a
		// clip of 1:30.5.
		this.analytics.Track("closed-captions-editor-usage", new Dictionary<string, object>
		{
			{ "captioned-media-type", mediaType.ToHumanReadableString() },
			{ "captioned-media-duration-seconds", mediaDuration.TotalSeconds },
			{ "caption-count", captions.Count }
		});
	}
}
