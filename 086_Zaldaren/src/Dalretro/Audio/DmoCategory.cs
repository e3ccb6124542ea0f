/*
 * Holds category GUIDs for looking up DMOs by kind, such as the category argument of
 * GetDevicesOfCat. The private constructor keeps the class from being instantiated. The
 * AudioEffect value is the same GUID that ends each effect display name in AudioEffect.
 */
using System;

namespace Dalretro.Audio
{
    sealed class DmoCategory
    {
        private DmoCategory()
        { }

        public readonly static Guid AudioDecoder      = new Guid("{57F2DB8B-E6BB-4513-9D43-DCD2A6593125}");
        public readonly static Guid AudioEncoder      = new Guid("{33D9A761-90C8-11D0-BD43-00A0C911CE86}");
        public readonly static Guid VideoDecoder      = new Guid("{4a69b442-28be-4991-969c-b500adf5d8a8}");
        public readonly static Guid VideoEncoder      = new Guid("{33D9A760-90C8-11D0-BD43-00A0C911CE86}");
        public readonly static Guid AudioEffect       = new Guid("{F3602B3F-0592-48DF-A4CD-674721E7EBEB}");
        public readonly static Guid VideoEffect       = new Guid("{D990EE14-776C-4723-BE46-3DA2F56F10B9}");
        public readonly static Guid AudioCaptureEffect= new Guid("{f665aaba-3e09-4920-aa5f-219811148f09}");
    }
}
