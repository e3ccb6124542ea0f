/*
 * A slide-gallery button that adds a new slide to the current scene and, when a template file is
 * set, fills it from that file's XML. The template's "slide-template" root is read, and each
 * "shape" child becomes a rectangle shape positioned and sized from its "location" and "size"
 * attributes, with one new trigger added. Other child elements are skipped.
 */
using System.Drawing;
using System.Xml;
using Zaldaren.Design;
using Zaldaren.Design.Shapes.Simple.Rectangles;
using Zaldaren.Design.Triggers;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Xml;

namespace ElbeLia.Storyboard
{
    public sealed class TemplateSlideGalleryButton : SlideListGalleryBaseButton
    {
        private readonly string templateText;

        /// <summary>
        /// The hint becomes the button's tooltip body; FileName may be empty, which gives a blank
        /// slide.
        /// </summary>
        public TemplateSlideGalleryButton(SlideListPopup popup, string text, string hint, string filename) : base(text)
        {
            this.popup = popup;
            ToolTip = new SuperToolTip(Zaldaren.Resources.Properties.Resources.Information, hint);
            FileName = filename;
            templateText = text;
        }

        public override string Text => templateText;

        public override ISlide CreateSlide()
        {
            // Creating the slide and its template shapes inside one undo group keeps them in a
            // single undo step under the "slide from template" name.
            using (ProjectProvider.Current.UndoManager.BeginUndoGrouping(Zaldaren.Resources.Properties.Resources.SlideFromTemplate, delegate { }))
            {
                ISlide sl = ProjectProvider.CurrentScene.Slides.New();

                if (FileName.Length > 0)
{
                    LoadSavedTemplateObjects(FileName, sl);
                }

                return sl;
            }
        }

        /// <summary>
        /// This button only creates slides, never scenes.
        /// </summary>
        public override IScene CreateScene()
        {
            return null;
        }

        private void LoadSavedTemplateObjects(string filename, ISlide slide)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, the loader does not fetch external entities or DTDs that the
            // template file refers to.
            doc.XmlResolver = null;

            try
            {
                doc.Load(filename);
                // If the file has no "slide-template" root, root is null and the loop below
                // throws.
                XmlNode root = doc.SelectSingleNode(@"slide-template");

                foreach (XmlNode node in root.ChildNodes)
                {
                    if (node.Name == "shape")
                    {
                        string typename = XmlHelper.GetAttribute(node, "type");
                        // The Point converter parses strings such as "120, 80"; the list separator
                        // used depends on culture.
                        var converter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(Point));
                        Point location = (Point)converter.ConvertFromString(XmlHelper.GetAttribute(node, "location"));
                        // Size is also read as a Point: X gives the width and Y the height, so
                        // "120, 80" makes a 120x80 shape.
                        Point size = (Point)converter.ConvertFromString(XmlHelper.GetAttribute(node, "size"));
                        Shape sh = (Shape)ShapeFactory.Create<RectangleShape>(slide, _ => { });
                        sh.Left = location.X;
                        sh.Top = location.Y;
                        sh.Width = size.X;
                        sh.Height = size.Y;
                        ITriggerBase trigger = TriggerBaseCreator.Create(_ => { });
                        sh.Triggers.Add(trigger);
                    }
                }
            }
            finally
            {
                doc = null;
            }
        }
    }
}
