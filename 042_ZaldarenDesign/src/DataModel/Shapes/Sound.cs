/*
 * Sound shape backed by a SoundShapeModel, built from a new model, a given model or serialization
 * data. CreateXElement lets the base write the element and, only when the writer allows the
 * ScientistSound experiment, rebuilds a Zaldaren.Design.Shapes.Sound from that element. It then
 * passes this shape, the rebuilt one and the element to ShapeExperiment.RunShapeExperiment before
 * returning the element.
 */
using Zaldaren.Configuration;
using Zaldaren.DataModel;
using Zaldaren.Design.Document;
using Zaldaren.Design.Experiments;
using Zaldaren.Design.Shapes;
using Zaldaren.Runtime.Serialization;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using DataModelSound = Zaldaren.DataModel.Design.Shapes.SoundShapeModel;

namespace Zaldaren.Design.DataModel.Shapes
{
   /// <summary>
   /// Represents the <see cref="Zaldaren.Design.DataModel.Shapes.Sound"/> class.
   /// </summary>
   [Serializable]
   public sealed class Sound : Sound<DataModelSound>
   {
      /// <summary>
      /// Creates a new instance of the <see cref="Sound"/> class.
      /// </summary>
      public Sound()
         : base(new DataModelSound())
      {
      }

      public Sound(DataModelSound model)
         : base(model)
      {
      }



      private Sound(SerializationInfo info, StreamingContext context)
         : base(info, context)
      { 
      }

      public override XElement CreateXElement(IXWriter writer, XName name = null)
      {
         var element = base.CreateXElement(writer, name);

         if (writer.CanRunExperiment(Features.ScientistSound))
         {
            ISound sound;

            // The streaming context is disposed as soon as the rebuilt shape has been constructed,
            // so it exists only while the element is read.
            using (var streamingContext = new EmptyStreamingContext())
            {
               sound = new Zaldaren.Design.Shapes.Sound(element, streamingContext); 
            }

            ShapeExperiment<ISound>.RunShapeExperiment(this, sound, element);
         }

         return element;

      }
   }
}
