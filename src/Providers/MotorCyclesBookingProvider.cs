/*
 * Marks a motorcycle listing row by setting its locked column to 5, using a parameterized SQL
 * update over the motorcycle images connection string.
 */
using System;
using System.Data;

using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Options;

using Zalrador.Core.Data.Interfaces;

namespace Zalrador.Core.Data.Providers
{
	public class MotorCyclesBookingProvider : IMotorCyclesBookingProvider
	{
		private string _connectionString;

		public MotorCyclesBookingProvider(IOptions<DataProvidersOptions> options)
		{
			_connectionString = options.Value.MotorCycleImagesDataConnectionString;
		}

		public bool BookVehicle(long IDVehicle)
		{
			string query = "update cpw_bike_listaveicoli set locked = 5 where uid = @IDVehicle";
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
						// ExecuteNonQuery returns the number of affected rows, so BookVehicle
						// reports true only when a row with the given uid existed.
						Result = cmd.ExecuteNonQuery();
					}
					dbConnecion.Close();
				}
			}

			catch (Exception)
			{
				// Any failure, from opening the connection through the update, is swallowed and
				// leaves Result at 0, so the caller sees false.
				if (dbConnecion != null && dbConnecion.State == ConnectionState.Open)
				{
					dbConnecion.Close();
				}
			}
			return Result > 0;
		}
	}
}
