/* Stand-in for the Auttar client library ctfclient, built with gcc into libctfclient.so for runs
 * and tests on this machine (NorleNix.exe.config maps the Windows import to it). Only the six calls
 * that Auttar.cs declares. Each checks its fixed-width inputs and writes its two-character result
 * code into the resultado buffer; the continue call drives commands 01, 04, 05 (typed data) and 08,
 * then hands over the result fields 7000 (status), 7001, 7006, 7011, 7302 and 7303 and ends. */
#include <arpa/inet.h>
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

enum { MENSAGEM, CONFIRMA, DIGITOS, APROVADA, CAMPOS, CANCELADA, ENCERRADA };

static int inicializado;
static char terminalCTF[16];

static int emTransacao, primeiraChamada, passo, campoAtual;
static char operacaoCTF[8], valorCTF[16], documento[24], dataCliente[16], finais[16];
static char dataHora[16], nsu[16];

static void copia(char *dest, const char *orig, size_t tam)
{
    snprintf(dest, tam, "%s", orig ? orig : "");
}

static int numerico(const char *s, size_t tam)
{
    if (!s || strlen(s) != tam)
        return 0;
    for (size_t i = 0; i < tam; i++)
        if (!isdigit((unsigned char)s[i]))
            return 0;
    return 1;
}

static void escreveResultado(char *resultado, int codigo)
{
    snprintf(resultado, 3, "%02d", codigo);
}

static int lista_valida(const char *num_sites, const char *lista_ips)
{
    int sites = atoi(num_sites);
    if (!numerico(num_sites, 2) || sites < 1 || strlen(lista_ips) != (size_t)sites * 24)
        return 0;
    for (int i = 0; i < sites; i++) {
        const char *site = lista_ips + i * 24;
        char ip[16], porta[6];
        struct in_addr endereco;
        int n = 15;
        memcpy(ip, site, 15);
        while (n > 0 && ip[n - 1] == ' ')
            n--;
        ip[n] = '\0';
        memcpy(porta, site + 15, 5);
        porta[5] = '\0';
        if (inet_pton(AF_INET, ip, &endereco) != 1 || !numerico(porta, 5) || strncmp(site + 20, "TCP ", 4) != 0)
            return 0;
    }
    return 1;
}

void iniciaClientCTF(char *resultado, const char *terminal, const char *versao, const char *nome_ac,
                     const char *num_sites, const char *lista_ips, const char *criptografia,
                     const char *log, const char *interativo, const char *parametros)
{
    inicializado = 0;
    if (!numerico(terminal, 12))
        escreveResultado(resultado, 23);
    else if (strcmp(criptografia, "0") != 0 && strcmp(criptografia, "1") != 0)
        escreveResultado(resultado, 24);
    else if (strcmp(log, "0") != 0 && strcmp(log, "1") != 0)
        escreveResultado(resultado, 25);
    else if (strcmp(interativo, "0") != 0 && strcmp(interativo, "1") != 0)
        escreveResultado(resultado, 26);
    else if (!lista_valida(num_sites, lista_ips))
        escreveResultado(resultado, 27);
    else {
        copia(terminalCTF, terminal, sizeof terminalCTF);
        inicializado = 1;
        escreveResultado(resultado, 0);
    }
}

void iniciaTransacaoCTF(char *resultado, const char *operacao, const char *valor, const char *num_doc,
                        const char *data_cli, const char *num_trans)
{
    if (!inicializado)
        escreveResultado(resultado, 85);
    else if (!numerico(operacao, 3))
        escreveResultado(resultado, 36);
    else if (!numerico(valor, 12))
        escreveResultado(resultado, 37);
    else if (strlen(num_doc) != 20)
        escreveResultado(resultado, 32);
    else if (!numerico(data_cli, 8))
        escreveResultado(resultado, 38);
    else if (!numerico(num_trans, 2))
        escreveResultado(resultado, 39);
    else {
        copia(operacaoCTF, operacao, sizeof operacaoCTF);
        copia(valorCTF, valor, sizeof valorCTF);
        copia(documento, num_doc, sizeof documento);
        copia(dataCliente, data_cli, sizeof dataCliente);
        emTransacao = 1;
        primeiraChamada = 1;
        passo = MENSAGEM;
        escreveResultado(resultado, 0);
    }
}

void iniciaTransacaoCTFext(char *resultado, const char *operacao, const char *valor, const char *num_doc,
                           const char *data_cli, const char *num_trans, const char *dados)
{
    iniciaTransacaoCTF(resultado, operacao, valor, num_doc, data_cli, num_trans);
}

/* The amount in cents, as 12,34 for the screen and the receipts. */
static void valorExibicao(char *texto, size_t tam)
{
    long centavos = atol(valorCTF);
    snprintf(texto, tam, "%ld,%02ld", centavos / 100, centavos % 100);
}

static const char *tipoCartao(void)
{
    if (strcmp(operacaoCTF, "101") == 0)
        return "DEBITO";
    if (strcmp(operacaoCTF, "112") == 0)
        return "CREDITO";
    if (strcmp(operacaoCTF, "106") == 0)
        return "VOUCHER";
    return "CARTAO";
}

