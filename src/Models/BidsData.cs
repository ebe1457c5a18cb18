/*
 * Declares a member-less type; Vehicle.BidsData stays non-null even when its JSON fails to parse.
 */
namespace Zalrador.Core.Data.Models
{
    public class BidsData
    {
    }
}
