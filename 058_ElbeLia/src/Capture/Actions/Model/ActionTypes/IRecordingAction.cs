/*
 * Collection item carrying the index it was given when created.
 */
using Zaldaren.Collections;

namespace ElbeLia.Capture.Actions.Model.ActionTypes;

public interface IRecordingAction : ICollectionItem
{
    int CreatedIndex { get; }
}
