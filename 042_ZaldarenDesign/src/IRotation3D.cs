/*
 * Rotation on three axes with perspective, a keep-text-flat flag and ground distance, plus the
 * XML-writing and data-assigning contracts it inherits.
 */
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design
{
    public interface IRotation3D : IXElementCreator, IAssignData
    {
        float XAxis { get; set; }
        float YAxis { get; set; }
        float ZAxis { get; set; }
        float Perspective { get; set; }
        bool KeepTextFlat { get; set; }
        float GroundDistance { get; set; }
    }
}
