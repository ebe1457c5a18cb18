/*
 * Read access to motorcycle images: raw bytes by image ID, or by vehicle, position and version;
 * metadata for one image; and the image count for a vehicle.
 */
using Zalrador.Core.Data.Models;

namespace Zalrador.Core.Data.Interfaces
{
    public interface IMotorCyclesImagesProvider
    {
        byte[] GetVehicleImage(long IDImage, int version);

        byte[] GetVehicleImage(long IDVehicle, int order, int version);

        MotorCycleImageData GetVehicleImageInfo(long IDVehicle, int order, int version);

        int GetVehicleImagesCount(long IDVehicle);
    }
}
