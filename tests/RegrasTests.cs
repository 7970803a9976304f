/*
 * Checks the program's translation tables, configuration readers and two branches of the
 * interactive flow against the shared Programa fixture. The table tests call static lookups
 * directly. The flow tests queue a request, start the transaction, run the continuation on the
 * form thread, and then steer it through the operator fields while polling the message label and
 * the logs. Each flow test ends with Limpa, because the fixture, its folders and its form last
 * across every test of the collection.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace NorleNix.Tests
{
    /// <summary>
    /// The rules, branches and error paths the jobs rest on.
    /// </summary>
    [Collection("Programa")]
    public class RegrasTests
    {
        private readonly Programa p;

        /// <summary>
        /// xUnit passes in the single Programa of the collection, so whatever an earlier test left
        /// behind is still there.
        /// </summary>
        public RegrasTests(Programa programa)
        {
            p = programa;
        }

        /// <summary>
        /// Codes missing from a table come back as "Erro não definido" (4, -99, and 1 in the Auttar
        /// start table). The Auttar status table returns null for pairs it lacks, such as 7000/99
        /// and 7100/0.
        /// </summary>
        [Fact]
        public void MsgRetornoTraduzOsCodigos()
        {
            Assert.Equal("Código de terminal inválido", MsgRetorno.Sitef.RetornosIniciaTEF(3));
            Assert.Equal("Erro não definido", MsgRetorno.Sitef.RetornosIniciaTEF(4));
            Assert.Equal("Sem comunicação com o SiTef.", MsgRetorno.Sitef.RetornosIniciaTransacaoTEF(-5));
            Assert.Equal("Negada pelo autorizador", MsgRetorno.Sitef.RetornosIniciaTransacaoTEF(7));
            Assert.Equal("PinPad não encontrado", MsgRetorno.Sitef.RetornosIniciaTransacaoTEF(50001));
            Assert.Equal("Erro não definido", MsgRetorno.Sitef.RetornosIniciaTransacaoTEF(-99));
            Assert.Equal("Erro não definido", MsgRetorno.Auttar.RetornosIniciaTEF(1));
            Assert.Equal("Transação não efetuada.", MsgRetorno.Auttar.RetornosContinuaTransacaoTEF(-1));
            Assert.Equal("Cartão vencido", MsgRetorno.Auttar.RetornosStatusTransacaoTEF(7300, 5302));
            Assert.Null(MsgRetorno.Auttar.RetornosStatusTransacaoTEF(7000, 99));
            Assert.Null(MsgRetorno.Auttar.RetornosStatusTransacaoTEF(7100, 0));
        }

        [Fact]
        public void BandeiraPadraoCodigoENome()
        {
            // A blank code parses as 0 and a padded code as its value: " " gives 0, "05" gives 5.
            Assert.Equal(0, new BandeirasPadrao.BandeiraPadraoConst { Codigo = " " }.CodigoInt);
            Assert.Equal(5, new BandeirasPadrao.BandeiraPadraoConst { Codigo = "05" }.CodigoInt);
            // A blank name empties the whole joined text even though Tipo and Codigo are set. An
            // unset Tipo leaves the middle field empty, as in "Visa||1".
            Assert.Equal("", new BandeirasPadrao.BandeiraPadraoConst { Nome = " ", Tipo = "Cd", Codigo = "1" }.NomeTipoCodigo);
            Assert.Equal("Visa||1", new BandeirasPadrao.BandeiraPadraoConst { Nome = "Visa", Codigo = "1" }.NomeTipoCodigo);
            // Lookup by integer: 20002 has an entry, while 3 has none and gives null.
            Assert.Equal("VISA ELECTRON|Cb|20002", BandeirasPadrao.BandeiraPadrao.RetornarBandeiraPadrao(20002).NomeTipoCodigo);
            Assert.Null(BandeirasPadrao.BandeiraPadrao.RetornarBandeiraPadrao(3));
        }

        [Fact]
        public void TabelasDoSitefDevolvemNuloParaCodigoDesconhecido()
        {
            // Group and subgroup lookups are textual and return null outside their tables, as "30"
            // and "04" show.
            Assert.Equal("OUTRO TIPO DE CARTAO", GrupoPagamento.ModalidadePagamentoGrupo.RetornarModalidadePagamentoGrupo("99").Nome);
            Assert.Null(GrupoPagamento.ModalidadePagamentoGrupo.RetornarModalidadePagamentoGrupo("30"));
            Assert.Null(SubgrupoPagamento.ModalidadePagamentoSubGrupo.RetornarModalidadePagamentoSubGrupo("04"));
            Assert.Equal("04|GERENCIAL", TipoComprovante.ComprovanteTipo.RetornarComprovanteTipo("04").CodigoNome);
            Assert.Equal("GETNET", RedeAutorizador.RedeAutorizadora.RetornarAutorizadora("00082").Nome);
            // The network table needs the zero padding: "00082" is found, "82" is not.
            Assert.Null(RedeAutorizador.RedeAutorizadora.RetornarAutorizadora("82"));
            Assert.Equal("02|DEBITO", CarteiraDigitalTipoPagto.CarteiraDigitalTipoPagamento.RetornarTipoPagamento(2).CodigoNome);
            Assert.Null(CarteiraDigitalTipoPagto.CarteiraDigitalTipoPagamento.RetornarTipoPagamento(3));
            Assert.Equal("99|OUTROS", CarteiraDigitalVoucher.CarteiraDigitalTipoVoucher.RetornarTipoVoucher(99).CodigoNome);
        }

        [Fact]
        public void RemoverAcentosTrocaEPoeEmMaiusculas()
        {
            // Expects the accents and the cedilla stripped and every letter raised to upper case.
            Assert.Equal("NAO E FUNCAO COM CEDILHA", NorleNix.removerAcentos("Não é função com cedilha"));
        }

        [Fact]
        public void DadosSemTagOuAtributoFalham()
        {
            // Each reader returns an attribute of a tag in its own file. A tag from another file,
            // or an absent attribute, throws NullReferenceException instead of giving null.
            Assert.Equal("12345678000195", new DadosLoja().Ler("loja", "cnpj_cpf"));
            Assert.Throws<NullReferenceException>(() => new DadosLoja().Ler("pdv", "cnpj_cpf"));
            Assert.Throws<NullReferenceException>(() => new DadosLoja().Ler("loja", "numero"));
            Assert.Equal("1", new DadosPDV().Ler("pdv", "numero"));
            Assert.Throws<NullReferenceException>(() => new DadosPDV().Ler("tef", "numero"));
            Assert.Throws<NullReferenceException>(() => new DadosPDV().Ler("pdv", "tipo"));
            // DadosTEF reads the tef.xml the fixture wrote, so it yields this run's request
            // folder.
            Assert.Equal(p.Req, new DadosTEF().Ler("diretorios", "req"));
            Assert.Throws<NullReferenceException>(() => new DadosTEF().Ler("loja", "tipo"));
            Assert.Throws<NullReferenceException>(() => new DadosTEF().Ler("tef", "numero"));
        }

        [Fact]
        public async Task CancelamentoPedeOCodigoDoSupervisorEOperadorEncerra()
        {
            p.Inicia("4");
            // Inicia reconfigures and restarts the client. This later rewrite sets the supervisor
            // code, which the running program reads on its next pass.
            p.ConfiguraTEF("4", "senha_supervisor", "2468");
            p.Pedido("x|2|200|12,34|000301|" + Programa.Data + "|103000|OP1|[]");
            // Code 10000 tells the caller to continue. The continuation starts on the form thread,
            // and its task is awaited only at the end.
            Assert.Equal("|10000|Deve ser chamada a rotina de continuidade do processo.|", await Comandos.IniciaTransacaoTEF());
            Task<string> fluxo = p.NaTela(() => Comandos.ContinuaTransacaoTEF());
            Programa.Espera(() => NorleNix.MensagemOperador.Text == "Forneca o codigo do supervisor");
            Assert.Equal('*', p.NaTela(() => NorleNix.ComandoOperador.PasswordChar));

            // Only the code set in tef.xml is taken, not the sample's.
            int inicio = p.Log().Length;
            p.Digita("101");
            Programa.Espera(() => NorleNix.MensagemOperador.Text == "Senha Supervisor Incorreta");
            // The pause checks that the rejection stays on screen instead of moving on to another
            // prompt.
            await Task.Delay(500);
            Assert.Equal("Senha Supervisor Incorreta", NorleNix.MensagemOperador.Text);

            p.Digita("2468");
            Programa.Espera(() => NorleNix.MensagemOperador.Text == "Forneca o NSU da transacao original");
            // After the right code, the next prompt unmasks the field again.
            Assert.Equal('\0', p.NaTela(() => NorleNix.ComandoOperador.PasswordChar));
            // Typed text is logged as one star per character, so the three-digit wrong code and
            // the four-digit right code both appear masked and the digits never do.
            Assert.Contains("|DIGITADO PELO OPERADOR ***|", p.Log().Substring(inicio));
            Assert.Contains("|DIGITADO PELO OPERADOR ****|", p.Log().Substring(inicio));
            Assert.DoesNotContain("2468", p.Log().Substring(inicio));

            // Setting EncerraOperacao to 1 ends the waiting flow, which then returns -2.
            p.NaTela(() => NorleNix.EncerraOperacao.Text = "1");
            Assert.Equal("|-2|Operação cancelada pelo operador.|", await fluxo);
            p.Limpa();
        }

        [Fact]
        public async Task VoltarRepeteAPerguntaAnterior()
        {
            p.Inicia("4");
            p.Pedido("x|1|3|12,34|000302|" + Programa.Data + "|103000|OP1|[]");
            Assert.StartsWith("|10000|", await Comandos.IniciaTransacaoTEF());
            int inicio = p.Log("NorleNix_Fluxo").Length;
            // The offset taken before the flow starts limits the count below to lines this run
            // wrote.
            Task<string> fluxo = p.NaTela(() => Comandos.ContinuaTransacaoTEF());
            Programa.Espera(() => NorleNix.MensagemOperador.Text == "Forneca o numero de parcelas");
            p.Digita("2");

            // A back request is dropped while the flow still handles the command, so the operator
            // goes back once the flow waits for the answer (its second pause).
            Programa.Espera(() => Regex.Matches(p.Log("NorleNix_Fluxo").Substring(inicio), @"\|FORA DO FLUXO\|").Count == 2);
            Assert.Equal("Confirma a transacao no valor de 12,34?", NorleNix.MensagemOperador.Text);
            // A space is the back key, so the instalments question is asked again.
            p.Tecla(' ');
            Programa.Espera(() => NorleNix.MensagemOperador.Text == "Forneca o numero de parcelas");
            p.Digita("1");
            Programa.Espera(() => NorleNix.MensagemOperador.Text == "Confirma a transacao no valor de 12,34?");
            p.Digita("0");
            Assert.Equal("|0|Sucesso na execução da função.|", await fluxo);
            // After the second answer of 1, the response carries the subgroup text A VISTA.
            Assert.Contains("005-001 = A VISTA", p.Resposta("IntPos.dat"));
            p.Limpa();
        }
    }
}
