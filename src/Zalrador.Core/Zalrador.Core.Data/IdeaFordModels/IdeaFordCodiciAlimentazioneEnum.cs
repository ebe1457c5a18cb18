namespace Zalrador.Core.Data.IdeaFordModels
{
    /// <summary>
    /// Numbering starts at 1, so the default value 0 is no named member.
    /// </summary>
    public enum IdeaFordCodiciAlimentazioneEnum
    {
        /// <summary>
        /// Benzina = B
        /// </summary>
        Benzina = 1,
        /// <summary>
        /// Diesel = D
        /// </summary>
        Diesel = 2
    }
}
