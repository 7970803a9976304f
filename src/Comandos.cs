/*
 * Runs card-payment transactions through one of two native interfaces, chosen by the tipo value in
 * the TEF settings: "4" uses the Sitef wrapper and "5" uses the Auttar wrapper. IniciaTEF
 * configures the client. IniciaTransacaoTEF reads the last line of the request IntPos.dat and
 * starts or finalizes a transaction, and ContinuaTransacaoTEF then steps through it call by call,
 * showing each command on the static controls of the NorleNix form and turning what the operator
 * enters there into the next request. Result items from that loop are appended to a response
 * IntPos.dat, and receipt texts go to separate files in the response directory. All three methods
 * share the static iRetorno, sMensagem and sRetorno fields and return sRetorno as
 * "|code|message|", with the exception message in place of the text when something throws.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Drawing;
using QRCode = MessagingToolkit.QRCode.Codec.QRCodeEncoder;
using static NorleNix.ClasseLog;
using System.IO;

namespace NorleNix
{
    /// <summary>
    /// Holds only static members, so the three methods pass results to each other and to callers
    /// through the shared fields below rather than through return objects; two calls running at
    /// once would write to the same three fields.
    /// </summary>
    public class Comandos
    {
        /// <summary>
        /// Last numeric code produced by whichever interface call or result item ran most recently;
        /// every catch block reports this value, so after an exception the reply carries the code
        /// from before the failure, or -9999 when ContinuaTransacaoTEF fails before its first call.
        /// </summary>
        public static int iRetorno;
        /// <summary>
        /// Text placed between the pipes of the reply; ContinuaTransacaoTEF clears it to null at
        /// the start, and its "5" branch treats "still empty" as "no final result item arrived" and
        /// then substitutes code -1.
        /// </summary>
        public static string sMensagem;
        /// <summary>
        /// Last formatted reply. If the configured tipo is neither "4" nor "5", IniciaTEF and
        /// IniciaTransacaoTEF rebuild it from whatever the static fields already held, and
        /// ContinuaTransacaoTEF does not rebuild it at all and returns the previous reply
        /// unchanged.
        /// </summary>
        public static string sRetorno;
        public static async Task<string> IniciaTEF()
        {
            // Any exception from reading settings, from the native call or from parsing its result
            // lands in the catch below, which logs it and still returns a reply instead of
            // throwing to the caller.
            try
            {
                //DADOS LOJA
                var XMLLOJA = new DadosLoja();
                // The store's document number is used only by the "4" branch, where it is placed
                // inside the client parameter block; the "5" branch ignores it.
                var CNPJLoja = XMLLOJA.Ler("loja", "cnpj_cpf");

                //DADOS TEF
                var XMLTEF = new DadosTEF();
                // Compared as an exact string in the switch below, so values such as "04" or " 4"
                // match neither case and leave the static fields untouched.
                var tipoTEF = XMLTEF.Ler("tef", "tipo");
                var IpServidorTEF = XMLTEF.Ler("tef", "ip");
                var Estabelecimento = XMLTEF.Ler("tef", "cod_estab");
                var Terminal = XMLTEF.Ler("tef", "cod_term");
                // The port and the store code on the next line are read by both branches but are
                // only used by the "5" branch to build its fixed-width fields.
                var portaServidorTEF = XMLTEF.Ler("tef", "porta");
                var loja = XMLTEF.Ler("tef", "cod_loja");
                // Copied verbatim between square brackets into the "5" branch's extra-parameter
                // field; an empty setting yields "[]".
                var transacoesAdicionaisHabilitadas = XMLTEF.Ler("tef", "transacoes_adicionais_habilitadas");

                switch (tipoTEF)
                {
                    case "4":
                        // PadLeft only adds zeros and never truncates: "1234" becomes "00001234",
                        // while a code longer than eight characters is passed through unchanged.
                        String IdLoja = Estabelecimento.PadLeft(8, '0');
                        // The terminal code is zero-padded to six characters behind a fixed "SW"
                        // prefix, so "12" becomes "SW000012", eight characters in total.
                        String IdTerminal = "SW" + Terminal.PadLeft(6, '0');
                        String Reservado = "";
                        // Builds the bracketed client parameter block with the store document
                        // under key 1 and a fixed run of zeros under key 2; an empty document
                        // still produces the block, just with nothing after "1=".
                        String ParametrosAdicionais = "[ParmsClient=1=" + CNPJLoja + ";2=00000000000000]";

                        //Chama a Dll de interface com o SiTef
                        iRetorno = Sitef.ConfiguraIntSiTefInterativoEx(IpServidorTEF, IdLoja, IdTerminal, Reservado, ParametrosAdicionais);
                        // The pause is awaited rather than slept, so the form's message loop keeps
                        // running while the code waits before translating the return value.
                        await Task.Delay(300);

                        // The "4" interface returns its code directly, so it is translated at once
                        // through the Sitef table; the "5" branch instead has to read its code
                        // back out of a text buffer.
                        sMensagem = MsgRetorno.Sitef.RetornosIniciaTEF(iRetorno);
                        break;

                    case "5":
                        // Every argument of the "5" interface is a StringBuilder so the native
                        // side can read and overwrite it; Resultado is seeded with "00", and only
                        // its first two characters are parsed after the call.
                        StringBuilder Resultado = new StringBuilder("00", 2);
                        // Three zero-padded parts make the twelve-character terminal field:
                        // establishment "123", store "7" and terminal "5" give "00123" + "0007" +
                        // "005" = "001230007005". Longer inputs are not cut, so the field then
                        // exceeds twelve characters.
                        StringBuilder Terminal_Auttar = new StringBuilder(Estabelecimento.PadLeft(5, '0') + loja.PadLeft(4, '0') + Terminal.PadLeft(3, '0'), 12);
                        // A single "3" right-padded with spaces to ten characters, matching the
                        // builder's capacity of ten.
                        StringBuilder VersaoAutomacao = new StringBuilder("3".PadRight(10, ' '), 10);
                        // Fixed automation name, right-padded with spaces to exactly twenty
                        // characters to fill the field.
                        StringBuilder nome_ac = new StringBuilder("CalsarexPDV".PadRight(20, ' '), 20);
                        // Declares one server entry, which matches the single
                        // address-port-protocol group built on the next line.
                        StringBuilder num_sites = new StringBuilder("01", 2);
                        // One server entry of 24 characters: address right-padded to 15, port
                        // left-padded with zeros to 5, then "TCP" plus a space. A 9-character
                        // address gets six trailing spaces, and port "4096" becomes "04096".
                        StringBuilder ipsServidores = new StringBuilder(IpServidorTEF.PadRight(15, ' ') + portaServidorTEF.PadLeft(5, '0') + "TCP".PadRight(4, ' '));
                        // These three one-character flags are passed exactly as written; each
                        // builder has a capacity of one character.
                        StringBuilder criptografia = new StringBuilder("0", 1);
                        StringBuilder log = new StringBuilder("1", 1);
                        StringBuilder interativo = new StringBuilder("1", 1);
                        // The enabled-transactions setting goes inside square brackets with no
                        // further formatting; this builder is created without an explicit
                        // capacity.
                        StringBuilder param_adic = new StringBuilder("[" + transacoesAdicionaisHabilitadas + "]");
                        //Chama a Dll de interface com o GP
                        Auttar.iniciaClientCTF(Resultado, Terminal_Auttar, VersaoAutomacao, nome_ac, num_sites, ipsServidores, criptografia, log, interativo, param_adic);
                        await Task.Delay(300);

                        // The first two characters left in Resultado become iRetorno. If the call
                        // leaves the seeded "00" unchanged the code is 0; fewer than two
                        // characters or non-digits throw, and the catch reports the exception.
                        iRetorno = Convert.ToInt32(Resultado.ToString().Substring(0, 2));
                        // Translated through the Auttar table, which is separate from the Sitef
                        // one because the two interfaces number their results independently.
                        sMensagem = MsgRetorno.Auttar.RetornosIniciaTEF(iRetorno);
                        break;
                }
                // Both branches end in the same pipe-delimited shape; code 0 with text "OK" gives
                // "|0|OK|".
                sRetorno = ("|" + iRetorno + "|" + sMensagem + "|");
            }
            catch (Exception erro)
            {
                // Logged to the flow log under a fixed prefix so failures can be told apart from
                // normal flow entries.
                RegistraLogFluxo.Log("ERRO INICIA TEF: " + erro.Message, "NorleNix_Fluxo");
                // The reply keeps the pipe format but carries the exception message, together with
                // whatever value iRetorno held before the failure.
                sRetorno = "|" + iRetorno + "|" + erro.Message + "|";
            }
            // The reply is already computed, so awaiting Task.FromResult completes at once; the
            // method is asynchronous only because of the delays above.
            return await Task.FromResult(sRetorno);
        }

        /// <summary>
        ///  INICIA EM MODO INTERATIVO UMA NOVA TRANSAÇÃO E INFORMANDO O NÚMERO DA TRANSAÇÃO QUE FOI INFORMADO NA TRANSAÇÃO ANTERIOR
        /// </summary>
        /// <returns></returns>
        public static async Task<string> IniciaTransacaoTEF()
        {
            // All parsing and native-call failures below end in the catch, which keeps the
            // "|code|message|" reply shape.
            try
            {
                //DADOS TEF
                var XMLTEF = new DadosTEF();
                // The configured tipo picks the branch, while the operation kind comes from the
                // request line read below; the two are separate values even though their local
                // names differ only in case.
                var tipoTEF = XMLTEF.Ler("tef", "tipo");

                //LER ARQUIVO DE REQUISIÇÃO
                String ArqTransac = GetDiretorios.getReq() + @"\IntPos.dat";
                // Starts empty, so a missing request file leaves it as "" and the split below
                // yields a single element.
                String DadosTransac = "";

                switch (tipoTEF)
                {
                    case "4":
                        // Reads the file line by line and keeps overwriting DadosTransac, so only
                        // the final line is used; an empty file leaves it "".
                        if (File.Exists(ArqTransac))
                        {
                            StreamReader file = new StreamReader(ArqTransac);
                            string line;
                            while ((line = file.ReadLine()) != null)
                            {
                                DadosTransac = line;
                            }
                            // The reader is closed before the native call so the request file is
                            // not held open during the transaction.
                            file.Close();
                        }
                        if (DadosTransac != null)
                        {
                            // Expected layout after splitting on '|': index 0 (before the first
                            // pipe) unused, 1 operation kind, 2 function or confirmation code, 3
                            // amount, 4 coupon, 5 date, 6 time, 7 operator, 8 extra parameters, 9
                            // transaction number. A line with too few fields throws
                            // IndexOutOfRangeException, which the catch reports.
                            string[] DadosTransacSplit = DadosTransac.Split('|');
                            // With an empty or missing request file the array has only index 0, so
                            // this read throws and the method returns the exception text.
                            string TipoTEF = DadosTransacSplit[1];

                            // Kinds 1, 2 and 4 start a transaction and kind 3 finalizes one; any
                            // other kind runs no native call, and the reply is rebuilt from the
                            // previous static values.
                            if (TipoTEF == "1" || TipoTEF == "2" || TipoTEF == "4")
                            {
                                string FuncaoTEF = DadosTransacSplit[2];
                                string ValorTEF = DadosTransacSplit[3];
                                string CupomTEF = DadosTransacSplit[4];
                                string DataTEF = DadosTransacSplit[5];
                                string HoraTEF = DadosTransacSplit[6];
                                string OperadorTEF = DadosTransacSplit[7];
                                string ParamAdicTEF = DadosTransacSplit[8];

                                // The function code must parse as an integer; a non-numeric field
                                // throws FormatException before the native call is made.
                                Int32 Funcao = Convert.ToInt32(FuncaoTEF);

                                //Chama a Dll de interface com o SiTef
                                iRetorno = Sitef.IniciaFuncaoSiTefInterativo(Funcao, ValorTEF, CupomTEF, DataTEF, HoraTEF, OperadorTEF, ParamAdicTEF);
                                // The Sitef start call returns its code directly; this awaited
                                // pause comes before the code is translated.
                                await Task.Delay(300);

                                // The start code is translated through the Sitef table; the
                                // finalize path below uses fixed text instead.
                                sMensagem = MsgRetorno.Sitef.RetornosIniciaTransacaoTEF(iRetorno);
                            }
                            else if (TipoTEF == "3")
                            {
                                // Finalization reads only the function, coupon, date, time and
                                // extra-parameter fields; the amount and operator fields are
                                // skipped.
                                string FuncaoTEF = DadosTransacSplit[2];
                                string CupomTEF = DadosTransacSplit[4];
                                string DataTEF = DadosTransacSplit[5];
                                string HoraTEF = DadosTransacSplit[6];
                                string ParamAdicTEF = DadosTransacSplit[8];

                                // The same index-2 field that carries the function code for a
                                // start is read as the confirmation flag here and must fit in a
                                // 16-bit integer.
                                Int16 Confirma = Convert.ToInt16(FuncaoTEF);

                                //Chama a Dll de interface com o SiTef
                                iRetorno = Sitef.FinalizaFuncaoSiTefInterativo(Confirma, CupomTEF, DataTEF, HoraTEF, ParamAdicTEF);
                                // The finalize call's return code is kept in iRetorno, so it still
                                // appears in the reply even though the message is fixed.
                                await Task.Delay(300);

                                // Fixed text regardless of the code, so callers have to read the
                                // number between the first two pipes to know how the finalization
                                // went.
                                sMensagem = "RETORNO FINALIZACAO";
                            }
                        }
                        break;
                    // Reads the request file in the same way as the "4" branch, keeping only its
                    // last line.
                    case "5":
                        if (File.Exists(ArqTransac))
                        {
                            StreamReader file = new StreamReader(ArqTransac);
                            string line;
                            while ((line = file.ReadLine()) != null)
                            {
                                DadosTransac = line;
                            }
                            file.Close();
                        }

                        // From here on the same split and the same operation-kind dispatch apply,
                        // but the "5" branch also reads index 9, so its request lines need at
                        // least ten fields.
                        if (DadosTransac != null)
                        {
                            string[] DadosTransacSplit = DadosTransac.Split('|');
                            string TipoTEF = DadosTransacSplit[1];

                            if (TipoTEF == "1" || TipoTEF == "2" || TipoTEF == "4")
                            {
                                string FuncaoTEF = DadosTransacSplit[2];
                                string ValorTEF = DadosTransacSplit[3];
                                string CupomTEF = DadosTransacSplit[4];
                                string DataTEF = DadosTransacSplit[5];
                                // Index 9 carries the transaction number for this interface; a
                                // request line with nine or fewer fields throws here.
                                string NumTransTEF = DadosTransacSplit[9];

                                // Empty with capacity two; the native call writes the two-digit
                                // result into it.
                                StringBuilder Resultado = new StringBuilder(2);
                                // The function code is passed as written, in a builder with
                                // capacity three.
                                StringBuilder operacao = new StringBuilder(FuncaoTEF, 3);
                                // Both '.' and ',' are stripped and the digits are zero-padded to
                                // twelve: "12,50" becomes "1250" and then "000000001250", and
                                // "1.234,56" becomes "000000123456". No decimal handling is
                                // applied, so "12,5" becomes "000000000125".
                                StringBuilder valor = new StringBuilder(ValorTEF.Replace(".", "").Replace(",", "").PadLeft(12, '0'), 12);
                                // The coupon number is left-padded with zeros to twenty
                                // characters; longer values are not cut.
                                StringBuilder num_doc = new StringBuilder(CupomTEF.PadLeft(20, '0'), 20);
                                // The date field is passed exactly as it appears in the request
                                // line.
                                StringBuilder data_cli = new StringBuilder(DataTEF, 8);
                                // The transaction number is padded to two digits, so "3" becomes
                                // "03"; a three-digit value passes through unchanged.
                                StringBuilder num_trans = new StringBuilder(NumTransTEF.PadLeft(2, '0'), 2);

                                //Chama a Dll de interface com o GP
                                if (FuncaoTEF.Equals("420") || FuncaoTEF.Equals("422") || FuncaoTEF.Equals("128"))
                                {
                                    //COMANDO ALTERNATIVO PARA INCLUIR COMANDOS ADICIONAIS, AQUI PASSA A OPÇÃO DA AUTOMAÇÃO PRESTADORA OU DA ADQUIRENTE
                                    StringBuilder dados = new StringBuilder("[7391=1;]");
                                    // Only function codes 420, 422 and 128 use the extended entry
                                    // point, which takes an extra bracketed data block; every
                                    // other code takes the plain six-argument call below.
                                    Auttar.iniciaTransacaoCTFext(Resultado, operacao, valor, num_doc, data_cli, num_trans, dados);
                                }
                                else
                                    Auttar.iniciaTransacaoCTF(Resultado, operacao, valor, num_doc, data_cli, num_trans);
                                // Both start calls fill Resultado, so the same two-character parse
                                // follows whichever call ran.
                                await Task.Delay(300);

                                // Parsed exactly as in IniciaTEF: the first two characters written
                                // back into Resultado become iRetorno.
                                iRetorno = Convert.ToInt32(Resultado.ToString().Substring(0, 2));
                                sMensagem = MsgRetorno.Auttar.RetornosIniciaTransacaoTEF(iRetorno);
                            }
                            else if (TipoTEF == "3")
                            {
                                // Finalization for this interface needs only the confirmation
                                // code, the date and the transaction number.
                                string FuncaoTEF = DadosTransacSplit[2];
                                string DataTEF = DadosTransacSplit[5];
                                string NumTransTEF = DadosTransacSplit[9];

                                Int16 Confirma = Convert.ToInt16(FuncaoTEF);

                                StringBuilder Resultado = new StringBuilder(2);
                                // The index-2 code is passed as the confirmation field in a
                                // builder with capacity one.
                                StringBuilder confirmar = new StringBuilder(FuncaoTEF, 1);
                                // Padded the same way as at the start, so start and finalize send
                                // the transaction number in the same two-digit form.
                                StringBuilder num_trans = new StringBuilder(NumTransTEF.PadLeft(2, '0'), 2);
                                StringBuilder data_cli = new StringBuilder(DataTEF, 8);
                                //Chama a Dll de interface com o GP
                                Auttar.finalizaTransacaoCTF(Resultado, confirmar, num_trans, data_cli);
                                await Task.Delay(300);
                                // The finalize result comes back in Resultado, like the start
                                // result, and is parsed the same way.
                                iRetorno = Convert.ToInt32(Resultado.ToString().Substring(0, 2));
                                // Unlike the "4" finalize path, this code is translated through
                                // its own finalize table.
                                sMensagem = MsgRetorno.Auttar.RetornosFinalizaTransacaoTEF(iRetorno);
                            }
                        }
                        break;
                }
                // Builds the reply from the static fields set in whichever branch ran.
                sRetorno = ("|" + iRetorno + "|" + sMensagem + "|");
            }
            catch (Exception erro)
            {
                // Logged under its own prefix so a failure can be told apart from IniciaTEF errors
                // in the same log.
                RegistraLogFluxo.Log("ERRO INICIA TRANSACAO: " + erro.Message, "NorleNix_Fluxo");
                // Same error reply shape as IniciaTEF, with the exception message in the text
                // slot.
                sRetorno = "|" + iRetorno + "|" + erro.Message + "|";
            }
            return await Task.FromResult(sRetorno);
        }

        /// <summary>
        ///  CONTINUA A TRANSAÇÃO INICIADA COM FUNCAO = 0
        /// </summary>
        /// <returns></returns>
        public static async Task<string> ContinuaTransacaoTEF()
        {
            // Any exception in either loop, such as a failed parse or a failed file write, ends
            // the whole flow and reaches the single catch at the end.
            try
            {
                //DADOS TEF
                var XMLTEF = new DadosTEF();
                // Read once per call; the supervisor code, in contrast, is read again from the
                // same settings on every attempt.
                var tipoTEF = XMLTEF.Ler("tef", "tipo");

                // Starts true so the first pass calls the interface at once. Commands that wait
                // for the operator set it to false, and filled operator fields set it back to
                // true.
                bool continuafluxo = true;

                //DIRETÓRIOS
                String ArqRetComprovCli = GetDiretorios.getResp() + @"\Comprov_cli.txt";
                // The three receipt files and the response IntPos.dat all sit in the directory
                // returned by getResp. Receipts are overwritten whole on each write, while
                // IntPos.dat is appended to line by line.
                String ArqRetComprovEst = GetDiretorios.getResp() + @"\Comprov_est.txt";
                String ArqRetComprovRed = GetDiretorios.getResp() + @"\Comprov_red.txt";
                String ArqRetIntPos = GetDiretorios.getResp() + @"\IntPos.dat";

                //INICIANDO VARIÁVEIS COMUNS
                iRetorno = -9999;
                // Together with the -9999 set on iRetorno just before, this means a failure before
                // the first call reports -9999, and the "5" branch can tell whether a final result
                // item ever arrived.
                sMensagem = null;
                switch (tipoTEF)
                {
                    case "4":
                        // One 20000-byte buffer serves both directions: it carries the answer into
                        // each call and receives the next command's text from it.
                        Byte[] Buffer = new Byte[20000];
                        // Control value sent with the next call. Operator buttons set it to -1 or
                        // 1, and it goes back to 0 right after each call, so a request applies to
                        // one call only.
                        Int32 Continua = 0;
                        // Remembers the previous command so a log line is written only when the
                        // command changes.
                        Int32 ultComando = 0;
                        // Set to 1 when a command pauses the flow, so "FORA DO FLUXO" is logged
                        // once per pause rather than on every waiting pass.
                        Int32 ultComandoForaFluxo = 0;
                        bool interromper = false;
                        // Turned on by commands 30 and 41 when their text asks for the supervisor
                        // code; while it is on, typed text must match the configured code before
                        // the flow resumes.
                        bool checksupervisor = false;
                        // Empty until the first QR code is drawn, then "1". It is never cleared
                        // inside the loop, so commands 50 and 52 draw a QR code at most once per
                        // call of this method.
                        string exibeqrcode = "";

                        // Both branches leave an empty response IntPos.dat, so every line appended
                        // during the loop belongs to this transaction only.
                        if (File.Exists(@ArqRetIntPos))
                        {
                            File.Delete(@ArqRetIntPos);
                            // Opening a StreamWriter on the path creates the file, and closing it
                            // at once leaves it empty.
                            StreamWriter createintpos = new StreamWriter(@ArqRetIntPos);
                            createintpos.Close();
                        }
                        else
                        {
                            StreamWriter createintpos = new StreamWriter(@ArqRetIntPos);
                            createintpos.Close();
                        }

                        //INICIA A CONTINUAÇÃO DA TRANSAÇÃO
                        RegistraLogFluxo.Log("INICIO FLUXO TRANSACAO", "NorleNix_Fluxo");
                        // Each pass first turns any operator input into the next request, then
                        // makes one interface call if the flow is running, handles the returned
                        // command, and waits 50 ms if paused. Paused passes make no call, so
                        // iRetorno stays 10000 and the loop keeps waiting.
                        do
                        {
                            #region MENU ESPECIAIS 34 E 30 COM 0 CAMPOS x DIGITADOS
                            //REALIZA COMANDO DE RETORNO "NÃO 34 EM 0 ""
                            if (!string.IsNullOrEmpty(NorleNix.DadosOperacao.Text))
                            {
                                // After a supervisor prompt (commands 30 and 41), only the
                                // supervisor code set in tef.xml (senha_supervisor) resumes the
                                // flow. Anything else keeps the password mask on and shows an error.
                                if (checksupervisor)
                                {
                                    // The raw text, not trimmed, is compared with the configured
                                    // supervisor code, so a stray leading or trailing space fails
                                    // the match; the setting is read again on each attempt.
                                    if (NorleNix.DadosOperacao.Text == XMLTEF.Ler("tef", "senha_supervisor"))
                                    {
                                        // A match restarts the flow, ends the supervisor state and
                                        // removes the password mask before the entered text is
                                        // sent.
                                        continuafluxo = true;
                                        checksupervisor = false;
                                        NorleNix.ComandoOperador.PasswordChar = '\0';
                                        // The entered text is trimmed before sending, which is why
                                        // the comparison above is the only place where untrimmed
                                        // text matters.
                                        String respostaSitef = NorleNix.DadosOperacao.Text.Trim();
                                        // Both input fields are cleared so the same entry is not
                                        // picked up again on the next pass.
                                        NorleNix.ComandoOperador.Text = "";
                                        NorleNix.DadosOperacao.Text = "";
                                        // The answer's ASCII bytes are followed by NULs up to
                                        // 20000 bytes: "123" gives 3 bytes then 19997 zeros.
                                        // Non-ASCII characters become '?', and an answer longer
                                        // than 20000 characters makes the padding count negative
                                        // and throws into the catch.
                                        Buffer = Encoding.ASCII.GetBytes(respostaSitef + new string('\0', 20000 - respostaSitef.Length));
                                    }
                                    else
                                    {
                                        // DadosOperacao is left as it is on a mismatch, so the
                                        // same entry is checked again on each pass and the error
                                        // stays on screen until the form replaces the text.
                                        NorleNix.MensagemOperador.Text = "Senha Supervisor Incorreta";
                                        NorleNix.ComandoOperador.PasswordChar = '*';
                                        checksupervisor = true;
                                    }
                                }
                                else
                                {
                                    // With no supervisor check pending, any typed text restarts
                                    // the flow and becomes the answer sent with the next call.
                                    continuafluxo = true;
                                    String respostaSitef = NorleNix.DadosOperacao.Text.Trim();
                                    NorleNix.ComandoOperador.Text = "";
                                    NorleNix.DadosOperacao.Text = "";
                                    Buffer = Encoding.ASCII.GetBytes(respostaSitef + new string('\0', 20000 - respostaSitef.Length));
                                }
                            }
                            //REALIZA COMANDO DE RETORNO "NÃO 34 EM 0 ""
                            else if (!string.IsNullOrEmpty(NorleNix.EncerraOperacao.Text))
                            {
                                // Checked only when no data was typed, so typed data takes
                                // precedence and a pending cancel is handled on a later pass.
                                continuafluxo = true;
                                NorleNix.EncerraOperacao.Text = "";
                                // Cancel goes out through Continua with the next call, while
                                // Buffer keeps the answer built at the end of the previous pass.
                                Continua = -1;
                            }
                            //REALIZA COMANDO DE RETORNO "VOLTAR 34 EM 0 ""
                            else if (!string.IsNullOrEmpty(NorleNix.RetornaOperacao.Text))
                            {
                                continuafluxo = true;
                                NorleNix.RetornaOperacao.Text = "";
                                // Back is requested the same way as cancel, through Continua, and
                                // only when neither data nor cancel is pending.
                                Continua = 1;
                            }
                            #endregion

                            if (continuafluxo)
                            {
                                int Comando;
                                long TipoCampo;
                                short TamMinimo;
                                short TamMaximo;
                                // The whole 20000-byte Buffer goes in with its length, and the
                                // call writes the next command's text back into the same array;
                                // Comando, TipoCampo and the size limits come back through the out
                                // parameters.
                                iRetorno = Sitef.ContinuaFuncaoSiTefInterativo(out Comando, out TipoCampo, out TamMinimo, out TamMaximo, Buffer, Buffer.Length, Continua);

                                // Reset right after the call so a back or cancel request affects
                                // only the call that carried it.
                                Continua = 0;
                                // Decoded as UTF-8 even though answers are encoded as ASCII; NULs
                                // are removed and the result trimmed, so "ABC" followed by zeros
                                // becomes "ABC". This is never null, only possibly empty.
                                String mensagem = Encoding.UTF8.GetString(Buffer).Replace("\0", "").Trim();
                                // Defaults to empty, so after most commands the next call is sent
                                // with an all-zero buffer; only command 21 fills it from the form
                                // here.
                                string respostaSitef = "";
                                bool voltar = false;
                                bool digitado = true;

                                // Only return code 10000 carries a command to act on. Any other
                                // value skips the switch, still runs the buffer rebuild and
                                // logging below, and ends the loop.
                                if (iRetorno == 10000)
                                {
                                    switch (Comando)
                                    {
                                        #region RETORNO TERMINO
                                        // Command 0 delivers one result item, identified by
                                        // TipoCampo, which is either written to the response files
                                        // or ignored.
                                        case 00:
                                            await Task.Delay(30);

                                            // Every item is logged with its TipoCampo, including
                                            // those that no branch below handles.
                                            RegistraLogFluxo.Log(iRetorno.ToString() + "|TIPOCAMPO RECEBIDO: " + TipoCampo + "|" + Comando, "NorleNix_Fluxo");

                                            // TipoCampo 100: the text is right-padded with '0' to
                                            // at least four characters, the first two are looked
                                            // up as the group and the next two as the subgroup, so
                                            // "03" becomes "0300", giving group "03" and subgroup
                                            // "00". A line is written only for lookups that
                                            // succeed.
                                            if (TipoCampo == 100)
                                            {
                                                if (mensagem != null)
                                                {
                                                    // AppendText adds to the file emptied at the start,
                                                    // and each item opens and closes it separately.
                                                    StreamWriter writerintpos = File.AppendText(ArqRetIntPos);

                                                    String msgAut = mensagem.PadRight(4, '0');

                                                    GrupoPagamento.ModalidadePagamentoGrupoConst grupo = GrupoPagamento.ModalidadePagamentoGrupo.RetornarModalidadePagamentoGrupo(msgAut.Substring(0, 2));
                                                    if (grupo != null)
                                                    {
                                                        writerintpos.WriteLine("005-000 = " + grupo.Nome);
                                                    }

                                                    SubgrupoPagamento.ModalidadePagamentoSubGrupoConst subgrupo = SubgrupoPagamento.ModalidadePagamentoSubGrupo.RetornarModalidadePagamentoSubGrupo(msgAut.Substring(2, 2));
                                                    if (subgrupo != null)
                                                    {
                                                        writerintpos.WriteLine("005-001 = " + subgrupo.Nome);
                                                    }
                                                    writerintpos.Close();
                                                }
                                            }
                                            else if (TipoCampo == 105)
                                            {
                                                if (mensagem != null)
                                                {
                                                    StreamWriter writerintpos = File.AppendText(ArqRetIntPos);
                                                    // TipoCampo 105: takes characters 6–7, then 4–5,
                                                    // then 0–3, so "ABCDEFGH…" becomes "GHEFABCD". Text
                                                    // shorter than eight characters throws
                                                    // ArgumentOutOfRangeException and ends the flow in
                                                    // the catch.
                                                    String msgData = mensagem.Substring(6, 2) + mensagem.Substring(4, 2) + mensagem.Substring(0, 4);
                                                    if (msgData != null)
                                                    {
                                                        writerintpos.WriteLine("006-000 = " + msgData);
                                                    }
                                                    // Everything after the first eight characters goes
                                                    // on the second line; exactly eight characters gives
                                                    // an empty value there.
                                                    String msgHora = mensagem.Substring(8);
                                                    if (msgHora != null)
                                                    {
                                                        writerintpos.WriteLine("006-001 = " + msgHora);
                                                    }
                                                    writerintpos.Close();
                                                }
                                            }
                                            else if (TipoCampo == 106)
                                            {
                                                if (mensagem != null)
                                                {
                                                    StreamWriter writerintpos = File.AppendText(ArqRetIntPos);
                                                    // TipoCampo 106: the raw value is written first,
                                                    // then parsed as an integer for the lookup.
                                                    // Non-numeric text throws FormatException after the
                                                    // first line has been queued, ending the flow.
                                                    writerintpos.WriteLine("007-000 = " + mensagem);

                                                    BandeirasPadrao.BandeiraPadraoConst obj = BandeirasPadrao.BandeiraPadrao.RetornarBandeiraPadrao(Convert.ToInt32(mensagem));
                                                    if (obj != null)
                                                    {
                                                        // The lookup's display name is written only when the
                                                        // code is known; unknown codes leave just the raw
                                                        // line.
                                                        writerintpos.WriteLine("007-001 = " + obj.NomeTipoCodigo);
                                                    }
                                                    writerintpos.Close();
                                                }
                                            }
                                            else if (TipoCampo == 107)
                                            {
                                                if (mensagem != null)
                                                {
                                                    StreamWriter writerintpos = File.AppendText(ArqRetIntPos);
                                                    // Most remaining TipoCampo values follow this
                                                    // pattern: one "NNN-000 = text" line with a fixed
                                                    // NNN per TipoCampo, here 107 to 008, 108 to 009 and
                                                    // 111 to 010, with no parsing or lookup.
                                                    writerintpos.WriteLine("008-000 = " + mensagem);
                                                    writerintpos.Close();
                                                }
                                            }
                                            else if (TipoCampo == 108)
                                            {
                                                if (mensagem != null)
                                                {
                                                    StreamWriter writerintpos = File.AppendText(ArqRetIntPos);
                                                    writerintpos.WriteLine("009-000 = " + mensagem);
                                                    writerintpos.Close();
                                                }
                                            }
                                            else if (TipoCampo == 111)
                                            {
                                                if (mensagem != null)
                                                {
                                                    StreamWriter writerintpos = File.AppendText(ArqRetIntPos);
                                                    writerintpos.WriteLine("010-000 = " + mensagem);
                                                    writerintpos.Close();
                                                }
                                            }
                                            else if (TipoCampo == 121)
                                            {
                                                if (mensagem != null)
                                                {
                                                    // TipoCampo 121: the client receipt is written with
                                                    // a plain StreamWriter, which replaces the file, so
                                                    // a later 121 item overwrites an earlier one.
                                                    StreamWriter createcomprov = new StreamWriter(@ArqRetComprovCli);
                                                    createcomprov.WriteLine(mensagem);
                                                    createcomprov.Close();
                                                }
                                            }
                                            else if (TipoCampo == 122)
                                            {
                                                if (mensagem != null)
                                                {
                                                    // TipoCampo 122 follows the same overwrite rule for
                                                    // the establishment receipt file.
                                                    StreamWriter createcomprov = new StreamWriter(@ArqRetComprovEst);
                                                    createcomprov.WriteLine(mensagem);
                                                    createcomprov.Close();
                                                }
                                            }
                                            else if (TipoCampo == 123)
                                            {
                                                if (mensagem != null)
                                                {
                                                    // TipoCampo 123 is looked up by its text; unknown
                                                    // values write nothing, and only the looked-up name
                                                    // goes to the response file, not the raw value.
                                                    TipoComprovante.ComprovanteTipoConst obj = TipoComprovante.ComprovanteTipo.RetornarComprovanteTipo(mensagem);
                                                    if (obj != null)
                                                    {
                                                        StreamWriter writerintpos = File.AppendText(ArqRetIntPos);
                                                        writerintpos.WriteLine("011-000 = " + obj.CodigoNome);
                                                        writerintpos.Close();
                                                    }
                                                }
                                            }
                                            else if (TipoCampo == 131)
                                            {
                                                if (mensagem != null)
                                                {
                                                    // TipoCampo 131 works the same way: only a known
                                                    // value produces a line, and it carries the
                                                    // looked-up name.
                                                    RedeAutorizador.RedeAutorizadoraConst obj = RedeAutorizador.RedeAutorizadora.RetornarAutorizadora(mensagem);
                                                    if (obj != null)
                                                    {
                                                        StreamWriter writerintpos = File.AppendText(ArqRetIntPos);
                                                        writerintpos.WriteLine("012-000 = " + obj.Nome);
                                                        writerintpos.Close();
                                                    }
                                                }
                                            }
                                            else if (TipoCampo == 132)
                                            {
                                                if (mensagem != null)
                                                {
                                                    StreamWriter writerintpos = File.AppendText(ArqRetIntPos);
                                                    // TipoCampo 132 repeats the TipoCampo 106 pattern
                                                    // under key 013: a raw line, then an integer lookup
                                                    // that throws on non-numeric text.
                                                    writerintpos.WriteLine("013-000 = " + mensagem);

                                                    BandeirasPadrao.BandeiraPadraoConst obj = BandeirasPadrao.BandeiraPadrao.RetornarBandeiraPadrao(Convert.ToInt32(mensagem));
                                                    if (obj != null)
                                                    {
                                                        writerintpos.WriteLine("013-001 = " + obj.NomeTipoCodigo);
                                                    }
                                                    writerintpos.Close();
                                                }
                                            }
                                            else if (TipoCampo == 133)
                                            {
                                                if (mensagem != null)
                                                {
                                                    StreamWriter writerintpos = File.AppendText(ArqRetIntPos);
                                                    writerintpos.WriteLine("014-000 = " + mensagem);
                                                    writerintpos.Close();
                                                }
                                            }
                                            else if (TipoCampo == 134)
                                            {
                                                if (mensagem != null)
                                                {
                                                    StreamWriter writerintpos = File.AppendText(ArqRetIntPos);
                                                    writerintpos.WriteLine("015-000 = " + mensagem);
                                                    writerintpos.Close();
                                                }
                                            }
                                            else if (TipoCampo == 156)
                                            {
                                                if (mensagem != null)
                                                {
                                                    StreamWriter writerintpos = File.AppendText(ArqRetIntPos);
                                                    writerintpos.WriteLine("016-000 = " + mensagem);
                                                    writerintpos.Close();
                                                }
                                            }
                                            else if (TipoCampo == 158)
                                            {
                                                if (mensagem != null)
                                                {
                                                    StreamWriter writerintpos = File.AppendText(ArqRetIntPos);
                                                    writerintpos.WriteLine("017-000 = " + mensagem);
                                                    writerintpos.Close();
                                                }
                                            }
                                            else if (TipoCampo == 545)
                                            {
                                                if (mensagem != null)
                                                {
                                                    // TipoCampo 545 is parsed as an integer before the
                                                    // lookup, so non-numeric text ends the flow, and an
                                                    // unknown number writes nothing.
                                                    CarteiraDigitalTipoPagto.CarteiraDigitalTipoPagamentoConst obj = CarteiraDigitalTipoPagto.CarteiraDigitalTipoPagamento.RetornarTipoPagamento(Convert.ToInt32(mensagem));
                                                    if (obj != null)
                                                    {
                                                        StreamWriter writerintpos = File.AppendText(ArqRetIntPos);
                                                        writerintpos.WriteLine("018-000 = " + obj.CodigoNome);
                                                        writerintpos.Close();
                                                    }
                                                }
                                            }
                                            else if (TipoCampo == 546)
                                            {
                                                if (mensagem != null)
                                                {
                                                    // TipoCampo 546 follows the same parse-then-lookup
                                                    // rule as 545, with its own table and key 019.
                                                    CarteiraDigitalVoucher.CarteiraDigitalTipoVoucherConst obj = CarteiraDigitalVoucher.CarteiraDigitalTipoVoucher.RetornarTipoVoucher(Convert.ToInt32(mensagem));
                                                    if (obj != null)
                                                    {
                                                        StreamWriter writerintpos = File.AppendText(ArqRetIntPos);
                                                        writerintpos.WriteLine("019-000 = " + obj.CodigoNome);
                                                        writerintpos.Close();
                                                    }
                                                }
                                            }
                                            else if (TipoCampo == 590)
                                            {
                                                if (mensagem != null)
                                                {
                                                    StreamWriter writerintpos = File.AppendText(ArqRetIntPos);
                                                    // TipoCampo values 590 through 2023 below are plain
                                                    // copies, each under its own fixed key from 020 to
                                                    // 029.
                                                    writerintpos.WriteLine("020-000 = " + mensagem);
                                                    writerintpos.Close();
                                                }
                                            }
                                            else if (TipoCampo == 591)
                                            {
                                                if (mensagem != null)
                                                {
                                                    StreamWriter writerintpos = File.AppendText(ArqRetIntPos);
                                                    writerintpos.WriteLine("021-000 = " + mensagem);
                                                    writerintpos.Close();
                                                }
                                            }
                                            else if (TipoCampo == 800)
                                            {
                                                if (mensagem != null)
                                                {
                                                    StreamWriter writerintpos = File.AppendText(ArqRetIntPos);
                                                    writerintpos.WriteLine("022-000 = " + mensagem);
                                                    writerintpos.Close();
                                                }
                                            }
                                            else if (TipoCampo == 950)
                                            {
                                                if (mensagem != null)
                                                {
                                                    StreamWriter writerintpos = File.AppendText(ArqRetIntPos);
                                                    writerintpos.WriteLine("023-000 = " + mensagem);
                                                    writerintpos.Close();
                                                }
                                            }
                                            else if (TipoCampo == 951)
                                            {
                                                if (mensagem != null)
                                                {
                                                    StreamWriter writerintpos = File.AppendText(ArqRetIntPos);
                                                    writerintpos.WriteLine("024-000 = " + mensagem);
                                                    writerintpos.Close();
                                                }
                                            }
                                            else if (TipoCampo == 952)
                                            {
                                                if (mensagem != null)
                                                {
                                                    StreamWriter writerintpos = File.AppendText(ArqRetIntPos);
                                                    writerintpos.WriteLine("025-000 = " + mensagem);
                                                    writerintpos.Close();
                                                }
                                            }
                                            else if (TipoCampo == 953)
                                            {
                                                if (mensagem != null)
                                                {
                                                    StreamWriter writerintpos = File.AppendText(ArqRetIntPos);
                                                    writerintpos.WriteLine("026-000 = " + mensagem);
                                                    writerintpos.Close();
                                                }
                                            }
                                            else if (TipoCampo == 2021)
                                            {
                                                if (mensagem != null)
                                                {
                                                    StreamWriter writerintpos = File.AppendText(ArqRetIntPos);
                                                    writerintpos.WriteLine("027-000 = " + mensagem);
                                                    writerintpos.Close();
                                                }
                                            }
                                            else if (TipoCampo == 2022)
                                            {
                                                if (mensagem != null)
                                                {
                                                    StreamWriter writerintpos = File.AppendText(ArqRetIntPos);
                                                    writerintpos.WriteLine("028-000 = " + mensagem);
                                                    writerintpos.Close();
                                                }
                                            }
                                            else if (TipoCampo == 2023)
                                            {
                                                if (mensagem != null)
                                                {
                                                    StreamWriter writerintpos = File.AppendText(ArqRetIntPos);
                                                    writerintpos.WriteLine("029-000 = " + mensagem);
                                                    writerintpos.Close();
                                                }
                                            }
                                            // TipoCampo values not listed above are only logged;
                                            // nothing is written for them.
                                            break;
                                        #endregion

                                        #region MENU 01
                                        //EXIBE MENU COM OPÇÕES NUMERADAS
                                        case 01:
                                            await Task.Delay(300);
                                            if (!string.IsNullOrEmpty(mensagem))
                                            {
                                                // Display-only commands put the text in the message
                                                // label and clear any menu left from an earlier
                                                // command; they do not pause the flow, so the next
                                                // call follows at once with an empty answer.
                                                NorleNix.MensagemOperador.Text = mensagem.Trim();
                                                NorleNix.MenuOperador.Text = "";
                                            }

                                            // CampoDLL receives the command number as text, which
                                            // lets the form see which command is on screen.
                                            NorleNix.CampoDLL.Text = "1";
                                            break;
                                        #endregion

                                        #region MENU 02
                                        //EXIBE RESULTADO DA TRANSAÇÃO
                                        case 02:
                                            await Task.Delay(300);
                                            if (!string.IsNullOrEmpty(mensagem))
                                            {
                                                NorleNix.MensagemOperador.Text = mensagem.Trim();
                                                NorleNix.MenuOperador.Text = "";
                                            }

                                            NorleNix.CampoDLL.Text = "2";
                                            break;
                                        #endregion

                                        #region MENU 03
                                        //EXIBE MENU COM OPÇÕES NUMERADAS
                                        case 03:
                                            await Task.Delay(300);
                                            if (!string.IsNullOrEmpty(mensagem))
                                            {
                                                NorleNix.MensagemOperador.Text = mensagem.Trim();
                                                NorleNix.MenuOperador.Text = "";
                                            }

                                            NorleNix.CampoDLL.Text = "3";
                                            break;
                                        #endregion

                                        #region MENU 04
                                        //EXIBE MENU COM OPÇÕES NUMERADAS
                                        case 04:
                                            //EXIBE UMA MENSAGEM PARA O OPERADOR
                                            if (!string.IsNullOrEmpty(mensagem))
                                            {
                                                NorleNix.MensagemOperador.Text = mensagem.Trim();
                                            }

                                            // Command 4 skips the pause that most other commands
                                            // make and leaves the menu as it is.
                                            NorleNix.CampoDLL.Text = "4";
                                            break;
                                        #endregion

                                        #region MENU 11
                                        //CAPTURA DADO SENSITIVO (SENHA)
                                        case 11:
                                            await Task.Delay(300);
                                            if (!string.IsNullOrEmpty(mensagem))
                                            {
                                                NorleNix.MensagemOperador.Text = "";
                                                NorleNix.MensagemOperador.Text = mensagem.Trim();
                                                NorleNix.MenuOperador.Text = "";
                                            }

                                            // Command 11 shows its prompt like the display
                                            // commands and marks CampoDLL "11"; it does not stop
                                            // the loop.
                                            NorleNix.CampoDLL.Text = "11";
                                            break;
                                        #endregion

                                        #region MENU 12
                                        //CAPTURA DADO NÃO SENSITIVO
                                        case 12:
                                            await Task.Delay(300);
                                            if (!string.IsNullOrEmpty(mensagem))
                                            {
                                                NorleNix.MensagemOperador.Text = "";
                                                NorleNix.MensagemOperador.Text = mensagem.Trim();
                                                NorleNix.MenuOperador.Text = "";
                                            }
                                            // Command 12 leaves CampoDLL at whatever value the
                                            // previous command set.
                                            break;
                                        #endregion

                                        #region MENU 13
                                        //CAPTURA DADO NOME DO ESTABELECIMENTO
                                        case 13:
                                            await Task.Delay(300);
                                            if (!string.IsNullOrEmpty(mensagem))
                                            {
                                                NorleNix.MensagemOperador.Text = "";
                                                NorleNix.MensagemOperador.Text = mensagem.Trim();
                                                NorleNix.MenuOperador.Text = "";
                                            }

                                            NorleNix.CampoDLL.Text = "12";
                                            break;
                                        #endregion

                                        #region MENU 14
                                        //CAPTURA VALOR DO OPERADOR
                                        case 14:
                                            await Task.Delay(300);
                                            if (!string.IsNullOrEmpty(mensagem))
                                            {
                                                NorleNix.MensagemOperador.Text = mensagem.Trim();
                                                NorleNix.MenuOperador.Text = "";
                                            }

                                            // Command 14 is treated like the other display
                                            // commands: text in the label, menu cleared, CampoDLL
                                            // set.
                                            NorleNix.CampoDLL.Text = "14";
                                            break;
                                        #endregion

                                        #region MENU 15
                                        //CAPTURA MENSAGEM PARA SER EXIBIDO AO CLIENTE
                                        case 15:
                                            //EXIBE UMA MENSAGEM PARA O OPERADOR
                                            if (!string.IsNullOrEmpty(mensagem))
                                            {
                                                NorleNix.MensagemOperador.Text = mensagem.Trim();
                                                NorleNix.MenuOperador.Text = "";
                                            }

                                            // Command 15 has no delay, like command 4, but clears
                                            // the menu.
                                            NorleNix.CampoDLL.Text = "15";
                                            break;
                                        #endregion

                                        #region MENU 16
                                        //CAPTURA MENSAGEM PARA SER EXIBIDO AO CLIENTE
                                        case 16:
                                            await Task.Delay(300);
                                            if (!string.IsNullOrEmpty(mensagem))
                                            {
                                                NorleNix.MensagemOperador.Text = mensagem.Trim();
                                                NorleNix.MenuOperador.Text = "";
                                            }

                                            NorleNix.CampoDLL.Text = "16";
                                            break;
                                        #endregion

                                        #region MENU 20
                                        //CAPTURA SIM/NÃO
                                        case 20:
                                            await Task.Delay(300);
                                            respostaSitef = "";
                                            if (!string.IsNullOrEmpty(mensagem))
                                            {
                                                NorleNix.MensagemOperador.Text = mensagem.Trim();
                                                // Fixed two-choice list whose ';' separators become
                                                // line breaks for display.
                                                String mensagemfixa = "0:SIM;1:NAO;";
                                                String TextoOperador = mensagemfixa.Replace(";", "\n");
                                                // The list is shown and the flow paused only while
                                                // the menu is empty; if a menu is already showing,
                                                // the command passes without pausing, and the
                                                // operator's choice arrives later through
                                                // DadosOperacao.
                                                if (NorleNix.MenuOperador.Text == "")
                                                {
                                                    continuafluxo = false;
                                                    ultComandoForaFluxo = 1;
                                                    NorleNix.MenuOperador.Text = TextoOperador;
                                                }
                                            }

                                            NorleNix.CampoDLL.Text = "20";
                                            break;
                                        #endregion

                                        #region MENU 21
                                        //EXIBE UM MENU NUMERADO
                                        case 21:
                                            await Task.Delay(300);
                                            respostaSitef = "";

                                            if (!string.IsNullOrEmpty(mensagem))
                                            {
                                                // Command 21 displays the options the interface
                                                // sent, one per line, again only when no menu is
                                                // already shown; unlike command 20 it never pauses
                                                // the flow.
                                                String TextoOperador = mensagem.Replace(";", "\n");
                                                if (NorleNix.MenuOperador.Text == "")
                                                {
                                                    NorleNix.MenuOperador.Text = TextoOperador;
                                                }
                                            }
                                            //ENVIA A RESPOSTA SE EXISTIR PARAMETRO
                                            if (!string.IsNullOrEmpty(NorleNix.ComandoOperador.Text))
                                            {
                                                respostaSitef = NorleNix.ComandoOperador.Text.Trim();
                                                NorleNix.ComandoOperador.Text = "";
                                                NorleNix.MenuOperador.Text = "";
                                            }

                                            NorleNix.CampoDLL.Text = "21";
                                            break;
                                        #endregion

                                        #region MENU 22
                                        //EXIBE RESULTADO DO TEF E PROSSEGUE FLUXO
                                        case 22:
                                            await Task.Delay(300);
                                            if (!string.IsNullOrEmpty(mensagem))
                                            {
                                                NorleNix.MensagemOperador.Text = mensagem.Trim();
                                                NorleNix.MenuOperador.Text = "";
                                            }

                                            // Commands 22 and 23 below are handled identically;
                                            // neither stops the loop by itself, which ends only
                                            // when the interface stops returning 10000.
                                            NorleNix.CampoDLL.Text = "22";
                                            break;
                                        #endregion

                                        #region MENU 23
                                        //EXIBE RESULTADO DO TEF E INTERROMPE O FLUXO
                                        case 23:
                                            await Task.Delay(300);
                                            if (!string.IsNullOrEmpty(mensagem))
                                            {
                                                NorleNix.MensagemOperador.Text = mensagem.Trim();
                                                NorleNix.MenuOperador.Text = "";
                                            }

                                            NorleNix.CampoDLL.Text = "23";
                                            break;
                                        #endregion

                                        #region MENU 29
                                        //EXIBE MENU COM OPÇÕES NUMERADAS E CONFIRMAÇÃO
                                        case 29:
                                            await Task.Delay(300);
                                            if (!string.IsNullOrEmpty(mensagem))
                                            {
                                                NorleNix.MensagemOperador.Text = mensagem.Trim();
                                                NorleNix.MenuOperador.Text = "";
                                            }

                                            // Command 29 is displayed like the plain display
                                            // commands and does not pause.
                                            NorleNix.CampoDLL.Text = "29";
                                            break;
                                        #endregion

                                        #region MENU 30
                                        //EXIBE UMA MENSAGEM COM ENTRADA DE DADOS (NÃO SENSITIVO) E OS PARÂMETROS MINIMO E MAXIMO
                                        case 30:
                                            await Task.Delay(300);
                                            NorleNix.MenuOperador.Text = "";
                                            // The input box limit follows the maximum size the
                                            // interface returned for this command.
                                            NorleNix.ComandoOperador.MaxLength = TamMaximo;
                                            respostaSitef = "";
                                            if (!string.IsNullOrEmpty(mensagem))
                                            {
                                                // Command 30 pauses whenever it carries text; when
                                                // the text asks for the supervisor code, it also
                                                // masks the input and switches on the supervisor
                                                // check.
                                                continuafluxo = false;
                                                ultComandoForaFluxo = 1;
                                                NorleNix.MensagemOperador.Text = mensagem.Trim();
                                                // Case-sensitive substring match on lowercase text,
                                                // so the same prompt in other casing does not turn
                                                // on the check.
                                                if (mensagem.Contains("codigo do supervisor"))
                                                {
                                                    NorleNix.ComandoOperador.PasswordChar = '*';
                                                    checksupervisor = true;
                                                }
                                            }

                                            NorleNix.CampoDLL.Text = "30";
                                            break;
                                        #endregion

                                        #region MENU 31
                                        //EXIBE UMA MENSAGEM COM ENTRADA DE DADOS (SENSITIVO) E OS PARÂMETROS MINIMO E MAXIMO
                                        case 31:
                                            await Task.Delay(300);
                                            if (!string.IsNullOrEmpty(mensagem))
                                            {
                                                NorleNix.MensagemOperador.Text = mensagem.Trim();
                                                NorleNix.MenuOperador.Text = "";
                                            }

                                            NorleNix.CampoDLL.Text = "31";
                                            break;
                                        #endregion

                                        #region MENU 34
                                        //EXIBE UMA MENSAGEM COM TECLAS ESPECIAIS PARA INTERRUPÇÃO DA OPERAÇÃO
                                        case 34:
                                            await Task.Delay(300);
                                            respostaSitef = "";
                                            if (!string.IsNullOrEmpty(mensagem))
                                            {
                                                NorleNix.MensagemOperador.Text = mensagem.Trim();
                                                NorleNix.MenuOperador.Text = "";
                                                // Command 34 pauses only for TipoCampo 146; for
                                                // other values it shows the text and keeps calling.
                                                if (TipoCampo == 146)
                                                {
                                                    continuafluxo = false;
                                                    ultComandoForaFluxo = 1;
                                                }
                                            }

                                            NorleNix.CampoDLL.Text = "34";
                                            break;
                                        #endregion

                                        #region MENU 35
                                        //EXIBE MENSAGEM DE RETIRADA INICIO DE TRANSAÇÃO
                                        case 35:
                                            await Task.Delay(300);
                                            if (!string.IsNullOrEmpty(mensagem))
                                            {
                                                NorleNix.MensagemOperador.Text = mensagem.Trim();
                                                NorleNix.MenuOperador.Text = "";
                                            }

                                            NorleNix.CampoDLL.Text = "35";
                                            break;
                                        #endregion

                                        #region MENU 41
                                        //CAPTURA SENHA SUPERVISOR
                                        case 41:
                                            await Task.Delay(300);
                                            respostaSitef = "";
                                            if (!string.IsNullOrEmpty(mensagem))
                                            {
                                                NorleNix.MensagemOperador.Text = mensagem.Trim();
                                                NorleNix.MenuOperador.Text = "";
                                                // Command 41 pauses only for the supervisor prompt,
                                                // masking the input and turning on the check; other
                                                // text is shown without stopping the flow.
                                                if (mensagem.Contains("codigo do supervisor"))
                                                {
                                                    continuafluxo = false;
                                                    ultComandoForaFluxo = 1;
                                                    NorleNix.ComandoOperador.PasswordChar = '*';
                                                    checksupervisor = true;
                                                }
                                            }

                                            NorleNix.CampoDLL.Text = "41";
                                            break;
                                        #endregion

                                        #region MENU 42
                                        //EXIBE SE DADO FOI CAPTURADO
                                        case 42:
                                            await Task.Delay(300);
                                            if (!string.IsNullOrEmpty(mensagem))
                                            {
                                                NorleNix.MensagemOperador.Text = mensagem.Trim();
                                                NorleNix.MenuOperador.Text = "";
                                            }

                                            NorleNix.CampoDLL.Text = "42";
                                            break;
                                        #endregion

                                        #region MENU 50
                                        //EXIBI MENSAGEM PARA OPERADOR INFORMANDO Q NÃO DEVE ENVIAR COMANDO
                                        case 50:
                                            await Task.Delay(300);
                                            if (!string.IsNullOrEmpty(mensagem))
                                            {
                                                NorleNix.MensagemOperador.Text = mensagem.Trim();
                                                NorleNix.MenuOperador.Text = "";
                                            }

                                            // The QR code is drawn outside the empty-text check,
                                            // so the first command 50 draws it even when it
                                            // carries no text.
                                            if (string.IsNullOrEmpty(exibeqrcode))
                                            {
                                                NorleNix.PictureQrcode.Visible = true;
                                                // The same text shown in the label is encoded as the
                                                // QR image.
                                                GeraQRCode.QrcodeImage(mensagem);
                                                exibeqrcode = "1";
                                            }

                                            NorleNix.CampoDLL.Text = "50";
                                            break;
                                        #endregion

                                        #region MENU 51
                                        //PERMITIR QUE OPERADOR POSSA ENVIAR COMANDO AGORA
                                        case 51:
                                            await Task.Delay(300);
                                            if (!string.IsNullOrEmpty(mensagem))
                                            {
                                                NorleNix.MensagemOperador.Text = mensagem.Trim();
                                                // Command 51 hides and clears the QR image only when
                                                // it carries text, and does not reset exibeqrcode.
                                                NorleNix.PictureQrcode.Visible = false;
                                                NorleNix.PictureQrcode.Image = null;
                                                NorleNix.MenuOperador.Text = "";
                                            }
                                            NorleNix.CampoDLL.Text = "51";
                                            break;
                                        #endregion

                                        #region MENU 52
                                        //EXIBI MENSAGEM PARA OPERADOR INFORMANDO Q NÃO DEVE ENVIAR COMANDO
                                        case 52:
                                            await Task.Delay(300);
                                            if (!string.IsNullOrEmpty(mensagem))
                                            {
                                                NorleNix.MensagemOperador.Text = mensagem.Trim();
                                                NorleNix.MenuOperador.Text = "";
                                            }

                                            if (string.IsNullOrEmpty(exibeqrcode))
                                            {
                                                // Command 52 draws through the same exibeqrcode flag
                                                // as command 50, so whichever arrives first in a
                                                // flow is the one drawn.
                                                NorleNix.PictureQrcode.Visible = true;
                                                GeraQRCode.QrcodeImage(mensagem);
                                                exibeqrcode = "1";
                                            }

                                            NorleNix.CampoDLL.Text = "52";
                                            break;
                                        #endregion

                                        //DEIXAR RESERVADOS
                                        case 05:
                                            // These command numbers, and any number missing from
                                            // the switch, do nothing: no display, CampoDLL
                                            // unchanged, and an empty answer on the next call.
                                            break;
                                        case 06:
                                            break;
                                        case 07:
                                            break;
                                        case 08:
                                            break;
                                        case 09:
                                            break;
                                        case 10:
                                            break;
                                        case 17:
                                            break;
                                        case 18:
                                            break;
                                        case 19:
                                            break;
                                        case 24:
                                            break;
                                        case 25:
                                            break;
                                        case 26:
                                            break;
                                        case 27:
                                            break;
                                        case 28:
                                            break;
                                        case 32:
                                            break;
                                        case 33:
                                            break;
                                        case 36:
                                            break;
                                        case 37:
                                            break;
                                        case 38:
                                            break;
                                        case 39:
                                            break;
                                        case 40:
                                            break;
                                    }
                                }

                                if (voltar)
                                    Continua = 1;    // Volta
                                else if (!digitado || interromper)
                                    Continua = -1;  // Cancela

                                // Rebuilt after every call, usually from an empty answer, giving
                                // 20000 zero bytes; this is what the next call sends unless
                                // operator input replaces it first.
                                Buffer = Encoding.ASCII.GetBytes(respostaSitef + new string('\0', 20000 - respostaSitef.Length));
                                // A back request made while this pass was awaiting one of its
                                // delays is dropped here rather than sent.
                                NorleNix.RetornaOperacao.Text = "";

                                // Logged only on a change of command, so a run of passes with the
                                // same command writes one line.
                                if (ultComando != Comando)
                                {
                                    RegistraLogFluxo.Log(iRetorno.ToString() + "|" + continuafluxo.ToString() + "|" + Comando, "NorleNix_Fluxo");
                                }
                                ultComando = Comando;
                            }
                            // While paused no call is made and iRetorno keeps its value of 10000,
                            // which keeps the loop running until the operator acts.
                            if (!continuafluxo)
                            {
                                // The "FORA DO FLUXO" entry is written once per pause, then the
                                // flag is reset until another command pauses the flow.
                                if (ultComandoForaFluxo == 1)
                                {
                                    RegistraLogFluxo.Log(iRetorno.ToString() + "|" + continuafluxo.ToString() + "|FORA DO FLUXO", "NorleNix_Fluxo");
                                    ultComandoForaFluxo = 0;
                                }
                                // The flow runs on the form's thread, so the wait for the operator
                                // pauses between passes for the form to take the keys.
                                await Task.Delay(50);
                            }
                        } while (iRetorno == 10000);
                        // Reached once the interface returns anything other than 10000; that final
                        // code is logged and translated.
                        RegistraLogFluxo.Log(iRetorno.ToString() + "|" + continuafluxo.ToString() + "|FIM FLUXO TRANSACAO", "NorleNix_Fluxo");
                        // The last return code, not any result item, decides the message in this
                        // branch.
                        sMensagem = MsgRetorno.Sitef.RetornosIniciaTransacaoTEF(iRetorno);
                        sRetorno = ("|" + iRetorno + "|" + sMensagem + "|");
                        break;

                    // The "5" interface exchanges fixed-width text fields: a two-character
                    // command, a four-digit item number, a 99000-character data area and a
                    // five-digit size. The same builders carry the request in and the next command
                    // out.
                    case "5":
                        //PARAMETROS DE INICIO
                        StringBuilder Resultado = new StringBuilder(2);
                        // The first request is command "00" with an empty data area.
                        StringBuilder comando = new StringBuilder("00", 2);
                        StringBuilder num_sc = new StringBuilder("0000", 4);
                        // Space-filled to its full 99000 characters so the native side has the
                        // whole area to write into.
                        StringBuilder p_sc = new StringBuilder(" ".PadRight(99000, ' '), 99000);
                        StringBuilder tam_sc = new StringBuilder("00000", 5);
                        StringBuilder aux = new StringBuilder(1);

                        // As in the "4" branch, the response file starts empty for each flow.
                        if (File.Exists(@ArqRetIntPos))
                        {
                            File.Delete(@ArqRetIntPos);
                            StreamWriter createintpos = new StreamWriter(@ArqRetIntPos);
                            createintpos.Close();
                        }
                        else
                        {
                            StreamWriter createintpos = new StreamWriter(@ArqRetIntPos);
                            createintpos.Close();
                        }

                        //LIMPAR OS CAMPOS DO FORMULARIO
                        NorleNix.ComandoOperador.PasswordChar = '\0';
                        // Input, flags, password mask and QR image from an earlier flow are
                        // cleared so none of them is sent as the first answer.
                        NorleNix.ComandoOperador.Text = "";
                        NorleNix.ComandoOperador.Focus();
                        NorleNix.DadosOperacao.Text = "";
                        NorleNix.EncerraOperacao.Text = "";
                        NorleNix.RetornaOperacao.Text = "";
                        NorleNix.PictureQrcode.Visible = false;
                        NorleNix.PictureQrcode.Image = null;

                        //INICIA A CONTINUAÇÃO DA TRANSAÇÃO
                        RegistraLogFluxo.Log("INICIO FLUXO TRANSACAO", "NorleNix_Fluxo");
                        // Each pass turns operator input into a request according to CampoDLL,
                        // calls the interface if the flow is running, then handles the returned
                        // command. The loop continues while Resultado starts with 99, and paused
                        // passes reuse the last Resultado.
                        do
                        {
                            #region MENU ESPECIAIS 34 E 30 COM 0 CAMPOS x DIGITADOS
                            //REALIZA COMANDO DE RETORNO "NÃO 34 EM 0"
                            if (!string.IsNullOrEmpty(NorleNix.DadosOperacao.Text))
                            {
                                // Any typed data restarts the flow; which request is built depends
                                // on the CampoDLL value left by the last command.
                                continuafluxo = true;
                                //RETORNA MENSAGEM 34
                                if (NorleNix.CampoDLL.Text.Equals("04"))
                                {
                                    // After command 04 any typed text is acknowledged with command
                                    // 04 and a data value of "1" with size 1, whatever was typed.
                                    comando = new StringBuilder("04", 2);
                                    num_sc = new StringBuilder("0000", 4);
                                    p_sc = new StringBuilder("1".PadRight(99000, ' '), 99000);
                                    tam_sc = new StringBuilder("00001", 5);
                                }
                                //RETORNA MENSAGEM 41
                                else if (NorleNix.CampoDLL.Text.Equals("05"))
                                {
                                    // After command 05 the typed text loses '.' and ',' and goes
                                    // out with its length: "1.234,56" becomes "123456" with size
                                    // "00006".
                                    comando = new StringBuilder("05", 2);
                                    num_sc = new StringBuilder("0000", 4);
                                    p_sc = new StringBuilder(NorleNix.DadosOperacao.Text.Trim().Replace(".", "").Replace(",", "").PadRight(99000, ' '), 99000);
                                    tam_sc = new StringBuilder(NorleNix.DadosOperacao.Text.Trim().Replace(".", "").Replace(",", "").Length.ToString().PadLeft(5, '0'), 5);
                                }
                                //RETORNA MENSAGEM 30
                                else if (NorleNix.CampoDLL.Text.Equals("06"))
                                {
                                    //SOLICITOU ENCERRAMENTO MENSAGEM 21
                                    if (NorleNix.DadosOperacao.Text.Equals("1"))
                                    {
                                        // After command 06 only "1" produces a blank 06 request.
                                        // Other text sets EncerraOperacao instead, and the
                                        // builders keep what the last call returned.
                                        comando = new StringBuilder("06", 2);
                                        num_sc = new StringBuilder("0000", 4);
                                        p_sc = new StringBuilder(" ".PadRight(99000, ' '), 99000);
                                        tam_sc = new StringBuilder("00000", 5);
                                    }
                                    else
                                        NorleNix.EncerraOperacao.Text = "1";
                                }
                                //RETORNA MENSAGEM 31
                                else if (NorleNix.CampoDLL.Text.Equals("07"))
                                {
                                    // Command 07 does not reset num_sc, so the item number the
                                    // interface returned is reused and the typed data goes out
                                    // under the same number.
                                    string num_sc_atual = num_sc.ToString();
                                    comando = new StringBuilder("07", 2);
                                    num_sc = new StringBuilder(num_sc_atual, 4);
                                    p_sc = new StringBuilder(NorleNix.DadosOperacao.Text.Trim().Replace(".", "").Replace(",", "").PadRight(99000, ' '), 99000);
                                    // The size is counted after the same cleaning as the data, so
                                    // both describe the same string.
                                    tam_sc = new StringBuilder(NorleNix.DadosOperacao.Text.Trim().Replace(".", "").Replace(",", "").Length.ToString().PadLeft(5, '0'), 5);
                                }
                                //RETORNA MENSAGEM 02
                                else if (NorleNix.CampoDLL.Text.Equals("08") && (NorleNix.EncerraOperacao.Text.Equals("1") || NorleNix.DadosOperacao.Text.Equals("1")))
                                {
                                    // After command 08, typed "1" or a set EncerraOperacao sends a
                                    // blank 08 request.
                                    comando = new StringBuilder("08", 2);
                                    num_sc = new StringBuilder("0000", 4);
                                    p_sc = new StringBuilder(" ".PadRight(99000, ' '), 99000);
                                    tam_sc = new StringBuilder("00000", 5);
                                }
                            }
                            //REALIZA COMANDO DE RETORNO "NÃO 34 EM 0 ""
                            else if (NorleNix.EncerraOperacao.Text.Equals("1"))
                            {
                                // Checked only when nothing is typed: a cancel sends a blank 08
                                // request, removes the mask and clears the flag so it is sent
                                // once.
                                continuafluxo = true;
                                comando = new StringBuilder("08", 2);
                                num_sc = new StringBuilder("0000", 4);
                                p_sc = new StringBuilder(" ".PadRight(99000, ' '), 99000);
                                tam_sc = new StringBuilder("00000", 5);
                                NorleNix.ComandoOperador.PasswordChar = '\0';
                                NorleNix.ComandoOperador.Text = "";
                                NorleNix.EncerraOperacao.Text = "";
                            }
                            //REALIZA COMANDO DE RETORNO "VOLTAR 34 EM 0"
                            else if (NorleNix.RetornaOperacao.Text.Equals("1"))
                            {
                                // A back request builds the same blank 08 request as a cancel; the
                                // two differ only in which flag is cleared.
                                continuafluxo = true;
                                comando = new StringBuilder("08", 2);
                                num_sc = new StringBuilder("0000", 4);
                                p_sc = new StringBuilder(" ".PadRight(99000, ' '), 99000);
                                tam_sc = new StringBuilder("00000", 5);
                                NorleNix.ComandoOperador.PasswordChar = '\0';
                                NorleNix.ComandoOperador.Text = "";
                                NorleNix.RetornaOperacao.Text = "";
                            }
                            #endregion

                            if (continuafluxo)
                            {
                                // p_sc is logged in full after trimming, except the data typed
                                // for a sensitive capture (command 05), which is masked.
                                bool sigiloso = comando.ToString().Substring(0, 2) == "05";
                                // StringBuilder.Replace changes p_sc itself, so when the request
                                // is not masked, logging strips NULs from the data actually sent;
                                // the first ten characters of p_sc are also logged.
                                RegistraLogFluxo.Log("COMANDO ENVIADO: " + comando.ToString().Substring(0, 2)
                                        + "," + num_sc.ToString().Substring(0, 4) + ","
                                        + (sigiloso ? "****" : p_sc.ToString().Substring(0, 10))
                                        + "," + tam_sc.ToString().Substring(0, 5)
                                        + "," + (sigiloso ? "****" : p_sc.Replace("\0", string.Empty).ToString().Trim()), "NorleNix_Fluxo");

                                // All of comando, num_sc, p_sc and tam_sc can be rewritten by the
                                // call, so after it they describe the next command rather than the
                                // request just sent.
                                Auttar.continuaTransacaoCTF(Resultado, comando, num_sc, p_sc, tam_sc, aux);

                                RegistraLogFluxo.Log("RESULTADO RECEBIDO: " + Resultado.ToString().Substring(0, 2)
                                        + "|COMANDO RECEBIDO: " + comando.ToString().Substring(0, 2)
                                        + "|NUM RECEBIDO: " + num_sc.ToString().Substring(0, 4)
                                        + "|PS RECEBIDO: " + p_sc.Replace("\0", string.Empty).ToString().Trim(), "NorleNix_Fluxo");

                                // Removing NULs here also changes p_sc itself, so the
                                // two-character reads of p_sc below see the data without NULs.
                                String mensagem = p_sc.Replace("\0", string.Empty).ToString().Trim();
                                // Only 99 leads to handling a command; any other value skips the
                                // switch and fails the loop condition, ending the flow.
                                if (Convert.ToInt32(Resultado.ToString().Substring(0, 2)) == 99)
                                {
                                    // The command to handle is the one the interface wrote back
                                    // into comando.
                                    switch (Convert.ToInt32(comando.ToString().Substring(0, 2)))
                                    {
                                        #region RETORNO TERMINO
                                        // Command 00 delivers one result item, identified by the
                                        // number in num_sc.
                                        case 00:
                                            await Task.Delay(300);

                                            switch (Convert.ToInt32(num_sc.ToString().Substring(0, 4)))
                                            {
                                                #region RETORNO IT
                                                // Item 7000 always sets iRetorno and sMensagem from
                                                // the first two characters of the data, overwriting
                                                // any earlier result.
                                                case 7000: //RESULTADO DA TRANSAÇÃO
                                                    if (!string.IsNullOrEmpty(p_sc.ToString().Substring(0, 2)))
                                                    {
                                                        iRetorno = Convert.ToInt32(p_sc.ToString().Substring(0, 2));
                                                        sMensagem = MsgRetorno.Auttar.RetornosStatusTransacaoTEF(Convert.ToInt32(num_sc.ToString().Substring(0, 4)), Convert.ToInt32(p_sc.ToString().Substring(0, 2)));
                                                    }
                                                    break;
                                                // Result items are keyed by the last three digits of
                                                // num_sc: 7001 writes "001-000 = …", and 7389 writes
                                                // "389-000 = …".
                                                case 7001: //NSU SITEF
                                                    if (mensagem != null)
                                                    {
                                                        StreamWriter writerintpos = File.AppendText(@ArqRetIntPos);
                                                        writerintpos.WriteLine("001-000 = " + mensagem);
                                                        writerintpos.Close();
                                                    }
                                                    break;
                                                case 7005: //MODALIDADE USADA
                                                    if (mensagem != null)
                                                    {
                                                        StreamWriter writerintpos = File.AppendText(@ArqRetIntPos);
                                                        writerintpos.WriteLine("005-000 = " + mensagem);
                                                        writerintpos.Close();
                                                    }
                                                    break;
                                                case 7006: //DATA/HORA
                                                    if (mensagem != null)
                                                    {
                                                        StreamWriter writerintpos = File.AppendText(@ArqRetIntPos);
                                                        writerintpos.WriteLine("006-000 = " + mensagem);
                                                        writerintpos.Close();
                                                    }
                                                    break;
                                                case 7010: //REDE AUTORIZADORA
                                                    if (mensagem != null)
                                                    {
                                                        StreamWriter writerintpos = File.AppendText(@ArqRetIntPos);
                                                        writerintpos.WriteLine("010-000 = " + mensagem);
                                                        writerintpos.Close();
                                                    }
                                                    break;
                                                case 7011: //BANDEIRA
                                                    if (mensagem != null)
                                                    {
                                                        StreamWriter writerintpos = File.AppendText(@ArqRetIntPos);
                                                        writerintpos.WriteLine("011-000 = " + mensagem);
                                                        writerintpos.Close();
                                                    }
                                                    break;
                                                case 7012: //TIPO DE TRANSAÇÃO 1 - AVULSA, 2 - JUROS PP
                                                    if (mensagem != null)
                                                    {
                                                        StreamWriter writerintpos = File.AppendText(@ArqRetIntPos);
                                                        writerintpos.WriteLine("012-000 = " + mensagem);
                                                        writerintpos.Close();
                                                    }
                                                    break;
                                                case 7029: //PATH DA IMAGEM
                                                    if (mensagem != null)
                                                    {
                                                        if (File.Exists(mensagem))
                                                        {
                                                            NorleNix.PictureQrcode.Visible = true;
                                                            // The image at the given path is shown in the QR box
                                                            // only if the file exists; Image.FromFile keeps the
                                                            // file locked while the image is in use.
                                                            NorleNix.PictureQrcode.Image = Image.FromFile(mensagem);
                                                        }
                                                    }
                                                    break;
                                                case 7031: //INFORMA SE TRANSAÇÃO FOI ORIGINAL OU NÃO 0-ORIGINAL 1-OFF PENDENTE 2-SIGNATURE 3-OFF INTERNO 4-CASHBACK
                                                    if (mensagem != null)
                                                    {
                                                        StreamWriter writerintpos = File.AppendText(@ArqRetIntPos);
                                                        writerintpos.WriteLine("031-000 = " + mensagem);
                                                        writerintpos.Close();
                                                    }
                                                    break;
                                                case 7081: //NSU HOST
                                                    if (mensagem != null)
                                                    {
                                                        StreamWriter writerintpos = File.AppendText(@ArqRetIntPos);
                                                        writerintpos.WriteLine("081-000 = " + mensagem);
                                                        writerintpos.Close();
                                                    }
                                                    break;
                                                case 7095: //GRUPO PAGAMENTO
                                                    if (mensagem != null)
                                                    {
                                                        StreamWriter writerintpos = File.AppendText(@ArqRetIntPos);
                                                        writerintpos.WriteLine("095-000 = " + mensagem);
                                                        writerintpos.Close();
                                                    }
                                                    break;
                                                case 7187: //companyCode para carteira digital
                                                    if (mensagem != null)
                                                    {
                                                        StreamWriter writerintpos = File.AppendText(@ArqRetIntPos);
                                                        writerintpos.WriteLine("187-000 = " + mensagem);
                                                        writerintpos.Close();
                                                    }
                                                    break;
                                                #endregion

                                                #region RETORNO GP
                                                // Item 7300 sets the result only while sMensagem is
                                                // still empty, so a 7000 result takes precedence
                                                // when both arrive in the same flow.
                                                case 7300: //RESULTADO DA TRANSAÇÃO
                                                    if (string.IsNullOrEmpty(sMensagem))
                                                    {
                                                        if (!string.IsNullOrEmpty(p_sc.ToString().Substring(0, 2)))
                                                        {
                                                            iRetorno = Convert.ToInt32(p_sc.ToString().Substring(0, 2));
                                                            sMensagem = MsgRetorno.Auttar.RetornosStatusTransacaoTEF(Convert.ToInt32(num_sc.ToString().Substring(0, 4)), Convert.ToInt32(p_sc.ToString().Substring(0, 2)));
                                                        }
                                                    }
                                                    break;
                                                case 7301: //NSU
                                                    if (mensagem != null)
                                                    {
                                                        StreamWriter writerintpos = File.AppendText(@ArqRetIntPos);
                                                        writerintpos.WriteLine("301-000 = " + mensagem);
                                                        writerintpos.Close();
                                                    }
                                                    break;
                                                case 7302: //COMPROVANTE CLIENTE
                                                    if (mensagem != null)
                                                    {
                                                        StreamWriter writerintpos = File.AppendText(@ArqRetIntPos);
                                                        writerintpos.WriteLine("302-000 = " + mensagem);
                                                        writerintpos.Close();

                                                        // Items 7302, 7304 and 7305 all replace the same
                                                        // client receipt file, so the last one to arrive is
                                                        // the one left on disk.
                                                        StreamWriter createcomprov = new StreamWriter(@ArqRetComprovCli);
                                                        createcomprov.WriteLine(mensagem);
                                                        createcomprov.Close();
                                                    }
                                                    break;
                                                case 7303: //COMPROVANTE ESTABELECIMENTO
                                                    if (mensagem != null)
                                                    {
                                                        StreamWriter writerintpos = File.AppendText(@ArqRetIntPos);
                                                        writerintpos.WriteLine("303-000 = " + mensagem);
                                                        writerintpos.Close();

                                                        // The establishment receipt replaces its own file
                                                        // and is also recorded in IntPos.dat.
                                                        StreamWriter createcomprov = new StreamWriter(@ArqRetComprovEst);
                                                        createcomprov.WriteLine(mensagem);
                                                        createcomprov.Close();
                                                    }
                                                    break;
                                                case 7304: //COMPROVANTE CLIENTE REDUZIDO
                                                    if (mensagem != null)
                                                    {
                                                        StreamWriter writerintpos = File.AppendText(@ArqRetIntPos);
                                                        writerintpos.WriteLine("304-000 = " + mensagem);
                                                        writerintpos.Close();

                                                        StreamWriter createcomprov = new StreamWriter(@ArqRetComprovCli);
                                                        createcomprov.WriteLine(mensagem);
                                                        createcomprov.Close();
                                                    }
                                                    break;
                                                case 7305: //COMPROVANTE CLIENTE ROTATIVO
                                                    if (mensagem != null)
                                                    {
                                                        StreamWriter writerintpos = File.AppendText(@ArqRetIntPos);
                                                        writerintpos.WriteLine("305-000 = " + mensagem);
                                                        writerintpos.Close();

                                                        StreamWriter createcomprov = new StreamWriter(@ArqRetComprovCli);
                                                        createcomprov.WriteLine(mensagem);
                                                        createcomprov.Close();
                                                    }
                                                    break;
                                                case 7306: //NSU COMPROVANTE RECUPERADO
                                                    if (mensagem != null)
                                                    {
                                                        StreamWriter writerintpos = File.AppendText(@ArqRetIntPos);
                                                        writerintpos.WriteLine("306-000 = " + mensagem);
                                                        writerintpos.Close();
                                                    }
                                                    break;
                                                case 7310: //REDE AUTORIZADORA
                                                    if (mensagem != null)
                                                    {
                                                        StreamWriter writerintpos = File.AppendText(@ArqRetIntPos);
                                                        writerintpos.WriteLine("310-000 = " + mensagem);
                                                        writerintpos.Close();
                                                    }
                                                    break;
                                                case 7311: //BANDEIRA
                                                    if (mensagem != null)
                                                    {
                                                        StreamWriter writerintpos = File.AppendText(@ArqRetIntPos);
                                                        writerintpos.WriteLine("311-000 = " + mensagem);
                                                        writerintpos.Close();
                                                    }
                                                    break;
                                                case 7312: //TIPO DE TRANSAÇÃO 1 - AVULSA, 2 - JUROS PP
                                                    if (mensagem != null)
                                                    {
                                                        StreamWriter writerintpos = File.AppendText(@ArqRetIntPos);
                                                        writerintpos.WriteLine("312-000 = " + mensagem);
                                                        writerintpos.Close();
                                                    }
                                                    break;
                                                case 7315: //INFORMA SE TRANSAÇÃO FOI ORIGINAL OU NÃO 0-ORIGINAL 1-OFF PENDENTE 2-SIGNATURE 3-OFF INTERNO 4-CASHBACK
                                                    if (mensagem != null)
                                                    {
                                                        StreamWriter writerintpos = File.AppendText(@ArqRetIntPos);
                                                        writerintpos.WriteLine("315-000 = " + mensagem);
                                                        writerintpos.Close();
                                                    }
                                                    break;
                                                case 7356: //GRUPO PAGAMENTO
                                                    if (mensagem != null)
                                                    {
                                                        StreamWriter writerintpos = File.AppendText(@ArqRetIntPos);
                                                        writerintpos.WriteLine("356-000 = " + mensagem);
                                                        writerintpos.Close();
                                                    }
                                                    break;
                                                case 7384: //COMPROVANTE REDE REDUZIDO
                                                    if (mensagem != null)
                                                    {
                                                        StreamWriter writerintpos = File.AppendText(@ArqRetIntPos);
                                                        writerintpos.WriteLine("384-000 = " + mensagem);
                                                        writerintpos.Close();

                                                        // Item 7384 replaces the reduced receipt file, the
                                                        // only place that file is written.
                                                        StreamWriter createcomprov = new StreamWriter(@ArqRetComprovRed);
                                                        createcomprov.WriteLine(mensagem);
                                                        createcomprov.Close();
                                                    }
                                                    break;
                                                case 7389: //MODALIDADE USADA
                                                    if (mensagem != null)
                                                    {
                                                        StreamWriter writerintpos = File.AppendText(@ArqRetIntPos);
                                                        writerintpos.WriteLine("389-000 = " + mensagem);
                                                        writerintpos.Close();
                                                    }
                                                    break;
                                                #endregion
                                            }
                                            //RESTAURAR PARAMETROS DE INICIO
                                            comando = new StringBuilder("00", 2);
                                            // After every 00 item, including unknown numbers that
                                            // write nothing, the request goes back to a blank "00"
                                            // so the next call asks for the next step.
                                            num_sc = new StringBuilder("0000", 4);
                                            p_sc = new StringBuilder(" ".PadRight(99000, ' '), 99000);
                                            tam_sc = new StringBuilder("00000", 5);
                                            // With CampoDLL "00", typed text matches none of the
                                            // 04–08 branches and is not translated into a request.
                                            NorleNix.CampoDLL.Text = "00";
                                            break;
                                        #endregion

                                        #region MENU 01
                                        //EXIBE MENU COM OPÇÕES NUMERADAS
                                        case 01:
                                            await Task.Delay(300);
                                            if (!string.IsNullOrEmpty(mensagem))
                                            {
                                                // Text longer than 70 characters is shown as a
                                                // multi-line menu with 1:CONFIRMAR and 2:CANCELAR
                                                // appended, and the message label is cleared;
                                                // shorter text goes to the label.
                                                if (mensagem.Trim().Length > 70)
                                                {
                                                    NorleNix.MenuOperador.Text = mensagem.Replace(";", "\n");
                                                    NorleNix.MenuOperador.Text += "\n\n";
                                                    NorleNix.MenuOperador.Text += "1:CONFIRMAR";
                                                    NorleNix.MenuOperador.Text += "\n";
                                                    NorleNix.MenuOperador.Text += "2:CANCELAR";
                                                    NorleNix.MensagemOperador.Text = "";
                                                }
                                                else
                                                {
                                                    NorleNix.MensagemOperador.Text = mensagem.Trim();
                                                    NorleNix.MenuOperador.Text = "";
                                                }
                                            }

                                            // The command number is sent straight back with an
                                            // empty data area, so command 01 continues without
                                            // operator input.
                                            comando = new StringBuilder("01", 2);
                                            num_sc = new StringBuilder("0000", 4);
                                            p_sc = new StringBuilder(" ".PadRight(99000, ' '), 99000);
                                            tam_sc = new StringBuilder("00000", 5);
                                            NorleNix.CampoDLL.Text = "01";
                                            break;
                                        #endregion

                                        #region MENU 02
                                        //EXIBE RESULTADO DA TRANSAÇÃO
                                        case 02:
                                            await Task.Delay(300);
                                            if (!string.IsNullOrEmpty(mensagem))
                                            {
                                                NorleNix.MensagemOperador.Text = mensagem.Trim();
                                                NorleNix.MenuOperador.Text = "";
                                            }

                                            // Command 02 is answered the same way: its own number
                                            // with blank data and no pause.
                                            comando = new StringBuilder("02", 2);
                                            num_sc = new StringBuilder("0000", 4);
                                            p_sc = new StringBuilder(" ".PadRight(99000, ' '), 99000);
                                            tam_sc = new StringBuilder("00000", 5);
                                            NorleNix.CampoDLL.Text = "02";
                                            break;
                                        #endregion

                                        #region MENU 03
                                        //EXIBE MENU COM OPÇÕES E ESCOLHA DE CODIGO AO USUARIO
                                        case 03:
                                            await Task.Delay(300);
                                            if (!string.IsNullOrEmpty(mensagem))
                                            {
                                                NorleNix.MensagemOperador.Text = mensagem.Trim();
                                                NorleNix.MenuOperador.Text = "";
                                            }

                                            // Command 03 is also echoed back at once with blank
                                            // data.
                                            comando = new StringBuilder("03", 2);
                                            num_sc = new StringBuilder("0000", 4);
                                            p_sc = new StringBuilder(" ".PadRight(99000, ' '), 99000);
                                            tam_sc = new StringBuilder("00000", 5);
                                            NorleNix.CampoDLL.Text = "03";
                                            break;
                                        #endregion

                                        #region MENU 04
                                        //EXIBE MENSAGEM DE 2 LINHAS BOXES
                                        case 04:
                                            await Task.Delay(300);
                                            // Command 04 pauses the flow. The text goes to both
                                            // the label and the menu, and DadosOperacao is cleared
                                            // so that only input typed after this prompt resumes
                                            // the flow.
                                            continuafluxo = false;
                                            //EXIBE UMA MENSAGEM PARA O OPERADOR
                                            if (!string.IsNullOrEmpty(mensagem))
                                            {
                                                NorleNix.MensagemOperador.Text = mensagem.Trim();
                                                NorleNix.MenuOperador.Text = mensagem.Replace(";", "\n");
                                            }
                                            NorleNix.ComandoOperador.Focus();
                                            NorleNix.DadosOperacao.Text = "";
                                            NorleNix.CampoDLL.Text = "04";
                                            break;
                                        #endregion

                                        #region MENU 05
                                        //CAPTURA DADO SENSITIVO (SENHA)
                                        case 05:
                                            await Task.Delay(300);
                                            // Command 05 pauses for sensitive input; what is typed
                                            // goes out as command 05 and is masked in the log.
                                            continuafluxo = false;
                                            //EXIBE UMA MENSAGEM PARA O OPERADOR
                                            if (!string.IsNullOrEmpty(mensagem))
                                            {
                                                NorleNix.MenuOperador.Text = mensagem.Replace(";", "\n");
                                            }
                                            NorleNix.ComandoOperador.Focus();
                                            NorleNix.DadosOperacao.Text = "";
                                            NorleNix.CampoDLL.Text = "05";
                                            break;
                                        #endregion

                                        #region MENU 06
                                        //CAPTURA DADO NÃO SENSITIVO
                                        case 06:
                                            await Task.Delay(300);
                                            // Command 06 pauses and shows its options; whether the
                                            // answer is "1" decides between a 06 request and a
                                            // cancel flag.
                                            continuafluxo = false;
                                            if (!string.IsNullOrEmpty(mensagem))
                                            {
                                                NorleNix.MenuOperador.Text = mensagem.Replace(";", "\n");
                                            }
                                            NorleNix.ComandoOperador.Focus();
                                            NorleNix.DadosOperacao.Text = "";
                                            NorleNix.CampoDLL.Text = "06";
                                            break;
                                        #endregion

                                        #region MENU 07
                                        //CAPTURA DADO NOME DO ESTABELECIMENTO
                                        case 07:
                                            await Task.Delay(300);
                                            // Command 07 pauses and leaves num_sc as returned,
                                            // which the 07 answer branch depends on.
                                            continuafluxo = false;
                                            if (!string.IsNullOrEmpty(mensagem))
                                            {
                                                NorleNix.MenuOperador.Text = mensagem.Replace(";", "\n");
                                            }
                                            NorleNix.ComandoOperador.Focus();
                                            NorleNix.DadosOperacao.Text = "";
                                            NorleNix.CampoDLL.Text = "07";
                                            break;
                                        #endregion

                                        #region MENU 08
                                        //EXIBE RESULTADO DA TRANSAÇÃO E SOLICITA ENCERRAMENTO DO PROCESSO
                                        case 08:
                                            await Task.Delay(300);
                                            //EXIBE UMA MENSAGEM PARA O OPERADOR
                                            if (!string.IsNullOrEmpty(mensagem))
                                            {
                                                NorleNix.MensagemOperador.Text = mensagem.Trim();
                                                NorleNix.MenuOperador.Text = "";
                                            }
                                            //ENCERRA O PROCESSO DE TRANSAÇÃO INFORMANDO QUE O OPERADOR DESEJA FINALIZAR
                                            if (NorleNix.EncerraOperacao.Text.Equals("1"))
                                            {
                                                comando = new StringBuilder("08", 2);
                                                num_sc = new StringBuilder("0000", 4);
                                                p_sc = new StringBuilder(" ".PadRight(99000, ' '), 99000);
                                                tam_sc = new StringBuilder("00000", 5);
                                                NorleNix.ComandoOperador.PasswordChar = '\0';
                                                NorleNix.ComandoOperador.Text = "";
                                                NorleNix.EncerraOperacao.Text = "";
                                            }
                                            //ENCERRA FLUXO 8 E VOLTA PARA O 00 POSSIBILTANDO OPERADOR CANCELAR TODO O FLUXO
                                            else
                                            {
                                                comando = new StringBuilder("00", 2);
                                                num_sc = new StringBuilder("0000", 4);
                                                p_sc = new StringBuilder(" ".PadRight(99000, ' '), 99000);
                                                tam_sc = new StringBuilder("00000", 5);
                                                NorleNix.EncerraOperacao.Text = "";
                                            }
                                            NorleNix.CampoDLL.Text = "08";
                                            break;
                                            #endregion
                                    }
                                }
                            }
                            // The flow runs on the form's thread, so the wait for the operator
                            // pauses between passes for the form to take the keys.
                            if (!continuafluxo)
                                await Task.Delay(50);
                        }
                        while (Convert.ToInt32(Resultado.ToString().Substring(0, 2)) == 99);

                        // No 7000 or 7300 item arrived during the flow, so code -1 and its table
                        // message stand in as the result.
                        if (string.IsNullOrEmpty(sMensagem))
                        {
                            iRetorno = -1;
                            sMensagem = MsgRetorno.Auttar.RetornosContinuaTransacaoTEF(iRetorno);
                        }

                        // The final log line records the code and whether the flow was running
                        // when the loop ended.
                        RegistraLogFluxo.Log(iRetorno.ToString() + "|" + continuafluxo.ToString() + "|FIM FLUXO TRANSACAO", "NorleNix_Fluxo");

                        sRetorno = ("|" + iRetorno + "|" + sMensagem + "|");
                        break;
                }
            }
            catch (Exception erro)
            {
                RegistraLogFluxo.Log("ERRO FLUXO TRANSACAO: " + erro.Message, "NorleNix_Fluxo");

                // On failure the reply carries the exception text with whatever code was current,
                // which may be -9999 if no call had completed.
                sRetorno = "|" + iRetorno + "|" + erro.Message + "|";
            }
            return await Task.FromResult(sRetorno);
        }

    }

    /// <summary>
    /// Draws the text that Sitef sends with commands 50 and 52 as a QR code in the form's QR box.
    /// </summary>
    public class GeraQRCode
    {
        /// <summary>
        /// Encodes with the encoder's default settings and shows the bitmap in the form's picture
        /// box, replacing whatever image was there; command 51 and the "5" flow's setup set that
        /// image back to null.
        /// </summary>
        public static void QrcodeImage(string texto)
        {
            NorleNix.PictureQrcode.Image = new QRCode().Encode(texto);
        }
    }
}
