using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Shapes;

namespace Zaldaren.Design.TabOrder
{
    /// <summary>
    /// The custom tab indexes of the shapes in a slide's tab order, kept in the slide's additional
    /// properties (so they are saved with it) under the shapes' tab order keys. A shape without an
    /// entry has no custom index (-1) and is placed in the default order.
    /// </summary>
    public sealed class TabOrderShapeSlideContext
    {
        public const int NoTabIndex = -1;

        private const string KeyPrefix = "tabOrder:";

        private readonly IPropertyBag properties;

        public TabOrderShapeSlideContext(IPropertyBag properties)
        {
            this.properties = properties;
        }

        /// <summary>
        /// The tab order keys of the shapes that have a custom index.
        /// </summary>
        public IEnumerable<string> Keys =>
            properties.Select(entry => entry.Key)
                .Where(key => key.StartsWith(KeyPrefix))
                .Select(key => key.Substring(KeyPrefix.Length))
                .ToList();

        public bool ContainsKey(string shapeKey) => properties.Contains(KeyPrefix + shapeKey);

        public bool HasCustomTabOrderDefined() => Keys.Any();

        public int GetTabIndex(string shapeKey) =>
            properties.Contains(KeyPrefix + shapeKey) && properties[KeyPrefix + shapeKey] is int tabIndex ? tabIndex : NoTabIndex;

        public int GetTabIndexForShapeInContainer(IShape shape, ITabOrderedObjectContainer immediateParentContainer, ITabOrderedObjectContainer tabOrderContextContainer) =>
            GetTabIndex(TabOrderShapeKeyBuilder.BuildTabOrderShapeKey(shape, immediateParentContainer));

        public void SetTabIndex(string shapeKey, int tabIndex) => properties[KeyPrefix + shapeKey] = tabIndex;

        public void RemoveShape(string shapeKey) => properties.Remove(KeyPrefix + shapeKey);

        /// <summary>
        /// Moves the entry of oldKey to newKey; a missing entry leaves things as they are.
        /// </summary>
        public void RenameKey(string oldKey, string newKey)
        {
            if (oldKey == newKey || !ContainsKey(oldKey))
            {
                return;
            }
            var tabIndex = GetTabIndex(oldKey);
            RemoveShape(oldKey);
            SetTabIndex(newKey, tabIndex);
        }

        public void Clear()
        {
            foreach (var key in Keys)
            {
                RemoveShape(key);
            }
        }
    }
}
