/*
 * Builds one payment remittance in memory and writes the serializer's text to the console. The
 * remittance holds a file header, a single deposit batch with one deposit and its SegmentoA, no
 * title batches, and a file footer. Every value is set by hand, so the footer counts and totals
 * must be kept in step with the batches and deposits by hand.
 */
using System;
using System.Collections.Generic;
using DataTransfer.DTO;
using Domain.Financeiro;

// One timestamp serves as both the file's generation time and the deposit's payment date.
var data = new DateTime(2026, 12, 10, 9, 30, 0);
// The batch header's CodigoDoLote 1 matches the SegmentoA and the batch footer, which belong to
// the same batch.
var cabecalhoDeLote = new RemessaDePagamentosDTO.CabecalhoDeLote
{
    CodigoDoBanco = 33, CodigoDoLote = 1, TipoDeRegistro = 1, TipoDePagamento = 20, FormaDePagamento = 1, VersaoDoLayout = 31,
    TipoDeInscricaoDaEmpresa = 2, InscricaoDaEmpresa = "12345678000195", CodigoDaAgencia = 1234, NumeroDaContaCorrente = 13000123,
    DigitoVerificadorDaConta = "4", NomeDaEmpresa = "FAZENDA BOA VISTA LTDA", EnderecoDaEmpresa = "RODOVIA BR 163", NumeroDoLocal = 100,
    ComplementoDoEndereco = "KM 12", NomeDaCidade = "SORRISO", Cep = 78890000, SiglaDoEstado = "MT"
};
// Footer figures follow from what is built here. The batch footer's 3 counts its header, the one
// SegmentoA and its footer. The file footer's 5 adds the file header and the file footer to those
// 3. ValorDosPagamentos 1500.25 equals the single deposit's value, and QuantidadeDeLotes 1 counts
// only the deposit batch, since LotesDeTitulos is empty.
var remessa = new RemessaDePagamentosDTO
{
    Cabecalho = new RemessaDePagamentosDTO.CabecalhoDeArquivo
    {
        CodigoDoBanco = 33, TipoDeRegistro = 0, TipoDeInscricaoDaEmpresa = 2, InscricaoDaEmpresa = "12345678000195", CodigoDoConvenio = "998877",
        CodigoDaAgencia = 1234, NumeroDaContaCorrente = 13000123, DigitoVerificadorDaConta = "4", NomeDaEmpresa = "FAZENDA BOA VISTA LTDA",
        NomeDoBanco = "BANCO SANTANDER", CodigoRemessaRetorno = 1, DataEHoraDaGeracao = data, NumeroDoArquivo = 1, VersaoDoLayout = 60
    },
    LoteDeDepositosProprioBanco = new RemessaDePagamentosDTO.LoteDeDepositos
    {
        Cabecalho = cabecalhoDeLote,
        Depositos = new List<RemessaDePagamentosDTO.Deposito>
        {
            new RemessaDePagamentosDTO.Deposito
            {
                SegmentoA = new RemessaDePagamentosDTO.SegmentoA
                {
                    CodigoDoBanco = 33, CodigoDoLote = 1, TipoDeRegistro = 3, Segmento = "A", CodigoDoBancoFavorecido = 33, CodigoDaAgenciaFavorecida = 4321,
                    NumeroDaContaFavorecida = 1002003, DigitoVerificadorDaContaFavorecida = "5", NomeDoFavorecido = "AGROPECUARIA SOL NASCENTE",
                    NumeroDoDocumentoDoPagador = "CP-1", DataDePagamento = data, TipoDeMoeda = "BRL", ValorDoPagamento = 1500.25m,
                    CodigoDaFinalidadeComplementar = "CC"
                }
            }
        },
        Rodape = new RemessaDePagamentosDTO.RodapeDeLote { CodigoDoBanco = 33, CodigoDoLote = 1, TipoDeRegistro = 5, QuantidadeDeRegistros = 3, ValorDosPagamentos = 1500.25m }
    },
    LotesDeTitulos = new List<RemessaDePagamentosDTO.LoteDeTitulos>(),
    Rodape = new RemessaDePagamentosDTO.RodapeDeArquivo { CodigoDoBanco = 33, CodigoDoLote = 9999, QuantidadeDeLotes = 1, QuantidadeDeRegistros = 5 }
};

// Console.Write adds no trailing newline, so the output ends exactly where the serialized text
// ends.
Console.Write(new RemessaDePagamentosSantanderSerializer().Serializa(remessa));
