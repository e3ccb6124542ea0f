/*
 * Stores a shape's branch guid and branching type in a ShapeBranchingDataModel. Each setter acts
 * only when the value really changes: it registers an undo step, updates the model and tells the
 * owning shape that its scoring data changed. Save and Restore move the object through history
 * states, and Restore sends the same change notice. Legacy deserialization reads the two values by
 * their key names.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Shapes;
using static Zaldaren.Runtime.Serialization.Serialization;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.DataModel.Shapes;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using Res = Zaldaren.Resources.Properties.Resources;

namespace Zaldaren.Design.DataModel.Shapes
{

    [Serializable]
    public sealed class ShapeBranchingData : ModelItem<ShapeBranchingDataModel>, IBranchingData
    {
        /// <summary>
        /// The shape may be null, because NotifyChanged only calls it when it is set.
        /// </summary>
        public ShapeBranchingData(IShape shape, ShapeBranchingDataModel model)
            : base(model)
        {
            Shape = shape;
        }

        private void NotifyChanged()
        {
            Shape?.NotifyScoringDataChanged();
        }

        public Guid BranchGuid
        {
            get => Model.BranchGuid;
            // Undo is registered before the model changes, and nothing happens when the value is
            // the same.
            set
            {
                if ((Guid)Model.BranchGuid != value)
                {
                    this.RegisterUndo(Res.Branching, "BranchGuid");
                    Model.BranchGuid = value;
                    NotifyChanged();
                }
            }
        }

        public ShapeBranchingType BranchingType
        {
            get => Model.BranchingType;
            set
            {
                if (Model.BranchingType != value)
                {
                    this.RegisterUndo(Res.Branching, "BranchingType");
                    Model.BranchingType = value;
                    NotifyChanged();
                }
            }
        }

        /// <summary>
        /// The owning shape is settable, so later changes notify whichever shape is assigned at
        /// that time.
        /// </summary>
        public IShape Shape { get; set; }

        public void Validate(IBranchList branchList)
        {
        }

        #region Serialization

        internal ShapeBranchingData(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Takes a snapshot through the object's serialization for the history system.
        /// </summary>
        public IHistoryState Save() => HistoryState.FromISerializable(this, true, false);

        /// <summary>
        /// Loads the data saved in the history state, using a context that carries that state, and
        /// then notifies the shape as a setter would. No undo step is registered here.
        /// </summary>
        public void Restore(IHistoryState state)
        {
            var context = new StreamingContext(StreamingContextStates.Other, state);
            SetObjectData(state.Info, context);
            NotifyChanged();
        }

        /// <summary>
        /// Returns true as soon as one helper returns true for the entry, and false when neither
        /// does, so other entries are left to the caller.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (GetGuid(entry, c, SerializationConstants.BranchGuid, Model.BranchGuid))
                return true;
            if (GetEnumValue<ShapeBranchingType>(entry, SerializationConstants.BranchingType, Model.BranchingType))
                return true;

            return false;
        }

        /// <summary>
        /// The persisted key names for the two values.
        /// </summary>
        private static class SerializationConstants
        {
            public const string BranchGuid = "branchguid";
            public const string BranchingType = "branchingtype";
        }

        #endregion
    }
}
