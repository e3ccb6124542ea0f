/*
 * Hyperlink over a character range given by Start and Length; it gathers rectangles for its
 * bounds, can be reset, and can be cloned under a new Id.
 */
using Zaldaren.Runtime.Serialization;
using System;
using System.Drawing;

namespace Zaldaren.Design;

public interface ITextHyperlink : IHyperlink, IXElementCreator
{
    Guid Id { get; set; }

    int Start { get; set; }

    int Length { get; set; }

    void AddRectangle(RectangleF r);

    void Reset();

    RectangleF[] GetBounds();

    ITextHyperlink Clone(Guid newId);
}
