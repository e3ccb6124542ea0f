using System.Collections.Generic;

namespace Zaldaren.Design.TabOrder
{
    /// <summary>
    /// Provides a container to new tab structure , including objectives, triggers, groups etc.
    /// </summary>
    /// <seealso cref="Zaldaren.ISlideTabOrder" />
    public interface ITabOrderedObjectContainer
    {
        /// <summary>
        /// Called on a tab order item to get the shapes used on the slide.
        /// </summary>
        /// <returns></returns>
        IList<IShape> GetShapesOnSlide();

        /// <summary>
        /// Called on a tab order item to get the shapes on layout.
        /// </summary>
        /// <returns></returns>
        IList<IShape> GetShapesOnLayout();

        /// <summary>
        /// Gets the layers for tab order.
        /// </summary>
        /// <returns></returns>
        IList<ITabOrderedObjectContainer> GetLayersForTabOrder();

        /// <summary>
        /// Gets the layers on layout for the tab order.
        /// </summary>
        /// <returns></returns>
        IList<ITabOrderedObjectContainer> GetLayersOnLayoutForTabOrder();

        /// <summary>
        /// Gets the shape slide context.
        /// </summary>
        /// <value>
        /// The shape slide context.
        /// </value>
        TabOrderShapeSlideContext TabOrderForShapes { get; }
        /// <summary>
        /// Gets the name of the item. This should be unique for any level of shape.
        /// </summary>
        /// <value>
        /// The unique id.
        /// </value>
        string Name { get; }
        /// <summary>
        /// Gets the key which is unique for any level of shape.
        /// </summary>
        string UniqueKey { get; }
    }
}
