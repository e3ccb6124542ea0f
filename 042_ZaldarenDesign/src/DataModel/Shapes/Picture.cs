/*
 * A picture shape over PictureShapeModel whose XML output can also feed an experiment. When the
 * writer allows the ScientistPicture feature, a second picture is built from the element just
 * produced, and PictureExperiment compares the two. The element returned is the base one in both
 * cases.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Configuration;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.Design.Document;
using Zaldaren.Design.Experiments;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Player;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Shapes;

[Serializable]
public sealed class Picture : Picture<PictureShapeModel>
{
    public Picture()
        : this(new PictureShapeModel())
    {
    }

    public Picture(PictureShapeModel model)
        : base(model)
    {
    }

    #region Serialization

    private Picture(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    public override XElement CreateXElement(IXWriter writer, XName name = null)
    {
        var retval = base.CreateXElement(writer, name);
        if (writer.CanRunExperiment(Features.ScientistPicture))
        {
            IPictureShape clone;
            // The streaming context is disposed as soon as the comparison picture has been built.
            using (var context = new EmptyStreamingContext())
            {
                clone = new Zaldaren.Design.Shapes.Picture(retval, context);
            }

            PictureExperiment.Run(this, clone, retval);
        }

        return retval;
    }

    #endregion
}
