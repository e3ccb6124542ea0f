/*
 * Sound whose closed-captions asset can be disassociated, kept in a property and associated again.
 */
using Zaldaren.Model;

namespace Zaldaren.Design.Shapes
{
    public interface IClosedCaptionsSound
    {
        bool HasCaptions { get; }

        IAsset DisassociatedClosedCaptionsAsset { get; set; }

        void DisassociateClosedCaptions();

        void AssociateClosedCaptions();
    }
}