static void envia(char *comando, char *num_sc, char *p_sc, char *tam_sc, const char *cmd, int campo, const char *dados)
{
    copia(comando, cmd, 3);
    snprintf(num_sc, 5, "%04d", campo);
    copia(p_sc, dados, 99000);
    snprintf(tam_sc, 6, "%05d", (int)strlen(dados));
}

void continuaTransacaoCTF(char *resultado, char *comando, char *num_sc, char *p_sc, char *tam_sc, char *aux)
{
    char texto[1024], valor[24];
    static const int numeros[] = { 7000, 7001, 7006, 7011, 7302, 7303 };

    if (!inicializado) {
        escreveResultado(resultado, 50);
        return;
    }
    if (!emTransacao) {
        escreveResultado(resultado, 90);
        return;
    }
    if (!numerico(comando, 2)) {
        escreveResultado(resultado, 9);
        return;
    }
    if (primeiraChamada && strcmp(comando, "00") != 0) {
        escreveResultado(resultado, 15);
        return;
    }
    primeiraChamada = 0;
    valorExibicao(valor, sizeof valor);

    /* "08" before the approval is the operator ending the transaction */
    if (strcmp(comando, "08") == 0 && passo < APROVADA)
        passo = CANCELADA;
    else if (passo == CONFIRMA && strcmp(comando, "04") == 0) {
        if (strcmp(tam_sc, "00001") != 0) {
            escreveResultado(resultado, 11);
            return;
        }
        passo = DIGITOS;
    } else if (passo == DIGITOS && strcmp(comando, "05") == 0) {
        int tam = atoi(tam_sc);
        if (!numerico(tam_sc, 5) || tam > 8) {
            escreveResultado(resultado, 12);
            return;
        }
        memcpy(finais, p_sc, tam);
        finais[tam] = '\0';
        if (numerico(finais, 4)) {
            time_t agora = time(NULL);
            strftime(dataHora, sizeof dataHora, "%d%m%Y%H%M%S", localtime(&agora));
            snprintf(nsu, sizeof nsu, "%06ld", (long)(agora % 1000000));
            passo = APROVADA;
        }
    }

    escreveResultado(resultado, 99);
    switch (passo) {
    case MENSAGEM:
        snprintf(texto, sizeof texto, "TRANSACAO %s VALOR %s", tipoCartao(), valor);
        envia(comando, num_sc, p_sc, tam_sc, "01", 0, texto);
        passo = CONFIRMA;
        break;
    case CONFIRMA:
        snprintf(texto, sizeof texto, "CONFIRMA O VALOR DE %s?", valor);
        envia(comando, num_sc, p_sc, tam_sc, "04", 0, texto);
        break;
    case DIGITOS:
        envia(comando, num_sc, p_sc, tam_sc, "05", 0, "DIGITE OS 4 ULTIMOS DIGITOS DO CARTAO");
        break;
    case APROVADA:
        envia(comando, num_sc, p_sc, tam_sc, "08", 0, "TRANSACAO APROVADA");
        passo = CAMPOS;
        campoAtual = 0;
        break;
    case CAMPOS:
        switch (numeros[campoAtual]) {
        case 7000: copia(texto, "00", sizeof texto); break;
        case 7001: copia(texto, nsu, sizeof texto); break;
        case 7006: copia(texto, dataHora, sizeof texto); break;
        case 7011: copia(texto, strcmp(tipoCartao(), "CREDITO") == 0 ? "MASTERCARD" : "MAESTRO", sizeof texto); break;
        default:
            snprintf(texto, sizeof texto, "COMPROVANTE VIA %s - %s VALOR %s - CARTAO ************%s - DOC %s - DATA %.2s/%.2s/%.4s %.2s:%.2s - NSU %s - TERMINAL %s",
                     numeros[campoAtual] == 7302 ? "CLIENTE" : "ESTABELECIMENTO",
                     tipoCartao(), valor, finais, documento, dataHora, dataHora + 2, dataHora + 4, dataHora + 8,
                     dataHora + 10, nsu, terminalCTF);
        }
        envia(comando, num_sc, p_sc, tam_sc, "00", numeros[campoAtual], texto);
        if (++campoAtual == (int)(sizeof numeros / sizeof numeros[0]))
            passo = ENCERRADA;
        break;
    case CANCELADA:
        envia(comando, num_sc, p_sc, tam_sc, "00", 7000, "06");
        passo = ENCERRADA;
        break;
    default:
        envia(comando, num_sc, p_sc, tam_sc, "00", 0, "");
        emTransacao = 0;
        escreveResultado(resultado, 0);
    }
}

void finalizaTransacaoCTF(char *resultado, const char *confirmar, const char *num_trans, const char *data_cli)
{
    if (!inicializado)
        escreveResultado(resultado, 51);
    else if (strcmp(confirmar, "0") != 0 && strcmp(confirmar, "1") != 0)
        escreveResultado(resultado, 20);
    else if (!numerico(num_trans, 2))
        escreveResultado(resultado, 21);
    else if (!numerico(data_cli, 8))
        escreveResultado(resultado, 22);
    else
        escreveResultado(resultado, 0);
}

void finalizaTransacaoCTFext(char *resultado, const char *confirmar, const char *num_trans,
                             const char *data_cli, const char *dados)
{
    finalizaTransacaoCTF(resultado, confirmar, num_trans, data_cli);
}
