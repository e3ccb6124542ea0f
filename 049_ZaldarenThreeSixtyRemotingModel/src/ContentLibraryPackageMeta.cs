using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// A serializable copy of a content library package's metadata; the package refers to itself.
    /// </summary>
    [Serializable]
    public abstract class ContentLibraryPackageMeta : PackageMeta, IContentLibraryPackageMeta
    {
        public List<FilterValueReference> Filters { get; private set; }

        public bool AutoInstall { get; private set; }

        public bool IsAvailableInTrial { get; private set; }

        public new Uri Url { get; private set; }

        IContentLibraryPackageMeta IContentLibraryPackageMetaReference.PackageReference => this;

        public IEnumerable<IFilterValueReference> FilterValues => Filters;

        protected ContentLibraryPackageMeta(IContentLibraryPackageMeta contentLibraryPackageMeta) : base(contentLibraryPackageMeta)
        {
            Filters = contentLibraryPackageMeta.FilterValues.Select(filterValueReference => new FilterValueReference(filterValueReference)).ToList();
            AutoInstall = contentLibraryPackageMeta.AutoInstall;
            IsAvailableInTrial = contentLibraryPackageMeta.IsAvailableInTrial;
            Url = contentLibraryPackageMeta.Url;
        }

        protected ContentLibraryPackageMeta(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // no-op
        }

        public bool Equals(IContentLibraryPackageMeta other)
        {
            return base.Equals(other);
        }
    }
}
