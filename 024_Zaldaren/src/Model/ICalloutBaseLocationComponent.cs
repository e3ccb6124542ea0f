/*
 * Anchors a callout: returns a point for a given position, reports visibility and raises
 * UpdateCallout.
 */
using System;
using System.Drawing;

namespace Zaldaren.Model;

public interface ICalloutBaseLocationComponent
{
    event EventHandler UpdateCallout;

    bool Visible();

    Point GetLocationFromCalloutPosition(Zaldaren.Enums.CalloutPositions calloutPosition);
}
