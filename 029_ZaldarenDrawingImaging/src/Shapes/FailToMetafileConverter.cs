/*
 * Turns runs of displayed metafile records that failed to convert into metafile image models.
 * ConvertErrorsToMetafileModels walks the records up to shapes.MaxIndex. It collects every
 * non-displayed record and each displayed record that has an entry in shapes.Errors. When a
 * displayed record without an error follows such a run, the collected records are merged in index
 * order into a MetafileImageModel. That model is added to BasicShapes under the index of the run's
 * last failed record. Non-displayed records are never cleared, so every image includes all of them
 * seen so far.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Drawing.Imaging.Shapes.Model;
using Zaldaren.Drawing.Imaging.Shapes.Records;

namespace Zaldaren.Drawing.Imaging.Shapes;

public class FailToMetafileConverter
{
    public static void ConvertErrorsToMetafileModels(ModelShapes shapes, List<IShapeMetafileRecord> records, RectangleF sourceBounds)
    {
        var precedingRecords = new Dictionary<int, MetafileRecord>();
        var metafileRecordErrors = new Dictionary<int, MetafileRecord>();

        var frameStartIndex = -1;

        // records must hold at least MaxIndex entries, or indexing throws.
        for (var index = 0; index < shapes.MaxIndex; index++)
        {
            var displayed = MetafileShapeSource.RecordIsDisplayed(records[index].RecordType);

            if (!displayed)
            {
                precedingRecords.Add(index, records[index].GetRecordData());
            }

            if (shapes.Errors.ContainsKey(index) & displayed)
            {
                metafileRecordErrors.Add(index, records[index].GetRecordData());
                // Overwritten at each failed record, so it ends up holding the last index of the
                // run.
                frameStartIndex = index;
                continue;
            }
            else if (metafileRecordErrors.Count > 0 & displayed)
            {

                var metafileRecords = GetListFromIndexedDictionaries(precedingRecords, metafileRecordErrors);
                shapes.BasicShapes.Add(
                    frameStartIndex,
                    new MetafileImageModel(metafileRecords, sourceBounds));

                metafileRecordErrors.Clear();
                frameStartIndex = -1;
                continue;
            }
        }

        // A run that reaches the final record has no following displayed record, so it is flushed
        // here.
        if (metafileRecordErrors.Count > 0)
        {
            var metafileRecords = GetListFromIndexedDictionaries(precedingRecords, metafileRecordErrors);
            shapes.BasicShapes.Add(
                frameStartIndex,
                new MetafileImageModel(metafileRecords, sourceBounds));
        }
    }

    /// <summary>
    /// Interleaves two index-keyed dictionaries by key; at a shared key the left item comes first.
    /// Left {0:a, 2:c} with right {1:b, 2:d} gives a, b, c, d. Two empty inputs give an empty list,
    /// and negative keys are never reached.
    /// </summary>
    public static List<T> GetListFromIndexedDictionaries<T>(Dictionary<int, T> left, Dictionary<int, T> right)
    {
        var combined = new List<T>();
        var maximumIndex = System.Math.Max(left.Keys.DefaultIfEmpty().Max(), right.Keys.DefaultIfEmpty().Max());

        for (var index = 0; index <= maximumIndex; index++)
        {
            if (left.TryGetValue(index, out var leftItem))
            {
                combined.Add(leftItem);
            }

            if (right.TryGetValue(index, out var rightItem))
            {
                combined.Add(rightItem);
            }
        }

        return combined;
    }
}
