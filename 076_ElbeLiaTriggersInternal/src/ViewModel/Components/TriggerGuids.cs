/*
 * Holds the fixed guids used as identities for items that stand for no object of their own, such
 * as key presses, scripts, quiz results, project actions and unassigned slots. Since trigger items
 * compare by Guid alone, any two items that use the same one of these guids are equal.
 */
using System;

namespace ElbeLia.Triggers.Internal.ViewModel.Components;

internal static class TriggerGuids
{
    public static readonly Guid CloseWindow = new("03812DA3-EBBB-4B9E-8B30-2348D71DDFA3");
    public static readonly Guid Course = new("9CD7BB9D-2788-4027-8223-C90B50878808");
    public static readonly Guid ExecuteJavaScriptGuid = new("6226CD88-50BD-48FC-A826-F218BE84DA2A");
    public static readonly Guid JumpToFileGuid = new("856AA758-36CF-48F7-8241-90905F5572EC");
    public static readonly Guid JumpToNextScene = new("6B3F3D07-4005-498B-B8DB-D9561AF0D3E1");
    public static readonly Guid JumpToNextSlide = new("11E1645E-D82D-4BD1-BD53-CD21D87EAC69");
    public static readonly Guid JumpToPreviousScene = new("2B267DC2-098C-4C4F-B1DB-3EE17CCC0CF4");
    public static readonly Guid JumpToPreviousSlide = new("BD10A59C-7890-47E4-9216-D2858D16E74B");
    public static readonly Guid KeyPressGuid = new("99A00C97-C1D9-44EE-9506-068734ABB3BE");
    public static readonly Guid Results = new("E6B5FC28-90DB-4532-BB9D-3C83F40B94DB");
    public static readonly Guid SendEmailGuid = new("79AAF1D7-5D77-4DC8-9BD8-9ECF88D0F707");
    /// <summary>
    /// Every item built as unassigned ends up with this guid, whatever guid was passed in.
    /// </summary>
    public static readonly Guid UnassignedObjectGuid = new("F4B7C725-2653-4CF1-A346-0C999FF0F4AA");
}
