/*
 * Stores, reads, counts and deletes vehicle images that are split across a metadata table
 * (VehiclesImages) and a blob table (VehiclesImagesBlobs). Each image is keyed by vehicle, order
 * and size version. Writes and deletions go through the injected Entity Framework context.
 * Image-byte reads and per-dealer counts run raw SqlClient queries on connections opened from the
 * configured connection string. Storing compares a SHA-256 hash of the new bytes with the stored
 * one, so resending an identical image changes nothing.
 */
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Options;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Zalrador.Core.Data.Interfaces;
using Zalrador.Core.Data.Models;
using Zalrador.Core.Data.DataDbContexts;

namespace Zalrador.Core.Data.Providers
{
    public class VehiclesImagesProvider : IVehiclesImagesProvider
    {
        private ImagesDbContext _db;
        private string _connectionString; 
        /// <summary>
        /// A single hash instance per provider, reused by every StoreVehicleImage call.
        /// </summary>
        private SHA256 _sha256 = SHA256.Create();
        /// <summary>
        /// The raw SQL methods open their own connections from ImagesDataConnectionString, while
        /// the remaining members use the injected context.
        /// </summary>
        public VehiclesImagesProvider(Microsoft.Extensions.Options.IOptions<DataProvidersOptions> options, ImagesDbContext context)
        {
            _connectionString =options.Value.ImagesDataConnectionString;
            _db = context;
        }
        /// <summary>
        /// Reads through plain SqlClient rather than the context, so no entity is materialized or
        /// tracked.
        /// </summary>
        public byte[] GetVehicleImage(long IDVehicle, int order, int version)
        {
            return GetVehicleImage_LowLevel(IDVehicle, order, version);
        }

        public byte[] GetVehicleImage(long IDImage)
        {
            return GetVehicleImage_LowLevel(IDImage);
        }

        /// <summary>
        /// Upserts by vehicle, order and version. When no row exists, a row and its blob are added.
        /// When the hash differs, fields and blob are overwritten. An identical image leaves the
        /// row, including LastUpdate, untouched.
        /// </summary>
        public void StoreVehicleImage(long IDVehicle, int IDDealer, string Name, int Order, short Version, byte[] Image, int Width, int Height, string mimetype)
        {
            // BitConverter gives uppercase hex pairs joined by hyphens, so bytes 0x4F,0xA1 become
            // "4F-A1". The stored ImageHash must use this same format for the comparison below to
            // detect unchanged images.
            string Hash = BitConverter.ToString(_sha256.ComputeHash(Image));

            // Include loads the blob so the update branch can overwrite ImageBlob.Image.
            // SingleOrDefault throws if more than one row shares the key.
            VehicleImageData data = _db.VehicleImagesData.Include(e => e.ImageBlob).
                SingleOrDefault(v => v.IDVehicle == IDVehicle && v.ImageOrder == Order && v.ImageSizeVersion == Version);

            if (data == null)
            {
                data = new VehicleImageData();
                data.IDDealer = IDDealer;
                data.IDVehicle = IDVehicle;
                data.ImageSizeVersion = Version;
                data.ImageOrder = Order;
                data.ImageHash = Hash;
                data.ImageHashAlg = "SHA256";
                data.LastUpdate = DateTime.Now;
                data.MimeType = mimetype;
                data.ImageName = Name;
                data.Width = Width;
                data.Height = Height;
                // Integer division truncates: 1500 bytes give 1, and anything under 1024 bytes
                // gives 0.
                data.SizeKB = Image.Count() / 1024;
                data.ImageBlob = new VehicleImageBlob();
                data.ImageBlob.IDImage = data.IDImage;
                data.ImageBlob.Image = Image;
                _db.VehicleImagesData.Add(data);
            }
            else if (Hash != data.ImageHash)
            {
                //hash is different so image has been changed
                data.IDDealer = IDDealer;
                // The key fields and ImageHashAlg keep their stored values. Only the descriptive
                // fields, blob bytes, hash and LastUpdate change.
                data.ImageName = Name;
                data.Width = Width;
                data.Height = Height;
                data.SizeKB = Image.Count() / 1024;
                data.MimeType = mimetype;
                data.ImageBlob.Image = Image;
                data.ImageHash = Hash;
                data.LastUpdate = DateTime.Now;
            }

            // Runs in every case. When the hash matched, nothing was modified here, but any other
            // pending changes on the shared context are saved too.
            _db.SaveChanges();
           
        }

        public int GetVehicleImagesCount(long IDVehicle)
        {
            return GetVehicleImagesCount_HighLevel(IDVehicle);
        }
        /// <summary>
        /// Only ImageSizeVersion 0 rows are counted. For example, three orders each stored at
        /// versions 0 and 1 give 3, not 6.
        /// </summary>
        private int GetVehicleImagesCount_HighLevel(long IDVehicle)
        {
            return _db.VehicleImagesData.AsNoTracking().
                Where(e => e.IDVehicle == IDVehicle && e.ImageSizeVersion == 0).Count();
        }

