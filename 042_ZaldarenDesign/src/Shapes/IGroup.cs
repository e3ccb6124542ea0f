using System.ComponentModel;
using Zaldaren.Design.ErrorList.Issues;
using System.Collections.Generic;
using Zaldaren.Design.TabOrder;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline;
using System.Drawing;

namespace Zaldaren.Design.Shapes
{
    /// <summary>
    /// A container of shapes positioned relative to the group's bounds.
    /// </summary>
    public interface IGroup : IContainer
    {
        #region Methods

        void Ungroup();

        /// <summary>
        /// Ensure that Location Ratios are Correct for each child
        /// </summary>
        void UpdateChildLocationRatios();

        /// <summary>
        /// Ensure that Groups are not oversized 
        /// (for broken legacy groups)
        /// </summary>
        void FixLegacyGroupBounds();

        /// <summary>
        /// previousLocation is the bounds before a move or resize, used to scale the children.
        /// </summary>
        void LayoutChildren(RectangleF? previousLocation = null);

        /// <summary>
        /// Set includeChildGroups to also return children of nested groups.
        /// </summary>
        IList<IShape> GetAllChildren(bool includeChildGroups = false);

        #endregion
    }
}
