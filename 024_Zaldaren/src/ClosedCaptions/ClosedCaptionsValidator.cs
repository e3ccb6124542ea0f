/*
 * Checks an ordered sequence of caption cues one at a time. Timing, order, overlap, media-length
 * and minimum-duration errors are combined into one flag value per cue. A last cue that runs only
 * slightly past the media end is shortened in place instead of rejected. Each cue's text, and each
 * language's text for multi-language sources, is parsed for formatting and repaired for older
 * editor files. Cues with no errors, or only unsupported formatting, become new valid cues, and
 * every cue with any error is also grouped by its exact error value.
 */
namespace Zaldaren.ClosedCaptions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public sealed class ClosedCaptionsValidator : IClosedCaptionsValidator
    {
        /// <summary>
        /// Shortest allowed cue in milliseconds. It also applies to cues shortened to fit the
        /// media.
        /// </summary>
        public const int MinimumDurationMs = 500;
        /// <summary>
        /// The most a last cue may run past the media end and still be shortened instead of
        /// rejected.
        /// </summary>
        private const int MaximumAllowedOverrunMs = 1000;
        /// <summary>
        /// Editor files at this major.minor version or older get their encoding repaired.
        /// </summary>
        private static readonly Version EncodingCleanupVersion = new Version(1, 8);

        public ClosedCaptionsValidatorResult ValidateClosedCaptions(IEnumerable<ICaptionCue> existingOrderedCaptions, ClosedCaptionsFileSource fileSource, TimeSpan captionedMediaDuration)
        {
            var validatedCaptions = new List<ValidClosedCaption>();
            var brokenCaptions = new Dictionary<ClosedCaptionsValidationError, IList<ICaptionCue>>();
            // Only accepted cues become the previous cue. Order and overlap checks therefore
            // compare against the last accepted cue, and a rejected cue does not affect the cues
            // after it.
            ICaptionCue previousCaption = null;
            var counter = 0;
            // Materialized once so that Count tells the loop when it has reached the last cue.
            var allCaptions = existingOrderedCaptions.ToList();

            foreach (var currentCaption in allCaptions)
            {
                counter++;

                // Each check returns NoErrors or its own flag, and the results are combined with
                // bitwise OR.
                ClosedCaptionsValidationError validationResult = ClosedCaptionsValidationError.NoErrors;
                validationResult |= ValidateTimeCodes(currentCaption);
                validationResult |= ValidateCaptionOrder(currentCaption, previousCaption);
                validationResult |= ValidateCaptionOverlap(currentCaption, previousCaption);
                validationResult |= ValidateCaptionToMediaDuration(currentCaption, captionedMediaDuration);
                validationResult |= ValidateCaptionDuration(currentCaption);

                // The exact equality means truncation is tried only when exceeding the media is
                // the sole error, and only for the last cue.
                if (validationResult == ClosedCaptionsValidationError.ExceededDuration && counter == allCaptions.Count)
                {
                    var result = CaptionCanBeTruncated(currentCaption, captionedMediaDuration);
                    if (result.Item1)
                    {
                        // This changes the caller's cue, not a copy.
                        currentCaption.UpdateTimestamps(currentCaption.StartTime, result.Item2);
                        validationResult = ClosedCaptionsValidationError.NoErrors;
                    }
                }

                // The flag is read from the parse of the raw text before CleanUpEncoding may
                // replace the object, because text rebuilt from runs never reports unsupported
                // formatting.
                var formattedText = new ClosedCaptionFormattedText(currentCaption.Text);
                if (formattedText.ContainsUnsupportedFormatting)
                {
                    validationResult |= ClosedCaptionsValidationError.UnsupportedFormatting;
                }

                formattedText = CleanUpEncoding(fileSource, formattedText);

                IDictionary<string, ClosedCaptionFormattedText> localizedText = null;
                // Single-language sources leave localizedText null.
                if (fileSource.LanguageSupport == ClosedCaptionsLanguageSupport.Multiple)
                {
                    localizedText = currentCaption.LocalizedText.ToDictionary(text => text.Key, text => new ClosedCaptionFormattedText(text.Value));

                    if (localizedText.Values.Any(text => text.ContainsUnsupportedFormatting))
                    {
                        validationResult |= ClosedCaptionsValidationError.UnsupportedFormatting;
                    }

                    localizedText = localizedText.ToDictionary(text => text.Key, text => CleanUpEncoding(fileSource, text.Value));
                }
                
                // A cue whose only error is unsupported formatting is accepted here and still
                // recorded as broken below.
                if (validationResult == ClosedCaptionsValidationError.NoErrors || validationResult == ClosedCaptionsValidationError.UnsupportedFormatting)
                {
                    // The new cue carries the rebuilt HTML, not the caller's original text.
                    var captionCue = localizedText == null 
                        ? new CaptionCue(currentCaption.StartTime, currentCaption.EndTime, formattedText.CleanedUpText) 
                        : new CaptionCue(currentCaption.StartTime, currentCaption.EndTime, formattedText.CleanedUpText, localizedText.ToDictionary(text => text.Key, text => text.Value.CleanedUpText));
                    var validCaption = new ValidClosedCaption(captionCue, formattedText, localizedText);
                    validatedCaptions.Add(validCaption);

                    previousCaption = currentCaption;
                }

                if (validationResult != ClosedCaptionsValidationError.NoErrors)
                {
                    // Cues are grouped by the whole combined value. A cue with two errors is filed
                    // under that combination, not under each error.
                    if (!brokenCaptions.TryGetValue(validationResult, out var invalidClosedCaptionIdsInProject))
                    {
                        invalidClosedCaptionIdsInProject = new List<ICaptionCue>();
                        brokenCaptions.Add(validationResult, invalidClosedCaptionIdsInProject);
                    }

                    invalidClosedCaptionIdsInProject.Add(currentCaption);
                }
            }

            return new ClosedCaptionsValidatorResult(validatedCaptions, brokenCaptions);
        }

        private static ClosedCaptionFormattedText CleanUpEncoding(ClosedCaptionsFileSource fileSource, ClosedCaptionFormattedText formattedText)
        {
            // Only files from the built-in editor with a known version are repaired.
            if (fileSource.IsExternalAuthoringTool() || !fileSource.HasKnownAuthoringToolVersion())
            {
                return formattedText;
            }

            // Build and revision are dropped so that a 1.8.x file compares equal to 1.8 and is
            // still repaired. Version(1,8,2) alone would compare greater than Version(1,8).
            var sourceVersion = new Version(fileSource.AuthoringToolVersion.Major, fileSource.AuthoringToolVersion.Minor);
            if (sourceVersion > EncodingCleanupVersion)
            {
                return formattedText;
            }

            var textRuns = new List<ClosedCaptionFormattedTextRun>();
            
            foreach (var textRun in formattedText.TextRuns)
            {
                // FixEncoding decodes each run's text and then re-encodes it. The run's tags are
                // copied unchanged.
                var cleanedUpTextRun = new ClosedCaptionFormattedTextRun(ClosedCaptionsHtmlEncoder.FixEncoding(textRun.Text));
                foreach (var tag in textRun.FormattingTags)
                {
                    cleanedUpTextRun.SetFormattingTag(tag);
                }

                textRuns.Add(cleanedUpTextRun);
            }
                
            return new ClosedCaptionFormattedText(textRuns);
        }

        private static ClosedCaptionsValidationError ValidateCaptionDuration(ICaptionCue currentCaption)
        {
            return (currentCaption.EndTime - currentCaption.StartTime).TotalMilliseconds >= MinimumDurationMs ? ClosedCaptionsValidationError.NoErrors : ClosedCaptionsValidationError.BelowMinimumDuration;
        }

        private static ClosedCaptionsValidationError ValidateCaptionToMediaDuration(ICaptionCue currentCaption, TimeSpan captionedMediaDuration)
        {
            //Caption is allowed to extend all the way to end of the media 
            return currentCaption.EndTime <= captionedMediaDuration ? ClosedCaptionsValidationError.NoErrors : ClosedCaptionsValidationError.ExceededDuration;
        }

        /// <summary>
        /// Example: with 60 s of media, a cue from 59.2 s to 60.8 s overruns by 800 ms, which is
        /// within 1000 ms. Its end moves to 60.0 s and the remaining 800 ms meets the minimum, so
        /// it is accepted. A cue from 59.8 s to 60.5 s would keep only 200 ms and is refused.
        /// </summary>
        private static Tuple<bool, TimeSpan> CaptionCanBeTruncated(ICaptionCue currentCaption, TimeSpan captionedMediaDuration)
        {
            var overrun = currentCaption.EndTime - captionedMediaDuration;
            if (overrun.TotalMilliseconds <= 0 || overrun.TotalMilliseconds > MaximumAllowedOverrunMs)
            {
                return new Tuple<bool, TimeSpan>(false, TimeSpan.Zero);
            }

            var truncatedEndTime = currentCaption.EndTime - overrun;
            var duration = truncatedEndTime - currentCaption.StartTime;
            if (duration.TotalMilliseconds < MinimumDurationMs)
            {
                return new Tuple<bool, TimeSpan>(false, TimeSpan.Zero);
            }

            return new Tuple<bool, TimeSpan>(true, truncatedEndTime);
        }

        private static ClosedCaptionsValidationError ValidateCaptionOverlap(ICaptionCue currentCaption, ICaptionCue? previousCaption)
        {
            // A cue starting exactly at the previous end does not overlap it.
            return previousCaption == null || currentCaption.StartTime >= previousCaption.EndTime ? ClosedCaptionsValidationError.NoErrors : ClosedCaptionsValidationError.OverlappingTimeCodes;
        }

        private static ClosedCaptionsValidationError ValidateCaptionOrder(ICaptionCue currentCaption, ICaptionCue? previousCaption)
        {
            // Both start and end must be strictly later than the previous cue's, so a shared start
            // counts as out of order.
            return previousCaption == null || (currentCaption.StartTime > previousCaption.StartTime && currentCaption.EndTime > previousCaption.EndTime) ? ClosedCaptionsValidationError.NoErrors : ClosedCaptionsValidationError.CaptionsOutOfOrder;
        }

        private static ClosedCaptionsValidationError ValidateTimeCodes(ICaptionCue captionCue)
        {
            // End must be strictly after start. A zero-length cue also fails the minimum-duration
            // check.
            return captionCue.StartTime >= TimeSpan.Zero && captionCue.EndTime >= TimeSpan.Zero && captionCue.EndTime > captionCue.StartTime ? ClosedCaptionsValidationError.NoErrors : ClosedCaptionsValidationError.InvalidTimeCodes;
        }
    }
}
