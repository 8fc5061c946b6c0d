/*
 * Models a bank payment remittance file as nested records: one file header, batches each made of a
 * batch header, detail records and a batch trailer, and one file trailer. Detail records come in
 * three shapes: deposits carry a SegmentoA, PIX transfers pair a SegmentoA with a SegmentoB
 * holding the key, and bill payments use TituloEmCobranca. The classes only hold values; codes,
 * sequence numbers and counts are whatever the building code assigns, since nothing here derives
 * them.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class RemessaDePagamentosDTO
    {
        public CabecalhoDeArquivo Cabecalho { get; set; }
        /// <summary>
        /// Same-bank deposits and TED transfers share the LoteDeDepositos type, so they differ only
        /// by the values placed in their headers and records.
        /// </summary>
        public LoteDeDepositos LoteDeDepositosProprioBanco { get; set; }
        public LoteDeDepositos LoteDeTed { get; set; }
        /// <summary>
        /// PIX transfers are split into two batches, one for transfers by key and one without a
        /// key, both of the LoteDePix type.
        /// </summary>
        public LoteDePix LoteDePixComChave { get; set; }
        public LoteDePix LoteDePixSemChave { get; set; }
        /// <summary>
        /// Title batches form a list, so several can sit in one file, unlike the single-valued
        /// deposit and PIX batches.
        /// </summary>
        public List<LoteDeTitulos> LotesDeTitulos { get; set; }
        public RodapeDeArquivo Rodape { get; set; }

        public class CabecalhoDeArquivo
        {
            public int CodigoDoBanco { get; set; }
            /// <summary>
            /// CodigoDoBanco and CodigoDoLote appear on every record class in this file, so each
            /// record carries its own copy rather than reading it from an enclosing batch.
            /// </summary>
            public int CodigoDoLote { get; set; }
            public int TipoDeRegistro { get; set; }
            public int TipoDeInscricaoDaEmpresa { get; set; }
            public string InscricaoDaEmpresa { get; set; }
            public string CodigoDoConvenio { get; set; }
            public int CodigoDaAgencia { get; set; }
            /// <summary>
            /// Account number is a long, so values beyond int range fit; its check digit is kept
            /// separately as a string.
            /// </summary>
            public long NumeroDaContaCorrente { get; set; }
            public string DigitoVerificadorDaConta { get; set; }
            public string NomeDaEmpresa { get; set; }
            public string NomeDoBanco { get; set; }
            public int CodigoRemessaRetorno { get; set; }
            public DateTime DataEHoraDaGeracao { get; set; }
            public int NumeroDoArquivo { get; set; }
            public int VersaoDoLayout { get; set; }
            public int DensidadeDeGravacao { get; set; }
        }

        /// <summary>
        /// File trailer whose lot and record counts are plain ints set by the builder, not computed
        /// from the batch lists.
        /// </summary>
        public class RodapeDeArquivo
        {
            public int CodigoDoBanco { get; set; }
            public int CodigoDoLote { get; set; }
            public int QuantidadeDeLotes { get; set; }
            public int QuantidadeDeRegistros { get; set; }
        }

        /// <summary>
        /// Shared by all three batch classes, so deposit, PIX and title batches carry identical
        /// header fields.
        /// </summary>
        public class CabecalhoDeLote
        {
            public int CodigoDoBanco { get; set; }
            public int CodigoDoLote { get; set; }
            public int TipoDeRegistro { get; set; }
            public string TipoDeOperacao { get; set; }
            public int TipoDePagamento { get; set; }
            public int FormaDePagamento { get; set; }
            public int VersaoDoLayout { get; set; }
            public int TipoDeInscricaoDaEmpresa { get; set; }
            public string InscricaoDaEmpresa { get; set; }
            public int CodigoDaAgencia { get; set; }
            public long NumeroDaContaCorrente { get; set; }
            public string DigitoVerificadorDaConta { get; set; }
            public string NomeDaEmpresa { get; set; }
            public string EnderecoDaEmpresa { get; set; }
            public int NumeroDoLocal { get; set; }
            public string ComplementoDoEndereco { get; set; }
            public string NomeDaCidade { get; set; }
            /// <summary>
            /// Stored as an int, so any leading zeros of a postal code are not kept in the value.
            /// </summary>
            public int Cep { get; set; }
            public string SiglaDoEstado { get; set; }
        }

        /// <summary>
        /// Batch trailer holding a record count and total payment value as stored numbers; nothing
        /// here sums them from the detail list, so they stay whatever the builder assigns.
        /// </summary>
        public class RodapeDeLote
        {
            public int CodigoDoBanco { get; set; }
            public int CodigoDoLote { get; set; }
            public int TipoDeRegistro { get; set; }
            public int QuantidadeDeRegistros { get; set; }
            public decimal ValorDosPagamentos { get; set; }
        }

        /// <summary>
        /// Main payment detail record: favoured bank, agency, account and check digits, name, payer
        /// document number, payment date and amount, currency fields, purpose codes and a notice
        /// flag.
        /// </summary>
        public class SegmentoA
        {
            public int CodigoDoBanco { get; set; }
            public int CodigoDoLote { get; set; }
            public int TipoDeRegistro { get; set; }
            public int NumeroDoRegistro { get; set; }
            public string Segmento { get; set; }
            public int TipoDeMovimento { get; set; }
            public int CodigoDaInstrucao { get; set; }
            public int CodigoDaCamaraCentralizadora { get; set; }
            public int CodigoDoBancoFavorecido { get; set; }
            public int CodigoDaAgenciaFavorecida { get; set; }
            public long NumeroDaContaFavorecida { get; set; }
            public string DigitoVerificadorDaContaFavorecida { get; set; }
            public string DigitoVerificadorDaAgenciaContaFavorecida { get; set; }
            public string NomeDoFavorecido { get; set; }
            public string NumeroDoDocumentoDoPagador { get; set; }
            public DateTime DataDePagamento { get; set; }
            public string TipoDeMoeda { get; set; }
            public long QuantidadeDeMoeda { get; set; }
            public decimal ValorDoPagamento { get; set; }
            public int CodigoDaFinalidade { get; set; }
            public string CodigoDaFinalidadeComplementar { get; set; }
            public int AvisoAoFavorecido { get; set; }
        }

        /// <summary>
        /// Complement record paired with SegmentoA in a PIX transfer, carrying the key type, the
        /// favoured party's document and the PIX key.
        /// </summary>
        public class SegmentoB
        {
            public int CodigoDoBanco { get; set; }
            public int CodigoDoLote { get; set; }
            public int TipoDeRegistro { get; set; }
            public int NumeroDoRegistro { get; set; }
            public string Segmento { get; set; }
            public string TipoDeChave { get; set; }
            public int TipoDeInscricaoDoFavorecido { get; set; }
            public string InscricaoDoFavorecido { get; set; }
            public string ChavePix { get; set; }
        }

        public class Deposito
        {
            public SegmentoA SegmentoA { get; set; }
        }

        /// <summary>
        /// Pairs SegmentoA with SegmentoB, so each PIX transfer holds two detail records while a
        /// deposit holds one.
        /// </summary>
        public class TransferenciaPix
        {
            public SegmentoA SegmentoA { get; set; }
            public SegmentoB SegmentoB { get; set; }
        }

        /// <summary>
        /// Single detail record for paying a title by barcode: due date, nominal value, discounts,
        /// additions, payment date and amount, and favoured and final beneficiary identities.
        /// </summary>
        public class TituloEmCobranca
        {
            public int CodigoDoBanco { get; set; }
            public int CodigoDoLote { get; set; }
            public int TipoDeRegistro { get; set; }
            public string Segmento { get; set; }
            public int TipoDeMovimento { get; set; }
            public int CodigoDaInstrucao { get; set; }
            public string CodigoDeBarras { get; set; }
            public string NomeDoFavorecido { get; set; }
            public DateTime DataDeVencimento { get; set; }
            /// <summary>
            /// The four amounts are independent decimals; no relation between them is computed
            /// here.
            /// </summary>
            public decimal ValorNominalDoTitulo { get; set; }
            public decimal ValorDosDescontos { get; set; }
            public decimal ValorDosAcrescimos { get; set; }
            public DateTime DataDePagamento { get; set; }
            public decimal ValorDoPagamento { get; set; }
            public string SeuNumero { get; set; }
            public int TipoDeInscricaoDoFavorecido { get; set; }
            public string InscricaoDoFavorecido { get; set; }
            public int TipoDeInscricaoDoBeneficiarioFinal { get; set; }
            public string InscricaoDoBeneficiarioFinal { get; set; }
            public string NomeDoBeneficiarioFinal { get; set; }
        }

        /// <summary>
        /// Batch of one-segment deposits between its own header and trailer.
        /// </summary>
        public class LoteDeDepositos
        {
            public CabecalhoDeLote Cabecalho { get; set; }
            public List<Deposito> Depositos { get; set; }
            public RodapeDeLote Rodape { get; set; }
        }

        public class LoteDePix
        {
            public CabecalhoDeLote Cabecalho { get; set; }
            public List<TransferenciaPix> Transferencias { get; set; }
            public RodapeDeLote Rodape { get; set; }
        }

        public class LoteDeTitulos
        {
            public CabecalhoDeLote Cabecalho { get; set; }
            public List<TituloEmCobranca> TitulosEmCobranca { get; set; }
            public RodapeDeLote Rodape { get; set; }
        }
    }
}
