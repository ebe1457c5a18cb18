/*
 * Runs the raw commands of the image and booking providers against a SqlServerStandIn that serves
 * a TestDb file. Rows written through EF or plain SQLite are read back over SqlClient. Each test
 * creates and disposes its own file and server. The last test aims at a port with no listener and
 * expects null, empty or false instead of exceptions.
 */
using System;
using System.Linq;
using Microsoft.Extensions.Options;
using SqlServerStandIn;
using Xunit;
using Zalrador.Core.Data.DataDbContexts;
using Zalrador.Core.Data.Models;
using Zalrador.Core.Data.Providers;

namespace Zalrador.Core.Data.Tests
{
    /// <summary>
    /// The providers' raw SqlClient commands, served by the SQL Server stand-in on the EF contexts' SQLite file
    /// </summary>
    public class SqlServerStandInTests
    {
        /// <summary>
        /// Both connection strings get one value, so car and motorcycle images use the same server.
        /// </summary>
        private static IOptions<DataProvidersOptions> Options(string connectionString)
        {
            return Microsoft.Extensions.Options.Options.Create(new DataProvidersOptions
            {
                ImagesDataConnectionString = connectionString,
                MotorCycleImagesDataConnectionString = connectionString
            });
        }

        [Fact]
        public void CarImageBytesStoredThroughEfAreReadBackThroughSqlClient()
        {
            using (var db = new TestDb())
            using (var server = new SqlServerStandIn.SqlServerStandIn(db.ConnectionString))
            {
                var provider = new VehiclesImagesProvider(Options(server.ConnectionString), db.Create<ImagesDbContext>());
                // The byte cast wraps, so the 10000 bytes repeat 0 to 255 about 39 times.
                byte[] image = Enumerable.Range(0, 10000).Select(i => (byte)i).ToArray();
                provider.StoreVehicleImage(42, 7, "front.jpg", 1, 0, image, 800, 600, "image/jpeg");
                // Both images sit at order 1 of vehicle 42. The last read argument, 0 or 1, picks
                // between them.
                provider.StoreVehicleImage(42, 7, "front-small.jpg", 1, 1, new byte[] { 1, 2, 3 }, 80, 60, "image/jpeg");

                Assert.Equal(image, provider.GetVehicleImage(42, 1, 0));
                Assert.Equal(new byte[] { 1, 2, 3 }, provider.GetVehicleImage(42, 1, 1));
                // The stored original's IDImage is a second key that must return the same bytes.
                long idImage = provider.GetVehicleImageInfo(42, 1, 0).IDImage;
                Assert.Equal(image, provider.GetVehicleImage(idImage));
                // Order 2 was never stored, so the expected result is null, not an empty array.
                Assert.Null(provider.GetVehicleImage(42, 2, 0));
            }
        }
        [Fact]
        public void DealerImageCountsCountEachVehiclesOriginals()
        {
            using (var db = new TestDb())
            using (var server = new SqlServerStandIn.SqlServerStandIn(db.ConnectionString))
            {
                var provider = new VehiclesImagesProvider(Options(server.ConnectionString), db.Create<ImagesDbContext>());
                // Dealer 7's vehicle 1 has originals at orders 1 and 2, plus one kind 1 image that
                // is not counted, so its count is 2. Vehicle 5000000000 exceeds the int range, so
                // the keys hold a long. Vehicle 3 belongs to dealer 8 and is left out.
                provider.StoreVehicleImage(1, 7, "a", 1, 0, new byte[] { 1 }, 1, 1, "image/jpeg");
                provider.StoreVehicleImage(1, 7, "b", 2, 0, new byte[] { 2 }, 1, 1, "image/jpeg");
                provider.StoreVehicleImage(1, 7, "b", 2, 1, new byte[] { 3 }, 1, 1, "image/jpeg");
                provider.StoreVehicleImage(5000000000, 7, "c", 1, 0, new byte[] { 4 }, 1, 1, "image/jpeg");
                provider.StoreVehicleImage(3, 8, "d", 1, 0, new byte[] { 5 }, 1, 1, "image/jpeg");

                var counts = provider.GetVehiclesImagesCount(7);

                Assert.Equal(2, counts.Count);
                Assert.Equal(2, counts[1]);
                Assert.Equal(1, counts[5000000000]);
                Assert.Empty(provider.GetVehiclesImagesCount(9));
            }
        }

