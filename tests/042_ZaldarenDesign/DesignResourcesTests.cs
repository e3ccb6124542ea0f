using Xunit;

namespace Zaldaren.Tests.Design
{
    using Resources = Zaldaren.Design.Properties.Resources;

    /// <summary>The design part's strings as its ribbon, menus and prompts read them.</summary>
    public sealed class DesignResourcesTests
    {
        // A label and a message read back the text the resource class documents for them.
        [Fact]
        public void ALabelAndAMessageReadTheirDocumentedText()
        {
            Assert.Equal("Reverse Direction", Resources.ReversePathDirection);
            Assert.Equal("You are about to replace the audio for the \"{0}\" slide. Do you want to continue?", Resources.ReplaceAudioConfirmationText);
        }
    }
}
