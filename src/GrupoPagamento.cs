using System.Collections.Generic;

namespace NorleNix
{
    /// <summary>
    /// Group of the payment modality: the first two digits (xx) of Sitef field 100.
    /// </summary>
    public class GrupoPagamento
    {
        public class ModalidadePagamentoGrupoConst
        {
            public string Codigo { get; set; }

            public string Nome { get; set; }
        }

        public class ModalidadePagamentoGrupo
        {
            private static readonly List<ModalidadePagamentoGrupoConst> Lista = new List<ModalidadePagamentoGrupoConst>
            {
                new ModalidadePagamentoGrupoConst { Codigo = "00", Nome = "CHEQUE" },
                new ModalidadePagamentoGrupoConst { Codigo = "01", Nome = "CARTAO DE DEBITO" },
                new ModalidadePagamentoGrupoConst { Codigo = "02", Nome = "CARTAO DE CREDITO" },
                new ModalidadePagamentoGrupoConst { Codigo = "03", Nome = "CARTAO TIPO VOUCHER" },
                new ModalidadePagamentoGrupoConst { Codigo = "05", Nome = "CARTAO FIDELIDADE" },
                new ModalidadePagamentoGrupoConst { Codigo = "98", Nome = "DINHEIRO" },
                new ModalidadePagamentoGrupoConst { Codigo = "99", Nome = "OUTRO TIPO DE CARTAO" }
            };

            /// <summary>
            /// Looks the code up in the table; an unknown code gives null.
            /// </summary>
            public static ModalidadePagamentoGrupoConst RetornarModalidadePagamentoGrupo(string _codigo)
            {
                return Lista.Find(p => p.Codigo == _codigo);
            }
        }
    }
}
