/*
 * Base for collection entries. Each new instance gets a fresh random identifier and version
 * identifier, and the explicit IIdentifiableModel.Id exposes the identifier as a plain Guid.
 */
using System;
using System.Xml.Linq;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design;

public abstract class CollectionItemModel : ModelCompositeElement, IIdentifiableModel
{
    Guid IIdentifiableModel.Id => Guid.Value;

    [Schema("g")] 
    public GuidValue Guid { get; set; } = System.Guid.NewGuid();

    [Schema("verG")] 
    public GuidValue VersionGuid { get; set; } = System.Guid.NewGuid();

    protected CollectionItemModel() { }

    protected CollectionItemModel(XElement element) : base(element) { }
}
