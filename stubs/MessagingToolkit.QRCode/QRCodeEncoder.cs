// Stand-in for the MessagingToolkit.QRCode package (not served by the NuGet registry here): only the
// member that NorleNix calls, handing the real QR code drawing on to the QRCoder package.
using System.Drawing;
using QRCoder;

namespace MessagingToolkit.QRCode.Codec
{
    public class QRCodeEncoder
    {
        /// <summary>
        /// Draws the text as a QR code, five pixels a module, black on white.
        /// </summary>
        public Bitmap Encode(string content)
        {
            using (QRCodeData dados = QRCodeGenerator.GenerateQrCode(content, QRCodeGenerator.ECCLevel.M))
            using (QRCoder.QRCode imagem = new QRCoder.QRCode(dados))
            {
                return imagem.GetGraphic(5);
            }
        }
    }
}
