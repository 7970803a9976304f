using System.Runtime.InteropServices;

namespace NorleNix {
    /// <summary>
    /// P/Invoke entry points into the Sitef client library, found beside the executable.
    /// </summary>
    public class Sitef {

        private const string strTEFDLL = "CliSiTef32I.dll";

        [DllImport(strTEFDLL, CharSet = CharSet.Ansi)]
        public static extern int ConfiguraIntSiTefInterativoEx(string IPSiTef, string IdLoja, string IdTerminal, string Reservado, string ParametrosAdicionais);

        [DllImport(strTEFDLL, CharSet = CharSet.Ansi)]
        public static extern int IniciaFuncaoSiTefInterativo(int Funcao, string Valor, string CupomFiscal, string DataFiscal, string HoraFiscal, string Operador, string ParamAdic);

        /// <summary>
        /// The buffer carries the operator's reply in and the client's message out, so it is
        /// passed both ways.
        /// </summary>
        [DllImport(strTEFDLL, CharSet = CharSet.Ansi)]
        public static extern int ContinuaFuncaoSiTefInterativo(out int Comando, out long TipoCampo, out short TamMinimo, out short TamMaximo, [In, Out] byte[] Buffer, int TamBuffer, int Continua);

        [DllImport(strTEFDLL, CharSet = CharSet.Ansi)]
        public static extern int FinalizaFuncaoSiTefInterativo(short Confirma, string CupomFiscal, string DataFiscal, string HoraFiscal, string ParamAdic);

    }
}
