/*
 * A question id with a settable weight, and a history-aware, thread-safe list of them with lookup
 * by id.
 */
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.History;
using System;

namespace Zaldaren.Design.Publish;

public interface IResultQuestionData : ICollectionItem
{
    Guid ID { get; }
    int Weight { get; set; }
}

public interface IResultQuestionDataList : IHistoryCollectionBase<IResultQuestionData>,IThreadSafeList<IResultQuestionData>
{
    IResultQuestionData GetDataFromId(Guid id);
}
