/*
 * Combo-box item that wraps a shape, or no shape, for a free-form choice picker. The item is its
 * own Value, its text comes from ToString, and its image is the shape's timeline layer image when
 * the shape implements ITime. Disposal releases nothing.
 */
using Zaldaren;
namespace ElbeLia.Forms.FormView.GridListTranslators
{
    using System;
    using System.Drawing;

    using Zaldaren.Design;
    using Zaldaren.Resources;
    using Zaldaren.Timeline.Interfaces.Model;
    using Zaldaren.Windows.Forms.Metro;

    public sealed class FreeFormItemValue : DisposableBase, IMetroComboBoxItem
    {
        #region Fields

        private readonly IShape shape;

        #endregion

        #region Properties

        public IShape Shape
        {
            get
            {
                return shape;
            }
        }

        #endregion

        #region Methods
        #region Public

        public FreeFormItemValue(IShape shape)
        {
            // The shape may be null; that case shows the "none" entry.
            this.shape = shape;
        }

        /// <summary>
        /// A null shape gives the none resource. Otherwise the result is the display name, plus the
        /// quoted name unless the two match ignoring case. For example, display "Button" with name
        /// "button" gives Button, and with name "Submit" gives Button - "Submit".
        /// </summary>
        public override String ToString()
        {            
            if (shape == null)
            {
                return Properties.Resources.BNoneB;
            }

            string shapeType = shape.DisplayName;
            string label = shape.Name;

            if (String.Equals(shapeType, label, StringComparison.OrdinalIgnoreCase))
            {
                label = String.Empty;
            }

            if (label != String.Empty)
            {
                shapeType += " - \"" + label + "\"";
            }
            return shapeType;
        }

        #endregion

        #region Protected

        /// <summary>
        /// Nothing to release; the wrapped shape is not disposed here.
        /// </summary>
        protected override void DisposeManagedResources()
        {
        }

        protected override void DisposeUnmanagedResources()
        {
        }

        #endregion

        #endregion

        #region IMetroComboBoxItem Members

        /// <summary>
        /// Returns the wrapper itself, so a selected value still gives access to Shape and to a
        /// null "none" entry.
        /// </summary>
        public Object Value
        {
            get
            {
                return this;
            }
        }

        public String Description
        {
            get
            {
                return this.ToString();
            }
        }

        public String Warning
        {
            get
            {
                return String.Empty;
            }
        }

        public Boolean CanSelect
        {
            get
            {
                return true;
            }
        }

        public Boolean IsHeader
        {
            get
            {
                return false;
            }
        }

        public Boolean IsEnabled
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Only shapes that implement ITime supply an image; a null shape or any other shape gives
        /// null.
        /// </summary>
        public Image Image
        {
            get
            {
                var time = shape as ITime;
                if (time != null)
                {                    
                    return time.TimeLayerImage;
                }

                return null;
            }
        }

        public ContentAlignment ImageAlignment
        {
            get
            {
                return ContentAlignment.MiddleLeft;
            }
        }

        /// <summary>
        /// Fixed row height of 24 for every entry.
        /// </summary>
        public Int32 ItemHeight
        {
            get
            {
                return 24;
            }
        }

        #endregion
    }
}
