/*
 * Holds an advance amount and the id of its advance account. The account is loaded on demand
 * through the repository and cached until the id changes.
 */
using System;

namespace Domain.Financeiro
{
    public class AdiantamentoAFornecedorBO : BasicBO
    {
        private int idContaDeAdiantamento;
        private ContaDeAdiantamentoBO contaDeAdiantamento;

        public decimal Valor { get; set; }
        public int IdContaDeAdiantamento
        {
            get { return idContaDeAdiantamento; }
            // Only a real change clears the cached account and raises notices for both the
            // navigation property and the id. Setting the same id again keeps the cache and stays
            // silent.
            set
            {
                if (idContaDeAdiantamento != value)
                {
                    idContaDeAdiantamento = value;
                    contaDeAdiantamento = null;
                    OnPropertyChanged(nameof(ContaDeAdiantamento));
                    OnPropertyChanged(nameof(IdContaDeAdiantamento));
                }
            }
        }
        public ContaDeAdiantamentoBO ContaDeAdiantamento
        {
            get
            {
                // The lookup happens on first read. A missing account throws and leaves the cache
                // empty, so a later read queries again. The loaded account keeps its own
                // repository if it has one; otherwise it gets this one.
                if (contaDeAdiantamento == null)
                {
                    contaDeAdiantamento = repositorio.ContasDeAdiantamento.ConsultaConta(idContaDeAdiantamento);
                    if (contaDeAdiantamento == null)
                        throw new Exception($"Conta de adiantamento {idContaDeAdiantamento} não encontrada!");

                    contaDeAdiantamento.Repositorio = contaDeAdiantamento.Repositorio ?? repositorio;
                }
                return contaDeAdiantamento;
            }
        }
    }
}