        public Dictionary<long, int> GetVehiclesImagesCount(int IDDealer)
        {
            // Uses the same version-0 rule as the single-vehicle count, grouped per vehicle for
            // one dealer. Vehicles without a version-0 row are absent from the dictionary rather
            // than mapped to 0.
            string sql = "SELECT IDVehicle, COUNT(IDImage) as contatore from VehiclesImages where IDDealer = @IDDealer and ImageSizeVersion = 0 group by IDVehicle";
            SqlConnection con = null;
            SqlCommand cmd = null;
            Dictionary<long, int> result = new Dictionary<long, int>();

            try
            {
                using (con = new SqlConnection(_connectionString))
                {
                    con.Open();
                    using (cmd = new SqlCommand(sql, con))
                    {
                        cmd.Parameters.AddWithValue("@IDDealer", IDDealer);
                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.HasRows)
                            {
                                while (reader.Read())
                                {
                                    // GROUP BY makes each IDVehicle unique, so Add sees no
                                    // duplicate key. GetInt64 needs a bigint IDVehicle column, and
                                    // GetInt32 reads the COUNT.
                                    result.Add(reader.GetInt64(0), reader.GetInt32(1));
                                }
                            }
                            reader.Close();
                        }
                    }
                    con.Close();
                }
            }
            catch (Exception)
            {
                // Any exception is swallowed here, so the caller gets whatever rows were read
                // before it, possibly an empty dictionary.
                if (con != null && con.State == System.Data.ConnectionState.Open) con.Close();
            }

            return result;
        }
        public void DeleteAllImages()
        {
            // Raw statements bypass change tracking, so entities already loaded in this context
            // are not updated. Blobs are emptied before the metadata rows.
            _db.Database.ExecuteSqlRaw("delete from VehiclesImagesBlobs");
            _db.Database.ExecuteSqlRaw("delete from VehiclesImages");
        }

        public void DeleteAllVehicleImages(long IDVehicle)
        {
            // Removes every order and size version of the vehicle. Include loads the blobs so the
            // context tracks them together with their rows.
            _db.VehicleImagesData.RemoveRange(_db.VehicleImagesData.Include(e => e.ImageBlob).
                 Where(e => e.IDVehicle == IDVehicle).ToList());
            _db.SaveChanges();
        }

        public void DeleteVehicleImage(long IDVehicle, int Order)
        {
            // Removes all size versions stored under this order.
            _db.VehicleImagesData.RemoveRange(_db.VehicleImagesData.Include(e => e.ImageBlob).
                 Where(e => e.IDVehicle == IDVehicle && e.ImageOrder == Order).ToList());
            _db.SaveChanges();
        }

        #region Low Level methods

        private byte[] GetVehicleImage_HighLevel(long IDVehicle, int order, int version)
        {
            VehicleImageData data =  _db.VehicleImagesData.AsNoTracking().Include(e => e.ImageBlob).
                SingleOrDefault(v => v.IDVehicle == IDVehicle && v.ImageOrder == order && v.ImageSizeVersion == version);
            if (data == null)
                return null;
            else
                return data.ImageBlob.Image;
        }

        private byte[] GetVehicleImage_LowLevel(long IDVehicle, int order, int version)
        {
            // The join restricts the result to blobs whose metadata matches all three key parts.
            string sql = "SELECT Image from VehiclesImages inner join VehiclesImagesBlobs on VehiclesImages.IDImage = VehiclesImagesBlobs.IDImage where IDVehicle = @IDVehicle and ImageOrder = @ImageOrder and ImageSizeVersion = @ImageSizeVersion";
            SqlConnection con = null;
            SqlCommand cmd = null;
            byte[] bytes = null;

            try
            {
                using (con = new SqlConnection(_connectionString))
                {
                    con.Open();
                    using (cmd = new SqlCommand(sql, con))
                    {
                        cmd.Parameters.AddWithValue("@IDVehicle", IDVehicle);
                        cmd.Parameters.AddWithValue("@ImageOrder", order);
                        cmd.Parameters.AddWithValue("@ImageSizeVersion", version);
                        // ExecuteScalar returns the Image of the first row, or null when nothing
                        // matches. A DBNull value fails the cast and, like any SQL error, is
                        // caught, so the caller sees null.
                        bytes = (byte[])cmd.ExecuteScalar();
                    }
                    con.Close();
                }
            }
            catch (Exception)
            {
                if (con != null && con.State == System.Data.ConnectionState.Open) con.Close();
            }

            return bytes;
        }

        /// <summary>
        /// Reads the blob by image id alone, without the metadata table. It returns null for a
        /// missing row or an error, as the three-key overload does.
        /// </summary>
        private byte[] GetVehicleImage_LowLevel(long IDImage)
        {
            string sql = "SELECT Image from VehiclesImagesBlobs where IDImage = @IDImage";
            SqlConnection con = null;
            SqlCommand cmd = null;
            byte[] bytes = null;

            try
            {
                using (con = new SqlConnection(_connectionString))
                {
                    con.Open();
                    using (cmd = new SqlCommand(sql, con))
                    {
                        cmd.Parameters.AddWithValue("@IDImage", IDImage);
                        bytes = (byte[])cmd.ExecuteScalar();
                    }
                    con.Close();
                }
            }
            catch (Exception)
            {
                if (con != null && con.State == System.Data.ConnectionState.Open) con.Close();
            }

            return bytes;
        }
        /// <summary>
        /// Returns the untracked metadata row without its blob. The result is null when absent, and
        /// duplicate keys throw.
        /// </summary>
        public VehicleImageData GetVehicleImageInfo(long IDVehicle, int order, int version)
        {
            return _db.VehicleImagesData.AsNoTracking().
                 SingleOrDefault(v => v.IDVehicle == IDVehicle && v.ImageOrder == order && v.ImageSizeVersion == version);
        }
        #endregion
    }
}
