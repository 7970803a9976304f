/* Stand-in for the Sitef client library CliSiTef32I (client, Sitef server and PIN pad), built with
 * gcc into libCliSiTef32I.so for runs and tests on this machine. Only the four calls that Sitef.cs
 * declares, with the argument types that Comandos passes. It plays a terminal: the configuration is
 * checked, the function keeps the amount and receipt number, and each continue call walks a short
 * flow chosen by the function and by the operator's answers, then hands the result fields over as
 * command 0 and ends with 0. Continua -1 ends with -2 (cancelled), Continua 1 goes back a step. */
#include <arpa/inet.h>
#include <ctype.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <time.h>

enum { MENU_VENDA, MENU_GERENCIAL, SUPERVISOR, NSU_ORIGINAL, PARCELAS, CONFIRMA, PROCESSANDO,
       QRCODE, AGUARDA_QR, REMOVE_QR, RESULTADO, CAMPOS, FIM };
enum { DEBITO = 1, CREDITO, CARTEIRA };

static int configurado;
static char idLoja[16], idTerminal[16];

static int funcao = -1;            /* -1: no function in progress */
static char valor[32], cupom[32], dataFiscal[16], horaFiscal[16], operador[32];
static int passo, modalidade, parcelas, opcaoGerencial;
static char nsuOriginal[16];
static time_t inicioQR;

static int nCampos, campoAtual;
static long tipoCampos[12];
static char campos[12][1024];
static char ultimoCli[1024], ultimoEst[1024];

static void copia(char *dest, const char *orig, size_t tam)
{
    snprintf(dest, tam, "%s", orig ? orig : "");
}

static int digitos(const char *s, size_t min, size_t max)
{
    size_t n = strlen(s);
    if (n < min || n > max)
        return 0;
    for (size_t i = 0; i < n; i++)
        if (!isdigit((unsigned char)s[i]))
            return 0;
    return 1;
}

int ConfiguraIntSiTefInterativoEx(const char *ip, const char *loja, const char *terminal,
                                  const char *reservado, const char *parametros)
{
    struct in_addr endereco;
    configurado = 0;
    funcao = -1;
    if (!ip || inet_pton(AF_INET, ip, &endereco) != 1)
        return 1;
    if (!loja || !digitos(loja, 8, 8))
        return 2;
    if (!terminal || strlen(terminal) != 8)
        return 3;
    if (parametros && *parametros && (parametros[0] != '[' || parametros[strlen(parametros) - 1] != ']'))
        return 11;
    copia(idLoja, loja, sizeof idLoja);
    copia(idTerminal, terminal, sizeof idTerminal);
    configurado = 1;
    return 0;
}

int IniciaFuncaoSiTefInterativo(int Funcao, const char *Valor, const char *Cupom, const char *Data,
                                const char *Hora, const char *Operador, const char *ParamAdic)
{
    if (!configurado)
        return -1;
    if (Funcao != 0 && Funcao != 2 && Funcao != 3 && Funcao != 110 && Funcao != 122 && Funcao != 200)
        return -3;
    if (!Cupom || !*Cupom || !Data || !digitos(Data, 8, 8) || !Hora || !digitos(Hora, 6, 6))
        return -10;
    if (Funcao != 110 && (!Valor || !*Valor))
        return -10;
    copia(valor, Valor, sizeof valor);
    copia(cupom, Cupom, sizeof cupom);
    copia(dataFiscal, Data, sizeof dataFiscal);
    copia(horaFiscal, Hora, sizeof horaFiscal);
    copia(operador, Operador, sizeof operador);
    funcao = Funcao;
    modalidade = Funcao == 2 ? DEBITO : Funcao == 3 ? CREDITO : Funcao == 122 ? CARTEIRA : 0;
    parcelas = 1;
    opcaoGerencial = 0;
    passo = -1;
    return 10000;
}

/* Whether a step belongs to the flow of the function and of what the operator chose so far. */
static int aplica(int p)
{
    switch (p) {
    case MENU_VENDA: return funcao == 0;
    case MENU_GERENCIAL: return funcao == 110;
    case SUPERVISOR: case NSU_ORIGINAL: return funcao == 200;
    case PARCELAS: return modalidade == CREDITO;
    case CONFIRMA: return funcao != 110;
    case QRCODE: case AGUARDA_QR: case REMOVE_QR: return modalidade == CARTEIRA;
    default: return 1;
    }
}

static int pedeResposta(int p)
{
    return p == MENU_VENDA || p == MENU_GERENCIAL || p == SUPERVISOR || p == NSU_ORIGINAL
        || p == PARCELAS || p == CONFIRMA;
}

