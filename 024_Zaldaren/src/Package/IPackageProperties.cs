using System;

namespace Zaldaren.Package;

/// <summary>
/// Core document properties of the package; every value is nullable and may be absent on read.
/// </summary>
public interface IPackageProperties
{
    /// <summary>Get and set the category property of this package.</summary>
    string Category { get; set; }

    /// <summary>Get and set the content status property of this package.</summary>
    string ContentStatus { get; set; }

    /// <summary>Get and set the content type property of this package.</summary>
    string ContentType { get; set; }

    /// <summary>Get and set the created time property of this package.</summary>
    DateTime? Created { get; set; }

    /// <summary>Get and set the creator property of this package.</summary>
    string Creator { get; set; }

    /// <summary>Get and set the description property of this package.</summary>
    string Description { get; set; }

    /// <summary>Get and set the identifier property of this package.</summary>
    string Identifier { get; set; }

    /// <summary>Get and set the keywords property of this package.</summary>
    string Keywords { get; set; }

    /// <summary>Get and set the language property of this package.</summary>
    string Language { get; set; }

    /// <summary>Get and set the last modified by property of this package.</summary>
    string LastModifiedBy { get; set; }

    /// <summary>Get and set the last printed property of this package.</summary>
    DateTime? LastPrinted { get; set; }

    /// <summary>Get and set the modified property of this package.</summary>
    DateTime? Modified { get; set; }

    /// <summary>Get and set the revision property of this package.</summary>
    string Revision { get; set; }

    /// <summary>Get and set the subject property of this package.</summary>
    string Subject { get; set; }

    /// <summary>Get and set the title property of this package.</summary>
    string Title { get; set; }

    /// <summary>Get and set the version property of this package.</summary>
    string Version { get; set; }
}
