/*
 * A contract for booking a motorcycle by vehicle ID, with the outcome reported as a bool.
 */
namespace Zalrador.Core.Data.Interfaces
{
    public interface IMotorCyclesBookingProvider
    {
        bool BookVehicle(long IDVehicle);
    }

}