static void adicionaCampo(long tipo, const char *texto)
{
    tipoCampos[nCampos] = tipo;
    copia(campos[nCampos], texto, sizeof campos[0]);
    nCampos++;
}

/* The result fields, computed from the inputs and the clock at the moment of approval. */
static void montaCampos(void)
{
    char dataHora[16], nsu[16], cli[1024], est[1024], linhaCartao[80];
    time_t agora = time(NULL);
    struct tm *t = localtime(&agora);
    const char *titulo = funcao == 200 ? "CANCELAMENTO" : "VENDA";

    nCampos = 0;
    campoAtual = 0;
    if (funcao == 110) {
        if (opcaoGerencial == 2 && *ultimoCli) {
            adicionaCampo(121, ultimoCli);
            adicionaCampo(122, ultimoEst);
        }
        return;
    }
    strftime(dataHora, sizeof dataHora, "%Y%m%d%H%M%S", t);
    snprintf(nsu, sizeof nsu, "%06ld", (long)(agora % 1000000));
    if (modalidade == DEBITO)
        snprintf(linhaCartao, sizeof linhaCartao, "CARTAO DE DEBITO MAESTRO");
    else if (modalidade == CREDITO)
        snprintf(linhaCartao, sizeof linhaCartao, "CARTAO DE CREDITO MASTERCARD %dX", parcelas);
    else if (modalidade == CARTEIRA)
        snprintf(linhaCartao, sizeof linhaCartao, "CARTEIRA DIGITAL");
    else
        snprintf(linhaCartao, sizeof linhaCartao, "NSU ORIGINAL %s", nsuOriginal);
    snprintf(cli, sizeof cli, "COMPROVANTE DE %s - VIA CLIENTE\n%s\nVALOR: %s\nCUPOM: %s\n"
             "DATA: %.2s/%.2s/%.4s %.2s:%.2s:%.2s\nNSU: %s\n", titulo, linhaCartao, valor, cupom,
             dataHora + 6, dataHora + 4, dataHora, dataHora + 8, dataHora + 10, dataHora + 12, nsu);
    snprintf(est, sizeof est, "COMPROVANTE DE %s - VIA ESTABELECIMENTO\nLOJA: %s TERMINAL: %s\n"
             "%s\nVALOR: %s\nCUPOM: %s OPERADOR: %s\nNSU: %s\n", titulo, idLoja, idTerminal,
             linhaCartao, valor, cupom, operador, nsu);
    copia(ultimoCli, cli, sizeof ultimoCli);
    copia(ultimoEst, est, sizeof ultimoEst);

    if (modalidade == DEBITO)
        adicionaCampo(100, "0100");
    else if (modalidade == CREDITO)
        adicionaCampo(100, parcelas > 1 ? "0203" : "0200");
    adicionaCampo(105, dataHora);
    adicionaCampo(121, cli);
    adicionaCampo(122, est);
    adicionaCampo(123, "00");
    adicionaCampo(131, modalidade == DEBITO ? "00082" : modalidade == CARTEIRA ? "00000" : "00005");
    if (modalidade == DEBITO || modalidade == CREDITO)
        adicionaCampo(132, modalidade == DEBITO ? "20001" : "00002");
    adicionaCampo(133, nsu);
    if (modalidade == CARTEIRA) {
        adicionaCampo(545, "01");
        adicionaCampo(546, "00");
    }
}

/* Takes the operator's answer to the step last shown; 0 asks for it again, -2 ends the flow. */
static int trataResposta(const char *r)
{
    int n = 0;
    sscanf(r, "%d", &n);
    switch (passo) {
    case MENU_VENDA:
        if (!digitos(r, 1, 1) || n < 1 || n > 3)
            return 0;
        modalidade = n;
        return 1;
    case MENU_GERENCIAL:
        if (!digitos(r, 1, 1) || n < 1 || n > 2)
            return 0;
        opcaoGerencial = n;
        return 1;
    case SUPERVISOR:
        return *r != '\0';
    case NSU_ORIGINAL:
        if (!digitos(r, 1, 12))
            return 0;
        copia(nsuOriginal, r, sizeof nsuOriginal);
        return 1;
    case PARCELAS:
        if (!digitos(r, 1, 2) || n < 1 || n > 12)
            return 0;
        parcelas = n;
        return 1;
    case CONFIRMA:
        if (strcmp(r, "0") == 0)
            return 1;
        return strcmp(r, "1") == 0 ? -2 : 0;
    }
    return 1;
}

