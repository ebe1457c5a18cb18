using System;
using System.Linq;
using Microsoft.Extensions.Options;
using Xunit;
using Zalrador.Core.Data.DataDbContexts;
using Zalrador.Core.Data.Models;
using Zalrador.Core.Data.Providers;

namespace Zalrador.Core.Data.Tests
{
    /// <summary>
    /// The images providers' EF calls
    /// </summary>
    public class ImagesTests
    {
        /// <summary>
        /// Default-constructed options, shared by every provider in these tests.
        /// </summary>
        private static readonly IOptions<DataProvidersOptions> NoServer = Options.Create(new DataProvidersOptions());

        [Fact]
        public void StoreVehicleImageInsertsThenUpdatesOnlyWhenTheImageChanges()
        {
            using (var db = new TestDb())
            {
                var provider = new VehiclesImagesProvider(NoServer, db.Create<ImagesDbContext>());

                // 2048 bytes are stored as SizeKB 2 (2048 / 1024).
                provider.StoreVehicleImage(42, 7, "front.jpg", 1, 0, new byte[2048], 800, 600, "image/jpeg");
                VehicleImageData stored = provider.GetVehicleImageInfo(42, 1, 0);
                Assert.Equal(("front.jpg", 7, 2, "SHA256"), (stored.ImageName, stored.IDDealer, stored.SizeKB, stored.ImageHashAlg));

                // A new provider on a new context, so nothing from the first store is reused. The
                // bytes are the same as before, so the row keeps its old name.
                new VehiclesImagesProvider(NoServer, db.Create<ImagesDbContext>()).StoreVehicleImage(42, 7, "renamed.jpg", 1, 0, new byte[2048], 800, 600, "image/jpeg");
                Assert.Equal("front.jpg", provider.GetVehicleImageInfo(42, 1, 0).ImageName);

                // New bytes update the same row in place: IDImage stays the same and only one blob
                // row exists. Two bytes give SizeKB 0, because 2 / 1024 truncates.
                new VehiclesImagesProvider(NoServer, db.Create<ImagesDbContext>()).StoreVehicleImage(42, 8, "new.png", 1, 0, new byte[] { 1, 2 }, 10, 20, "image/png");
                VehicleImageData changed = provider.GetVehicleImageInfo(42, 1, 0);
                Assert.Equal(stored.IDImage, changed.IDImage);
                Assert.Equal(("new.png", 8, 10, 20, "image/png", 0), (changed.ImageName, changed.IDDealer, changed.Width, changed.Height, changed.MimeType, changed.SizeKB));
                Assert.Equal(new byte[] { 1, 2 }, db.Create<ImagesDbContext>().VehicleImagesBlob.Single().Image);
                // The hash is BitConverter's text form of the SHA-256 digest: upper-case hex pairs
                // joined by dashes.
                Assert.Equal(BitConverter.ToString(System.Security.Cryptography.SHA256.HashData(new byte[] { 1, 2 })), changed.ImageHash);
                // The same bytes again leave the name and LastUpdate untouched, even with a new
                // file name.
                new VehiclesImagesProvider(NoServer, db.Create<ImagesDbContext>()).StoreVehicleImage(42, 8, "same.png", 1, 0, new byte[] { 1, 2 }, 10, 20, "image/png");
                VehicleImageData same = provider.GetVehicleImageInfo(42, 1, 0);
                Assert.Equal(("new.png", changed.LastUpdate), (same.ImageName, same.LastUpdate));
                // The last argument is part of the image key, and only variant 0 was stored for
                // order 1.
                Assert.Null(provider.GetVehicleImageInfo(42, 1, 1));
            }
        }

        [Fact]
        public void VehicleImagesAreCountedAndDeleted()
        {
            using (var db = new TestDb())
            {
                var provider = new VehiclesImagesProvider(NoServer, db.Create<ImagesDbContext>());
                // Each order gets two variants (0 and 1), yet the count below is per order: 3, not
                // 6.
                for (int order = 1; order <= 3; order++)
                {
                    provider.StoreVehicleImage(42, 7, "big", order, 0, new byte[] { (byte)order }, 1, 1, "image/jpeg");
                    provider.StoreVehicleImage(42, 7, "small", order, 1, new byte[] { (byte)order, 0 }, 1, 1, "image/jpeg");
                }
                // Another vehicle's image, so the deletes can be seen to stay within vehicle 42.
                provider.StoreVehicleImage(43, 7, "other", 1, 0, new byte[] { 9 }, 1, 1, "image/jpeg");

                Assert.Equal(3, provider.GetVehicleImagesCount(42));

                // Deleting order 2 removes both of its variants.
                provider.DeleteVehicleImage(42, 2);
                Assert.Equal(2, provider.GetVehicleImagesCount(42));
                Assert.Null(provider.GetVehicleImageInfo(42, 2, 1));

                provider.DeleteAllVehicleImages(42);
                Assert.Equal(0, provider.GetVehicleImagesCount(42));
                Assert.Equal(1, provider.GetVehicleImagesCount(43));
                // Blob rows go with their data rows; the one left is vehicle 43's.
                Assert.Equal(1, db.Create<ImagesDbContext>().VehicleImagesBlob.Count());

                // DeleteAllImages empties both the data table and the blob table.
                provider.DeleteAllImages();
                var context = db.Create<ImagesDbContext>();
                Assert.Equal(0, context.VehicleImagesData.Count() + context.VehicleImagesBlob.Count());
            }
        }

        [Fact]
        public void MotorCycleImagesAreCountedAndDescribed()
        {
            using (var db = new TestDb())
            {
                var context = db.Create<MotorCycleImagesDbContext>();
                foreach (var (uid, order) in new[] { (99L, 1), (99L, 2), (100L, 1) })
                {
                    // Rows are added straight to the context and tied to a vehicle through
                    // ImageLink.UIDVehicle.
                    context.MotorCyclesImagesData.Add(new MotorCycleImageData { ImageOrder = order, Image = new byte[] { 1 }, MimeType = "image/jpeg", LastUpdate = DateTime.Now, ImageLink = new MotorCycleImageLink { UIDVehicle = uid } });
                }
                context.SaveChanges();
                var provider = new MotorCyclesImagesProvider(NoServer, db.Create<MotorCycleImagesDbContext>());

                Assert.Equal(2, provider.GetVehicleImagesCount(99));
                // A vehicle with no images counts 0 rather than failing.
                Assert.Equal(0, provider.GetVehicleImagesCount(101));
                MotorCycleImageData info = provider.GetVehicleImageInfo(99, 2, 0);
                Assert.Equal((99L, "image/jpeg"), (info.ImageLink.UIDVehicle, info.MimeType));
                // Vehicle 100 only has order 1.
                Assert.Null(provider.GetVehicleImageInfo(100, 2, 0));
            }
        }
    }
}
