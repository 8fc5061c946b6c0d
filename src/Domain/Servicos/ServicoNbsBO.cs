/*
 * Service code record with a name, an IdServicoISS and IndOp, plus two optional references,
 * ClasseTributaria and SituacaoTributaria. Each reference is fetched through the repository on
 * first read, cached, and dropped when its id changes. A null id means no reference and no query.
 * IdServicoISS is a plain id with no loading.
 */
using System;
using Domain.Vendas;

namespace Domain.Servicos
{
    public class ServicoNbsBO : BasicBO
    {
        private int? idClasseTributaria;
        private ClasseTributariaBO classeTributaria;
        private int? idSituacaoTributaria;
        private SituacaoTributariaBO situacaoTributaria;

        public string Codigo { get; set; }
        public string Nome { get; set; }
        public int? IdServicoISS { get; set; }
        public string IndOp { get; set; }
        public int? IdClasseTributaria
        {
            get { return idClasseTributaria; }
            set
            {
                // The comparison is on nullable ints, so going from null to a value, or back,
                // counts as a change: it clears the cache and raises both notices.
                if (idClasseTributaria != value)
                {
                    idClasseTributaria = value;
                    classeTributaria = null;
                    OnPropertyChanged(nameof(ClasseTributaria));
                    OnPropertyChanged(nameof(IdClasseTributaria));
                }
            }
        }
        public ClasseTributariaBO ClasseTributaria
        {
            get
            {
                // No id gives null without a lookup. An id with no match throws and leaves the
                // cache empty, so the next read retries. The found record inherits this repository
                // if it has none.
                if (classeTributaria == null && idClasseTributaria.HasValue)
                {
                    classeTributaria = repositorio.ClassesTributarias.Consulta(idClasseTributaria.Value);
                    if (classeTributaria == null)
                        throw new Exception($"Classe tributária {idClasseTributaria} não encontrada!");

                    classeTributaria.Repositorio = classeTributaria.Repositorio ?? repositorio;
                }
                return classeTributaria;
            }
        }
        public int? IdSituacaoTributaria
        {
            get { return idSituacaoTributaria; }
            set
            {
                if (idSituacaoTributaria != value)
                {
                    idSituacaoTributaria = value;
                    situacaoTributaria = null;
                    OnPropertyChanged(nameof(SituacaoTributaria));
                    OnPropertyChanged(nameof(IdSituacaoTributaria));
                }
            }
        }
        public SituacaoTributariaBO SituacaoTributaria
        {
            get
            {
                // Same optional rule as ClasseTributaria, but queried through
                // SituacoesTributarias.ConsultaSituacaoTributaria.
                if (situacaoTributaria == null && idSituacaoTributaria.HasValue)
                {
                    situacaoTributaria = repositorio.SituacoesTributarias.ConsultaSituacaoTributaria(idSituacaoTributaria.Value);
                    if (situacaoTributaria == null)
                        throw new Exception($"Situação tributária {idSituacaoTributaria} não encontrada!");

                    situacaoTributaria.Repositorio = situacaoTributaria.Repositorio ?? repositorio;
                }
                return situacaoTributaria;
            }
        }
    }
}
