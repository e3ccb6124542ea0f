using A = DocumentFormat.OpenXml.Drawing;
using ElbeLia.Import.PowerPoint.Colors;
using ElbeLia.Import.PowerPoint.OpenXml;

namespace ElbeLia.Import.PowerPoint.Themes;

/// <summary>
/// Addressed the <a:effectRef> element in shape styles, e.g. 'effectRef' below:
/// <code><![CDATA[
/// <p:style>
///   <a:lnRef idx="1">
///     <a:schemeClr val="accent3" />
///   </a:lnRef>
///   <a:fillRef idx="2">
///     <a:schemeClr val="accent1">
///       <a:shade val="50000" />
///       </> a:schemeClr
///     </> a:fillRef
///   <a:effectRef idx="1">
///     <a:schemeClr val="accent1" />
///   </a:effectRef>
///   <a:fontRef idx="minor">
///     <a:schemeClr val="lt1" />
///   </a:fontRef>
/// </p:style>
/// ]]></code>
/// </summary>
internal class ThemelikeEffectReference : ThemelikeSimpleReference
{
    /// <summary>
    /// Returns null only for a missing element; a missing idx becomes index 0.
    /// </summary>
    public static ThemelikeEffectReference? FromEffectReference(A.EffectReference? reference)
    {
        if (reference is null)
        {
            return null;
        }
        var index = (int) (reference.Index.Nullable() ?? 0U);
        // Only the first child is read as the replacement colour; any other children are ignored.
        var replaceColorImport = reference.HasChildren ? ColorImport.FromColorChoiceElement(reference.FirstChild!) : null;
        return new(index, replaceColorImport);
    }

    private ThemelikeEffectReference(int index, ColorImport? replaceColorImport) : base(index, replaceColorImport)
    {
    }
}
