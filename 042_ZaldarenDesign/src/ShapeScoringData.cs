/*
 * Holds a shape's scoring settings: correct flag, points, feedback id, feedback visibility,
 * shuffle inclusion and branching data. Each property setter skips unchanged values, opens an undo
 * group through the owning shape before writing the field, then tells the shape its scoring data
 * changed. State moves through three paths: XML via CreateXElement and ReadXElement, ISerializable
 * via GetObjectData and SetObjectData, and undo snapshots via Save and Restore, which reuse the
 * same entry-by-entry SetObjectData. Until Shape is assigned, setters only store values and record
 * no history.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Model;
using Zaldaren.Design.Shapes.Simple.Buttons;


namespace Zaldaren.Design
{
    [Serializable]
    public sealed class ShapeScoringData : IScoringData, IXElementCreator, IHistoryData, ISerializable
    {
        bool correct;
        int points;
        IBranchingData? branchingdata;
        IShape? shape;
        bool includeInShuffle = true;
        Guid feedbackguid = Guid.Empty;
        bool showfeedback = true;

        public ShapeScoringData()
        {

        }

        /// <summary>
        /// Copies the values and clones the branching data, but not the shape, so the copy records
        /// no history and sends no notifications until Shape is set.
        /// </summary>
        public ShapeScoringData(ShapeScoringData other, CopyOptions copyOptions)
        {
            correct = other.correct;
            points = other.points;
            feedbackguid = other.feedbackguid;
            branchingdata = ObjectCloner.CloneMember(other.branchingdata, copyOptions, default(IBranchingData));

            showfeedback = other.showfeedback;
            includeInShuffle = other.includeInShuffle;
        }

        public ShapeScoringData(XElement xelement, IXContext context)
        {
            ReadXElement(xelement, context);
        }

        void NotifyChanged()
        {
            Shape?.NotifyScoringDataChanged();
        }

        private void AddHistory(string name)
        {

            // The group is null when there is no Shape or the shape has no UndoManager, and then
            // nothing is recorded; callers run this before assigning the field, so Add sees the
            // old value.
            using var group = Shape?.UndoManager?.BeginUndoGrouping(name);
            if (group is null) return;
            group.Add(this);
        }

        public bool Correct
        {
            get
            {
                // For checked-button shapes the button's Checked state wins and the stored field
                // is ignored, though the setter still writes that field.
                if (Shape is ICheckedButton ckb)
                    return ckb.Checked;
                return correct;
            }
            set
            {
                if (correct == value)
                    return;
                AddHistory(Properties.Resources.Correct);
                correct = value;
                NotifyChanged();
            }
        }

        public int Points
        {
            get { return points; }
            set
            {
                if (points == value)
                    return;
                AddHistory(Properties.Resources.Points);
                points = value;
                NotifyChanged();
            }
        }

        public bool IncludeInShuffle
        {
            get { return includeInShuffle; }
            set
            {
                if (includeInShuffle == value)
                    return;
                AddHistory(Zaldaren.Resources.Properties.Resources.IncludeInShuffle);
                includeInShuffle = value;
                NotifyChanged();
            }
        }

        public Guid FeedbackGuid
        {
            get { return feedbackguid; }
            set
            {
                if (feedbackguid == value)
                    return;
                AddHistory(Properties.Resources.Feedback);
                feedbackguid = value;
                NotifyChanged();
            }
        }

        /// <inheritdoc />
        public IBranchingData BranchingData
        {
            // Created lazily on first read and bound to the current Shape; an existing instance is
            // validated against the current project on every read.
            get
            {
                if (branchingdata == null)
                {
                    branchingdata = CreateBranchingDataInstance();
                    branchingdata.Shape = Shape;
                }
                else
                    branchingdata.Validate(ProjectProvider.Current);

                return branchingdata;
            }
        }

        public IShape? Shape
        {
            get { return shape; }
            set
            {
                // Assigning Shape records no history and sends no notification, but it keeps any
                // existing branching data pointed at the same shape.
                shape = value;
                if (branchingdata != null)
                    branchingdata.Shape = value;
            }
        }

        public bool ShowFeedback
        {
            get { return showfeedback; }
            set
            {

                if (showfeedback == value)
                    return;
                AddHistory(Properties.Resources.ShowFeedback);
                showfeedback = value;
                NotifyChanged();
            }
        }

        private IBranchingData CreateBranchingDataInstance()
        {
            return new ShapeBranchingData();
        }

        public XElement CreateXElement(IXWriter writer, XName name)
        {
            // Five attributes are always written; branching data goes in as a "brnch" child only
            // once it has been created or read, so untouched lazy data is omitted.
            XElement element = new XElement(name,
             new XAttribute("correct", correct),
             new XAttribute("pts", points),
             new XAttribute("feedBkG", feedbackguid),
             new XAttribute("showFeedBk", showfeedback),
             new XAttribute("shuffle", includeInShuffle)
            );
            if (branchingdata != null)
                element.Add(branchingdata.CreateXElement(writer, "brnch"));
            return element;
        }

        public void ReadXElement(XElement xelement, IXContext context)
        {
            // Only feedBkG is optional and defaults to Guid.Empty; if correct, pts, showFeedBk or
            // shuffle is missing, the explicit XAttribute cast throws. A missing "brnch" child
            // leaves branchingdata unchanged, and reading records no history.
            correct = (bool)xelement.Attribute("correct");
            points = (int)xelement.Attribute("pts");
            feedbackguid = xelement.HasAttribute("feedBkG") ? (Guid)xelement.Attribute("feedBkG") : Guid.Empty;
            showfeedback = (bool)xelement.Attribute("showFeedBk");
            includeInShuffle = (bool)xelement.Attribute("shuffle");
            if (xelement.HasElement("brnch"))
                branchingdata = new ShapeBranchingData(xelement.Element("brnch"), context);
        }


        /// <summary>
        /// Entries absent from info leave the field defaults in place, for example includeInShuffle
        /// and showfeedback stay true.
        /// </summary>
        public ShapeScoringData(SerializationInfo info, StreamingContext context)
            : this()
        {
            SetObjectData(info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(nameof(correct), correct);
            info.AddValue(nameof(points), points);
            info.AddValue(nameof(feedbackguid), feedbackguid);
            // Branching data is written only when present, so restoring a state without it leaves
            // the current branching data as it is rather than clearing it.
            if (branchingdata != null)
                info.AddValue(nameof(branchingdata), branchingdata);
            info.AddValue(nameof(showfeedback), showfeedback);
            info.AddValue(nameof(includeInShuffle), includeInShuffle);
        }

        /// <inheritdoc />
        public IHistoryState Save()
        {
            // The snapshot comes from this object's ISerializable data, which Restore later feeds
            // back through SetObjectData.
            return History.HistoryState.FromISerializable(this, true, false);
        }

        /// <inheritdoc />
        public void Restore(IHistoryState state)
        {
            // The history state itself travels as the context's additional object; restoring
            // neither opens an undo group nor notifies the shape.
            var context = new StreamingContext(StreamingContextStates.Other, state);
            SetObjectData(state.Info, context);
        }


        public void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            var converter = info.GetConverter();
            var enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                SetObjectData(enumerator.Current, converter, context);
            }
        }

        /// <summary>
        /// Each entry is matched against the field names in turn; the first helper that reports a
        /// match ends the search, and an entry matching none returns false, which the loop ignores.
        /// </summary>
        private bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (entry.GetBoolean(c, nameof(correct), ref correct))
                return true;
            if (entry.GetInt32(c, nameof(points), ref points))
                return true;
            if (entry.GetGuid(c, nameof(feedbackguid), ref feedbackguid))
                return true;
            if (entry.GetValue(nameof(branchingdata)) is IBranchingData bd)
            {
                branchingdata = bd;
                return true;
            }
            if (entry.GetBoolean(c, nameof(showfeedback), ref showfeedback))
                return true;
            if (entry.GetBoolean(c, nameof(includeInShuffle), ref includeInShuffle))
                return true;
            return false;
        }



    }
}
