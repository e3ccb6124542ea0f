/*
 * Wraps a shape's scoring model and exposes correctness, points, shuffle inclusion, feedback id,
 * feedback visibility and branching data as editable properties. Each of the five scoring setters
 * compares against the model and routes a real change through RegisterUndo, whose action writes
 * the model and tells the owning shape. Branching data is held in a non-serialized
 * ShapeBranchingData wrapper that is built on first read and follows the Shape property. Save and
 * Restore reuse the serialization path to snapshot and reapply state for history, and
 * LegacySetObjectData maps older serialized entries onto the model.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using R = Zaldaren.Resources.Properties.Resources;

namespace Zaldaren.Design.DataModel.Shapes
{
    [Serializable]
    public abstract class ScoringData<TModel> : ModelItem<TModel>, IScoringData, IHistoryData where TModel : ScoringDataModel, new()
    {
        /// <summary>
        /// Entry names that LegacySetObjectData matches against; changing one stops older saved
        /// data with that name from loading.
        /// </summary>
        private static class SerializationConstants
        {
            public const string Correct = "correct";
            public const string Points = "points";
            public const string FeedbackGuid = "feedbackguid";
            public const string ShowFeedback = "showfeedback";
            public const string IncludeInShuffle = "includeInShuffle";
            public const string BranchingData = "branchingdata";
        }
        
        /// <summary>
        /// Kept out of serialization; the BranchingData getter rebuilds it from
        /// Model.BranchingData, so null just means not built yet.
        /// </summary>
        [NonSerialized]
        private ShapeBranchingData branchingdata;
        private IShape shape;

        protected ScoringData(IShape shape, TModel model)
            : base(model)
        {
            Shape = shape;
        }
        
        /// <summary>
        /// A null shape is tolerated, so changes made before a shape is attached raise no
        /// notification.
        /// </summary>
        private void NotifyChanged()
        {
            Shape?.NotifyScoringDataChanged();
        }

        public bool Correct
        {
            get
            {
                // A checked-button shape overrides the model, so the getter returns button.Checked
                // even when Model.IsCorrect differs, while the setter below still only compares
                // and writes the model.
                if (Shape is ICheckedButton button)
                {
                    return button.Checked;
                }
                return Model.IsCorrect;
            }
            set
            {
                if (Model.IsCorrect != value)
                {
                    // The model is not assigned here; RegisterUndo gets an action that writes
                    // whatever value it is given and notifies the shape, a reader of the current
                    // model value, the new value, and the resource label for the change.
                    this.RegisterUndo(
                        oldValue =>
                        {
                            Model.IsCorrect = oldValue;
                            NotifyChanged();
                        },
                        () => Model.IsCorrect.Value,
                        value,
                        Zaldaren.Design.Properties.Resources.Correct);
                }
            }
        }

        public int Points
        {
            get { return Model.Points; }
            set
            {
                // Same undo pattern as Correct; setting an equal value registers nothing.
                if (Model.Points != value)
                {
                    this.RegisterUndo(
                        oldValue =>
                        {
                            Model.Points = oldValue;
                            NotifyChanged();
                        },
                        () => Model.Points.Value,
                        value,
                        Zaldaren.Design.Properties.Resources.Points);
                }
            }
        }

        public bool IncludeInShuffle
        {
            get { return Model.IncludeInShuffle; }
            set
            {
                if (Model.IncludeInShuffle != value)
                {
                    this.RegisterUndo(
                        oldValue =>
                        {
                            Model.IncludeInShuffle = oldValue;
                            NotifyChanged();
                        },
                        () => Model.IncludeInShuffle.Value,
                        value,
                        R.IncludeInShuffle);
                }
            }
        }

        public Guid FeedbackGuid
        {
            get { return Model.FeedbackGuid; }
            set
            {
                if (Model.FeedbackGuid != value)
                {
                    this.RegisterUndo(
                        oldValue =>
                        {
                            Model.FeedbackGuid = oldValue;
                            NotifyChanged();
                        },
                        () => Model.FeedbackGuid.Value,
                        value,
                        Zaldaren.Design.Properties.Resources.Feedback);
                }
            }
        }

        public IBranchingData BranchingData
        {
            get
            {
                // First read builds the wrapper from the current shape and model; later reads
                // reuse it and validate it against the current project instead.
                if (branchingdata == null)
                {
                    branchingdata = new ShapeBranchingData(Shape, Model.BranchingData);
                }
                else
                {
                    // Runs on every read after the first, so repeated reads repeat the validation.
                    branchingdata.Validate(ProjectProvider.Current);
                }
                return branchingdata;
            }
        }

        public IShape Shape
        {
            get { return shape; }
            set
            {
                shape = value;
                // Keeps an already built wrapper pointing at the same shape; without this it would
                // keep the old shape after reassignment.
                if (branchingdata != null) branchingdata.Shape = value;
            }
        }

        public bool ShowFeedback
        {
            get { return Model.ShowFeedback; }
            set
            {
                if (Model.ShowFeedback != value)
                {
                    this.RegisterUndo(
                        oldValue =>
                        {
                            Model.ShowFeedback = oldValue;
                            NotifyChanged();
                        },
                        () => Model.ShowFeedback.Value,
                        value,
                        Zaldaren.Design.Properties.Resources.ShowFeedback);
                }
            }
        }

        /// <summary>
        /// The base restores state from the serialized entries; branchingdata stays null until
        /// BranchingData is first read.
        /// </summary>
        protected ScoringData(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override void OnModelChanged()
        {
            base.OnModelChanged();
            // Only forwarded when the wrapper exists; an unbuilt one reads the model fresh when it
            // is created.
            branchingdata?.OnModelChanged();
        }

        /// <summary>
        ///     Saves the state of the instance.
        /// </summary>
        /// <returns>The state which can be used to restore the current state at a later point.</returns>
        public IHistoryState Save()
        {
            return HistoryState.FromISerializable(this, true, false);
        }

        /// <summary>
        ///     Restores the instance from a saved state.
        /// </summary>
        /// <param name="state">The state.</param>
        public void Restore(IHistoryState state)
        {
            // The saved state is passed as the context's additional data with the Other state
            // flag, so SetObjectData can tell a history restore from a normal load.
            StreamingContext context = new StreamingContext(StreamingContextStates.Other, state);
            SetObjectData(state.Info, context);
        }

        /// <summary>
        /// Checks one entry at a time against each known key in order; true means the entry was
        /// consumed here, false leaves it to the caller.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (Serialization.GetBoolean(entry, c, SerializationConstants.Correct, Model.IsCorrect))
            {
                return true;
            }

            if (Serialization.GetInt32(entry, c, SerializationConstants.Points, Model.Points))
            {
                return true;
            }

            if (Serialization.GetGuid(entry, c, SerializationConstants.FeedbackGuid, Model.FeedbackGuid))
            {
                return true;
            }

			if (Serialization.GetBoolean(entry, c, SerializationConstants.ShowFeedback, Model.ShowFeedback))
			{
				return true;
			}

			if (Serialization.GetBoolean(entry, c, SerializationConstants.IncludeInShuffle, Model.IncludeInShuffle))
			{
				return true;
			}

			// This local hides the field of the same name; the field is reached through
			// this.branchingdata below.
			object branchingdata;
            if ((branchingdata = Serialization.GetValue(entry, SerializationConstants.BranchingData)) != null)
            {
                var data = branchingdata as IBranchingData;
                if (data != null)
                {
                    // The old branching object is converted through its XML form into a new model,
                    // replacing Model.BranchingData.
                    Model.BranchingData = new ShapeBranchingDataModel(data.CreateXElement(Document.EmptyWriter.Empty, "abc"));
                }
                // Drops the cached wrapper so the next BranchingData read rebuilds it from the new
                // model; the entry counts as consumed even if it was not IBranchingData.
                this.branchingdata = null;
                return true;
            }
            return false;
        }
    }
}
