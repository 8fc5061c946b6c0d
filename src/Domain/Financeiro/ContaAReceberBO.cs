/*
 * Receivable with a customer id and a principal amount, linked to an optional invoice. The invoice
 * is fetched through the repository on first read and cached until IdFatura changes.
 */
using System;

namespace Domain.Financeiro
{
    public class ContaAReceberBO : BasicBO
    {
        private int? idFatura;
        private FaturaBO fatura;

        public int IdCliente { get; set; }
        public decimal ValorPrincipal { get; set; }
        public int? IdFatura
        {
            get { return idFatura; }
            set
            {
                if (idFatura != value)
                {
                    idFatura = value;
                    fatura = null;
                    OnPropertyChanged(nameof(Fatura));
                    OnPropertyChanged(nameof(IdFatura));
                }
            }
        }
        public FaturaBO Fatura
        {
            get
            {
                // With IdFatura null the getter returns null and queries nothing; an id that finds
                // no invoice throws. The loaded invoice keeps its own repository or inherits this
                // one.
                if (fatura == null && idFatura.HasValue)
                {
                    fatura = repositorio.Faturas.Consulta(idFatura.Value);
                    if (fatura == null)
                        throw new Exception($"Fatura {idFatura} não encontrada!");

                    fatura.Repositorio = fatura.Repositorio ?? repositorio;
                }
                return fatura;
            }
        }
    }
}
