/*
 * Supplies the slides for the chosen built-in layouts: Create builds one slide per layout through
 * a fresh insert operation, with empty create info and an empty string. The scene argument is not
 * used. The Select is deferred, so each enumeration of the result runs the operations again and
 * creates new slides.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using ElbeLia.Properties;
using Zaldaren.Windows.Forms;
using ElbeLia.Slides;

namespace ElbeLia.Commands.Slides
{
    public class RibbonInsertFromContentLibraryTemplateCommandSlideSource : ISlideSource
    {
        protected readonly IInsertInteractionOperationFactory insertInteractionOperationFactory;
        protected readonly IEnumerable<InsertSlideLayout> insertSlideLayouts;

        public RibbonInsertFromContentLibraryTemplateCommandSlideSource(IInsertInteractionOperationFactory insertInteractionOperationFactory, IEnumerable<InsertSlideLayout> insertSlideLayouts)
        {
            this.insertInteractionOperationFactory = insertInteractionOperationFactory;
            this.insertSlideLayouts = insertSlideLayouts;
        }

        public virtual IEnumerable<ISlide> Create(IScene scene) => insertSlideLayouts.Select(insertSlideLayout => insertInteractionOperationFactory.Create().Execute(insertSlideLayout, new SlideCreateInfo(), string.Empty));
    }
}
