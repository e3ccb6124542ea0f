using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Zaldaren.DataModel
{
    /// <summary>
    /// An element with child elements. The children are linked in a ring through Next; the last
    /// child is kept, and its Next is the first child. Child element properties read their child
    /// by type (GetElement, FindElement) and SetElement puts a child in its schema place (the
    /// order of the [ChildElementInfo] attributes).
    /// </summary>
    public abstract class ModelCompositeElement : ModelElement
    {
        private ModelElement lastChild;

        protected ModelCompositeElement()
        {
        }

        protected ModelCompositeElement(XElement element) : base(element)
        {
        }

        public override bool HasChildren => LastChild != null;

        public override ModelElement FirstChild
        {
            get
            {
                MakeSureParsed();
                return lastChild?.Next;
            }
        }

        public override ModelElement LastChild
        {
            get
            {
                MakeSureParsed();
                return lastChild;
            }
        }

        #region Reading and writing

        /// <summary>
        /// Reads the attributes, then makes each child from its tag in place of the children the
        /// constructor made. A child of a known type reads its XML with the same context; a child
        /// of no known type keeps its XML as it is.
        /// </summary>
        protected internal override void ReadXElement(XElement element, Zaldaren.Package.IModelWriterContext context = null)
        {
            LoadAttributes(element);
            ClearChildren();

            foreach (var childElement in element.Elements())
            {
                var child = ElementFactory(childElement);
                if (IsKnownElement(child))
                {
                    child.ReadXElement(childElement, context);
                }
                else
                {
                    child.InnerElement = childElement;
                }

                AppendChildCore(child);
            }
        }

        /// <summary>
        /// Whether a child is written; subclasses leave out empty or default children.
        /// </summary>
        protected virtual bool CanAddChildContent(ModelElement childElement, Zaldaren.Package.IModelWriter writer) => true;

        /// <summary>
        /// Writes the children in order. Unknown children are written only when there is no writer
        /// or the writer takes unknown content; a participant may refuse a child. XML that was
        /// never parsed (the markup a leaf keeps) is copied as it is.
        /// </summary>
        public override void AddContentTo(XElement element, IModelWriterParticipant writerParticipant)
        {
            if (Parsed == false)
            {
                element.Add(InnerElement.Nodes());
                return;
            }

            var writer = writerParticipant?.Writer;
            for (var child = FirstChild; child != null; child = child.NextSibling())
            {
                if (!IsKnownElement(child) && writer != null && !writer.CanAddUnknownContent)
                {
                    continue;
                }

                if (Participant != null && !Participant.CanPersistChildModel(this, child, writerParticipant))
                {
                    continue;
                }

                if (!CanAddChildContent(child, writer))
                {
                    continue;
                }

                var childElement = child.CreateXElement(writer);
                if (childElement != null)
                {
                    element.Add(childElement);
                }
            }
        }

        internal override void AddMediaReferences(ISet<Guid> mediaReferences)
        {
            base.AddMediaReferences(mediaReferences);
            foreach (var child in ChildElements)
            {
                child.AddMediaReferences(mediaReferences);
            }
        }

        internal override void AddMediaReferences(ISet<string> mediaReferences)
        {
            base.AddMediaReferences(mediaReferences);
            foreach (var child in ChildElements)
            {
                child.AddMediaReferences(mediaReferences);
            }
        }

        internal override void AddManifestFeatureNames(IModelWriterParticipant modelWriterParticipant)
        {
            base.AddManifestFeatureNames(modelWriterParticipant);
            foreach (var child in ChildElements)
            {
                child.AddManifestFeatureNames(modelWriterParticipant);
            }
        }

        #endregion

        #region Copy

        /// <summary>
        /// Makes a new element of this element's own type; a deep clone takes the attributes and
        /// clones of the children.
        /// </summary>
        protected override ModelElement CloneModel(bool deep)
        {
            var clone = (ModelCompositeElement)Activator.CreateInstance(GetType(), true);
            if (deep)
            {
                clone.CopyAttributes(this);
                clone.CopyChildren(this, true);
            }

            clone.Participant = this.Participant;
            return clone;
        }

        /// <summary>
        /// Takes the attributes and children of the given XML in place of this element's children.
        /// </summary>
        public override void CopyFrom(XElement sourceElement)
        {
            RemoveAllChildren();
            ReadXElement(sourceElement);
        }

        /// <summary>
        /// Takes the attribute values, then copies each child element property that is not marked
        /// [ExplicitCopy]: into this element's child of that type when there is one, else as a
        /// clone. Other children are left as they are.
        /// </summary>
        public override void CopyFrom(ModelElement sourceElement)
        {
            LoadAttributes(sourceElement);

            if (sourceElement is ModelCompositeElement source)
            {
                foreach (var property in ElementData.RawElements)
                {
                    if (property.IsExplicitCopy)
                    {
                        continue;
                    }

                    var sourceChild = source.FindChild(property.PropertyType);
                    if (sourceChild == null)
                    {
                        continue;
                    }

                    var child = FindChild(property.PropertyType);
                    if (child != null)
                    {
                        child.CopyFrom(sourceChild);
                    }
                    else
                    {
                        InsertInSchemaOrder(sourceChild.Clone());
                    }
                }
            }
        }

        #endregion

        #region Child element properties

        private ModelElement FindChild(Type type)
        {
            for (var child = FirstChild; child != null; child = child.NextSibling())
            {
                if (type.IsInstanceOfType(child))
                {
                    return child;
                }
            }

            return null;
        }

        /// <summary>
        /// The first child of type T, made and added in its place when there is none.
        /// </summary>
        public T GetElement<T>() where T : ModelElement, new()
        {
            var element = FindElement<T>();
            if (element == null)
            {
                element = new T();
                InsertInSchemaOrder(element);
            }

            return element;
        }

        /// <summary>
        /// The first child of type T, or null.
        /// </summary>
        public T FindElement<T>() where T : ModelElement => (T)FindChild(typeof(T));

        /// <summary>
        /// The first child that is a T or derives from it, or null.
        /// </summary>
        public T FindElementOfType<T>() where T : ModelElement => FindElement<T>();

        /// <summary>
        /// Replaces the child of type T with the given one (null removes it), or adds it in its
        /// schema place.
        /// </summary>
        protected void SetElement<T>(T value) where T : ModelElement
        {
            var existing = FindElement<T>();
            if (value == null)
            {
                if (existing != null)
                {
                    RemoveChild(existing);
                }

                return;
            }

            if (existing == value)
            {
                return;
            }

            if (existing != null)
            {
                ReplaceChild(value, existing);
            }
            else
            {
                InsertInSchemaOrder(value);
            }
        }

        /// <summary>
        /// Inserts before the first child whose type comes later in the schema order; a type the
        /// schema does not name goes last.
        /// </summary>
        private void InsertInSchemaOrder(ModelElement newChild)
        {
            var index = ElementData.Children.IndexOf(newChild.GetType());
            if (index >= 0)
            {
                for (var child = FirstChild; child != null; child = child.NextSibling())
                {
                    var childIndex = ElementData.Children.IndexOf(child.GetType());
                    if (childIndex > index)
                    {
                        InsertBefore(newChild, child);
                        return;
                    }
                }
            }

            AppendChild(newChild);
        }

        #endregion

        #region Tree editing

        private static void CheckNewChild(ModelElement newChild)
        {
            if (newChild == null)
            {
                throw new ArgumentNullException(nameof(newChild));
            }

            if (newChild.Parent != null)
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Appends a child that has no parent, as loading does, without the checks AppendChild
        /// makes.
        /// </summary>
        internal void AddANode(ModelElement node) => AppendChildCore(node);

        private void AppendChildCore(ModelElement newChild)
        {
            newChild.Parent = this;
            if (lastChild == null)
            {
                newChild.Next = newChild;
            }
            else
            {
                newChild.Next = lastChild.Next;
                lastChild.Next = newChild;
            }

            lastChild = newChild;
        }

        public override T AppendChild<T>(T newChild)
        {
            if (newChild == null)
            {
                return null;
            }

            MakeSureParsed();
            CheckNewChild(newChild);
            AppendChildCore(newChild);
            return newChild;
        }

        public override T PrependChild<T>(T newChild)
        {
            if (newChild == null)
            {
                return null;
            }

            var first = FirstChild;
            return first == null ? AppendChild(newChild) : InsertBefore(newChild, first);
        }

        public override T InsertAfter<T>(T newChild, ModelElement refChild)
        {
            if (newChild == null)
            {
                return null;
            }

            MakeSureParsed();
            if (refChild == null)
            {
                return PrependChild(newChild);
            }

            if (refChild.Parent != this)
            {
                throw new InvalidOperationException();
            }

            CheckNewChild(newChild);
            newChild.Parent = this;
            newChild.Next = refChild.Next;
            refChild.Next = newChild;
            if (refChild == lastChild)
            {
                lastChild = newChild;
            }

            return newChild;
        }

        public override T InsertBefore<T>(T newChild, ModelElement refChild)
        {
            if (newChild == null)
            {
                return null;
            }

            MakeSureParsed();
            if (refChild == null)
            {
                return AppendChild(newChild);
            }

            if (refChild.Parent != this)
            {
                throw new InvalidOperationException();
            }

            var previous = refChild.PreviousSibling();
            if (previous != null)
            {
                return InsertAfter(newChild, previous);
            }

            CheckNewChild(newChild);
            newChild.Parent = this;
            newChild.Next = refChild;
            lastChild.Next = newChild;
            return newChild;
        }

        /// <summary>
        /// An index equal to the child count appends; a larger or negative one throws.
        /// </summary>
        public override T InsertAt<T>(T newChild, int index)
        {
            if (newChild == null)
            {
                return null;
            }

            var count = ChildElements.Count;
            if (index < 0 || index > count)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }

            return index == count ? AppendChild(newChild) : InsertBefore(newChild, ChildElements[index]);
        }

        public override T RemoveChild<T>(T oldChild)
        {
            if (oldChild == null)
            {
                return null;
            }

            MakeSureParsed();
            if (oldChild.Parent != this)
            {
                throw new InvalidOperationException();
            }

            if (oldChild.Next == oldChild)
            {
                lastChild = null;
            }
            else
            {
                var previous = lastChild;
                while (previous.Next != oldChild)
                {
                    previous = previous.Next;
                }

                previous.Next = oldChild.Next;
                if (oldChild == lastChild)
                {
                    lastChild = previous;
                }
            }

            oldChild.Next = null;
            oldChild.Parent = null;
            return oldChild;
        }

        public override T ReplaceChild<T>(ModelElement newChild, T oldChild)
        {
            if (newChild == null)
            {
                throw new ArgumentNullException(nameof(newChild));
            }

            if (oldChild == null)
            {
                throw new ArgumentNullException(nameof(oldChild));
            }

            if (oldChild.Parent != this)
            {
                throw new InvalidOperationException();
            }

            InsertBefore(newChild, oldChild);
            return RemoveChild(oldChild);
        }

        public override void RemoveAllChildren()
        {
            MakeSureParsed();
            ClearChildren();
        }

        private void ClearChildren()
        {
            var child = lastChild?.Next;
            while (child != null)
            {
                var next = child == lastChild ? null : child.Next;
                child.Next = null;
                child.Parent = null;
                child = next;
            }

            lastChild = null;
        }

        #endregion
    }
}
