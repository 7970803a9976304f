namespace NorleNix
{
    /// <summary>
    /// Folders of the logs, the requests and the responses, read from tef.xml (tag diretorios)
    /// without a trailing separator, since the callers append their own.
    /// </summary>
    public class GetDiretorios
    {
        public static string getLogs() {
            return new DadosTEF().Ler("diretorios", "logs");
        }

        public static string getReq() {
            return new DadosTEF().Ler("diretorios", "req");
        }

        public static string getResp() {
            return new DadosTEF().Ler("diretorios", "resp");
        }
    }
}
