/*
 * Checks the two template paths before building the project that opens them. Each must be
 * non-empty and end in .story, compared case-insensitively; otherwise an InvalidOperationException
 * with a localized message is thrown.
 */
using System;
using System.IO;
using ElbeLia.Packaging.Templates.Model;
using StorylineProperties = ElbeLia.Properties;

namespace ElbeLia.Packaging.Templates.ViewModel
{
    internal sealed class MultipleAspectRatioTemplateProjectFactory : IMultipleAspectRatioTemplateProjectFactory
    {
        private const string StorylineFileExtension = ".story";

        public IMultipleAspectRatioTemplateProject Create(string fourByThreePath, string sixteenByNinePath)
        {
            // Example: Deck.STORY lowercases to .story and passes, while Deck.pptx or an empty
            // path fails. The 4:3 path is checked first, so when both are bad only it is reported.
            if (string.IsNullOrEmpty(fourByThreePath) || !Path.GetExtension(fourByThreePath).ToLowerInvariant().Equals(StorylineFileExtension))
            {
                throw new InvalidOperationException(string.Format(StorylineProperties.Resources.InvalidFileSelection, StorylineProperties.Resources.FourByThree, fourByThreePath, StorylineFileExtension));
            }

            if (string.IsNullOrEmpty(sixteenByNinePath) || !Path.GetExtension(sixteenByNinePath).ToLowerInvariant().Equals(StorylineFileExtension))
            {
                throw new InvalidOperationException(string.Format(StorylineProperties.Resources.InvalidFileSelection, StorylineProperties.Resources.SixteenByNine, sixteenByNinePath, StorylineFileExtension));
            }

            return new StorylineMultipleAspectRatioTemplateProject(fourByThreePath, sixteenByNinePath);
        }
    }
}
