using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;
using Zaldaren.Design.DataModel.Shapes.Controls;
using ElbeLia.DataModel.Shapes.Interactions.Bridgewater;
using System;
using System.Runtime.Serialization;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Design.Publish.Player;

namespace ElbeLia.DataModel.Shapes.Interactions
{
    /// <summary>
    /// Drop spot for word bank questions; its text autofits horizontally only.
    /// </summary>
    [Serializable]
    public sealed class WordBankDropSpotSL : WordBankDropSpot<WordBankDropSpotSLShapeModel>
    {

        public WordBankDropSpotSL() : base(new WordBankDropSpotSLShapeModel())
        {

        }

        public WordBankDropSpotSL(WordBankDropSpotSLShapeModel model) : base(model)
        {

        }
        private WordBankDropSpotSL(SerializationInfo info, StreamingContext context) : base(info, context)
        {

        }

        public override string PluralTriggerDescription
        {
            get
            {
                return Properties.CaptureResources.Resources.TheDropSpots;
            }
        }

        protected override string DefaultTypeName
        {
            get { return Properties.CaptureResources.Resources.DropSpot; }
        }



        protected override Autofit LegacyDefaultAutofit
        {
            get { return Autofit.Horizontal; }
        }

        public override Autofit DrawAutofit
        {
            get { return Autofit.Horizontal; }
        }

        /// <summary>
        /// Returning null makes this drop spot create no data of its own, so it can point to the
        /// master's data instead.
        /// </summary>
        protected override bwObjectData CreateObjectDataInstance(ObjectDataEventArgs2 e)
        {
            //BLQ-8245: Since all the drop spots will be given the same data, one of them can be the master and the other entries can directly reference the master rather than being copies of it. (SCI-10989)
            return null;
        }
    }
}
