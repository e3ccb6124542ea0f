namespace Zaldaren.Design.DataModel.Slides
{
    using System.Runtime.Serialization;
    using Newtonsoft.Json;
    using Zaldaren.Collections;
    using Zaldaren.DataModel.Collections;
    using Zaldaren.Design.ContentLibrary;
    using Zaldaren.Design.Globalization;
    using Zaldaren.Design.Triggers;
    using Zaldaren.Design.Widgets.Cursors;
    using Zaldaren.Design.Widgets.Finish;
    using Zaldaren.DataModel.Design.Slides;
    using Zaldaren.Globalization;
    using Zaldaren.Model.ContentLibrary;
    using Zaldaren.Runtime.Serialization;
    using Zaldaren.Drawing.Imaging;
    using Zaldaren.Forms;
    using Zaldaren.DataModel.Cards;
    using System;
    using Zaldaren.Model;
    using Zaldaren.DataModel.Enums;
    using Zaldaren.Design.Symmetry;
    using Zaldaren.Drawing;
    using Zaldaren.Design.Image.Cards;
    using Zaldaren.Design.Text.Cards;
    using Zaldaren.DataModel.Cards.Dialogs;
    using Zaldaren.Model.Slides;
    using Zaldaren.Media;
    using Zaldaren.Design.DataModel.Slides;

    /// <summary>
    /// The SubSlide class.
    /// </summary>
    [Serializable]
    public sealed class SubSlide : SubSlide<SlideLayerModel>
    {
        public SubSlide(ISubSlides slides)
            : base(slides, new SlideLayerModel())
        {
        }

        public SubSlide(ISubSlides slides, SlideLayerModel model)
            : base(slides, model)
        {
        }

        #region Serialization Constructors

        /// <summary>
        /// Initializes a new instance of the SubSlide class.
        /// </summary>
        private SubSlide(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        protected override ISlideBase CreateExperimentCandidate(System.Xml.Linq.XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
        {
            return new Zaldaren.Design.SubSlide(xelement, context);
        }
    }
}
