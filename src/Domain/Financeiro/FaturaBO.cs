/*
 * Invoice totals plus the accounting entry booked for it. That entry is looked up by the string
 * "Fatura" together with this invoice's Id.
 */
using Domain.ContabilidadeGerencial;

namespace Domain.Financeiro
{
    public class FaturaBO : BasicBO
    {
        private LancamentoContabilBO lancamentoContabil;

        public decimal ValorTotalLiquido { get; set; }
        public decimal ValorDescontoComercial { get; set; }
        public LancamentoContabilBO LancamentoContabil
        {
            get
            {
                // Unlike the other lookups, a missing entry is not an error. Null is returned and
                // nothing is cached, so each later read queries again.
                if (lancamentoContabil == null)
                {
                    lancamentoContabil = repositorio.LancamentosContabeis.Consulta("Fatura", Id);
                    if (lancamentoContabil != null)
                        lancamentoContabil.Repositorio = lancamentoContabil.Repositorio ?? repositorio;
                }
                return lancamentoContabil;
            }
        }
    }
}
