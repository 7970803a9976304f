/*
 * Maps the five-digit authorizing network code of Sitef field 131 to its name through a fixed
 * static table. The lookup matches the exact string, unlike the integer lookups of the wallet
 * tables, so the caller must keep the leading zeros: "00082" has an entry while "82" gives null.
 * The list reference is read-only, but its entries have public setters, and Find hands back the
 * shared instance itself.
 */
using System.Collections.Generic;

namespace NorleNix
{
    /// <summary>
    /// Authorizing network, the five-digit code of Sitef field 131.
    /// </summary>
    public class RedeAutorizador
    {
        /// <summary>
        /// One row of the table. Codigo keeps its zero padding because comparisons are textual.
        /// </summary>
        public class RedeAutorizadoraConst
        {
            /// <summary>
            /// Five characters in every shown row.
            /// </summary>
            public string Codigo { get; set; }

            public string Nome { get; set; }
        }

        /// <summary>
        /// Static holder of the table. It keeps no instance state, so a lookup needs no object and
        /// every call reads the same list.
        /// </summary>
        public class RedeAutorizadora
        {
            /// <summary>
            /// Codes run from 00000 to 00041 without gaps, then only a few higher values follow. A
            /// code in a gap, such as 00042, has no entry.
            /// </summary>
            private static readonly List<RedeAutorizadoraConst> Lista = new List<RedeAutorizadoraConst>
            {
                new RedeAutorizadoraConst { Codigo = "00000", Nome = "OUTRA, NAO DEFINIDA" },
                new RedeAutorizadoraConst { Codigo = "00001", Nome = "TECBAN" },
                new RedeAutorizadoraConst { Codigo = "00002", Nome = "ITAU" },
                new RedeAutorizadoraConst { Codigo = "00003", Nome = "BRADESCO" },
                new RedeAutorizadoraConst { Codigo = "00004", Nome = "VISANET" },
                new RedeAutorizadoraConst { Codigo = "00005", Nome = "REDECARD" },
                new RedeAutorizadoraConst { Codigo = "00006", Nome = "AMEX" },
                new RedeAutorizadoraConst { Codigo = "00007", Nome = "SOLLO" },
                new RedeAutorizadoraConst { Codigo = "00008", Nome = "E CAPTURE" },
                new RedeAutorizadoraConst { Codigo = "00009", Nome = "SERASA" },
                new RedeAutorizadoraConst { Codigo = "00010", Nome = "SPC BRASIL" },
                new RedeAutorizadoraConst { Codigo = "00011", Nome = "SERASA DETALHADO" },
                new RedeAutorizadoraConst { Codigo = "00012", Nome = "TELEDATA" },
                new RedeAutorizadoraConst { Codigo = "00013", Nome = "ACSP" },
                new RedeAutorizadoraConst { Codigo = "00014", Nome = "ACSP DETALHADO" },
                new RedeAutorizadoraConst { Codigo = "00015", Nome = "TECBIZ" },
                new RedeAutorizadoraConst { Codigo = "00016", Nome = "CDL DF" },
                new RedeAutorizadoraConst { Codigo = "00017", Nome = "REPOM" },
                new RedeAutorizadoraConst { Codigo = "00018", Nome = "STANDBY" },
                new RedeAutorizadoraConst { Codigo = "00019", Nome = "EDMCARD" },
                new RedeAutorizadoraConst { Codigo = "00020", Nome = "CREDICESTA" },
                new RedeAutorizadoraConst { Codigo = "00021", Nome = "BANRISUL" },
                new RedeAutorizadoraConst { Codigo = "00022", Nome = "ACC CARD" },
                new RedeAutorizadoraConst { Codigo = "00023", Nome = "CLUBCARD" },
                new RedeAutorizadoraConst { Codigo = "00024", Nome = "ACPR" },
                new RedeAutorizadoraConst { Codigo = "00025", Nome = "VIDALINK" },
                new RedeAutorizadoraConst { Codigo = "00026", Nome = "CCC_WEB" },
                new RedeAutorizadoraConst { Codigo = "00027", Nome = "EDIGUAY" },
                new RedeAutorizadoraConst { Codigo = "00028", Nome = "CARREFOUR" },
                new RedeAutorizadoraConst { Codigo = "00029", Nome = "SOFTWAY" },
                new RedeAutorizadoraConst { Codigo = "00030", Nome = "MULTICHEQUE" },
                new RedeAutorizadoraConst { Codigo = "00031", Nome = "TICKET COMBUSTIVEL" },
                new RedeAutorizadoraConst { Codigo = "00032", Nome = "YAMADA" },
                new RedeAutorizadoraConst { Codigo = "00033", Nome = "CITIBANK" },
                new RedeAutorizadoraConst { Codigo = "00034", Nome = "INFOCARD" },
                new RedeAutorizadoraConst { Codigo = "00035", Nome = "BESC" },
                new RedeAutorizadoraConst { Codigo = "00036", Nome = "EMS" },
                new RedeAutorizadoraConst { Codigo = "00037", Nome = "CHEQUE CASH" },
                new RedeAutorizadoraConst { Codigo = "00038", Nome = "CENTRAL CARD" },
                new RedeAutorizadoraConst { Codigo = "00039", Nome = "DROGARAIA" },
                new RedeAutorizadoraConst { Codigo = "00040", Nome = "OUTRO SERVICO" },
                new RedeAutorizadoraConst { Codigo = "00041", Nome = "EDENRED" },
                new RedeAutorizadoraConst { Codigo = "00047", Nome = "SOROCRED" },
                new RedeAutorizadoraConst { Codigo = "00051", Nome = "HIPERCARD" },
                new RedeAutorizadoraConst { Codigo = "00052", Nome = "TRICARD" },
                new RedeAutorizadoraConst { Codigo = "00054", Nome = "POLICARD" },
                new RedeAutorizadoraConst { Codigo = "00059", Nome = "TELENET" },
                new RedeAutorizadoraConst { Codigo = "00082", Nome = "GETNET" }
            };

            /// <summary>
            /// Looks the code up in the table; an unknown code gives null.
            /// </summary>
            public static RedeAutorizadoraConst RetornarAutorizadora(string _codigo)
            {
                // Uses ordinal string equality, so padding, case and spaces all count: " 00082"
                // and "0082" both miss. A null argument equals no stored code and gives null. The
                // object returned is the table's shared row.
                return Lista.Find(p => p.Codigo == _codigo);
            }
        }
    }
}
