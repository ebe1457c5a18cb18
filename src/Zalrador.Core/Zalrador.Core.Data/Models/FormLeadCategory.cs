namespace Zalrador.Core.Data.Models
{
    public enum FormLeadCategory
    {
        // vehicles 
        InfoUsato = 0,
        /// <summary>
        /// Values 0 to 7 come in pairs: even is Usato, odd is Nuovo. For example, 4 is
        /// FinanziamentoUsato and 5 is FinanziamentoNuovo.
        /// </summary>
        InfoNuovo = 1,
        // test drive
        TestDriveUsato = 2,
        TestDriveNuovo = 3,
        // finanziamento
        FinanziamentoUsato = 4,
        FinanziamentoNuovo = 5,
        // permuta
        PermutaUsato = 6,
        PermutaNuovo = 7,
        // assistenza
        AssistenzaTagliando = 8,
        AssistenzaOfficina = 9,
        AssistenzaCarrozzeria = 10,
        AssistenzaRevisione = 11,
        // contatto
        ContattoGenerico = 12,
        // Ford Outlet
        FordOutlet = 13,
        /// <summary>
        /// From here on, categories are campaign- or brand-specific rather than Usato/Nuovo pairs.
        /// </summary>
        IncentiviRegionali = 14,
        ConcorsoLombardia = 15,
        MustangMachE = 16,
        /// <summary>
        /// The FordApproved values 17 to 20 mirror the Usato values 0, 2, 4 and 6 in the same
        /// order.
        /// </summary>
        InfoUsatoFordApproved = 17,
        TestDriveUsatoFordApproved = 18,
        FinanziamentoUsatoFordApproved = 19,
        PermutaUsatoFordApproved = 20,
        // Ford Kuga Hybrid Incentives Campaign
        FordKugaHybridCampaign = 21,
        MustangMachETestDrive = 22,
        /// <summary>
        /// The PrivateLeadsForm values 23 to 26 mirror the Assistenza values 8 to 11 in the same
        /// order.
        /// </summary>
        AssistenzaTagliando_PrivateLeadsForm = 23,
        AssistenzaOfficina_PrivateLeadsForm = 24,
        AssistenzaCarrozzeria_PrivateLeadsForm = 25,
        AssistenzaRevisione_PrivateLeadsForm = 26,
        Offerte_Partita_Iva = 27,

        // Ford Pro
        FordPro_Veicoli_Big = 3514,
        /// <summary>
        /// [VD-BIG]Una richiesta di contatto da parte di un cliente FORD PRO  per la gestione di assistenza o garanzia e riparazioni dei propri veicoli
        /// </summary>
        FordPro_Assistenza_Big = 3515,
        /// <summary>
        /// [SD-BIG]Una richiesta di contatto da parte di un cliente FORD PRO  per la soluzione ad un problema di gestione del proprio parco auto. Ad esempio lungaggini legate alle procedure amministrative di gestione pagamenti dei noleggi a lungo termine.
        /// </summary>
        FordPro_Software_Big = 3516,
        /// <summary>
        /// Manifestazione di interesse da parte di un cliente FORD PRO di tipo comerciale (aziendale) per soluzioni di Fleet Management e noleggio di auto a lungo termine
        /// </summary>
        FordPro_Fleet_Solutions_Big = 3518,
        /// <summary>
        /// Members are not listed in numeric order: Charging_Big (3517) comes after
        /// Fleet_Solutions_Big (3518). Match by value, not by position.
        /// </summary>
        FordPro_Charging_Big = 3517,
        /// <summary>
        /// Each Small value is its Big counterpart plus 5. For example, Veicoli goes from 3514 to
        /// 3519 and Charging from 3517 to 3522.
        /// </summary>
        FordPro_Veicoli_Small = 3519,
        /// <summary>
        /// [VD-BIG]Una richiesta di contatto da parte di un cliente FORD PRO  per la gestione di assistenza o garanzia e riparazioni dei propri Small Costomer NON Fleet
        /// </summary>
        FordPro_Assistenza_Small = 3520,

        /// <summary>
        /// [SD-BIG]Una richiesta di contatto da parte di un cliente FORD PRO  per la soluzione ad un problema di gestione del proprio parco auto. Ad esempio lungaggini legate alle procedure amministrative di gestione pagamenti dei noleggi a lungo termine.
        /// </summary>
        FordPro_Software_Small = 3521,
        /// <summary>
        /// Manifestazione di interesse da parte di un cliente FORD PRO di tipo comerciale (aziendale) per soluzioni di Fleet Management e noleggio di auto a lungo termine
        /// </summary>
        FordPro_Fleet_Solutions_Small = 3523,
        /// <summary>
        /// The TransitCustom values below are also out of numeric order (3541, 3542, 3545, 3544,
        /// 3543, 3547), and no member uses 3546.
        /// </summary>
        FordPro_Charging_Small = 3522,

        /// <summary>
        /// Ottieni informazioni: Design Esterni
        /// </summary>
        FordPro_TransitCustom_DesignEsterni = 3541,
        /// <summary>
        /// Ottieni informazioni: Design Interni
        /// </summary>
        FordPro_TransitCustom_DesignInterni = 3542,
        /// <summary>
        /// Ottieni informazioni: E-Transit
        /// </summary>
        FordPro_TransitCustom_ETransit = 3545,
        /// <summary>
        /// Ottieni informazioni: Specifiche
        /// </summary>
        FordPro_TransitCustom_Specifiche = 3544,
        /// <summary>
        /// Ottieni informazioni: Tecnologia
        /// </summary>
        FordPro_TransitCustom_Tecnologia = 3543,
        /// <summary>
        /// Configura il tuo veicolo con Ford Pro
        /// </summary>
        FordPro_TransitCustom_Offerte = 3547
    }
}
