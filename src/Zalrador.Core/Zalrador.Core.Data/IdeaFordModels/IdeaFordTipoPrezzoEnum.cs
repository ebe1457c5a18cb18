namespace Zalrador.Core.Data.IdeaFordModels
{
    /// <summary>
    /// IvaEsclusa is 0, so an unset value reads as VAT excluded.
    /// </summary>
    public enum IdeaFordTipoPrezzoEnum
    {
        /// <summary>
        /// Iva Esclusa
        /// </summary>
        IvaEsclusa = 0,
        /// <summary>
        /// Iva Inclusa
        /// </summary>
        IvaInclusa = 1
    }
}
