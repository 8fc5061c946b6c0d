/*
 * Carries an opening balance for a checking account: date, nature string and decimal amount.
 */
using System;

namespace DataTransfer.DTO
{
    public class ImplantacaoDeSaldoEmContaCorrenteDTO
    {
        public DateTime Data { get; set; }
        public string Natureza { get; set; }
        public decimal Valor { get; set; }
    }
}
