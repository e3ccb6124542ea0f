using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zaldaren.ContentLibrary.ViewModel.StockMedia;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms.Forms;

namespace Zaldaren.Design.StockMedia.Internal
{
    /// <summary>
    /// Puts a shape for each downloaded stock media item on the current slide, all in one undo
    /// step, and then lets the main window show the editing context of the new shapes.
    /// </summary>
    internal sealed class StockMediaShapeInserter : IStockMediaShapeInserter
    {
        private readonly Func<IUndoManager> undoManagerFunc;
        private readonly Func<SlideView> slideViewFunc;
        private readonly IStockMediaShapeFactory stockMediaShapeFactory;

        public StockMediaShapeInserter(Func<IUndoManager> undoManagerFunc, Func<SlideView> slideViewFunc, IStockMediaShapeFactory stockMediaShapeFactory)
        {
            this.undoManagerFunc = undoManagerFunc ?? throw new ArgumentNullException(nameof(undoManagerFunc));
            this.slideViewFunc = slideViewFunc ?? throw new ArgumentNullException(nameof(slideViewFunc));
            this.stockMediaShapeFactory = stockMediaShapeFactory ?? throw new ArgumentNullException(nameof(stockMediaShapeFactory));
        }

        /// <summary>
        /// Without a current slide nothing is inserted. An item whose shape could not be made is left out.
        /// </summary>
        public async Task InsertIntoCurrentSlideAsync(IEnumerable<StockMediaResult> downloadedStockMedia)
        {
            var slide = ProjectProvider.CurrentSlide;
            if (slide == null)
            {
                return;
            }

            using (var undoGroup = undoManagerFunc().BeginUndoGrouping(Properties.Resources.InsertPictureCommandTransactionName))
            {
                undoGroup.Add(slide.ActiveShapeManager.Shapes);
                foreach (var stockMediaResult in downloadedStockMedia)
                {
                    await stockMediaShapeFactory.CreateAsync(stockMediaResult).ConfigureAwait(true);
                }
            }

            var slideView = slideViewFunc();
            if (slideView != null && slideView.Visible && slideView.ParentForm is MainFormBase mainForm)
            {
                mainForm.UpdateEditingContext(true);
            }
        }
    }
}
