/*
 * A concrete video shape that closes the generic video base over VideoShapeModel. It supplies only
 * constructors: a default one that creates a fresh model, one that takes a model, and a private
 * one for deserialization.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.Design.Ai;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Accessibility;
using Zaldaren.DataModel.Design.Shapes.Controls;
using Zaldaren.Timeline.Model;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Bridgewater.Player;

namespace Zaldaren.Design.DataModel.Shapes.Controls
{
    using Zaldaren.Resources;
    [Serializable]
    public sealed class Video : Video<Zaldaren.DataModel.Design.Shapes.Controls.VideoShapeModel>
    {

        /// <summary>
        /// Chains to the model constructor with a new, empty VideoShapeModel.
        /// </summary>
        public Video()
            : this(new Zaldaren.DataModel.Design.Shapes.Controls.VideoShapeModel())
        {
        }
               public Video(Zaldaren.DataModel.Design.Shapes.Controls.VideoShapeModel model)
            : base(model)
        {
                }

        /// <summary>
        /// Used only when restoring from serialized data; it passes the data straight to the base.
        /// </summary>
        private Video(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
    }
}
