/*
 * Builds immutable combo box items. The two Create overloads differ only in image and height: the
 * shorter one fixes no image, middle-left alignment and a 24-pixel height.
 * CreateSectionComboBoxItems uses the private helpers to turn one section into a header followed
 * by either its selectable entries or a single disabled placeholder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Zaldaren.Windows.Forms.Metro
{
    public sealed class ComboBoxItemFactory : IComboBoxItemFactory
    {
        public IMetroComboBoxItem Create(
            object value,
            string description,
            string warning,
            bool canSelect,
            bool isHeader,
            bool isEnabled,
            IImageContainer imageContainer,
            ContentAlignment imageAlignment,
            int itemHeight)
        {
            return new ImmutableMetroComboBoxItem(
                value,
                description,
                warning,
                canSelect,
                isHeader,
                isEnabled,
                imageContainer,
                imageAlignment,
                itemHeight
            );
        }

        /// <summary>
        /// The header, placeholder and item helpers below all go through this overload, so every
        /// section item shares these image and height defaults.
        /// </summary>
        public IMetroComboBoxItem Create(
            object value,
            string description,
            string warning,
            bool canSelect,
            bool isHeader,
            bool isEnabled)
        {
            return new ImmutableMetroComboBoxItem(
                value,
                description,
                warning,
                canSelect,
                isHeader,
                isEnabled,
                imageContainer: null,
                ContentAlignment.MiddleLeft,
                24
            );
        }

        /// <summary>
        /// Because this is an iterator, nothing runs until the result is enumerated, and each
        /// enumeration calls filterSortSelect and getText again. For example, if the filter keeps
        /// two of five inputs, the sequence is header, item, item; if it keeps none, it is header,
        /// placeholder.
        /// </summary>
        public IEnumerable<IMetroComboBoxItem> CreateSectionComboBoxItems<T>(
            IEnumerable<(T, bool)> items,
            string sectionHeader,
            Func<IEnumerable<(T, bool)>, IEnumerable<T>> filterSortSelect,
            Func<T, string> getText,
            string sectionPlaceholder)
        {
            // Header
            yield return CreateHeader(sectionHeader);

            // The header has already been yielded before the filter runs. The result is
            // materialized once so that the count check and the loop do not enumerate the filtered
            // sequence twice.
            var sorted = filterSortSelect(items).ToList();

            if (sorted.Count == 0)
            {
                // Empty placeholder
                yield return CreatePlaceholder(sectionPlaceholder);
            }
            else
            {
                foreach (var item in sorted)
                {
                    yield return CreateItem(item, getText(item));
                }
            }
        }

        /// <summary>
        /// Headers are enabled but cannot be selected and carry no value.
        /// </summary>
        private IMetroComboBoxItem CreateHeader(string text)
        {
            return Create(
                value: null,
                description: text,
                warning: null,
                canSelect: false,
                isHeader: true,
                isEnabled: true
            );
        }

        /// <summary>
        /// Placeholders are neither selectable nor enabled and are not headers, so they differ from
        /// a header in only those two flags.
        /// </summary>
        private IMetroComboBoxItem CreatePlaceholder(string text)
        {
            return Create(
                value: null,
                description: text,
                warning: null,
                canSelect: false,
                isHeader: false,
                isEnabled: false
            );
        }

        /// <summary>
        /// Value holds the item itself rather than its text, so the original T stays attached to
        /// the entry.
        /// </summary>
        private IMetroComboBoxItem CreateItem<T>(T item, string text)
        {
            return Create(
                value: item,
                description: text,
                warning: null,
                canSelect: true,
                isHeader: false,
                isEnabled: true
            );
        }
    }
}
