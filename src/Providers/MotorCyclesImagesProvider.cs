/*
 * Serves motorcycle image bytes, per-vehicle image counts and image metadata. The public
 * image-byte methods run raw SQL on their own short-lived SqlConnection, using the same
 * connection-string option as the booking provider. Counts and metadata go through the injected EF
 * context with tracking turned off. A version of 0 selects the full image and any other value
 * selects the thumbnail. Errors in the SQL reads are swallowed and come back as null or 0.
 */
using System;
using System.Data;
using System.Linq;
using System.Security.Cryptography;

using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;

using Zalrador.Core.Data.DataDbContexts;
using Zalrador.Core.Data.Interfaces;
using Zalrador.Core.Data.Models;

namespace Zalrador.Core.Data.Providers
{
    public class MotorCyclesImagesProvider : IMotorCyclesImagesProvider
	{
		private MotorCycleImagesDbContext _db;

		private static SHA256 _sha256 = SHA256.Create();

		private string _connectionString;

		public MotorCyclesImagesProvider(IOptions<DataProvidersOptions> options, MotorCycleImagesDbContext context)
		{
			_connectionString = options.Value.MotorCycleImagesDataConnectionString;
			_db = context;
		}

		public byte[] GetVehicleImage(long IDVehicle, int order, int version)
		{
			return GetVehicleImage_LowLevel(IDVehicle, order, version);
		}

        public byte[] GetVehicleImage(long IDImage, int version)
        {
            return GetVehicleImage_LowLevel(IDImage, version);
        }

        public int GetVehicleImagesCount(long IDVehicle)
		{
			return GetVehicleImagesCount_HighLevel(IDVehicle);
		}

		/// <summary>
		/// Loads the single image row for a vehicle and order together with its ImageLink. Returns
		/// null when there is none and throws if two rows share that order. The entity is not
		/// tracked, so changes to it are not saved through this context.
		/// </summary>
		public MotorCycleImageData GetVehicleImageInfo(long IDVehicle, int order, int version)
		{
			var res = _db.MotorCyclesImagesData.AsNoTracking()
						.Include(data => data.ImageLink)
						.SingleOrDefault(v => v.ImageLink.UIDVehicle == IDVehicle && v.ImageOrder == order);
			return res;
		}

        /// <summary>
        /// The filter on ImageLink joins to the link table in SQL, and Count runs in the database
        /// rather than loading rows.
        /// </summary>
        private int GetVehicleImagesCount_HighLevel(long IDVehicle)
        {
            return _db.MotorCyclesImagesData.AsNoTracking()
                .Include(data => data.ImageLink).Where(e => e.ImageLink.UIDVehicle == IDVehicle)
                .Count();
        }

        /// <summary>
        /// Counts the images joined to the vehicle's link rows using plain SQL. On any exception
        /// the count stays 0.
        /// </summary>
        private int GetVehicleImagesCount_LowLevel(long IDVehicle)
		{
			string query = "select count(CPW_Immagini.IDFile) as contatore from CPW_Immagini inner JOIN CPW_BIKE_ListaVeicoli_Immagini ON CPW_Immagini.IDFile = CPW_BIKE_ListaVeicoli_Immagini.IDFile where UidVettura = @IDVehicle";
			SqlConnection dbConnecion = null;
			SqlCommand cmd = null;
			int Result = 0;
			try
			{
				using (dbConnecion = new SqlConnection(_connectionString))
				{
					dbConnecion.Open();
					using (cmd = new SqlCommand(query, dbConnecion))
					{
						cmd.Parameters.AddWithValue("@IDVehicle", IDVehicle);
						// COUNT always yields exactly one row, so ExecuteScalar returns an int
						// here even when the vehicle has no images.
						Result = (int)cmd.ExecuteScalar();
					}
					dbConnecion.Close();
				}
			}

			catch (Exception)
			{
				if (dbConnecion != null && dbConnecion.State == ConnectionState.Open)
				{
					dbConnecion.Close();
				}
			}
			return Result;
		}

