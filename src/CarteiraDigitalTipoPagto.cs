/*
 * Maps the numeric product code of a digital-wallet payment to a code and name pair from one fixed
 * static list that every caller shares. RetornarTipoPagamento compares the codes as integers, so 2
 * finds "02" and CodigoNome gives "02|DEBITO", while 3 has no entry and gives null.
 */
using System;
using System.Collections.Generic;

namespace NorleNix
{
    /// <summary>
    /// Product type of a digital-wallet payment (Sitef field 545).
    /// </summary>
    public class CarteiraDigitalTipoPagto
    {
        public class CarteiraDigitalTipoPagamentoConst
        {
            public string Codigo { get; set; }

            public string Nome { get; set; }

            public string CodigoNome
            {
                get
                {
                    // A null part is concatenated as empty, so a missing Nome still yields "02|".
                    return this.Codigo + "|" + this.Nome;
                }
            }
        }

        public class CarteiraDigitalTipoPagamento
        {
            private static readonly List<CarteiraDigitalTipoPagamentoConst> Lista = new List<CarteiraDigitalTipoPagamentoConst>
            {
                new CarteiraDigitalTipoPagamentoConst { Codigo = "01", Nome = "CREDITO" },
                new CarteiraDigitalTipoPagamentoConst { Codigo = "02", Nome = "DEBITO" },
                new CarteiraDigitalTipoPagamentoConst { Codigo = "04", Nome = "PRE-PAGO" },
                new CarteiraDigitalTipoPagamentoConst { Codigo = "05", Nome = "FROTA" },
                new CarteiraDigitalTipoPagamentoConst { Codigo = "09", Nome = "NAO DEFINIDO" }
            };

            /// <summary>
            /// Looks the code up in the table; an unknown code gives null.
            /// </summary>
            public static CarteiraDigitalTipoPagamentoConst RetornarTipoPagamento(int _codigo)
            {
                // Each stored text code is parsed on every call. The result is the list's own
                // instance, so a change to its properties reaches every later lookup.
                return Lista.Find(p => Convert.ToInt32(p.Codigo) == _codigo);
            }
        }
    }
}
