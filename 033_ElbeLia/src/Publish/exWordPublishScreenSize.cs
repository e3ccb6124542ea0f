/*
 * Two Word publish screen sizes. Medium is the default value.
 */
namespace ElbeLia.Publish;

public enum exWordPublishScreenSize
{
    Medium,
    Large
}
