namespace Zalrador.Core.Data.Models
{
    /// <summary>
    /// Rappresenta la certificazione della vettura
    /// </summary>
    public enum Certification
    {
        /// <summary>
        /// generica (marchio attiguo)
        /// </summary>
        Genric = 0,
        /// <summary>
        /// The default value 0 is Genric, so an unset certification reads as generic.
        /// </summary>
        approved = 1,
        regeneration = 2
    }
}
