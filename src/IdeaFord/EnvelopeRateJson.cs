/*
 * Plain classes that Json.NET can bind to the JSON form of a rate response envelope, nested as
 * Envelope, Body, the request-response wrapper, response, numRate and its item list. Every leaf is
 * a string because JsonConvert.SerializeXNode writes XML text values as JSON strings, so callers
 * must parse durations, codes and amounts themselves.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Zalrador.Core.Data.IdeaFordModels.JSON
{
    public class EnvelopeRateJsonRoot {
        public EnvelopeRate Envelope { get; set; }
    }

    public class EnvelopeRate {
        public EnvelopeRateBody Body { get; set; }
    }

    public class EnvelopeRateBody {
        public IdeafordstockdurateRequestResponse IdeafordstockdurateRequestResponse { get; set; }
    }

    public class IdeafordstockdurateRequestResponse
    {
        public IdeafordstockdurateResponse IdeafordstockdurateResponse { get; set; }
    }

    public class IdeafordstockdurateResponse {

        public IdeafordstockdurateResponseResponse response { get; set; }
    }

    public class IdeafordstockdurateResponseResponse {

        public string codiceErrore { get; set; }

        public string descrErrore { get; set; }

        public IdeafordstockdurateResponseResponseNumRate numRate { get; set; }
    }

    public class IdeafordstockdurateResponseResponseNumRate {

        /// <summary>
        /// A list so that a lone item still binds, once ConvertXMLToJSON has forced item into a
        /// JSON array.
        /// </summary>
        public List<IdeafordstockdurateResponseResponseNumRateItem> item { get; set; }
    }

    public class IdeafordstockdurateResponseResponseNumRateItem {

        public string durata { get; set; }

        public string importoAnticipoMin { get; set; }

        public string importoAnticipoDef { get; set; }

        public string importoAnticipoMax { get; set; }
    }

}
