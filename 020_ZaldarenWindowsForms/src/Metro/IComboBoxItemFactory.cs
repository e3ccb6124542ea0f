using System;
using System.Collections.Generic;

namespace Zaldaren.Windows.Forms.Metro
{
    /// <summary>
    /// Factory for creating <see cref="IMetroComboBoxItem"/> and
    /// items belonging to that collection.
    /// </summary>
    public interface IComboBoxItemFactory
    {
        /// <summary>
        /// Creates a standard combobox item
        /// </summary>
        /// <param name="value">Value</param>
        /// <param name="description">Description of item.</param>
        /// <param name="warning">The warning label text to display.</param>
        /// <param name="canSelect">Indicates whether this item can be selected.</param>
        /// <param name="isHeader">Indicates if it is a header item.</param>
        /// <param name="isEnabled">Indicates if it is enabled.</param>
        /// <param name="imageContainer">The image container.</param>
        /// <param name="imageAlignment">The image alignment.</param>
        /// <param name="itemHeight">Height of the item.</param>
        /// <returns>A new instance of a <see cref="IMetroComboBoxItem"/></returns>
        IMetroComboBoxItem Create(object value, string description, string warning, bool canSelect, bool isHeader, bool isEnabled, IImageContainer imageContainer, System.Drawing.ContentAlignment imageAlignment, int itemHeight);

        /// <summary>
        /// Creates a standard combobox item
        /// </summary>
        /// <param name="value">Value</param>
        /// <param name="description">Description of item.</param>
        /// <param name="warning">The warning label text to display.</param>
        /// <param name="canSelect">Indicates whether this item can be selected.</param>
        /// <param name="isHeader">Indicates if it is a header item.</param>
        /// <param name="isEnabled">Indicates if it is enabled.</param>
        /// <returns>A new instance of a <see cref="IMetroComboBoxItem"/></returns>
        IMetroComboBoxItem Create(object value, string description, string warning, bool canSelect, bool isHeader, bool isEnabled);

        /// <summary>
        /// Creates a section of items with a generic content type
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="items">Items to convert into a combobox.</param>
        /// <param name="sectionHeader">Header of section item.</param>
        /// <param name="filterSortSelect">Method to filter,sort,select the items to show.</param>
        /// <param name="getText">The method to resolve text from the item.</param>
        /// <param name="sectionPlaceholder">The section placeholder.</param>
        /// <returns>An enumeration of <see cref="IMetroComboBoxItem"/></returns>
        IEnumerable<IMetroComboBoxItem> CreateSectionComboBoxItems<T>(IEnumerable<(T item, bool isLockedThrough)> items, string sectionHeader, Func<IEnumerable<(T item, bool isLockedThrough)>, IEnumerable<T>> filterSortSelect, Func<T, string> getText, string sectionPlaceholder);
    }
}
