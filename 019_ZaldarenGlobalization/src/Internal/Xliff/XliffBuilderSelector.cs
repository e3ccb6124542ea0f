using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Zaldaren.Configuration;
using Zaldaren.Globalization.Properties;
using Autofac;
using Autofac.Core;
using Resources = Zaldaren.Globalization.Properties.Resources;

namespace Zaldaren.Globalization.Internal.Xliff;

/// <summary>
///     Provides a static factory to create a <see cref="IXliffBuilder" /> based on desired or actual XLIFF conformance
///     level.
/// </summary>
public static class XliffBuilderSelector
{
    /// <summary>
    ///     Creates a <see cref="IXliffBuilder" /> with the requested XLIFF conformance level. This is used when creating new
    ///     XLIFF files.
    /// </summary>
    public static IXliffBuilder Resolve(XliffVersion xliffVersion) => ContainerFactoryBase.Container.ResolveKeyed<IXliffBuilder>(xliffVersion);

    /// <summary>
    ///     Creates a <see cref="IXliffBuilder" /> that matches the XLIFF conformance level of the XLIFF file at the specified
    ///     file name. This is used when loading XLIFF files.
    /// </summary>
    /// <exception cref="TranslationException">
    ///     This exception is thrown when the XLIFF version is not supported or the XLIFF is
    ///     malformed.
    /// </exception>
    public static IXliffBuilder Resolve(string fileName)
    {
        // Both load failures and version problems are reported as TranslationException with the
        // same format string, so callers need only one catch.
        XDocument xDocument;
        try
        {
            xDocument = XDocument.Load(fileName);
        }
        catch (Exception e) when (e is XmlException or IOException)
        {
            throw new TranslationException(string.Format(Properties.Resources.UnsupportedXliffFileX, e.Message), e);
        }
        // The root must carry exactly one "version" attribute; a missing root, no attribute or
        // several attributes all count as unsupported.
        XAttribute[]? xliffVersion = xDocument.Root?.Attributes("version").ToArray();
        if (xliffVersion is not [var versionAttribute])
        {
            throw new TranslationException(string.Format(Properties.Resources.UnsupportedXliffFileX, Properties.Resources.UnsupportedXliffVersion));
        }
        // Only the literal values "1.2" and "2.0" are accepted; "2" or "1.2.0" are rejected.
        XliffVersion version = versionAttribute.Value switch
        {
            "1.2" => XliffVersion.V1_2,
            "2.0" => XliffVersion.V2_0,
            _ => throw new TranslationException(string.Format(Properties.Resources.UnsupportedXliffFileX, Properties.Resources.UnsupportedXliffVersion))
        };
        try
        {
            // A version that parses but has no keyed builder registered is reported as unsupported
            // rather than as a container error.
            return ContainerFactoryBase.Container.ResolveKeyed<IXliffBuilder>(version);
        }
        catch (DependencyResolutionException)
        {
            throw new TranslationException(string.Format(Properties.Resources.UnsupportedXliffFileX, Properties.Resources.UnsupportedXliffVersion));
        }
    }
}
