using System;
using System.Collections.Generic;

namespace Zaldaren.DataModel
{
    /// <summary>
    /// The children of an element as a list; it walks the sibling links, so it follows changes.
    /// </summary>
    internal sealed class ModelChildElements : ModelElementList
    {
        private readonly ModelElement container;

        public ModelChildElements(ModelElement container)
        {
            this.container = container;
        }

        public override ModelElement GetItem(int index)
        {
            var position = 0;
            for (var child = container.FirstChild; child != null; child = child.NextSibling())
            {
                if (position++ == index)
                {
                    return child;
                }
            }

            throw new ArgumentOutOfRangeException(nameof(index));
        }

        public override int Count
        {
            get
            {
                var count = 0;
                for (var child = container.FirstChild; child != null; child = child.NextSibling())
                {
                    count++;
                }

                return count;
            }
        }

        /// <summary>
        /// The next sibling is taken before the child is handed out, so the loop may remove it.
        /// </summary>
        public override IEnumerator<ModelElement> GetEnumerator()
        {
            var child = container.FirstChild;
            while (child != null)
            {
                var next = child.NextSibling();
                yield return child;
                child = next;
            }
        }
    }
}
