/*
 * Five badge kinds. None is last with value 4, so default(FeatureBadgeType) is New.
 */
namespace Zaldaren.Model;

public enum FeatureBadgeType
{
    New,
    Beta,
    AiNew,
    Labs,
    None
}
