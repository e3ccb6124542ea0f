namespace ElbeLia.Packaging.Templates.Model;

/// <summary>
/// The 4:3 and 16:9 story files of a template, opened under the program's own project rules.
/// </summary>
internal sealed class StorylineMultipleAspectRatioTemplateProject : MultipleAspectRatioTemplateProjectBase
{
    public StorylineMultipleAspectRatioTemplateProject(string fourThreeStoryFilePath, string sixteenNineStoryFilePath)
        : base(fourThreeStoryFilePath, sixteenNineStoryFilePath, new StorylineProjectRules())
    {
    }
}
