/*
 * Maps the numeric voucher code of a digital-wallet payment to a code and name pair from a fixed
 * static table that all callers share. RetornarTipoVoucher compares integers, so 0 finds "00" and
 * 99 finds "99|OUTROS". Codes 8 to 98 have no entry and give null.
 */
using System;
using System.Collections.Generic;

namespace NorleNix
{
    /// <summary>
    /// Voucher product type of a digital-wallet payment (Sitef field 546).
    /// </summary>
    public class CarteiraDigitalVoucher
    {
        public class CarteiraDigitalTipoVoucherConst
        {
            public string Codigo { get; set; }

            public string Nome { get; set; }

            public string CodigoNome
            {
                get
                {
                    // Pipe-joined form, for example "00|NAO E VOUCHER". A null part is
                    // concatenated as empty.
                    return this.Codigo + "|" + this.Nome;
                }
            }
        }

        public class CarteiraDigitalTipoVoucher
        {
            private static readonly List<CarteiraDigitalTipoVoucherConst> Lista = new List<CarteiraDigitalTipoVoucherConst>
            {
                new CarteiraDigitalTipoVoucherConst { Codigo = "00", Nome = "NAO E VOUCHER" },
                new CarteiraDigitalTipoVoucherConst { Codigo = "01", Nome = "ALIMENTACAO" },
                new CarteiraDigitalTipoVoucherConst { Codigo = "02", Nome = "REFEICAO" },
                new CarteiraDigitalTipoVoucherConst { Codigo = "03", Nome = "CULTURA" },
                new CarteiraDigitalTipoVoucherConst { Codigo = "04", Nome = "PREMIUM" },
                new CarteiraDigitalTipoVoucherConst { Codigo = "05", Nome = "BENEFICIO" },
                new CarteiraDigitalTipoVoucherConst { Codigo = "06", Nome = "FARMACIA" },
                new CarteiraDigitalTipoVoucherConst { Codigo = "07", Nome = "MULTIPLOS" },
                new CarteiraDigitalTipoVoucherConst { Codigo = "99", Nome = "OUTROS" }
            };

            /// <summary>
            /// Looks the code up in the table; an unknown code gives null.
            /// </summary>
            public static CarteiraDigitalTipoVoucherConst RetornarTipoVoucher(int _codigo)
            {
                // Convert.ToInt32 drops the leading zeros of each stored code, so the caller
                // passes 1, not "01". Find returns the first match, and every code here is unique.
                return Lista.Find(p => Convert.ToInt32(p.Codigo) == _codigo);
            }
        }
    }
}
