/*
 * Lists the output shapes a summary response can take.
 */
namespace Zaldaren.ThreeSixty.Model
{
    public enum AiConnectSummaryResponseOutputType
    {
        Paragraph,
        List,
        CustomText,
        ReferencePages
    }
}
