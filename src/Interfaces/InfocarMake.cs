/*
 * A make code with its description; plain data.
 */
namespace Zalrador.Core.Data.Interfaces
{
    public class InfocarMake
    {
        public int Code { get; set; } 
        public string Description { get; set; } 
    }
}
