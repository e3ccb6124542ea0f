using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Zaldaren.Package;

namespace Zaldaren.IO.PackagingShim;

/// <summary>
/// The package's extended properties part (docProps/app.xml): read when first asked for, written
/// back when the package is flushed or closed after a change.
/// </summary>
internal sealed class ExtendedFileProperties : IExtendedFileProperties
{
    private const string RelationshipType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/extended-properties";
    private const string PartContentType = "application/vnd.openxmlformats-officedocument.extended-properties+xml";
    private static readonly XNamespace Ns = "http://schemas.openxmlformats.org/officeDocument/2006/extended-properties";
    private static readonly Uri PartUri = new Uri("/docProps/app.xml", UriKind.Relative);

    private readonly IPersistedPackage package;
    private readonly XDocument document;
    private bool changed;

    public ExtendedFileProperties(IPersistedPackage package)
    {
        this.package = package;
        var relationship = package.GetRelationshipsByType(RelationshipType).FirstOrDefault();
        if (relationship != null && package.PartExists(relationship.TargetUri))
        {
            using var stream = package.GetPart(relationship.TargetUri).GetStream(FileMode.Open, FileAccess.Read);
            document = XDocument.Load(stream);
        }
        else
        {
            document = new XDocument(new XElement(Ns + "Properties"));
        }
    }

    public string Company { get => Get(nameof(Company)); set => Set(nameof(Company), value); }

    public string Application { get => Get(nameof(Application)); set => Set(nameof(Application), value); }

    public string AppVersion { get => Get(nameof(AppVersion)); set => Set(nameof(AppVersion), value); }

    public void Save()
    {
        if (!changed)
        {
            return;
        }

        var relationship = package.GetRelationshipsByType(RelationshipType).FirstOrDefault();
        Uri partUri = relationship?.TargetUri ?? PartUri;
        IPackagePart part = package.PartExists(partUri) ? package.GetPart(partUri) : package.CreatePart(partUri, PartContentType);
        if (relationship == null)
        {
            package.CreateRelationship(partUri, TargetMode.Internal, RelationshipType);
        }

        using (var stream = part.GetStream(FileMode.Create, FileAccess.Write))
        {
            document.Save(stream);
        }

        changed = false;
    }

    private string Get(string name) => document.Root.Element(Ns + name)?.Value;

    private void Set(string name, string value)
    {
        document.Root.SetElementValue(Ns + name, value);
        changed = true;
    }
}
