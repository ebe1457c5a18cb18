using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;

namespace Zalrador.Core.Data.ModelsValidationAttributes
{
    /// <summary>
    /// Date valite after attribute
    /// </summary>
    public sealed class DateNotValidAfter : ValidationAttribute
    {
        /// <summary>
        /// When true, can set just ValidateOnDate
        /// </summary>
        public bool ValidateOnCurrentDate { get; set; }
        /// <summary>
        /// Date from which test validation
        /// </summary>
        public DateTime? ValidateOnDate { get; set; }
        /// <summary>
        /// Input date format client-side
        /// </summary>
        public string InputDateFormat { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public DateNotValidAfter()
        {
            // Property initializers and attribute named arguments run after the constructor, so
            // InputDateFormat is always empty here. The default applies unless a named argument
            // later replaces it.
            if (String.IsNullOrWhiteSpace(this.InputDateFormat))
                this.InputDateFormat = "dd/MM/yyyy";
        }

        /// <summary>
        /// Implementation of IsValid
        /// </summary>
        /// <param name="value">Client input value</param>
        /// <returns>True if valid, else false</returns>
        public override bool IsValid(object value)
        {
            // An empty field passes. Use Required to demand a value.
            if (value == null)
                return true;

            System.DateTime myDate;
            // ValidateOnCurrentDate takes precedence. ValidateOnDate is only consulted when it is
            // false.
            if (this.ValidateOnCurrentDate)
            {
                // The comparison uses local time, and the boundary itself is valid.
                if (value is DateTime)
                    return (DateTime)value <= DateTime.Now;
                else
                {
                    // Strings must match InputDateFormat exactly under the invariant culture. Any
                    // other layout fails validation instead of throwing.
                    if (System.DateTime.TryParseExact(value.ToString(), this.InputDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out myDate))
                        return myDate <= DateTime.Now;
                    else
                        return false;
                }
            }
            else if (this.ValidateOnDate.HasValue)
            {
                if (value is DateTime)
                    return ((DateTime)value) <= this.ValidateOnDate;
                else
                {
                    if (System.DateTime.TryParseExact(value.ToString(), this.InputDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out myDate))
                        return myDate <= this.ValidateOnDate;
                    else
                        return false;
                }
            }

            // With neither limit set, every non-null value is rejected.
            return false;
        }
    }
}
