/*
 * Drives each job of the program from end to end through the shared Programa fixture. Requests are
 * dropped into the request folder as another process would drop them, the operator's answers are
 * typed into the form, and the results are read back from the response files and the daily logs.
 * Reinicia repeats the start-up sequence so that a rewritten tef.xml takes effect. EsperaResposta
 * treats a response paired with an emptied request folder as the end of a job. Log offsets taken
 * before a step keep its assertions to the lines that step wrote.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace NorleNix.Tests
{
    /// <summary>
    /// One test for each job of the program, through its own start and folders.
    /// </summary>
    [Collection("Programa")]
    public class TrabalhosTests
    {
        private readonly Programa p;

        public TrabalhosTests(Programa programa)
        {
            p = programa;
        }

        private void Reinicia()
        {
            // Runs on the form thread. The label is cleared first so that a wait for "TEF Iniciado
            // com Sucesso" sees the new start, not the text left by the previous one.
            p.NaTela(() => { NorleNix.MensagemOperador.Text = ""; p.Tela.ConfigINI(); p.Tela.AbreTEF(); return 0; });
        }

        private void Requisicao(string nome, string linha)
        {
            // The line is written under a temporary name and then renamed, so the request appears
            // in the folder only once it is complete.
            File.WriteAllText(Path.Combine(p.Req, nome + ".tmp"), linha + Environment.NewLine);
            File.Move(Path.Combine(p.Req, nome + ".tmp"), Path.Combine(p.Req, nome));
        }

        private string[] EsperaResposta()
        {
            // The job counts as done only when the response exists and every request file has been
            // taken away.
            Programa.Espera(() => File.Exists(Path.Combine(p.Resp, "IntPos.txt")) && Directory.GetFiles(p.Req).Length == 0);
            return File.ReadAllLines(Path.Combine(p.Resp, "IntPos.txt"));
        }

        [Fact]
        public void InicioIdentificaOTefEIniciaOCliente()
        {
            // Start-up logs the name, the version and the back end found in tef.xml, which is tipo
            // 4 here.
            string log = p.Log();
            Assert.Contains("|NorleNix Iniciado|", log);
            Assert.Contains("|Versão: 1.10|", log);
            Assert.Contains("|TEF IDENTIFICADO - SITEF|", log);

            p.ConfiguraTEF("5");
            Reinicia();
            Programa.Espera(() => NorleNix.MensagemOperador.Text == "TEF Iniciado com Sucesso");
            Assert.Contains("|TEF IDENTIFICADO - AUTTAR|", p.Log());

            // A nine-digit store code makes the start fail with code 2, which is shown on the
            // label and logged.
            p.ConfiguraTEF("4", "cod_estab", "123456789");
            Reinicia();
            // The label is set before the error is logged.
            Programa.Espera(() => NorleNix.MensagemOperador.Text == "2 - Código da loja inválido" && p.Log().Contains("|ERRO TEF: 2 - Código da loja inválido|"));

            // With tipo 5, a non-numeric port fails with code 27.
            p.ConfiguraTEF("5", "porta", "x");
            Reinicia();
            Programa.Espera(() => NorleNix.MensagemOperador.Text == "27 - Parâmetro lista_ips inválido da iniciaClientCTF");
        }

        [Fact]
        public void PedidoEhRecebidoEDespachadoPeloTipo()
        {
            p.Inicia("4");
            int inicio = p.Log().Length;
            // A request that arrives while another runs waits for its turn.
            Requisicao("confirma.txt", "x|3|1|12,34|000201|" + Programa.Data + "|103000|OP1|[]");
            Requisicao("desconhecido.ini", "x|9|1|12,34|000202|" + Programa.Data + "|103000|OP1|[]");
            Programa.Espera(() => p.Log().Substring(inicio).Contains("|RETORNO TRANSACAO TEF: 0 - RETORNO FINALIZACAO|")
                && p.Log().Substring(inicio).Contains("|TRANSACAO NAO IDENTIFICADA|") && Directory.GetFiles(p.Req).Length == 0);
            Assert.Contains("|TRANSACAO DE CONFIRMACAO/ESTORNO|", p.Log().Substring(inicio));

            inicio = p.Log().Length;
            // A line with only two fields cannot start a transaction. The failure is logged and
            // the file is still removed.
            Requisicao("curto.txt", "x|1");
            Programa.Espera(() => p.Log().Substring(inicio).Contains("|FALHA AO ACIONAR INICIAR TRANSACAO ") && Directory.GetFiles(p.Req).Length == 0);
        }

        [Fact]
        public void VendaSitefGravaCamposEComprovantes()
        {
            p.Inicia("4");
            // The pass the timer starts, and the flow it runs, change the form only on its thread.
            bool foraDaTela = false;
            // InvokeRequired is true when the handler fires off the form's thread, so a single
            // such change sets the flag for good.
            EventHandler mudou = (s, e) => foraDaTela |= ((Control)s).InvokeRequired;
            NorleNix.MensagemOperador.TextChanged += mudou;
            Requisicao("venda.txt", "x|1|0|12,34|000123|" + Programa.Data + "|103000|OP1|[]");
            Programa.Espera(() => NorleNix.MenuOperador.Text.StartsWith("1:Cartao de Debito\n2:Cartao de Credito"));
            // The menu choice is put in the field without Enter, unlike Digita, and the flow is
            // expected to move on to the instalments prompt.
            p.NaTela(() => NorleNix.ComandoOperador.Text = "2");
            Programa.Espera(() => NorleNix.MensagemOperador.Text == "Forneca o numero de parcelas");
            p.Digita("3");
            Programa.Espera(() => NorleNix.MensagemOperador.Text == "Confirma a transacao no valor de 12,34?");
            p.Digita("0");

            string[] linhas = EsperaResposta();
            Assert.Contains("005-000 = CARTAO DE CREDITO", linhas);
            Assert.Contains("005-001 = PARCELADO PELA ADMINISTRADORA", linhas);
            Assert.Contains("006-000 = " + DateTime.Now.ToString("ddMMyyyy"), linhas);
            // The time field is checked only for six digits, because the test cannot know the
            // exact second the program wrote.
            Assert.Matches(@"^006-001 = \d{6}$", linhas.Single(l => l.StartsWith("006-001")));
            Assert.Contains("011-000 = 00|COMPRAS", linhas);
            Assert.Contains("012-000 = REDECARD", linhas);
            Assert.Contains("013-001 = MASTERCARD|Cd|00002", linhas);
            Assert.Equal(new[] { "000-000 = 0", "000-001 = SUCESSO NA EXECUCAO DA FUNCAO.", "999-999 = 0" }, linhas.Skip(linhas.Length - 3));
            Assert.Contains("VALOR: 12,34", p.Resposta("Comprov_cli.txt"));
            Assert.Contains("CREDITO MASTERCARD 3X", p.Resposta("Comprov_cli.txt"));
            Assert.Contains("CUPOM: 000123", p.Resposta("Comprov_est.txt"));
            // The form hides itself when the job is done. The handler is removed before the
            // assertion so it does not stay on the shared label for other tests.
            Programa.Espera(() => !p.NaTela(() => p.Tela.Visible));
            NorleNix.MensagemOperador.TextChanged -= mudou;
            Assert.False(foraDaTela);
        }

        [Fact]
        public void VendaAuttarGravaTipoDoCartaoEComprovantes()
        {
            p.Inicia("5");
            int inicio = p.Log().Length, inicioFluxo = p.Log("NorleNix_Fluxo").Length;
            // Requests for tipo 5 carry one more field after the brackets, here 1.
            Requisicao("venda.txt", "x|1|112|12,34|000123|" + Programa.Data + "|103000|OP1|[]|1");
            // CampoDLL shows the number of the command the client asks for. The test answers 04
            // with 1 and 05 with 4321, which the receipt later shows after twelve stars.
            Programa.Espera(() => p.Texto(NorleNix.CampoDLL) == "04");
            p.Digita("1");
            Programa.Espera(() => p.Texto(NorleNix.CampoDLL) == "05");
            p.Digita("4321");

            string[] linhas = EsperaResposta();
            Assert.Contains("390-001 = CREDITO", linhas);
            Assert.Contains("011-000 = MASTERCARD", linhas);
            Assert.Equal(new[] { "000-000 = 0", "000-001 = EXECUCAO BEM SUCEDIDA.", "999-999 = 0" }, linhas.Skip(linhas.Length - 3));
            string comprovante = p.Resposta("Comprov_cli.txt");
            Assert.Contains("VALOR 12,34", comprovante);
            Assert.Contains("************4321", comprovante);
            Assert.Contains("DOC 00000000000000000123", comprovante);
            Assert.Contains("TERMINAL 001230007001", comprovante);
            Assert.Contains("VALOR 12,34", p.Resposta("Comprov_est.txt"));
            // The typed secret of command 05 stays out of both logs.
            Assert.Contains("|COMANDO ENVIADO: 05,0000,****,00004,****|", p.Log("NorleNix_Fluxo").Substring(inicioFluxo));
            Assert.Contains("|DIGITADO PELO OPERADOR ****|", p.Log().Substring(inicio));
        }

        [Fact]
        public async Task ConfirmacaoFinalizaNosDoisTefs()
        {
            p.Inicia("4");
            p.Pedido("x|3|1|12,34|000123|" + Programa.Data + "|103000|OP1|[]");
            Assert.Equal("|0|RETORNO FINALIZACAO|", await Comandos.IniciaTransacaoTEF());

            p.Inicia("5");
            // The same confirmation runs on both back ends, and each answers with its own success
            // text.
            p.Pedido("x|3|1|12,34|000123|" + Programa.Data + "|103000|OP1|[]|1");
            Assert.Equal("|0|Execução bem-sucedida da função.|", await Comandos.IniciaTransacaoTEF());
            p.Limpa();
        }

        [Fact]
        public void TeclasDoOperador()
        {
            p.Limpa();
            // Enter moves the typed text to DadosOperacao and clears the field.
            p.Digita("12,5");
            Assert.Equal("12,5", p.Texto(NorleNix.DadosOperacao));
            Assert.Equal("", p.Texto(NorleNix.ComandoOperador));

            // A space is not dropped, and it sets RetornaOperacao to 1, the back request.
            Assert.False(p.Tecla(' '));
            Assert.Equal("1", p.Texto(NorleNix.RetornaOperacao));

            // Letters and the minus sign are dropped, while digits, comma, dot and backspace pass.
            Assert.True(p.Tecla('a'));
            Assert.True(p.Tecla('-'));
            foreach (char tecla in "7,.\b")
                Assert.False(p.Tecla(tecla));

            // Digit keys pressed on the form, from the top row or the keypad, are appended to the
            // field, and letters are ignored.
            TeclaNoFormulario(Keys.D4);
            TeclaNoFormulario(Keys.NumPad6);
            TeclaNoFormulario(Keys.A);
            Assert.Equal("46", p.Texto(NorleNix.ComandoOperador));
            p.Limpa();
        }

        private void TeclaNoFormulario(Keys tecla)
        {
            var tratador = typeof(NorleNix).GetMethod("NorleNix_KeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            p.NaTela(() => tratador.Invoke(p.Tela, new object[] { p.Tela, new KeyEventArgs(tecla) }));
        }

        [Fact]
        public void CarteiraDigitalMostraQrCode()
        {
            p.Inicia("4");
            Requisicao("carteira.txt", "x|1|122|12,34|000123|" + Programa.Data + "|103000|OP1|[]");
            Programa.Espera(() => NorleNix.MensagemOperador.Text == "Confirma a transacao no valor de 12,34?");
            p.Digita("0");
            Programa.Espera(() => p.NaTela(() => NorleNix.PictureQrcode.Visible && NorleNix.PictureQrcode.Image != null));
            // At five pixels a module, even the smallest QR code, 21 modules wide, is 105 pixels.
            Assert.True(p.NaTela(() => NorleNix.PictureQrcode.Image.Width) > 100);

            string[] linhas = EsperaResposta();
            // Fields 018 and 019 carry the CodigoNome text of the wallet tables.
            Assert.Contains("018-000 = 01|CREDITO", linhas);
            Assert.Contains("019-000 = 00|NAO E VOUCHER", linhas);
            // The image is cleared once the job ends.
            Assert.Null(p.NaTela(() => NorleNix.PictureQrcode.Image));
        }

        [Fact]
        public void LogGravaLinhaNoArquivoDoDia()
        {
            // Writes to the NorleNix and NorleNix_Fluxo files of the day. Each line is framed by
            // pipes, with the date and time before the text.
            ClasseLog.RegistraLogTEF.Log("TESTE DO LOG");
            ClasseLog.RegistraLogFluxo.Log("TESTE DO FLUXO");
            string dia = DateTime.Now.ToString("dd/MM/yyyy");
            Assert.Matches(@"(?m)^\|1\|1\|" + dia + @"\|\d\d:\d\d:\d\d\|TESTE DO LOG\|$", p.Log());
            Assert.Matches(@"(?m)^\|1\|1\|" + dia + @"\|\d\d:\d\d:\d\d\|TESTE DO FLUXO\|$", p.Log("NorleNix_Fluxo"));
        }
    }
}
