/*
 * Describes the document properties of a package. Most of them are strings; the three dates are
 * nullable.
 */
using System;

namespace Zaldaren.DataModel.Package
{
    public interface IPackageProperties
    {
        string Category { get; set; }

        string ContentStatus { get; set; }

        string ContentType { get; set; }

        /// <summary>
        /// Created, LastPrinted and Modified are DateTime?, so null can stand for a date that is
        /// not set.
        /// </summary>
        DateTime? Created { get; set; }

        string Creator { get; set; }

        string Description { get; set; }

        string Identifier { get; set; }

        string Keywords { get; set; }

        string Language { get; set; }

        string LastModifiedBy { get; set; }

        DateTime? LastPrinted { get; set; }

        DateTime? Modified { get; set; }

        string Revision { get; set; }

        string Subject { get; set; }

        string Title { get; set; }

        string Version { get; set; }
    }
}
