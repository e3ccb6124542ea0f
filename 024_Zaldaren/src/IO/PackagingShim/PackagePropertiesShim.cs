using System;
using Zaldaren.Package;
using Opc = System.IO.Packaging;

namespace Zaldaren.IO.PackagingShim;

internal sealed class PackagePropertiesShim : IPackageProperties
{
    private readonly Opc.PackageProperties properties;

    public PackagePropertiesShim(Opc.PackageProperties properties) => this.properties = properties;

    public string Category { get => properties.Category; set => properties.Category = value; }
    public string ContentStatus { get => properties.ContentStatus; set => properties.ContentStatus = value; }
    public string ContentType { get => properties.ContentType; set => properties.ContentType = value; }
    public DateTime? Created { get => properties.Created; set => properties.Created = value; }
    public string Creator { get => properties.Creator; set => properties.Creator = value; }
    public string Description { get => properties.Description; set => properties.Description = value; }
    public string Identifier { get => properties.Identifier; set => properties.Identifier = value; }
    public string Keywords { get => properties.Keywords; set => properties.Keywords = value; }
    public string Language { get => properties.Language; set => properties.Language = value; }
    public string LastModifiedBy { get => properties.LastModifiedBy; set => properties.LastModifiedBy = value; }
    public DateTime? LastPrinted { get => properties.LastPrinted; set => properties.LastPrinted = value; }
    public DateTime? Modified { get => properties.Modified; set => properties.Modified = value; }
    public string Revision { get => properties.Revision; set => properties.Revision = value; }
    public string Subject { get => properties.Subject; set => properties.Subject = value; }
    public string Title { get => properties.Title; set => properties.Title = value; }
    public string Version { get => properties.Version; set => properties.Version = value; }
}
