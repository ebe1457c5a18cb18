namespace Zalrador.Core.Services.Images
{

    /// <summary>
    /// Versioni accettate in base alla dimensioni in pixel delle Immagini
    /// </summary>
    public enum ImageSizeVersions
    {
        /// <summary>
        /// Higher values mean smaller sizes, from 0 Original to 4 XSmall.
        /// </summary>
        Original = 0,
        Large = 1,
        Medium = 2,
        Small = 3,
        XSmall = 4
    }
}
