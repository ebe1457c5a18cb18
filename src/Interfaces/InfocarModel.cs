/*
 * A model code with its description; plain data.
 */
namespace Zalrador.Core.Data.Interfaces
{
    public class InfocarModel
    {
        public int Code { get; set; }
        public string Description { get; set; }
    }
}
