namespace Zalrador.Core.Data.Models
{
    /// <summary>
    /// Rappresenta lo stato della pubblicazione internet.
    ///  - Se lo stato è in Pubblicato, l'offerta è disponibile sul sito
    ///  - Se lo stato è in Prenotato, l'offerta è pubblicata ma non è prenotabile
    /// </summary>
    public enum State
    {
        /// <summary>
        /// Veicolo pubblicato sul portale internet
        /// </summary>
        Published = 0,
        /// <summary>
        /// Veicolo prenotato per una determinata cliente
        /// </summary>
        Booked = 5,
        /// <summary>
        /// Unknown is -1 and Booked is 5, so the default 0 means Published.
        /// </summary>
        Unknown = -1
    }
}
