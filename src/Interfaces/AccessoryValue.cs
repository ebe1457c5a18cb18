/*
 * A description paired with a Code stored as a float.
 */
namespace Zalrador.Core.Data.Interfaces
{
    public class AccessoryValue
    {
        public string Description { get; set; }
        public float Code { get; set; }
    }
}
