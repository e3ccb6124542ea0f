/*
 * Creates slide layer selection scopes; a selection request carries the requested layer names.
 */
namespace Zaldaren.Diagnostics;

public interface ISlideLayersActivities
{
    IActivity SelectionChange();
    IActivity SelectionRequest(string[] slideLayerNames);
}
