/*
 * Extension methods that convert between the application's IdeaFord request and response objects
 * and the SOAP envelope classes. ToEnvelope and ToEnvelopeRate copy request fields into new
 * envelope graphs, narrowing numbers to float and byte and encoding the optional type as a
 * one-character code. ToIdeaFordResponse and the two ToIdeaFordRateResponse overloads walk the
 * reply graph with null-conditional access and always return a response object, using error code 1
 * with "Dati mancanti" when the payload is missing. The JSON overload parses the string fields
 * itself.
 */
using Zalrador.Core.Data.IdeaFordModels.JSON;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Zalrador.Core.Data.IdeaFordModels
{
    public static class DataModelsHelpers
    {
        /// <summary>
        /// Builds a fresh envelope with only the request side filled, so the response property
        /// stays null and is not written. Source values are narrowed on the way: prices and
        /// discount become float and the price type becomes byte.
        /// </summary>
        public static Envelope ToEnvelope(this IdeaFordRequest @this)
        {
            var e = new Envelope();
            e.Body = new EnvelopeBody();
            e.Body.IdeafordstockRequest = new IdeafordstockRequest();

            var idreq = new IdeafordstockRequestRequest();
            idreq.tipoVeicolo = @this.TipoVeicolo;
            idreq.codiceMarca = @this.CodiceMarca;
            // The service's codiceModello field is filled from CodiceModelloDarts.
            idreq.codiceModello = @this.CodiceModelloDarts;
            idreq.codiceCasaMadre = @this.CodiceCasaMadre;
            idreq.dataListino = @this.DataListino;
            idreq.descrizioneVeicolo = @this.DescrizioneVeicolo;
            idreq.codiceAlimentazione = @this.CodiceAlimentazione;
            idreq.prezzoVeicolo = (float)@this.PrezzoVeicolo;
            idreq.tipoPrezzo = (byte)@this.TipoPrezzo;
            idreq.aliquotaIva = @this.AliquotaIva;
            idreq.sconto = (float)@this.Sconto;
            idreq.numRate = @this.NumeroRate;
            idreq.importoAnticipo = (float)@this.ImportoAnticipo;
            idreq.annoUsato = @this.annoUsato;
            idreq.meseUsato = @this.meseUsato;
            idreq.kmPercorsi = @this.kmPercorsi;

            // The list is created outside the check, so idreq.optionals is always an array, empty
            // when the source list is null or empty. The serialized request therefore always
            // contains an optionals element.
            var optionals = new List<IdeafordstockRequestRequestOptional>();
            if (@this.Optionals != null && @this.Optionals.Count > 0)
            {
                foreach (var _o in @this.Optionals)
                {
                    var o = new IdeafordstockRequestRequestOptional();
                    o.codiceCasaMadre = _o.CodiceCasaMadre;
                    o.descrizioneOptional = _o.DescrizioneOptional;
                    o.prezzoOptional = (float)_o.PrezzoOptional;
                    o.tipoPrezzo = (byte)_o.TipoPrezzo;
                    // Only TipoOptional.Pacchetto maps to "P"; every other value is sent as "1".
                    o.tipoOptional = _o.TipoOptional == TipoOptional.Pacchetto ? "P" : "1";

                    optionals.Add(o);
                }
            }
            idreq.optionals = optionals.ToArray();

            e.Body.IdeafordstockRequest.request = idreq;
            return e;
        }

        /// <summary>
        /// Never returns null. A null envelope, or any missing level down to response, gives
        /// CodiceErrore 1 and "Dati mancanti". When the response element is present, its code and
        /// figures are copied as received, so a 0 error code from the service passes through
        /// unchanged.
        /// </summary>
        public static IdeaFordResponse ToIdeaFordResponse(this Envelope @this)
        {
            var r = new IdeaFordResponse();

            var res = @this?.Body?.IdeafordstockRequestResponse?.IdeafordstockResponse?.response;
            if (res != null)
            {
                r.CodiceErrore = res.codiceErrore;
                r.DescrizioneErrore = res.descrErrore;


                r.ImportoRata = res.importoRata;
                r.Tan = res.tan;
                r.Taeg = res.taeg;
                r.ImportoDaFinanziare = res.importoDaFinanziare;
                r.TotaleDaRimborsare = res.totaleDaRimborsare;
                r.ValoreResiduo = res.valoreResiduo;
                r.SpeseIncasso = res.speseIncasso;
                r.SpeseGestionePratica = res.speseGestionePratica;
                r.NumeroRate = res.numRate;
                r.CostoEsubero = res.costoEsubero;
                r.Anticipo = res.anticipo;
                r.KmTotali = res.kmTotali;


                // The pipe-separated string becomes a list with empty pieces dropped, so "A||B|"
                // yields ["A", "B"]. When the string is null or empty, the list property is not
                // assigned here.
                if (!string.IsNullOrEmpty(res.garanzieAssicurativeIncluse))
                {
                    r.GaranzieAssicurativeIncluse = res.garanzieAssicurativeIncluse.Split(new[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries).ToList();
                }
            }
            else
            {
                r.CodiceErrore = 1;
                r.DescrizioneErrore = "Dati mancanti";
            }


            return r;
        }

        /// <summary>
        /// Uses the same mapping as ToEnvelope, minus the instalment count and down payment, which
        /// this request type does not have.
        /// </summary>
        public static EnvelopeRate ToEnvelopeRate(this IdeaFordRateRequest @this)
        {
            var e = new EnvelopeRate();
            e.Body = new EnvelopeRateBody();
            e.Body.IdeafordstockdurateRequest = new IdeafordstockdurateRequest();

            var idreq = new IdeafordstockdurateRequestRequest();
            idreq.tipoVeicolo = @this.TipoVeicolo;
            idreq.codiceMarca = @this.CodiceMarca;
            idreq.codiceModello = @this.CodiceModelloDarts;
            idreq.codiceCasaMadre = @this.CodiceCasaMadre;
            idreq.dataListino = @this.DataListino;
            idreq.descrizioneVeicolo = @this.DescrizioneVeicolo;
            idreq.codiceAlimentazione = @this.CodiceAlimentazione;
            idreq.prezzoVeicolo = (float)@this.PrezzoVeicolo;
            idreq.tipoPrezzo = (byte)@this.TipoPrezzo;
            idreq.aliquotaIva = @this.AliquotaIva;
            idreq.sconto = (float)@this.Sconto;
            idreq.annoUsato = @this.annoUsato;
            idreq.meseUsato = @this.meseUsato;
            idreq.kmPercorsi = @this.kmPercorsi;



            // Here the array is assigned only when there are optionals. With none, idreq.optionals
            // stays null and no optionals element is written.
            if (@this.Optionals != null && @this.Optionals.Count > 0)
            {
                var optionals = new List<IdeafordstockdurateRequestRequestOptional>();
                foreach (var _o in @this.Optionals)
                {
                    var o = new IdeafordstockdurateRequestRequestOptional();
                    o.codiceCasaMadre = _o.CodiceCasaMadre;
                    o.descrizioneOptional = _o.DescrizioneOptional;
                    o.prezzoOptional = (float)_o.PrezzoOptional;
                    o.tipoPrezzo = (byte)_o.TipoPrezzo;
                    o.tipoOptional = _o.TipoOptional == TipoOptional.Pacchetto ? "P" : "1";

                    optionals.Add(o);
                }
                idreq.optionals = optionals.ToArray();
            }


            e.Body.IdeafordstockdurateRequest.request = idreq;
            return e;
        }

        /// <summary>
        /// Reads the XML duration reply, turning each numRate item into one InfoRate with its
        /// duration and its minimum, maximum and default down payment. InfoRate is a non-null list
        /// on both paths, so callers can iterate it without checking.
        /// </summary>
        public static IdeaFordRateResponse ToIdeaFordRateResponse(this EnvelopeRate @this)
        {
            var r = new IdeaFordRateResponse();

            var res = @this?.Body?.IdeafordstockdurateRequestResponse?.IdeafordstockdurateResponse?.response;
            if (res != null)
            {
                r.CodiceErrore = res.codiceErrore;
                r.DescrizioneErrore = res.descrErrore;

                r.InfoRate = new List<InfoRate>();

                foreach(var x in res.numRate)
                {
                    r.InfoRate.Add(new InfoRate
                    {
                        Durata = x.durata,
                        ImportoAnticipoMin = x.importoAnticipoMin,
                        ImportoAnticipoMax = x.importoAnticipoMax,
                        ImportoAnticipoDefault = x.importoAnticipoDef
                    });
                }

            }
            else
            {
                r.CodiceErrore = 1;
                r.DescrizioneErrore = "Dati mancanti";
                r.InfoRate = new List<InfoRate>();
            }

            return r;
        }


        /// <summary>
        /// JSON form of the same reply, in which numbers arrive as strings and are parsed here. A
        /// missing numRate or item list yields an empty InfoRate list instead of an exception.
        /// </summary>
        public static IdeaFordRateResponse ToIdeaFordRateResponse(this Zalrador.Core.Data.IdeaFordModels.JSON.EnvelopeRateJsonRoot @this)
        {
            var r = new IdeaFordRateResponse();

            var res = @this?.Envelope?.Body?.IdeafordstockdurateRequestResponse?.IdeafordstockdurateResponse?.response;
            if (res != null)
            {
                // int.Parse throws on a null or non-numeric code, so a malformed code surfaces as
                // an exception rather than as an error value.
                r.CodiceErrore = int.Parse(res.codiceErrore);
                r.DescrizioneErrore = res.descrErrore;

                r.InfoRate = new List<InfoRate>();

                foreach (var x in res.numRate?.item ?? new List<JSON.IdeafordstockdurateResponseResponseNumRateItem>())
                {
                    // The amounts are parsed with the invariant culture, so "1500.50" is read as
                    // 1500.5 whatever the server's culture. durata uses int.Parse with the current
                    // culture, and any unparsable field throws.
                    r.InfoRate.Add(new InfoRate
                    {
                        Durata = int.Parse(x.durata),
                        ImportoAnticipoMin = double.Parse(x.importoAnticipoMin, CultureInfo.InvariantCulture),
                        ImportoAnticipoMax = double.Parse(x.importoAnticipoMax, CultureInfo.InvariantCulture),
                        ImportoAnticipoDefault = double.Parse(x.importoAnticipoDef, CultureInfo.InvariantCulture)
                    });
                }

            }
            else
            {
                r.CodiceErrore = 1;
                r.DescrizioneErrore = "Dati mancanti";
                r.InfoRate = new List<InfoRate>();
            }

            return r;
        }

    }

}
