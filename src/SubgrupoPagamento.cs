using System.Collections.Generic;

namespace NorleNix
{
    /// <summary>
    /// Subgroup of the payment modality: the last two digits (nn) of Sitef field 100.
    /// </summary>
    public class SubgrupoPagamento
    {
        public class ModalidadePagamentoSubGrupoConst
        {
            public string Codigo { get; set; }

            public string Nome { get; set; }
        }

        public class ModalidadePagamentoSubGrupo
        {
            private static readonly List<ModalidadePagamentoSubGrupoConst> Lista = new List<ModalidadePagamentoSubGrupoConst>
            {
                new ModalidadePagamentoSubGrupoConst { Codigo = "00", Nome = "A VISTA" },
                new ModalidadePagamentoSubGrupoConst { Codigo = "01", Nome = "PRE-DATADO" },
                new ModalidadePagamentoSubGrupoConst { Codigo = "02", Nome = "PARCELADO PELO ESTABELECIMENTO" },
                new ModalidadePagamentoSubGrupoConst { Codigo = "03", Nome = "PARCELADO PELA ADMINISTRADORA" }
            };

            /// <summary>
            /// Looks the code up in the table; an unknown code gives null.
            /// </summary>
            public static ModalidadePagamentoSubGrupoConst RetornarModalidadePagamentoSubGrupo(string _codigo)
            {
                return Lista.Find(p => p.Codigo == _codigo);
            }
        }
    }
}
