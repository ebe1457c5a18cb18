/*
 * A field name with its minimum and maximum, both kept as strings.
 */
namespace Zalrador.Core.Data.Interfaces
{
    public class MinMaxValue
    {
        public string Field { get; set; }
        public string Min { get; set; }
        public string Max { get; set; }
    }
}
