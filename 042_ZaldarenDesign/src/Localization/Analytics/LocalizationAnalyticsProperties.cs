/*
 * Defines constant string keys for localization analytics properties; the values mix snake_case
 * and camelCase spellings, so compare them exactly.
 */
namespace Zaldaren.Design.Localization.Analytics;

public static class LocalizationAnalyticsProperties
{
  public const string PublishInstanceId = "publish_instance_id";
  public const string ProjectId = "project_id";
  public const string CourseText = "courseText";
  public const string Audio = "audio";
  public const string Video = "video";
  public const string Image = "image";
}
