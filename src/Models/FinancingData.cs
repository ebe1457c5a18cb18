/*
 * Declares a member-less type; Vehicle.FinancingData is null when its JSON fails to parse.
 */
namespace Zalrador.Core.Data.Models
{
    public class FinancingData
    {
    }
}
