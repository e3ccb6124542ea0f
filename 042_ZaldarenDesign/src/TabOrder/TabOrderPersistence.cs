using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Design.TabOrder
{
    /// <summary>
    /// Writes the tab order chosen in the tab order dialog into the slide's tab order context.
    /// </summary>
    public sealed class TabOrderPersistence
    {
        /// <summary>
        /// The default order keeps no custom indexes. A custom order numbers the listed shapes from 0
        /// in their order, then the hidden (inaccessible) shapes after them.
        /// </summary>
        public void PersistTabOrderValues(TabOrderShapeSlideContext context, IList<TabOrderShape> orderedShapes, IList<TabOrderShape> hiddenShapes, TabOrderMode mode)
        {
            if (context == null)
            {
                return;
            }

            context.Clear();
            if (mode == TabOrderMode.Default)
            {
                return;
            }

            var tabIndex = 0;
            foreach (var shape in orderedShapes.Concat(hiddenShapes ?? []))
            {
                context.SetTabIndex(TabOrderShapeKeyBuilder.BuildTabOrderShapeKey(shape), tabIndex++);
            }
        }
    }
}
