/*
 * Maps the two-character receipt-type code of Sitef field 123 to a code and name pair from a fixed
 * static table, matched as exact text. "04" finds "04|GERENCIAL", while "4" gives null. CodigoNome
 * is the pipe-joined form, for example "00|COMPRAS".
 */
using System.Collections.Generic;

namespace NorleNix
{
    /// <summary>
    /// Type of the receipts that follow (Sitef field 123).
    /// </summary>
    public class TipoComprovante
    {
        public class ComprovanteTipoConst
        {
            public string Codigo { get; set; }

            public string Nome { get; set; }

            public string CodigoNome
            {
                get
                {
                    // A null part is concatenated as empty, so a row without a name yields just
                    // "04|".
                    return this.Codigo + "|" + this.Nome;
                }
            }
        }

        public class ComprovanteTipo
        {
            /// <summary>
            /// Codes run from 00 to 10 with no gaps. Anything else, including null, finds no entry.
            /// </summary>
            private static readonly List<ComprovanteTipoConst> Lista = new List<ComprovanteTipoConst>
            {
                new ComprovanteTipoConst { Codigo = "00", Nome = "COMPRAS" },
                new ComprovanteTipoConst { Codigo = "01", Nome = "VOUCHER" },
                new ComprovanteTipoConst { Codigo = "02", Nome = "CHEQUE" },
                new ComprovanteTipoConst { Codigo = "03", Nome = "PAGAMENTO" },
                new ComprovanteTipoConst { Codigo = "04", Nome = "GERENCIAL" },
                new ComprovanteTipoConst { Codigo = "05", Nome = "CB" },
                new ComprovanteTipoConst { Codigo = "06", Nome = "RECARGA CELULAR" },
                new ComprovanteTipoConst { Codigo = "07", Nome = "RECARGA BONUS" },
                new ComprovanteTipoConst { Codigo = "08", Nome = "RECARGA PRESENTE" },
                new ComprovanteTipoConst { Codigo = "09", Nome = "RECARGA SP TRANS" },
                new ComprovanteTipoConst { Codigo = "10", Nome = "MEDICAMENTOS" }
            };

            /// <summary>
            /// Looks the code up in the table; an unknown code gives null.
            /// </summary>
            public static ComprovanteTipoConst RetornarComprovanteTipo(string _codigo)
            {
                // Ordinal string comparison, so the caller must pass the zero-padded text. The
                // object returned is the table's own instance.
                return Lista.Find(p => p.Codigo == _codigo);
            }
        }
    }
}
