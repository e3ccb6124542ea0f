#region Using Directives

using Zaldaren.Design;
using Zaldaren.Drawing.Imaging;

#endregion

namespace ElbeLia.Shapes.Interactions {
    /// <summary>
    /// FreeForm interaction layer
    /// </summary>
    public sealed class FreeFormInteractionLayer : InteractionBaseLayer {
        /// <summary>
        /// Constructs FreeForm Interaction layer
        /// </summary>
        /// <param name="layers">Layers</param>
        /// <param name="shape">Shape</param>
        public FreeFormInteractionLayer(Layers layers, IShape shape)
            : base(layers, shape) {
        }

        #region Overrides

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="FreeFormInteractionLayer"/> is visible.
        /// </summary>
        /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
        public override bool Visible {
            get {
                return false;
            }
            set {
                base.Visible = value;
            }
        }

        /// <summary>
        /// Returns <c>false</c> to disallow outline and focus rectangle display.
        /// </summary>
        protected override bool HasFocusRectangle {
            get {
                return false;
            }
        }

        /// <summary>
        /// Returns <c>false</c> to prohibit user selection.
        /// </summary>
        public override bool CanSelect {
            get {
                return false;
            }
        }

        /// <summary>
        /// Returns <c>false</c> to prohibit user movement.
        /// </summary>
        public override bool CanMove {
            get {
                return false;
            }
        } 
        #endregion
    }
}
