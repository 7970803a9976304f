using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NorleNix.Tests
{
    /// <summary>
    /// Runs NorleNix as its start does, on its own window thread, in a run folder that holds
    /// C:/CalsarexPDV/Parameters (read through MONO_IOMAP=all) and the req, resp and logs folders.
    /// </summary>
    public class Programa : IDisposable
    {
        public readonly string Pasta;
        public readonly string Req;
        public readonly string Resp;
        public NorleNix Tela;
        public static readonly string Data = DateTime.Now.ToString("yyyyMMdd");
        private readonly string parametros;

        public Programa()
        {
            Pasta = Path.Combine(Path.GetTempPath(), "NorleNix_" + Guid.NewGuid().ToString("N"));
            parametros = Path.Combine(Pasta, "C:", "CalsarexPDV", "Parameters");
            Req = Path.Combine(Pasta, "req");
            Resp = Path.Combine(Pasta, "resp");
            Directory.CreateDirectory(parametros);
            Directory.CreateDirectory(Req);
            Directory.CreateDirectory(Resp);
            Directory.CreateDirectory(Path.Combine(Pasta, "logs"));
            string exemplos = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Parameters");
            File.Copy(Path.Combine(exemplos, "loja.xml"), Path.Combine(parametros, "loja.xml"));
            File.Copy(Path.Combine(exemplos, "pdv.xml"), Path.Combine(parametros, "pdv.xml"));
            Environment.CurrentDirectory = Pasta;
            ConfiguraTEF("4");

            Thread janela = new Thread(() =>
            {
                Tela = new NorleNix();
                Application.Run(Tela);
            });
            janela.SetApartmentState(ApartmentState.STA);
            janela.IsBackground = true;
            janela.Start();
            Espera(() => NorleNix.MensagemOperador != null && NorleNix.MensagemOperador.Text == "TEF Iniciado com Sucesso");
        }

        /// <summary>
        /// Writes tef.xml from the sample with the given tipo, the folders of this run and, when
        /// given, one tef attribute changed.
        /// </summary>
        public void ConfiguraTEF(string tipo, string atributo = null, string valor = null)
        {
            XmlDocument tef = new XmlDocument();
            tef.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Parameters", "tef.xml"));
            XmlElement dados = (XmlElement)tef.GetElementsByTagName("tef")[0];
            dados.SetAttribute("tipo", tipo);
            if (atributo != null)
                dados.SetAttribute(atributo, valor);
            XmlElement diretorios = (XmlElement)tef.GetElementsByTagName("diretorios")[0];
            diretorios.SetAttribute("req", Req);
            diretorios.SetAttribute("resp", Resp);
            diretorios.SetAttribute("logs", Path.Combine(Pasta, "logs"));
            // Replaced in one step, since the running program reads it on every pass.
            string arquivo = Path.Combine(parametros, "tef.xml");
            tef.Save(arquivo + ".novo");
            if (File.Exists(arquivo))
                File.Replace(arquivo + ".novo", arquivo, null);
            else
                File.Move(arquivo + ".novo", arquivo);
        }

        /// <summary>
        /// Sets the back end up and starts its client, as the program does at start-up.
        /// </summary>
        public void Inicia(string tipo)
        {
            ConfiguraTEF(tipo);
            Assert.StartsWith("|0|", Task.Run(() => Comandos.IniciaTEF()).Result);
            Limpa();
        }

        public void Limpa()
        {
            NaTela(() => NorleNix.DadosOperacao.Text = NorleNix.EncerraOperacao.Text = NorleNix.RetornaOperacao.Text = NorleNix.ComandoOperador.Text = "");
            foreach (string arquivo in Directory.GetFiles(Req))
                File.Delete(arquivo);
            foreach (string arquivo in Directory.GetFiles(Resp))
                File.Delete(arquivo);
        }

        public static void Espera(Func<bool> condicao, int segundos = 30)
        {
            DateTime limite = DateTime.Now.AddSeconds(segundos);
            while (!condicao())
            {
                Assert.True(DateTime.Now < limite, "tempo esgotado");
                Thread.Sleep(50);
            }
        }

        public T NaTela<T>(Func<T> acao)
        {
            return (T)Tela.Invoke(acao);
        }

        public string Texto(Control controle)
        {
            return NaTela(() => controle.Text);
        }

        /// <summary>
        /// A key typed in the operator field, through the form's own handler; true when dropped.
        /// </summary>
        public bool Tecla(char tecla)
        {
            KeyPressEventArgs e = new KeyPressEventArgs(tecla);
            MethodInfo tratador = typeof(NorleNix).GetMethod("TXTComandoOperador_KeyPress", BindingFlags.NonPublic | BindingFlags.Instance);
            NaTela(() => tratador.Invoke(Tela, new object[] { NorleNix.ComandoOperador, e }));
            return e.Handled;
        }

        /// <summary>
        /// The operator types the text and presses Enter.
        /// </summary>
        public void Digita(string texto)
        {
            NaTela(() => NorleNix.ComandoOperador.Text = texto);
            Tecla('\r');
        }

        public string Log(string nome = "NorleNix")
        {
            string arquivo = Path.Combine(Pasta, "logs", nome + "_" + DateTime.Now.ToString("ddMMyyyy"));
            if (!File.Exists(arquivo))
                return "";
            using (FileStream fs = new FileStream(arquivo, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader leitor = new StreamReader(fs))
                return leitor.ReadToEnd();
        }

        /// <summary>
        /// Puts a request line where Comandos reads it, as Exec_EntradaPOS leaves it.
        /// </summary>
        public void Pedido(string linha)
        {
            File.WriteAllText(Path.Combine(Req, "IntPos.dat"), linha + Environment.NewLine);
        }

        public string Resposta(string nome = "IntPos.txt")
        {
            return File.ReadAllText(Path.Combine(Resp, nome));
        }

        public void Dispose()
        {
            NaTela(() => { Application.ExitThread(); return 0; });
        }
    }

    [CollectionDefinition("Programa")]
    public class ProgramaColecao : ICollectionFixture<Programa>
    {
    }
}
