using System;
namespace Zaldaren.CloudProjects;

/// <summary>The definition of a project the application creates blank from a cloud project's management page.</summary>
public sealed record CloudProjectCreation
{
    /// <summary>Gets the time recorded as when the project was created.</summary>
    public DateTimeOffset CreatedAt { get; init; }
}
