/*
 * Holds why publishing is denied; the constants give known reason strings to compare DenialReason
 * with.
 */
namespace Zaldaren.ThreeSixty.Model;

public class ReviewStackCanPublish
{
    public string DenialReason { get; set; }

    public const string AccessDenied = "access_denied";

    public const string SoftDeleted = "soft_deleted";

    public const string Unowned = "unowned";
}
