/*
 * A serializable record that carries the project file, title, id, slides and review response for a
 * backup.
 */
using System;
using System.Security.Cryptography;

namespace Zaldaren.ThreeSixty.Model;

[Serializable]
public record BackupArgs
{
    public string? ProjectFile { get; set; }
    public ReviewResponseArgs? ReviewResponse { get; set; }
    public string? ProjectTitle { get; set; }
    public string? ProjectId { get; set; }
    public string? Slides { get; set; }
}
