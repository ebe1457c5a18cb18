/*
 * Pairs a message string msg with a DateTime value.
 */
using System;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Zalrador.Core.Data.Models
{
    public class ErrorDetail
    {
        public DateTime DateTime { get; set; }

        public string msg { get; set; }
    }
}
