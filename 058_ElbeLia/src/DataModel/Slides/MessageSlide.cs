/*
 * Models a message slide whose type decides its name and, when created new, its starting shapes.
 * These are a centred title text, a centred response text and up to two buttons in a row along the
 * bottom. Name and DefaultName take the type's name whenever the type is not None. Only the type
 * constructor builds shapes; the model and deserialization constructors leave the content as
 * loaded. The slide reports that it cannot be deleted, and legacy deserialization reads the slide
 * type after the base class.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Storyline.Slides;
using Zaldaren.Design;
using Zaldaren.Design.DataModel.Shapes;
using Zaldaren.Design.Shapes.Simple.Rectangles;
using Zaldaren.Drawing.Text;
using Zaldaren.Duplicate;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using ElbeLia.DataModel.Slides.Layers;
using ElbeLia.Properties;
using CaptureResources = ElbeLia.Properties.CaptureResources;

namespace ElbeLia.DataModel.Slides
{
    [Serializable]
    public sealed class MessageSlide : exSlideBase<MessageSlideModel>, IMessageSlide
    {
        string title = string.Empty;

        /// <summary>
        /// The shapes are built from the messageSlideType argument here, and the starting Duration
        /// is 3000.
        /// </summary>
        public MessageSlide(ISlides slides, MessageSlideType messageSlideType)
            : base(slides, new MessageSlideModel())
        {
            this.Model.SlideType = messageSlideType;
            this.Duration = 3000;
            this.CreateShapes(messageSlideType);
        }

        public MessageSlide(MessageSlideModel model) : base(model)
        {

        }

        public MessageSlideType MessageSlideType
        {
            get => this.Model.SlideType;
            set => this.Model.SlideType = value;
        }

        public override bool CanDelete()
        {
            // Returns false for every message slide, whatever its type.
            return false;
        }

        public override string Name
        {
            get
            {
                // A typed slide always shows the type's name, even if a custom name was set. An
                // untyped slide with an empty base name shows the generic message-slide resource
                // string.
                if (this.MessageSlideType != MessageSlideType.None)
                {
                    return MessageSlideTypeInfo.GetName(this.MessageSlideType);
                }

                if (base.Name.Length == 0)
                {
                    return CaptureResources.Resources.MessageSlide;
                }

                return base.Name;
            }
        }

        protected override string DefaultName
        {
            get
            {
                if (this.MessageSlideType != MessageSlideType.None)
                {
                    return MessageSlideTypeInfo.GetName(this.MessageSlideType);
                }

                return base.DefaultName;
            }
        }

        private MessageSlide(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }

            if (Serialization.GetSimpleValue<MessageSlideType>(entry, SerializationConstants.MessageSlideType, this.Model.SlideType))
            {
                return true;
            }

            return false;
        }

        private void CreateShapes(MessageSlideType messageSlideType)
        {
            // left is the horizontal centre used by both text boxes, and top is the centre y of
            // the first text box.
            int left = Project.Size.Width/2;
            int top = 100;

            // One editor is reused for every text. Each block loads its string, selects all,
            // applies font, size and alignment, and copies the editor state into the shape. The
            // editor is disposed after the last button.
            using (var editor = new TextEditor())
            {
                if (!string.IsNullOrEmpty(MessageSlideTypeInfo.GetName(messageSlideType)))
                {
                    var textBox = ShapeFactory.Create<TextBox>(this);

                    editor.LoadRtfOrState(MessageSlideTypeInfo.GetName(messageSlideType));
                    editor.Control.SelectAll();
                    var range = editor.Control.Document.Selection;
                    range.Font.Name = Fonts.DefaultFont;
                    range.Font.Size = 22;
                    range.Paragraph.Alignment = TextAlign.Center;
                    textBox.Text = editor.Control.Document.State;

                    textBox.CenterAt(new Point(left, top));
                    // The response text moves 80 down only when a title exists. With a width of
                    // 720, the title is centred at (360,100) and the response at (360,180).
                    // Without a title, the response is centred at (360,100).
                    top += 80;
                }

                if (!string.IsNullOrEmpty(MessageSlideTypeInfo.GetResponseText(messageSlideType)))
                {
                    var textBox = ShapeFactory.Create<TextBox>(this);

                    editor.LoadRtfOrState(MessageSlideTypeInfo.GetResponseText(messageSlideType));
                    editor.Control.SelectAll();
                    var range = editor.Control.Document.Selection;
                    range.Font.Name = Fonts.DefaultFont;
                    range.Font.Size = 18;
                    range.Paragraph.Alignment = TextAlign.Center;
                    textBox.Text = editor.Control.Document.State;

                    textBox.CenterAt(new Point(left, top));
                }

                // buttonCount is 0, 1 or 2 and sizes the button row before any button is placed.
                int buttonCount = 0;

                if (!string.IsNullOrEmpty(MessageSlideTypeInfo.GetButton1Text(messageSlideType)))
                    buttonCount++;

                if (!string.IsNullOrEmpty(MessageSlideTypeInfo.GetButton2Text(messageSlideType)))
                    buttonCount++;

                // The row is n buttons 120 wide plus 10 gaps between them, centred horizontally.
                // With a width of 720 and 2 buttons, left is (720-240-10)/2 = 235. With 1 button,
                // left is 300. With 0 buttons the value is never used.
                left = (Project.Size.Width - (120 * buttonCount) - (10 * (buttonCount - 1))) / 2;

                if (!string.IsNullOrEmpty(MessageSlideTypeInfo.GetButton1Text(messageSlideType)))
                {
                    var textBox = ShapeFactory.Create<RectangleShape>(this);

                    editor.LoadRtfOrState(MessageSlideTypeInfo.GetButton1Text(messageSlideType));
                    editor.Control.SelectAll();
                    var range = editor.Control.Document.Selection;
                    range.Font.Name = Fonts.DefaultFont;
                    range.Font.Size = 12;
                    range.Font.ForeColor = Color.Black;
                    range.Paragraph.Alignment = TextAlign.Center;
                    textBox.Text = editor.Control.Document.State;
                    // GrowHeight is set before the size, and Height is read afterwards, so the
                    // bottom offset uses the button's actual height.
                    textBox.Autofit = Autofit.GrowHeight;

                    textBox.Size = new SizeF(120, 30);

                    textBox.VerticalAlign = VerticalAlign.Middle;
                    textBox.HorizontalAlign = HorizontalAlign.Center;

                    // Places the button's bottom edge 20 above the slide's bottom. With a height
                    // of 540 and a 30-high button, top is 490.
                    top = (int)(Project.Size.Height - textBox.Height - 20);
                    textBox.Location = new RectangleF(left, top, textBox.Width, textBox.Height);

                    // Advances by the 120 width plus the 10 gap, so a second button starts at 365
                    // in the two-button example.
                    left += 130;
                }

                if (!string.IsNullOrEmpty(MessageSlideTypeInfo.GetButton2Text(messageSlideType)))
                {
                    var textBox = ShapeFactory.Create<RectangleShape>(this);

                    editor.LoadRtfOrState(MessageSlideTypeInfo.GetButton2Text(messageSlideType));
                    editor.Control.SelectAll();
                    var range = editor.Control.Document.Selection;
                    range.Font.Name = Fonts.DefaultFont;
                    range.Font.Size = 12;
                    range.Font.ForeColor = Color.Black;
                    range.Paragraph.Alignment = TextAlign.Center;
                    textBox.Text = editor.Control.Document.State;
                    textBox.Autofit = Autofit.GrowHeight;

                    textBox.Size = new SizeF(120, 30);

                    textBox.VerticalAlign = VerticalAlign.Middle;
                    textBox.HorizontalAlign = HorizontalAlign.Center;

                    top = (int)(Project.Size.Height - textBox.Height - 20);
                    textBox.Location = new RectangleF(left, top, textBox.Width, textBox.Height);

                    left += 130;
                }
            }

        }

        static class SerializationConstants
        {
            /// <summary>
            /// Must match the stored entry name for the slide type, or older data loses its type.
            /// </summary>
            public const string MessageSlideType = "messageslidetype";
        }
    }
}
