/*
 * Holds a field, a value and a key. Key is KeyObj's string form, or null when KeyObj is null, and
 * KeyObj is excluded from data-contract serialization.
 */
using System.Runtime.Serialization;

namespace Zalrador.Core.Data.Interfaces
{
    public class DistinctValue
    {
        public string Field { get; set; }

        public string Key => KeyObj?.ToString();
        [IgnoreDataMember]
        public object KeyObj { get; set; }

        public string Value { get; set; }
    }
}
