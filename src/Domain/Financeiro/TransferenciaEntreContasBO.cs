/*
 * Transfer between accounts, flagged when it pays a card. Its destination checking account is
 * fetched on first read and cached until IdContaDeDestino changes.
 */
using System;

namespace Domain.Financeiro
{
    public class TransferenciaEntreContasBO : BasicBO
    {
        private int idContaDeDestino;
        private ContaCorrenteBO contaDeDestino;

        public bool IsPagamentoDeCartao { get; set; }
        public int IdContaDeDestino
        {
            get { return idContaDeDestino; }
            set
            {
                // Only a changed id clears the cache and notifies listeners of both ContaDeDestino
                // and IdContaDeDestino.
                if (idContaDeDestino != value)
                {
                    idContaDeDestino = value;
                    contaDeDestino = null;
                    OnPropertyChanged(nameof(ContaDeDestino));
                    OnPropertyChanged(nameof(IdContaDeDestino));
                }
            }
        }
        public ContaCorrenteBO ContaDeDestino
        {
            get
            {
                // A destination that is not found throws and is not cached, so the next read
                // queries again. The found account inherits this repository if it has none.
                if (contaDeDestino == null)
                {
                    contaDeDestino = repositorio.ContasCorrentes.ConsultaConta(idContaDeDestino);
                    if (contaDeDestino == null)
                        throw new Exception($"Conta corrente {idContaDeDestino} não encontrada!");

                    contaDeDestino.Repositorio = contaDeDestino.Repositorio ?? repositorio;
                }
                return contaDeDestino;
            }
        }
    }
}
