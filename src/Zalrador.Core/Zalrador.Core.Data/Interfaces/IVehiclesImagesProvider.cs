/*
 * A read and write contract for vehicle images, keyed by vehicle, position and size version. It
 * also provides image metadata, deletion at three scopes (all images, one vehicle, one position)
 * and image counts.
 */
using Zalrador.Core.Data.Models;
using System.Collections.Generic;

namespace Zalrador.Core.Data.Interfaces
{
    public interface IVehiclesImagesProvider
    {
        int GetVehicleImagesCount(long IDVehicle);

        /// <summary>
        /// Version is a short here, while the getters take it as an int.
        /// </summary>
        void StoreVehicleImage(long IDVehicle, int IDDealer, string Name, int Order, short Version, byte[] Image, int Width, int Height, string mimetype);

        byte[] GetVehicleImage(long IDVehicle, int order, int version);

        byte[] GetVehicleImage(long IDImage);

        VehicleImageData GetVehicleImageInfo(long IDVehicle, int order, int version);

        void DeleteAllImages();
        void DeleteAllVehicleImages(long IDVehicle);
        void DeleteVehicleImage(long IDVehicle, int Order);

        /// <summary>
        /// Returns, for one dealer, a map from vehicle ID to that vehicle's image count, instead of
        /// one count call per vehicle.
        /// </summary>
        Dictionary<long, int> GetVehiclesImagesCount(int IDDealer);
    }
}
