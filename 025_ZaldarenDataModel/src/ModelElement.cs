/*
 * Base class of the XML-backed data model. Each element can hold a raw XElement and parse it
 * lazily, keep typed attributes plus attributes it does not recognise, link to its parent and
 * siblings, and write itself back out. Assigning InnerElement runs MakeSureParsed, which clears
 * the field through Load and then calls ReadXElement, so most types parse at once. A type whose
 * MakeSureParsed does nothing keeps the raw element, and CreateXElement returns that element
 * untouched. CreateXElement runs its steps in this order: an optional override function, the
 * participant's veto and preparation, media and feature registration with the writer, then
 * attributes and content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Zaldaren.Configuration;
using Zaldaren.DataModel.Package;
using Zaldaren.DataModel.Properties;
using Zaldaren.DataModel.SimpleTypes;
using Autofac;

namespace Zaldaren.DataModel
{
    using System.Xml.Linq;

    public abstract class ModelElement : ICloneable
    {
        /// <summary>
        /// Raw XML waiting to be parsed, null once parsed; for ModelUnknownElement it stays set
        /// because its MakeSureParsed does nothing.
        /// </summary>
        private XElement innerElement;
        /// <summary>
        /// Attributes whose names match no known attribute of this element, kept so they can be
        /// written back out when the writer accepts unknown content.
        /// </summary>
        private List<XAttribute> extendedAttributes = new List<XAttribute>();

        protected ModelElement()
        {
            // Per-type attribute and child metadata comes from the shared PackageCache first,
            // because SetDefaultAttributesValues and parsing both read it.
            ElementData = PackageCache.Cache.ParseElementData(this);
            SetDefaultAttributesValues();
        }

        protected ModelElement(XElement element)
        {
            ElementData = PackageCache.Cache.ParseElementData(this);
            SetDefaultAttributesValues();
            // Set last, because the setter parses at once; ReadXElement therefore runs inside the
            // base constructor, before any derived constructor body.
            InnerElement = element;
        }

        private void SetDefaultAttributesValues()
        {
            // Only required attributes that are still null get a fresh value from CreateNew;
            // optional attributes stay unset.
            foreach (var defaultConstructorAttribute in ElementData.RawAttributes.Where(attribute => attribute.GetValue(this) == null && attribute.IsRequired))
            {
                defaultConstructorAttribute.SetValue(this, defaultConstructorAttribute.CreateNew());
            }
        }

        public abstract bool HasChildren { get; }

        /// <summary>
        /// Called by Load after InnerElement has been cleared; implementations fill attributes and
        /// content from the given XML.
        /// </summary>
        protected internal abstract void ReadXElement(XElement element, Zaldaren.Package.IModelWriterContext context = null);

        public abstract void RemoveAllChildren();

        protected abstract ModelElement CloneModel(bool deep);

        public virtual string LocalName => ElementData.Info.Schema.Tag;

        /// <summary>
        /// True when no raw XElement is pending, which also holds for an element that was never
        /// given XML.
        /// </summary>
        protected bool Parsed => InnerElement == null;

        public XElement InnerElement
        {
            get =>
                this.innerElement;
            set
            {
                // A non-null value is parsed straight away through MakeSureParsed, and Load then
                // sets this field back to null; assigning null only clears it.
                this.innerElement = value;
                if (innerElement != null)
                {
                    MakeSureParsed();
                }
            }
        }

        internal ElementData ElementData { get; }
        /// <summary>
        /// Typed attribute entries bound to this instance, read without forcing a parse, unlike
        /// Attributes below.
        /// </summary>
        internal ElementPropertyCollection<SimpleType> RawAttributes => ElementData.RawAttributes.WrapElement(this);
        internal ElementPropertyCollection<SimpleType> Attributes
        {
            get
            {
                MakeSureParsed();
                return this.RawAttributes;
            }
        }

        /// <summary>
        /// Child element entries bound to this instance, read without forcing a parse.
        /// </summary>
        internal ElementPropertyCollection<ModelElement> RawElements => ElementData.RawElements.WrapElement(this);

        internal virtual void AddMediaReferences(ISet<Guid> mediaReferences)
        {
        }

        internal virtual void AddMediaReferences(ISet<string> mediaReferences)
        {
        }

        /// <summary>
        /// Registers each string reference with the writer, then each Guid reference, adding the
        /// string the writer returns for a Guid to the set; subclasses fill both sets through the
        /// virtual overloads above.
        /// </summary>
        private ISet<string> AddMediaReferences(Zaldaren.Package.IModelWriter writer)
        {
            var strings = new HashSet<string>();
            AddMediaReferences(strings);

            foreach (var mediaReference in strings)
            {
                writer.AddMediaReference(mediaReference);
            }

            var media = new HashSet<Guid>();
            AddMediaReferences(media);

            foreach (var mediaReference in media)
            {
                strings.Add(writer.AddMediaReference(mediaReference));
            }

            return strings;
        }

        /// <summary>
        /// The default forwards to the participant, if there is one; subclasses can add their own
        /// names into the same collector.
        /// </summary>
        internal virtual void AddManifestFeatureNames(IModelWriterParticipant modelWriterParticipant) => this.Participant?.AddManifestFeatureNames(modelWriterParticipant);
        
        /// <summary>
        /// Names are collected first and then registered one by one with the collector's writer, so
        /// the collector must carry a writer.
        /// </summary>
        private void WriteManifestFeatureNames(IModelWriterParticipant modelWriterParticipant)
        {
            AddManifestFeatureNames(modelWriterParticipant);

            foreach (var featureName in modelWriterParticipant.ManifestFeatureNames)
            {
                modelWriterParticipant.Writer.AddFeatureReference(featureName);
            }
        }

        public virtual ModelElement FirstChild => null;

        public virtual ModelElement LastChild => null;

        public ModelElement Parent { get; internal set; }

        /// <summary>
        /// Link read by NextSibling, which treats a return to the parent's first child as the end.
        /// </summary>
        internal ModelElement Next { get; set; }

        internal List<XAttribute> ExtendedAttributes
        {
            get
            {
                MakeSureParsed();
                return this.extendedAttributes;
            }
        }

        /// <summary>
        /// Optional hook consulted by CreateXElement and AddAttributesTo; clones receive the same
        /// instance.
        /// </summary>
        public IModelElementPersistenceParticipant Participant { get; set; }

        /// <summary>
        /// When set, CreateXElement returns whatever this function builds and skips every other
        /// output step.
        /// </summary>
        public (object key, Func<Zaldaren.Package.IModelWriter, XElement> action)? GetXElementFunc { get; set; }

        /// <summary>
        /// Uses a collector with no writer, so names are only gathered and nothing is registered.
        /// </summary>
        public virtual ISet<string> GetAllManifestFeatureNames()
        {
            var writerParticipant = new ModelWriterParticipant();

            AddManifestFeatureNames(writerParticipant);

            return writerParticipant.ManifestFeatureNames;
        }

        /// <summary>
        /// Strings and Guids are merged into one set, with each Guid turned into its key by
        /// MediaReferenceKey, so a key equal to an existing string appears only once.
        /// </summary>
        public virtual ISet<string> GetAllMediaReferences()
        {
            var set = new HashSet<string>();
            AddMediaReferences(set);

            var guidSet = new HashSet<Guid>();
            AddMediaReferences(guidSet);
            // Guid.Empty stands for no linked asset, as the writer's own mapping takes it.
            guidSet.Remove(Guid.Empty);

            foreach (var mediaId in guidSet)
            {
                set.Add(mediaId.MediaReferenceKey());
            }

            return set;
        }

        /// <summary>
        /// A null result means the participant vetoed the element and it is left out of the output.
        /// </summary>
        public virtual XElement CreateXElement(Zaldaren.Package.IModelWriter writer = null)
        {
            if (this.GetXElementFunc != null)
            {
                // With no writer passed, one is resolved from the Autofac container, so the
                // function always receives a writer.
                return this.GetXElementFunc.Value.action(writer ?? ContainerFactoryBase.Container.Resolve<Zaldaren.Package.IModelWriter>());
            }

            if (this.Participant != null && this.Participant.CanPersist(this) == false)
            {
                return null;
            }
            
            var writerParticipant = new ModelWriterParticipant(writer);

            this.Participant?.Prepare(this, writer);
            
            // Media and feature registration happen only when there is a writer, and they happen
            // even when the raw element is returned below.
            if (writer != null)
            {
                AddMediaReferences(writer);
                WriteManifestFeatureNames(writerParticipant);
            }

            // An unparsed element is returned as the same XElement instance, not a copy, so later
            // changes to that instance show up in the output.
            if (Parsed == false)
            {
                return this.InnerElement;
            }

            var element = new XElement(LocalName);
            AddAttributesTo(element, writer);
            AddContentTo(element, writerParticipant);

            this.Participant?.AddContent(this, element, writer);

            return element;
        }

        protected void Load(XElement element, Zaldaren.Package.IModelWriterContext context = null)
        {
            // Cleared before reading so the setter does not parse a second time and Parsed becomes
            // true; ReadXElement then fills the element.
            this.InnerElement = null;
            this.ReadXElement(element, context);
        }

        /// <summary>
        /// Returns true whenever the name matches a known attribute, even if CanSetAttribute
        /// refuses the value, so such an attribute is dropped instead of being kept as extended. A
        /// false result sends the attribute to ExtendedAttributes. A missing value is created with
        /// CreateNew before its InnerText is set from the XML string.
        /// </summary>
        protected virtual bool TrySetFixedAttribute(XAttribute attr)
        {
            if (ElementData.RawAttributes.Any())
            {
                var attributeEntry = RawAttributes[attr.Name];
                if (attributeEntry.IsNil == false)
                {
                    if (CanSetAttribute(attributeEntry))
                    {
                        if (attributeEntry.HasValue == false)
                        {
                            attributeEntry.SetValue(attributeEntry.Property.CreateNew());
                        }

                        attributeEntry.Value.InnerText = attr.Value;
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Hook that lets subclasses refuse values for particular attributes while loading.
        /// </summary>
        internal virtual bool CanSetAttribute(ElementPropertyCollection<SimpleType>.PropertyEntry entry) =>
            true;

        /// <summary>
        /// Unlike the XAttribute overload, a refusal by CanSetAttribute returns false here; the
        /// entry is looked up by the source property's name.
        /// </summary>
        internal virtual bool TrySetFixedAttribute(ElementPropertyCollection<SimpleType>.PropertyEntry entry)
        {
            if (ElementData.RawAttributes.Any())
            {
                var attributeEntry = RawAttributes[entry.Property.Name];
                if (CanSetAttribute(attributeEntry) && attributeEntry.IsNil == false)
                {
                    if (attributeEntry.HasValue == false)
                    {
                        attributeEntry.SetValue(attributeEntry.Property.CreateNew());
                    }

                    attributeEntry.Value.InnerText = (string)entry.Value;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Each attribute is offered to TrySetFixedAttribute, and any attribute it does not claim
        /// is appended to ExtendedAttributes. Reading ExtendedAttributes calls MakeSureParsed,
        /// which returns at once here because Load has already cleared InnerElement.
        /// </summary>
        protected void LoadAttributes(XElement element)
        {
            if (element.HasAttributes)
            {
                foreach (var attr in element.Attributes())
                {
                    if (!TrySetFixedAttribute(attr))
                    {
                        ExtendedAttributes.Add(attr);
                    }
                }
            }
        }

        /// <summary>
        /// Copies only known attributes that hold a value, matched by property name. The source's
        /// extended attributes are not taken, and attributes the source lacks keep their current
        /// values here.
        /// </summary>
        protected void LoadAttributes(ModelElement element)
        {
            // Reading HasAttributes parses the source first.
            if (element.HasAttributes)
            {
                foreach (var attr in element.Attributes)
                {
                    if (attr.HasValue)
                    {
                        TrySetFixedAttribute(attr);
                    }
                }
            }
        }

        /// <summary>
        /// Checks if a attribute should be added to the output, but does not check for specific circumstances,
        /// such as the output being file or not; whether the content is unknown; or whether is has content.
        /// </summary>
        internal virtual bool CanAddAttribute(ElementPropertyCollection<SimpleType>.PropertyEntry attr, Zaldaren.Package.IModelWriter writer) => true;

        /// <summary>
        /// Writes nothing for an unparsed element, because CreateXElement returns that element's
        /// raw XML instead.
        /// </summary>
        internal virtual void AddAttributesTo(XElement element, Zaldaren.Package.IModelWriter writer)
        {
            if (this.Parsed)
            {
                if (this.HasAttributes)
                {
                    // When writing to a file, an attribute needs a value, IsWriteable(IsRequired)
                    // must be true, the participant (if any) must accept it through
                    // CanPersistAttribute, and CanAddAttribute must agree. Otherwise only the
                    // value and IsWriteable(true) count. For example, an optional attribute
                    // written to a file is checked with IsWriteable(false), while the same
                    // attribute written elsewhere is checked with IsWriteable(true).
                    var isWritingToFile = writer.IsWritingToFile();
                    foreach (var attr in this.Attributes)
                    {
                        if (attr.HasValue &&
                            attr.Value.IsWriteable(attr.IsRequired == true || !isWritingToFile) &&
                            (!isWritingToFile ||
                            (this.Participant is null ||
                             this.Participant != null && this.Participant.CanPersistAttribute(this, new ModelAttribute(attr)))))
                        {
                            if (!isWritingToFile || CanAddAttribute(attr, writer))
                            {
                                element.Add(new XAttribute(attr.Property.Name, attr.Value.InnerText));
                            }
                        }
                    }
                }

                if (ExtendedAttributes.Any())
                {
                    // Unknown attributes are copied only when there is no writer or the writer
                    // accepts unknown content; otherwise they are left out.
                    if ((writer == null) || writer.CanAddUnknownContent)
                    {
                        foreach (var attr in ExtendedAttributes)
                        {
                            element.Add(attr);
                        }
                    }
                }
            }
        }

        public abstract void AddContentTo(XElement element, IModelWriterParticipant writerPartipant);

        /// <summary>
        /// Parses the pending XML once; Load clears InnerElement before reading, so later calls
        /// return immediately.
        /// </summary>
        protected virtual void MakeSureParsed()
        {
            var writer = this.InnerElement;
            if (writer == null)
            {
                return;
            }

            Load(writer);
        }

        /// <summary>
        /// Splits at the first colon into prefix and local name. A name with no colon, or with the
        /// colon first or last, stays whole with an empty prefix. For example, "w:p" gives "w" and
        /// "p", "a:b:c" gives "a" and "b:c", and ":p" and "p:" stay whole as the local name.
        /// </summary>
        internal static void SplitName(string name, out string prefix, out string localName)
        {
            var colon = name.IndexOf(':');
            if (colon == -1 || colon == 0 || ((name.Length - 1) == colon))
            {
                prefix = string.Empty;
                localName = name;
            }
            else
            {
                prefix = name.Substring(0, colon);
                localName = name.Substring(colon + 1);
            }
        }

        /// <summary>
        /// A null sequence throws ArgumentNullException, while the params overload below ignores
        /// null; both add through AppendChild, which throws on elements that cannot hold children.
        /// </summary>
        public void Append(IEnumerable<ModelElement> newChildren)
        {
            if (newChildren == null)
            {
                throw new ArgumentNullException(nameof(newChildren));
            }

            foreach (var child in newChildren)
            {
                AppendChild(child);
            }
        }

        public void Append(params ModelElement[] newChildren)
        {
            if (newChildren != null)
            {
                foreach (var child in newChildren)
                {
                    AppendChild(child);
                }
            }
        }

        /// <summary>
        /// Every child-editing member throws InvalidOperationException here; only subclasses that
        /// override them can hold children.
        /// </summary>
        public virtual T AppendChild<T>(T newChild) where T: ModelElement
        {
            throw new InvalidOperationException(ExceptionMessages.NonCompositeNoChild);
        }

        public virtual T InsertAt<T>(T newChild, int index) where T: ModelElement
        {
            throw new InvalidOperationException(ExceptionMessages.NonCompositeNoChild);
        }

        public virtual T PrependChild<T>(T newChild) where T: ModelElement
        {
            throw new InvalidOperationException(ExceptionMessages.NonCompositeNoChild);
        }

        public virtual T InsertAfter<T>(T newChild, ModelElement refChild) where T: ModelElement
        {
            throw new InvalidOperationException(ExceptionMessages.NonCompositeNoChild);
        }

        public virtual T InsertBefore<T>(T newChild, ModelElement refChild) where T: ModelElement
        {
            throw new InvalidOperationException(ExceptionMessages.NonCompositeNoChild);
        }

        /// <summary>
        /// Finds the previous sibling by walking forward from the parent's first child until the
        /// next element is this one, so each call scans all earlier siblings. The result is null
        /// when there is no parent or the parent is not a ModelCompositeElement.
        /// </summary>
        public ModelElement PreviousSibling()
        {
            var composite = Parent as ModelCompositeElement;
            if (composite == null)
            {
                return null;
            }

            var current = composite.FirstChild;
            while (current != null)
            {
                var nextSibling = current.NextSibling();
                if (nextSibling == this)
                {
                    return current;
                }
                current = nextSibling;
            }

            return current; // if we didn't find this child, just return null.
        }

        /// <summary>
        /// Each step calls PreviousSibling again, which rescans from the first child.
        /// </summary>
        public T PreviousSibling<T>() where T: ModelElement
        {
            for (var current = this.PreviousSibling(); current != null; current = current.PreviousSibling())
            {
                if (current is T result)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Reaching the parent's FirstChild again through Next counts as the end, and so does
        /// having no parent.
        /// </summary>
        public ModelElement NextSibling()
        {
            var parent = Parent;
            if (parent is null || Next == parent.FirstChild)
            {
                return null;
            }

            return this.Next;
        }

        public T NextSibling<T>() where T: ModelElement
        {
            for (var current = this.NextSibling(); current != null; current = current.NextSibling())
            {
                if (current is T result)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Any element that is not a ModelUnknownElement counts as known.
        /// </summary>
        internal static bool IsKnownElement(ModelElement element)
        {
            var unknownTest = element as ModelUnknownElement;
            var isKnownElement = unknownTest == null;

            return isKnownElement;
        }
        public virtual T RemoveChild<T>(T oldChild) where T: ModelElement
        {
            throw new InvalidOperationException(ExceptionMessages.NonCompositeNoChild);
        }

        public virtual T ReplaceChild<T>(ModelElement newChild, T oldChild) where T: ModelElement
        {
            throw new InvalidOperationException(ExceptionMessages.NonCompositeNoChild);
        }

        /// <summary>
        /// The next sibling is read before RemoveChild so the walk can continue after the current
        /// element is unlinked. Only children of type T are removed; on an element whose FirstChild
        /// is null, nothing happens.
        /// </summary>
        public void RemoveAllChildren<T>() where T: ModelElement
        {
            var current = FirstChild;
            while (current != null)
            {
                var nextSib = current.NextSibling();
                if (current is T)
                {
                    RemoveChild(current);
                }
                current = nextSib;
            }
        }

        /// <summary>
        /// Attribute entries are matched by position, so both elements need the same attribute
        /// layout, as a clone of the same type has. Extended attributes go into a new list that
        /// holds the same XAttribute objects. Nothing is copied when the source has no attributes.
        /// </summary>
        private protected void CopyAttributes(ModelElement other)
        {
            if (other.HasAttributes)
            {
                if (other.ExtendedAttributes != null)
                {
                    this.extendedAttributes = new List<XAttribute>(other.ExtendedAttributes);
                }

                for (var index = 0; index < other.Attributes.Length; index++)
                {
                    var attrEntry = other.Attributes[index];
                    if (attrEntry.HasValue)
                    {
                        this.RawAttributes[index].SetValue((SimpleType)attrEntry.Value.Clone());
                    }
                }
            }
        }

        /// <summary>
        /// Detaching needs a parent, and the parent's RemoveChild does the unlinking.
        /// </summary>
        public void Remove()
        {
            if (Parent == null)
            {
                throw new InvalidOperationException(ExceptionMessages.ParentIsNull);
            }

            Parent.RemoveChild(this);
        }

        /// <summary>
        /// Forces a parse, then returns true if there is any extended attribute or any known
        /// attribute with a value.
        /// </summary>
        public bool HasAttributes
        {
            get
            {
                this.MakeSureParsed();
                
                if (this.ExtendedAttributes != null && this.ExtendedAttributes.Any())
                {
                    return true;
                }

                foreach (var entry in this.Attributes)
                {
                    if (entry.HasValue)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// The string is compared as an XName, so a plain name matches only an attribute without a
        /// namespace, unless the name is written in {namespace}local form.
        /// </summary>
        public bool HasExtendedAttribute(string name)
        {
            return this.ExtendedAttributes.Any(attr => attr.Name == name);
        }

        /// <summary>
        /// A missing attribute gives default(T); a present one is parsed by EnumValueParser. Only
        /// the first attribute with the name is read.
        /// </summary>
        public T ExtendedAttribute<T>(string name) where T : struct, IConvertible
        {
            var attr = this.ExtendedAttributes.FirstOrDefault(x => x.Name == name);
            if (attr == null)
            {
                return default(T);
            }

            return EnumValueParser.Parse<T>(attr.Value);
        }

        /// <summary>
        /// A missing attribute gives 0; a present value goes through XmlConvert.ToInt32, which
        /// throws FormatException on non-integer text and OverflowException outside the Int32
        /// range.
        /// </summary>
        public int ExtendedInt32Attribute(string name)
        {
            var attr = this.ExtendedAttributes.FirstOrDefault(x => x.Name == name);
            if (attr == null)
            {
                return 0;
            }

            return XmlConvert.ToInt32(attr.Value);
        }

        /// <summary>
        /// Removes only the first attribute with that name; a name that is not present is ignored.
        /// </summary>
        public void RemoveExtendedAttribute(string name)
        {
            var attr = this.ExtendedAttributes.FirstOrDefault(x => x.Name == name);
            if (attr != null)
            {
                this.ExtendedAttributes.Remove(attr);
            }
        }

        /// <summary>
        /// Elements without children all share the one empty list instead of creating a new object.
        /// </summary>
        public virtual ModelElementList ChildElements => HasChildren ? new ModelChildElements(this) : ModelElementList.Empty;

        /// <summary>
        /// Null when the topmost ancestor is not a ModelPartRootElement, for example when the
        /// element is detached.
        /// </summary>
        public virtual IPackage Package => GetPartRootElement()?.Package;

        /// <summary>
        /// Climbs to the topmost ancestor, whatever its type, and returns it only if it is a part
        /// root.
        /// </summary>
        internal ModelPartRootElement GetPartRootElement()
        {
            var part = this;
            while (part.Parent != null)
            {
                part = part.Parent;
            }

            return part as ModelPartRootElement;
        }

        protected ModelElement ElementFactory(XElement element)
        {
            return this.ElementFactory(element.Name);
        }

        /// <summary>
        /// Names that the child factory does not know become a ModelUnknownElement that carries
        /// only the local name, so the namespace is dropped.
        /// </summary>
        protected ModelElement ElementFactory(XName name)
        {
            return ElementFactory(name.LocalName) ?? new ModelUnknownElement(name.LocalName);
        }

        protected virtual ModelElement ElementFactory(string name)
        {
            // Child types come from this type's ElementData; a null result falls back to
            // ModelUnknownElement in the XName overload.
            return this.ElementData.Children.Create(name);
        }

        #region Clone

        /// <summary>
        /// ICloneable callers get a deep clone, which is Clone's default.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.Clone();
        }

        public ModelElement Clone(bool deep = true)
        {
            return CloneModel(deep);
        }

        public T Clone<T>(bool deep = true) where T : ModelElement, new()
        {
            return (T)this.CloneModel<T>(deep);
        }

        // Should probably be public but lets not until we need it to be for clean api
        protected virtual T CloneModel<T>(bool deep = true) where T : ModelElement, new()
        {
            // Built through T's parameterless constructor; when deep is false, the clone keeps
            // only its default attributes and receives the participant.
            var clone = new T();

            if (deep)
            {
                clone.CopyAttributes(this);
                clone.CopyChildren(this, true);
            }

            // NOTE: Currently this is just copying a reference of the participant to the clone,
            // perhaps we need to make a determination on that
            clone.Participant = this.Participant;

            return clone;
        }

        public abstract void CopyFrom(XElement sourceElement);

        /// <summary>
        /// Only copies the original element's attribute values to
        /// this existing one - leaving the rest of this element 
        /// unchanged
        /// </summary>
        /// <param name="sourceElement">The element to copy from</param>
        public abstract void CopyFrom(ModelElement sourceElement);

        /// <summary>
        /// Replaces all current children with clones of the container's children, in the same order
        /// and with the same deep flag.
        /// </summary>
        internal void CopyChildren(ModelElement container, bool deep)
        {
            this.RemoveAllChildren();
            foreach (var child in container.ChildElements)
            {
                this.Append(child.CloneModel(deep));
            }
        }
        #endregion
    }
}