static int proximo(int p)
{
    do
        p++;
    while (p < FIM && !aplica(p));
    return p;
}

int ContinuaFuncaoSiTefInterativo(int *Comando, int64_t *TipoCampo, short *TamMinimo, short *TamMaximo,
                                  char *Buffer, int TamBuffer, int Continua)
{
    char resposta[64];
    const char *texto = "";
    char mensagem[256];

    if (funcao < 0)
        return -9;
    if (Continua == -1) {
        funcao = -1;
        return -2;
    }
    copia(resposta, Buffer, sizeof resposta);
    *Comando = 0;
    *TipoCampo = -1;
    *TamMinimo = 0;
    *TamMaximo = 0;

    if (Continua == 1) {
        /* back to the question before the one last shown */
        int p = passo - 1;
        while (p >= 0 && !(aplica(p) && pedeResposta(p)))
            p--;
        if (p >= 0)
            passo = p;
        else if (!pedeResposta(passo))
            passo = proximo(-1);
    } else if (passo < 0) {
        passo = proximo(-1);
    } else if (passo == AGUARDA_QR && time(NULL) - inicioQR < 3) {
        /* the customer is still paying: the footer stays */
    } else if (passo != CAMPOS) {
        int r = pedeResposta(passo) ? trataResposta(resposta) : 1;
        if (r < 0) {
            funcao = -1;
            return r;
        }
        if (r > 0)
            passo = proximo(passo);
    }

    if (passo == CAMPOS && campoAtual >= nCampos)
        passo = FIM;

    memset(Buffer, 0, TamBuffer);
    switch (passo) {
    case MENU_VENDA:
        *Comando = 21;
        texto = "1:Cartao de Debito;2:Cartao de Credito;3:Carteira Digital;";
        break;
    case MENU_GERENCIAL:
        *Comando = 21;
        texto = "1:Teste de comunicacao;2:Reimpressao do ultimo comprovante;";
        break;
    case SUPERVISOR:
        *Comando = 30;
        *TamMinimo = 1;
        *TamMaximo = 6;
        texto = "Forneca o codigo do supervisor";
        break;
    case NSU_ORIGINAL:
        *Comando = 30;
        *TamMinimo = 1;
        *TamMaximo = 12;
        texto = "Forneca o NSU da transacao original";
        break;
    case PARCELAS:
        *Comando = 30;
        *TamMinimo = 1;
        *TamMaximo = 2;
        texto = "Forneca o numero de parcelas";
        break;
    case CONFIRMA:
        *Comando = 20;
        snprintf(mensagem, sizeof mensagem, "Confirma %s no valor de %s?",
                 funcao == 200 ? "o cancelamento" : "a transacao", valor);
        texto = mensagem;
        break;
    case PROCESSANDO:
        *Comando = 3;
        texto = funcao == 110 ? "Aguarde, consultando o SiTef" : "Aguarde, em processamento";
        break;
    case QRCODE:
        *Comando = 50;
        inicioQR = time(NULL);
        snprintf(mensagem, sizeof mensagem, "SITEF;LOJA=%s;TERMINAL=%s;CUPOM=%s;VALOR=%s;DATA=%s%s",
                 idLoja, idTerminal, cupom, valor, dataFiscal, horaFiscal);
        texto = mensagem;
        break;
    case AGUARDA_QR:
        *Comando = 52;
        texto = "Aguardando o pagamento pelo QR Code";
        break;
    case REMOVE_QR:
        *Comando = 51;
        texto = "Pagamento recebido";
        break;
    case RESULTADO:
        montaCampos();
        if (funcao == 110) {
            *Comando = 22;
            texto = opcaoGerencial == 1 ? "Teste de comunicacao com o SiTef OK"
                  : nCampos ? "Reimpressao do ultimo comprovante" : "Nao existe comprovante para reimpressao";
        } else {
            *Comando = 1;
            texto = funcao == 200 ? "Cancelamento aprovado" : "Transacao aprovada";
        }
        break;
    case CAMPOS:
        *Comando = 0;
        *TipoCampo = tipoCampos[campoAtual];
        texto = campos[campoAtual++];
        break;
    default:
        funcao = -1;
        return 0;
    }
    copia(Buffer, texto, TamBuffer);
    return 10000;
}

int FinalizaFuncaoSiTefInterativo(short Confirma, const char *Cupom, const char *Data,
                                  const char *Hora, const char *ParamAdic)
{
    return configurado ? 0 : -1;
}
