/*
 * Shared text surface of content, blocks and spans: length, text, indexed characters and slicing.
 */
using System.Text;

namespace Zaldaren.Text {
    public interface IContentPart {
        int Length { get; }
        string Text { get; }
        char CharAt(int index);
        void AppendTextTo(StringBuilder stringBuilder);
        IContentPart Sub(Range range);
    }
}
