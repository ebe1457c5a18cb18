/*
 * A version record whose RegistrationStart setter also works out the first-registration year and
 * month strings, which can be set only through that setter.
 */
using System;

namespace Zalrador.Core.Data.Interfaces
{
    public class InfocarVersion
    {
        private float? _registrationStart;

        public int YearXX { get; set;  }
        public int MonthXX { get; set; }
        public int Code { get; set; }
        public string CodeAM { get; set; }
        public string Description { get; set; }
        public string YearFirstRegistration { get; private set; }
        public string MonthFirstRegistration { get; private set; }
        public float? RegistrationStart
        {
            get { return _registrationStart;  }
            // Only a value whose string form has six characters is split. For example, 201503
            // gives year "2015" and month "03", and the leading zero is then stripped to leave
            // "3", while 201510 keeps "10". Any other length, or null, leaves the previous year
            // and month unchanged.
            set 
            { 
                _registrationStart = value;

                if (_registrationStart.HasValue)
                {
                    var strDate = Convert.ToString(_registrationStart.Value);
                    if (strDate.Length == 6)
                    {
                        YearFirstRegistration = strDate.Substring(0, 4);
                        MonthFirstRegistration = strDate.Substring(4);
                        if(MonthFirstRegistration.StartsWith("0")) MonthFirstRegistration = MonthFirstRegistration.Replace("0", "");
                    }
                }

            }
        }
    }
}
