/*
 * Copies one slide of a template into an object that can cross a serialization boundary. The
 * constructor copies the slide's fields, wraps the thumbnail and each filter value in their own
 * serializable types, and keeps a reference to the owning template. That template reference is
 * written and read by hand under a fixed key in GetObjectData and in the serialization
 * constructor. Two slides are equal when their Ids match, ignoring case, and their owning
 * templates are equal; GetHashCode combines the same two inputs.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model.Internal;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// Serializable version of <see cref="ISlideMeta" />.
    /// </summary>
    [Serializable]
    public sealed class SlideMeta : SerializableBase, ISlideMeta
    {
        /// <summary>
        /// The key under which the template reference is stored. GetObjectData and the
        /// serialization constructor must use the same key.
        /// </summary>
        private const string TemplateValueName = "5FA7EB690AA24C8F9A71894C4CAE909F";
        private readonly ITemplateMeta templateMeta;

        /// <summary>Constructs <see cref="SlideMeta" />.</summary>
        /// <param name="templateMeta">The parent template.</param>
        /// <param name="slideMeta">The configuration used to instantiate the type.</param>
        public SlideMeta(ITemplateMeta templateMeta, ISlideMeta slideMeta)
        {
            // TemplateMeta passes itself here while it is still being constructed, so this
            // constructor only stores the reference and reads nothing from it.
            this.templateMeta = templateMeta;
            Type = slideMeta.Type;
            Id = slideMeta.Id;
            FourThreeId = slideMeta.FourThreeId;
            SixteenNineId = slideMeta.SixteenNineId;
            Name = slideMeta.Name;
            Thumbnail = new ApiAsset(slideMeta.Thumbnail);
            // ToList enumerates the source at once, so later changes to the source's filter values
            // do not reach this copy.
            FilterValues = slideMeta.FilterValues.Select(filterValueReference => new FilterValueReference(filterValueReference)).ToList();
        }

        /// <inheritdoc />
        IContentLibraryPackageMeta IContentLibraryPackageMetaReference.PackageReference => templateMeta;

        /// <inheritdoc cref="ISlideMeta.PackageReference" />
        public ITemplateMeta PackageReference => templateMeta;

        /// <inheritdoc cref="ISlideMeta.Type" />
        public SlideType Type { get; private set; }

        /// <inheritdoc cref="ISlideMeta.Id" />
        public string Id { get; private set; }

        /// <inheritdoc cref="ISlideMeta.FourThreeId" />
        public string FourThreeId { get; private set; }

        /// <inheritdoc cref="ISlideMeta.SixteenNineId" />
        public string SixteenNineId { get; private set; }

        /// <inheritdoc cref="ISlideMeta.Name" />
        public string Name { get; private set; }

        /// <inheritdoc cref="ISlideMeta.Thumbnail" />
        public IApiAsset Thumbnail { get; private set; }

        /// <inheritdoc cref="ISlideMeta.FilterValues" />
        public List<FilterValueReference> FilterValues { get; private set; }

        /// <summary>
        /// Exposes the same list instance through the interface, so items added to the public list
        /// also show up here.
        /// </summary>
        IEnumerable<IFilterValueReference> ISlideMeta.FilterValues => FilterValues;

        private SlideMeta(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The field is readonly, so this constructor is the only place it can be restored. The
            // value is read back as TemplateMeta and cast to the interface.
            templateMeta = (ITemplateMeta)info.GetValue(TemplateValueName, typeof(TemplateMeta))!;
        }

        /// <inheritdoc />
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(TemplateValueName, templateMeta);
        }

        /// <inheritdoc />
        public override bool Equals(object? obj)
        {
            return Equals(obj as ISlideMeta);
        }

        /// <inheritdoc />
        public bool Equals(ISlideMeta? other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Ids "Slide1" and "SLIDE1" compare equal, but both objects must also report equal
            // package references.
            return Id.Equals(other.Id, StringComparison.OrdinalIgnoreCase)
                && PackageReference.Equals(other.PackageReference);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                // Uses the same case-insensitive comparer as Equals so that equal slides hash
                // alike; unchecked lets the multiplication wrap. Example: a template hash of 2 and
                // an Id hash of 5 give 2 * 397 = 794, and 794 ^ 5 = 799.
                return ((templateMeta is not null ? templateMeta.GetHashCode() : 0) * 397) ^ (Id is not null ? StringComparer.OrdinalIgnoreCase.GetHashCode(Id) : 0);
            }
        }
    }
}
