namespace Zalrador.Core.Data.Models
{
    /// <summary>
    /// Processing is 3, after the final states, so numeric order does not follow delivery progress.
    /// </summary>
    public enum FormLeadDeliveryStatus
    {
        /// <summary>
        /// Not Sent Yet
        /// </summary>
        Undelivered = 0,
        /// <summary>
        /// Sent
        /// </summary>
        Delivered = 1,
        /// <summary>
        /// Cannot be sent
        /// </summary>
        PermanentFailure = 2,
        /// <summary>
        /// Sending
        /// </summary>
        Processing = 3
    }
}
