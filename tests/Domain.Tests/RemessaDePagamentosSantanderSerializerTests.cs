/*
 * Checks the fixed-width payment remittance file produced by
 * RemessaDePagamentosSantanderSerializer from a RemessaDePagamentosDTO. CriaRemessa builds one
 * file: a header, a same-bank deposit lot (1), a Pix-with-key lot (2), a lot of titles to pay (3)
 * and a file trailer. The tests split the output into lines and check record widths, lot codes and
 * column slices. The slices cover amounts, counts, record numbering, lot order, name truncation
 * and the account fields that each Pix lot writes or zeroes. Later tests start from CriaRemessa
 * and add a TED lot or a keyless Pix lot to see where they land.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.Financeiro;
using Xunit;

namespace Domain.Tests
{
    public class RemessaDePagamentosSantanderSerializerTests
    {
        /// <summary>
        /// A single fixed date and time feeds the file header and every payment and due date, so
        /// the output never depends on the current clock.
        /// </summary>
        private static readonly DateTime data = new DateTime(2026, 12, 10, 9, 30, 15);

        private static RemessaDePagamentosDTO.CabecalhoDeLote cabecalhoDeLote(int lote) => new RemessaDePagamentosDTO.CabecalhoDeLote
        {
            CodigoDoBanco = 33, CodigoDoLote = lote, TipoDeRegistro = 1, TipoDeOperacao = "C", TipoDePagamento = 20, FormaDePagamento = 1,
            VersaoDoLayout = 31, TipoDeInscricaoDaEmpresa = 2, InscricaoDaEmpresa = "12345678000195", CodigoDaAgencia = 1234,
            NumeroDaContaCorrente = 13000123, DigitoVerificadorDaConta = "4", NomeDaEmpresa = "FAZENDA BOA VISTA LTDA",
            EnderecoDaEmpresa = "RODOVIA BR 163", NumeroDoLocal = 100, ComplementoDoEndereco = "KM 12", NomeDaCidade = "SORRISO",
            Cep = 78890000, SiglaDoEstado = "MT"
        };

        /// <summary>
        /// The registro argument also builds the payer document number ("CP-" + registro). The TED
        /// test uses this to show that the record number in the output does not come from this
        /// field.
        /// </summary>
        private static RemessaDePagamentosDTO.SegmentoA segmentoA(int lote, int registro, string favorecido, decimal valor) => new RemessaDePagamentosDTO.SegmentoA
        {
            CodigoDoBanco = 33, CodigoDoLote = lote, TipoDeRegistro = 3, NumeroDoRegistro = registro, Segmento = "A", CodigoDoBancoFavorecido = 33,
            CodigoDaAgenciaFavorecida = 4321, NumeroDaContaFavorecida = 1002003, DigitoVerificadorDaContaFavorecida = "5",
            DigitoVerificadorDaAgenciaContaFavorecida = " ", NomeDoFavorecido = favorecido, NumeroDoDocumentoDoPagador = "CP-" + registro,
            DataDePagamento = data, TipoDeMoeda = "BRL", ValorDoPagamento = valor, CodigoDaFinalidadeComplementar = "CC"
        };

        /// <summary>
        /// The registros count covers the lot header and trailer too: a deposit lot with one
        /// segment A declares 3, and a Pix transfer (A + B) declares 4.
        /// </summary>
        private static RemessaDePagamentosDTO.RodapeDeLote rodapeDeLote(int lote, int registros, decimal valor) =>
            new RemessaDePagamentosDTO.RodapeDeLote { CodigoDoBanco = 33, CodigoDoLote = lote, TipoDeRegistro = 5, QuantidadeDeRegistros = registros, ValorDosPagamentos = valor };

        /// <summary>
        /// Internal so that other test classes can reuse the same remittance. The file trailer's 13
        /// records are 1 header + 3 + 4 + 4 + 1 trailer, across 3 lots.
        /// </summary>
        internal static RemessaDePagamentosDTO CriaRemessa() => new RemessaDePagamentosDTO
        {
            Cabecalho = new RemessaDePagamentosDTO.CabecalhoDeArquivo
            {
                CodigoDoBanco = 33, TipoDeInscricaoDaEmpresa = 2, InscricaoDaEmpresa = "12345678000195", CodigoDoConvenio = "998877",
                CodigoDaAgencia = 1234, NumeroDaContaCorrente = 13000123, DigitoVerificadorDaConta = "4", NomeDaEmpresa = "FAZENDA BOA VISTA LTDA",
                NomeDoBanco = "BANCO SANTANDER", CodigoRemessaRetorno = 1, DataEHoraDaGeracao = data, NumeroDoArquivo = 7, VersaoDoLayout = 60
            },
            LoteDeDepositosProprioBanco = new RemessaDePagamentosDTO.LoteDeDepositos
            {
                Cabecalho = cabecalhoDeLote(1),
                Depositos = new List<RemessaDePagamentosDTO.Deposito> { new RemessaDePagamentosDTO.Deposito { SegmentoA = segmentoA(1, 1, "AGROPECUARIA SOL NASCENTE", 1500.25m) } },
                Rodape = rodapeDeLote(1, 3, 1500.25m)
            },
            LoteDePixComChave = new RemessaDePagamentosDTO.LoteDePix
            {
                Cabecalho = cabecalhoDeLote(2),
                Transferencias = new List<RemessaDePagamentosDTO.TransferenciaPix>
                {
                    new RemessaDePagamentosDTO.TransferenciaPix
                    {
                        // Each Pix transfer pairs a segment A (payee bank data and amount) with a
                        // segment B (key type, payee tax id and Pix key). In the output they are
                        // consecutive lines.
                        SegmentoA = segmentoA(2, 1, "JOAO DA SILVA", 99.9m),
                        SegmentoB = new RemessaDePagamentosDTO.SegmentoB
                        {
                            CodigoDoBanco = 33, CodigoDoLote = 2, TipoDeRegistro = 3, NumeroDoRegistro = 2, Segmento = "B", TipoDeChave = "03",
                            TipoDeInscricaoDoFavorecido = 1, InscricaoDoFavorecido = "12345678909", ChavePix = "joao@exemplo.com.br"
                        }
                    }
                },
                Rodape = rodapeDeLote(2, 4, 99.9m)
            },
            LotesDeTitulos = new List<RemessaDePagamentosDTO.LoteDeTitulos>
            {
                new RemessaDePagamentosDTO.LoteDeTitulos
                {
                    Cabecalho = cabecalhoDeLote(3),
                    TitulosEmCobranca = new List<RemessaDePagamentosDTO.TituloEmCobranca>
                    {
                        new RemessaDePagamentosDTO.TituloEmCobranca
                        {
                            // No record number is set here; the titles lot still expects 4 lines,
                            // because this one title comes out as two J records.
                            CodigoDoBanco = 33, CodigoDoLote = 3, TipoDeRegistro = 3, Segmento = "J",
                            CodigoDeBarras = new string('1', 44), NomeDoFavorecido = "COOPERATIVA AGRICOLA", DataDeVencimento = data,
                            ValorNominalDoTitulo = 250m, ValorDosAcrescimos = 2.5m, DataDePagamento = data, ValorDoPagamento = 252.5m,
                            SeuNumero = "NF 123", TipoDeInscricaoDoFavorecido = 2, InscricaoDoFavorecido = "98765432000110",
                            TipoDeInscricaoDoBeneficiarioFinal = 0, NomeDoBeneficiarioFinal = ""
                        }
                    },
                    Rodape = rodapeDeLote(3, 4, 252.5m)
                }
            },
            Rodape = new RemessaDePagamentosDTO.RodapeDeArquivo { CodigoDoBanco = 33, CodigoDoLote = 9999, QuantidadeDeLotes = 3, QuantidadeDeRegistros = 13 }
        };

        [Fact]
        public void Serializa_GeraArquivoDeLarguraFixaComLotesERodape()
        {
            // RemoveEmptyEntries drops the empty piece after the last line break, so the count is
            // exactly the number of records.
            var linhas = new RemessaDePagamentosSantanderSerializer().Serializa(CriaRemessa())
                .Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);

            Assert.Equal(13, linhas.Length);
            Assert.All(linhas, l => Assert.Equal(240, l.Length));
            Assert.All(linhas, l => Assert.StartsWith("033", l));
            // Columns 4–7 hold the lot code: 0000 for the file header, the lot number for each
            // lot's records, and 9999 for the file trailer. Lots are written in the order 1, 2, 3.
            Assert.Equal(new[] { "0000", "0001", "0001", "0001", "0002", "0002", "0002", "0002", "0003", "0003", "0003", "0003", "9999" },
                linhas.Select(l => l.Substring(3, 4)));
            // Amounts are written in cents, zero-padded with no separator: 1500.25 becomes 150025
            // in the 18 digits starting at column 24 of the lot trailer.
            Assert.Equal("000000000000150025", linhas[3].Substring(23, 18));
            Assert.Equal("000000000000009990", linhas[7].Substring(23, 18));
            Assert.Equal("000000000000025250", linhas[11].Substring(23, 18));
            // Segment A carries the same amount in a 15-digit field starting at column 120;
            // padding it to 18 makes it comparable with the trailer value.
            Assert.Equal("000000000000150025", linhas[2].Substring(119, 15).PadLeft(18, '0'));
            // The file trailer holds lots and records as two 6-digit fields starting at column 18:
            // 3 lots, 13 records.
            Assert.Equal("000003000013", linhas[12].Substring(17, 12));
            // Columns 9–14 are the record number and segment letter, so the single title yields J
            // records numbered 1 and 2.
            Assert.Equal(new[] { "00001J", "00002J" }, linhas.Skip(9).Take(2).Select(l => l.Substring(8, 6)));
        }

        private static string[] serializa(RemessaDePagamentosDTO remessa) =>
            new RemessaDePagamentosSantanderSerializer().Serializa(remessa).Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);

        [Fact]
        public void Serializa_LoteDeTedSegueOsDepositosNumeradoEmSequenciaComNomeTruncado()
        {
            var remessa = CriaRemessa();
            // The TED segment A is given record number 9 on purpose, to show that the output
            // renumbers records within the lot.
            remessa.LoteDeTed = new RemessaDePagamentosDTO.LoteDeDepositos
            {
                Cabecalho = cabecalhoDeLote(4),
                Depositos = new List<RemessaDePagamentosDTO.Deposito> { new RemessaDePagamentosDTO.Deposito { SegmentoA = segmentoA(4, 9, "TRANSPORTADORA GRAOS DO CERRADO LTDA", 10m) } },
                Rodape = rodapeDeLote(4, 3, 10m)
            };

            var linhas = serializa(remessa);

            Assert.All(linhas, l => Assert.Equal(240, l.Length));
            // The TED lot is written right after the deposit lot 1 and before the Pix lot 2,
            // whatever its lot code.
            Assert.Equal(new[] { "0001", "0001", "0001", "0004", "0004", "0004", "0002" }, linhas.Skip(1).Take(7).Select(l => l.Substring(3, 4)));
            // Columns 14–16 of a lot header hold the lot layout version, 31 from cabecalhoDeLote.
            Assert.Equal("031", linhas[1].Substring(13, 3));
            // Record number 9 from the DTO is replaced by 00001, the first detail record of the
            // lot.
            Assert.Equal("00001A", linhas[5].Substring(8, 6));
            // The payee name field is 30 characters, so the longer name is cut after "CERRAD" and
            // the document number "CP-9" starts right after it.
            Assert.Equal("TRANSPORTADORA GRAOS DO CERRADCP-9", linhas[5].Substring(43, 34));
        }

        [Fact]
        public void Serializa_PixSemChaveInformaAContaDoFavorecidoQueOPixComChaveZera()
        {
            var remessa = CriaRemessa();
            // A second CriaRemessa supplies a separate object for the keyless lot, so the two Pix
            // lots share no DTO instances.
            remessa.LoteDePixSemChave = CriaRemessa().LoteDePixComChave;

            var linhas = serializa(remessa);

            Assert.All(linhas, l => Assert.Equal(240, l.Length));
            // In the Pix-with-key lot, segment A keeps the bank code 033 but writes agency 00000,
            // account 000000000000 and blank check digits before the payee name.
            Assert.Equal("03300000 000000000000  JOAO DA SILVA", linhas[5].Substring(20, 36));
            Assert.Equal("03304321 0000010020035 JOAO DA SILVA", linhas[9].Substring(20, 36));
            // The keyless lot's segment B still writes the Pix key from column 128.
            Assert.Equal("joao@exemplo.com.br", linhas[10].Substring(127, 19));
        }
    }
}
