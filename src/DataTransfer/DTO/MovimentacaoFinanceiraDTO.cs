/*
 * Carries one financial movement on a checking account: dates, amount, texts for situation, origin
 * and nature, and ids of the company, operation, agricultural year and counterparty.
 */
using System;

namespace DataTransfer.DTO
{
    public class MovimentacaoFinanceiraDTO
    {
        public int IdEmpresa { get; set; }
        public int IdContaCorrente { get; set; }
        public DateTime Data { get; set; }
        public DateTime DataVencimento { get; set; }
        public decimal Valor { get; set; }
        public string Descricao { get; set; }
        public string Situacao { get; set; }
        /// <summary>
        /// The optional links stay null when the movement has no balance reconciliation, transfer,
        /// financing contract, document type or grain sale contract.
        /// </summary>
        public int? IdConciliacaoDeSaldo { get; set; }
        public string Origem { get; set; }
        public string Natureza { get; set; }
        public int IdOperacao { get; set; }
        public int IdAnoAgricola { get; set; }
        public string NomeFavorecido { get; set; }
        public string NumeroDoDocumento { get; set; }
        public int IdClienteFornecedor { get; set; }
        public string NumeroDoDocumentoBancario { get; set; }
        public int? IdTransferencia { get; set; }
        public int? IdContratoDeFinanciamento { get; set; }
        public int? CodigoDoTipoDeDocumento { get; set; }
        public int? IdContratoDeVendaDeGraos { get; set; }
        public byte[] TimeStamp { get; set; }
    }
}