		/// <summary>
		/// Uses the same vehicle-and-order lookup as GetVehicleImageInfo. Returns Thumb for any
		/// nonzero version and Image for 0, or null when no row matches.
		/// </summary>
		private byte[] GetVehicleImage_HighLevel(long IDVehicle, int order, int version)
        {
            var imedata = _db.MotorCyclesImagesData.AsNoTracking()
                        .Include(data => data.ImageLink)
                        .SingleOrDefault(v => v.ImageLink.UIDVehicle == IDVehicle && v.ImageOrder == order);
            if (imedata != null)
            {
                if (version != 0)
                {
                    return imedata.Thumb;
                }
                else
                {
                    return imedata.Image;
                }
            }
            else
            {
                return null;
            }
        }

        private byte[] GetVehicleImage_LowLevel(long IDVehicle, int order, int version)
        {
            string query = "";
            // The two queries differ only in the selected column, Immagine for version 0 and Thumb
            // otherwise. Both join the image table to the vehicle link table on IDFile and filter
            // by vehicle uid and order.
            if (version == 0)
            {
                query = "select Immagine from CPW_Immagini inner JOIN CPW_BIKE_ListaVeicoli_Immagini ON CPW_Immagini.IDFile = CPW_BIKE_ListaVeicoli_Immagini.IDFile where UidVettura = @IDVehicle and Ordine = @order";
            }
            else
            {
                query = "select Thumb from CPW_Immagini inner JOIN CPW_BIKE_ListaVeicoli_Immagini ON CPW_Immagini.IDFile = CPW_BIKE_ListaVeicoli_Immagini.IDFile where UidVettura = @IDVehicle and Ordine = @order";
            }
            SqlConnection dbConnecion = null;
            SqlCommand cmd = null;
            byte[] Result = null;
            try
            {
                using (dbConnecion = new SqlConnection(_connectionString))
                {
                    dbConnecion.Open();
                    using (cmd = new SqlCommand(query, dbConnecion))
                    {
                        cmd.Parameters.AddWithValue("@IDVehicle", IDVehicle);
                        cmd.Parameters.AddWithValue("@order", order);
                        // With no matching row, ExecuteScalar returns null and the cast passes it
                        // through. A SQL NULL comes back as DBNull, so the cast throws and the
                        // catch leaves Result null. If several rows match, only the first row's
                        // value is returned.
                        Result = (byte[])cmd.ExecuteScalar();
                    }
                    dbConnecion.Close();
                }
            }

            catch (Exception)
            {
                // Errors are not rethrown, so the caller gets null and cannot tell a missing image
                // from a failed query.
                if (dbConnecion != null && dbConnecion.State == ConnectionState.Open)
                {
                    dbConnecion.Close();
                }
            }
            return Result;
        }

        /// <summary>
        /// Fetches by image file id instead of by vehicle and order. It uses the same version rule
        /// and returns null both when the image is missing and when the query fails.
        /// </summary>
        private byte[] GetVehicleImage_LowLevel(long IDImage, int version)
        {
            string query = "";
            if (version == 0)
            {
                query = "select Immagine from CPW_Immagini where IDFile = @IDImage";
            }
            else
            {
                query = "select Thumb from CPW_Immagini where IDFile = @IDImage";
            }
            SqlConnection dbConnecion = null;
            SqlCommand cmd = null;
            byte[] Result = null;
            try
            {
                using (dbConnecion = new SqlConnection(_connectionString))
                {
                    dbConnecion.Open();
                    using (cmd = new SqlCommand(query, dbConnecion))
                    {
                        cmd.Parameters.AddWithValue("@IDImage", IDImage);
                        Result = (byte[])cmd.ExecuteScalar();
                    }
                    dbConnecion.Close();
                }
            }

            catch (Exception)
            {
                if (dbConnecion != null && dbConnecion.State == ConnectionState.Open)
                {
                    dbConnecion.Close();
                }
            }
            return Result;
        }
    }
}
