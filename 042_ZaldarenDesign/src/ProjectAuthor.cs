namespace Zaldaren.Design;

/// <summary>
/// The project's author details (name, website, email) as the project metadata hands them out;
/// reads and writes go to the project's own author properties.
/// </summary>
internal sealed class ProjectAuthor(Project project) : Zaldaren.Model.IProjectAuthor
{
    public string Name
    {
        get => project.AuthorName;
        set => project.AuthorName = value;
    }

    public string WebsiteAddress
    {
        get => project.AuthorWebsite;
        set => project.AuthorWebsite = value;
    }

    public string EmailAddress
    {
        get => project.AuthorEmail;
        set => project.AuthorEmail = value;
    }
}
