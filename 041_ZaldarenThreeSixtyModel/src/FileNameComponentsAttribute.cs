/*
 * Field-only attribute that stores a list of file name parts. AllowMultiple lets one field carry
 * several such lists, and the params array is kept as passed.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Model;

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
sealed class FileNameComponentsAttribute : Attribute
{
    readonly string[] fileNameComponents;

    public IEnumerable<string> FileNameComponents => fileNameComponents;

    public FileNameComponentsAttribute(params string[] fileNameComponents)
    {
        this.fileNameComponents = fileNameComponents;
    }
}
