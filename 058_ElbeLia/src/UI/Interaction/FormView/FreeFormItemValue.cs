/*
 * Wraps a design shape as an entry for an object combo box, supplying its label, Guid, text and an
 * optional thumbnail image. A null shape is accepted, and ToString and DisplayName then return the
 * resource string for "none". The item owns its own copy of any assigned image and disposes that
 * copy when it is replaced or when the item is disposed.
 */
using Zaldaren;
using System;
using System.Drawing;
using Zaldaren.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Design.Shapes;
using Resources = ElbeLia.Properties.CaptureResources.Resources;
using Zaldaren.Timeline.Model;
using Zaldaren.Collections;

namespace ElbeLia.UI.Interaction.FormView
{
    public class FreeFormItemValue : DisposableBase, IObjectComboBoxItem
    {
        private readonly IShape shape;
        private Image image;
        private Guid _thumbnailid = Guid.Empty;

        public FreeFormItemValue(Zaldaren.Design.IShape shape)
        {
            this.shape = shape;
        }

        public IShape Shape
        {
            get { return shape; }
        }

        /// <summary>
        /// Builds the label from the display name, adding the shape's Name in quotes only when the
        /// two differ ignoring case. For example, display "Rectangle 1" with name "Start" gives
        /// Rectangle 1 - "Start", while display "Start" with name "start" gives just Start.
        /// </summary>
        public override string ToString()
        {
            if(shape == null)
                return Resources.BNoneB;

            string displayName = shape.DisplayName;
            string nonDisplayName = shape.Name;
            if (string.Equals(displayName, nonDisplayName, StringComparison.CurrentCultureIgnoreCase))
                nonDisplayName = String.Empty;
            if (nonDisplayName != string.Empty)
                displayName = displayName + " - \"" + nonDisplayName + "\"";

            return displayName;
        }

        public Guid Guid
        {
            get { return shape.Guid; }
        }

        public object Object
        {
            get { return shape; }
        }

        public Image Image
        {
            get { return image; }
            // The setter stores a new Bitmap copy, not the caller's object, so the caller may
            // dispose its own image. The old copy is disposed only after the replacement is in
            // place, and assigning the current reference does nothing.
            set
            {
                if (image != value)
                {
                    var old = image;

                    if (value == null)
                        image = null;
                    else
                        image = new Bitmap(value);

                    if(old != null)
                        old.Dispose();
                }
            }
        }

        public Guid ThumbnailId
        {
            get { return _thumbnailid; }
            set { _thumbnailid = value; }
        }

        public bool CanSelect
        {
            get { return true; }
        }

        public string DisplayName
        {
            get
            {
                return shape == null ? Resources.BNoneB : shape.DisplayName;
            }
        }

        public string TypeName
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Returns text only for text box shapes whose plain text is not empty. Other shapes and a
        /// null shape give an empty string.
        /// </summary>
        public string Name
        {
            get
            {
                if (shape != null)
                {
                    var textBoxShape = shape as ITextBoxBase;
                    if (textBoxShape != null && textBoxShape.PlainText != string.Empty)
                        return textBoxShape.PlainText;
                }
                return String.Empty;
            }
        }

        /// <summary>
        /// Clears the field after disposing, so a second dispose or a later Image assignment does
        /// not dispose the same bitmap again.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            if (image != null)
            {
                image.Dispose();
                image = null;
            }
        }

        protected override void DisposeUnmanagedResources()
        {
        }
    }
}
