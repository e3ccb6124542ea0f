/*
 * Confirms that a Direct3D device can be created with the given options and meets the capabilities
 * rendering needs, throwing Direct3DNotAvailableException with a message naming the first unmet
 * requirement; later checks are skipped once one fails.
 */
#region

using Zaldaren.Replay.Model.Media;

#endregion

namespace Zaldaren.Replay.Platform
{
    public static class Direct3DChecker
    {
        public static unsafe void VerifyAvailable(DeviceOptions deviceOptions)
        {
            // The device exists only for the checks and is disposed even when a check throws.
            using (var device = new Device(deviceOptions, null))
            {
                VerifyDeviceCaps(device);
            }
        }

        private static void VerifyDeviceCaps(Device device)
        {
            if (!device.SupportsDynamicTextures)
            {
                throw new Direct3DNotAvailableException("Device doesn't support dynamic textures");
            }

            if (!device.CheckTextureCaps(4u))
            {
                throw new Direct3DNotAvailableException("Device doesn't support required texture capabilities");
            }

            if (!device.CheckTextureAddressCaps(12u))
            {
                throw new Direct3DNotAvailableException("Device doesn't support required texture addressing modes");
            }

            if (!device.CheckTextureOpCaps(8194u))
            {
                throw new Direct3DNotAvailableException("Device doesn't support required texture operations");
            }

            // At least four textures must be usable at once; a device reporting 3 fails here.
            if (device.MaxSimultaneousTextures < 4)
            {
                throw new Direct3DNotAvailableException("Device doesn't support enough texture blending stages");
            }
        }
    }
}
