using DocumentFormat.OpenXml;
using A = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;
using ElbeLia.Import.PowerPoint.OpenXml;
using ElbeLia.Import.PowerPoint.Colors;

namespace ElbeLia.Import.PowerPoint.Themes;

/// <summary>
/// Addresses both <a:fillRef> element in shape styles, and <p:bgRef> element in background element in slide, slide layout, and slide master, e.g. 'fillRef' and 'bgRef' below:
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
/// Or:
/// <code><![CDATA[
/// <p:bg>
///   <p:bgRef idx="1002">
///     <a:schemeClr val="bg1" />
///   </p:bgRef>
/// </p:bg>
/// ]]></code>
/// </summary>
internal record ThemelikeFillReference
{
    private ThemelikeFillReference(int? fillIndex, int? backgroundFillIndex, ColorImport? replaceColorImport)
    {
        FillIndex = fillIndex;
        BackgroundFillIndex = backgroundFillIndex;
        ReplaceColorImport = replaceColorImport;
    }

    public int? FillIndex { get; }

    public int? BackgroundFillIndex { get; }

    public ColorImport? ReplaceColorImport { get; }

    public static ThemelikeFillReference? FromFillReference(A.FillReference? reference)
    {
        if (reference is null)
        {
            return null;
        }
        var index = reference.Index.Nullable();
        return FromReferenceAndIndex(reference, index);
    }
    
    public static ThemelikeFillReference? FromBackgroundStyleReference(P.BackgroundStyleReference? reference)
    {
        if (reference is null)
        {
            return null;
        }
        var index = reference.Index.Nullable();
        return FromReferenceAndIndex(reference, index);
    }

    /// <summary>
    /// Index values below 1000 select a fill style; values of 1000 or more select a background fill
    /// at index minus 1000, e.g. 1002 gives background index 2. Only one of the two indexes is ever
    /// set.
    /// </summary>
    private static ThemelikeFillReference? FromReferenceAndIndex(OpenXmlElement reference, uint? index)
    {
        // The replacement colour comes from the first child only, as with effect references.
        var replaceColorImport = reference.HasChildren ? ColorImport.FromColorChoiceElement(reference.FirstChild!) : null;
        if (index is not null)
        {
            if (index.Value < 1000U)
            {
                return new((int) index.Value, null, replaceColorImport);
            }
            return new(null, (int) index.Value - 1000, replaceColorImport);
        }
        // Without an index the reference is dropped entirely, including any replacement colour.
        return null;
    }
}
