using System;
using System.Linq;
using Xunit;
using Zaldaren.ClosedCaptions;

namespace Zaldaren.Tests.Foundation
{
    public sealed class ClosedCaptionsValidatorTests
    {
        private static readonly ClosedCaptionsFileSource ExternalFile = new ClosedCaptionsFileSource(ClosedCaptionsAuthoringTool.Unknown);

        [Fact]
        public void OrderedCaptionsWithinTheMediaAreAllValid()
        {
            var captions = new[]
            {
                new CaptionCue(TimeSpan.FromSeconds(0), TimeSpan.FromSeconds(2), "Hello"),
                new CaptionCue(TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(4), "World"),
            };

            var result = new ClosedCaptionsValidator().ValidateClosedCaptions(captions, ExternalFile, TimeSpan.FromSeconds(10));

            Assert.Equal(2, result.ValidCaptions.Count);
            Assert.Empty(result.InvalidCaptions);
        }

        [Fact]
        public void OverlappingAndTooShortCaptionsAreReportedUnderTheirErrors()
        {
            var first = new CaptionCue(TimeSpan.FromSeconds(0), TimeSpan.FromSeconds(3), "First");
            var overlapping = new CaptionCue(TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(5), "Overlapping");
            var tooShort = new CaptionCue(TimeSpan.FromSeconds(6), TimeSpan.FromMilliseconds(6100), "Short");

            var result = new ClosedCaptionsValidator().ValidateClosedCaptions(new[] { first, overlapping, tooShort }, ExternalFile, TimeSpan.FromSeconds(10));

            Assert.Single(result.ValidCaptions);
            Assert.Same(overlapping, result.InvalidCaptions[ClosedCaptionsValidationError.OverlappingTimeCodes].Single());
            Assert.Same(tooShort, result.InvalidCaptions[ClosedCaptionsValidationError.BelowMinimumDuration].Single());
        }
    }
}