        [Fact]
        public void MotorCycleImageAndThumbAreReadThroughSqlClient()
        {
            using (var db = new TestDb())
            using (var server = new SqlServerStandIn.SqlServerStandIn(db.ConnectionString))
            {
                var context = db.Create<MotorCycleImagesDbContext>();
                // The image row is saved with its link row, which carries the vehicle UID the
                // provider looks up.
                context.MotorCyclesImagesData.Add(new MotorCycleImageData
                {
                    ImageOrder = 1,
                    Image = new byte[] { 10, 11, 12 },
                    Thumb = new byte[] { 13 },
                    LastUpdate = DateTime.Now,
                    MimeType = "image/jpeg",
                    ImageLink = new MotorCycleImageLink { UIDVehicle = 99 }
                });
                context.SaveChanges();
                var provider = new MotorCyclesImagesProvider(Options(server.ConnectionString), context);

                // Argument 0 reads the Image bytes and 1 reads the Thumb bytes.
                Assert.Equal(new byte[] { 10, 11, 12 }, provider.GetVehicleImage(99, 1, 0));
                Assert.Equal(new byte[] { 13 }, provider.GetVehicleImage(99, 1, 1));
                Assert.Null(provider.GetVehicleImage(99, 2, 0));
            }
        }

        [Fact]
        public void BookVehicleLocksAKnownMotorCycleOnly()
        {
            using (var db = new TestDb())
            using (var server = new SqlServerStandIn.SqlServerStandIn(db.ConnectionString))
            {
                // No context maps this table, so it is created by raw SQL. The booking provider
                // gets only options.
                db.Execute("create table cpw_bike_listaveicoli (uid bigint primary key, locked int); insert into cpw_bike_listaveicoli values (5, 0), (6, 0);");
                var provider = new MotorCyclesBookingProvider(Options(server.ConnectionString));

                Assert.True(provider.BookVehicle(5));
                Assert.False(provider.BookVehicle(7));

                using (var connection = new Microsoft.Data.Sqlite.SqliteConnection(db.ConnectionString))
                {
                    connection.Open();
                    var command = connection.CreateCommand();
                    command.CommandText = "select group_concat(uid || ':' || locked) from cpw_bike_listaveicoli order by uid";
                    // Booking UID 5 sets its locked value to 5 and row 6 stays 0. Unknown UID 7
                    // returns false.
                    Assert.Equal("5:5,6:0", command.ExecuteScalar());
                }
            }
        }

        [Fact]
        public void RawCommandsGiveNothingWhenNoServerAnswers()
        {
            int port;
            // Port 0 lets the system choose a free port. Stopping the listener leaves nothing
            // answering there.
            using (var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0))
            {
                listener.Start();
                port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            }
            // Connect Timeout=1 keeps each failed attempt short.
            var options = Options($"Server=127.0.0.1,{port};User ID=sa;Password=x;Encrypt=false;Connect Timeout=1");
            // Null contexts suffice, since only raw commands run.
            var images = new VehiclesImagesProvider(options, null);

            Assert.Null(images.GetVehicleImage(1, 1, 0));
            Assert.Null(images.GetVehicleImage(1));
            Assert.Empty(images.GetVehiclesImagesCount(7));
            Assert.Null(new MotorCyclesImagesProvider(options, null).GetVehicleImage(1, 1, 0));
            Assert.False(new MotorCyclesBookingProvider(options).BookVehicle(1));
        }
    }
}
