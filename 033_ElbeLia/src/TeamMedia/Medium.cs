/*
 * Serializable record describing a stored medium and its assets. Find returns the first asset
 * whose quality preset matches, or the default value when none does; a null Assets array throws.
 */
using System;
using System.Linq;

namespace ElbeLia.TeamMedia;

[Serializable]
public record Medium
{
  public string Id { get; set; }
  public Asset[] Assets { get; set; }
  public string Title { get; set; }
  public string Description { get; set; }
  public MediaType Type { get; set; }
  public string AltText { get; set; }
  public string FolderId { get; set; }
  public string AuthorUserId { get; set; }
  public DateTime CreatedAt { get; set; }
  public Uri UploadUrl { get; set; }
  public int UsageCount { get; set; }

  public Asset Find(QualityPreset preset)
  {
    return Assets.FirstOrDefault(a => a.QualityPreset == preset);
  }
}
