using Zaldaren.Design.Shapes.Controls.Dials;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Triggers;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design
{
    /// <summary>
    /// The constructors that load a shape from its XML element or from binary serialization. The
    /// base reads what it stores; the parts a new shape gets and the loaded data did not set are
    /// then made as for a new shape.
    /// </summary>
    public abstract partial class Shape
    {
        /// <summary>The shapes' logger, resolved once by <see cref="Logger"/>.</summary>
        private static Serilog.ILogger cvk;

        protected Shape(XElement xelement, IXContext context)
            : base(xelement, context)
        {
            this.CreateMissingParts();
        }

        protected Shape(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.CreateMissingParts();
        }

        /// <summary>
        /// The shape's own element content, in the names of the stored shape (its state flags, name,
        /// rotation and asset attributes, the location and the slide size it was placed for, its
        /// animations and triggers): what a copy carries to the clipboard and a slide to its file.
        /// </summary>
        public override XElement CreateXElement(IXWriter writer)
        {
            var xelement = base.CreateXElement(writer);
            xelement.Add(
                new XAttribute("state", SerializedState),
                string.IsNullOrEmpty(name) ? null : new XAttribute("name", name),
                new XAttribute("rot", _rotation.ToString(System.Globalization.CultureInfo.InvariantCulture)),
                AssetGuid == System.Guid.Empty ? null : new XAttribute("assetG", AssetGuid),
                _location.CreateXElement("loc"),
                slidesize.CreateXElement("sldSz"),
                animations?.CreateXElement(writer, "animEffect"),
                (_triggers as TriggerCollection)?.CreateXElement(writer, "trigLst"));
            return xelement;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);
            SerializedState = (int?)xelement.Attribute("state") ?? SerializedState;
            name = (string)xelement.Attribute("name") ?? name;
            _rotation = (float?)xelement.Attribute("rot") ?? _rotation;
            var asset = (System.Guid?)xelement.Attribute("assetG");
            if (asset != null)
            {
                AssetGuid = asset.Value;
            }

            var location = xelement.Element("loc");
            if (location != null)
            {
                _location = location.ToRectangleF();
            }

            var designedSize = xelement.Element("sldSz");
            if (designedSize != null)
            {
                slidesize = designedSize.ToSize();
            }

            var triggerList = xelement.Element("trigLst");
            if (triggerList != null)
            {
                _triggers = new TriggerCollection(triggerList, context) { ITrigger = this };
            }

            var effect = xelement.Element("animEffect");
            if (effect != null)
            {
                var read = new ShapeAnimations(this);
                read.ReadXElement(effect, context);
                animations = read;
            }
        }

        /// <summary>The shape and then each shape it sits in, up to the outermost; empty for null.</summary>
        private static System.Collections.Generic.IEnumerable<IShape> SelfAndAncestors(IShape shape)
        {
            for (var current = shape; current != null; current = current.Parent)
            {
                yield return current;
            }
        }

        /// <summary>Drops the layer's cached outline, so it is built again from the shape.</summary>
        private void ClearLayerPath() => Layer?.SetPath(null);

        private void CreateMissingParts()
        {
            this.SuspendLayout();
            try
            {
                this.animations ??= new ShapeAnimations(this);
                this.hyperlink ??= new Hyperlink();
                this._shapestates ??= new ShapeStates(this);
                this._appearance ??= new Appearance(this);
                this._triggers ??= new TriggerCollection(this);
                this.children ??= new ChildCollection(this);
                this.dialShapeManager ??= new DialShapeManager(new DialConvertibleShapeWrapper(this), this.UndoManager);
            }
            finally
            {
                this.ResumeLayout(false);
            }

            this.UpdateMorphKey();
        }
    }
}
