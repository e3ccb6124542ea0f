/*
 * Field-only attribute that stores a single file name, exposed read-only through FileName.
 */
using System;

namespace Zaldaren.ThreeSixty.Model;

[AttributeUsage(AttributeTargets.Field)]
sealed class FileNameAttribute : Attribute
{
    readonly string fileName;

    public string FileName => fileName;

    public FileNameAttribute(string fileName)
    {
        this.fileName = fileName;
    }
}
