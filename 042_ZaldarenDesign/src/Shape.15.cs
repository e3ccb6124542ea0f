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
