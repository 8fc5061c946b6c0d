/*
 * IRPF ledger entry made of debit and credit lines (Partida). Lines are added through
 * AdicionaPartida so they share the entry's repository. AjustaDebitos and AjustaCreditos rescale
 * one side to a target total, RemovePartidasZeradas drops empty lines, and ConsolidaPartidas
 * merges lines with the same account, party, rural property and side. The OrigemChanged handlers
 * let the entry and its lines copy ids from a LancamentoContabilBO and its lines once those
 * receive ids.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;

namespace Domain.IRPF
{
    public class LancamentoIRPFBO : BasicBO
    {
        /// <summary>
        /// The repository is taken up front because AdicionaPartida hands it to every line it adds.
        /// </summary>
        public LancamentoIRPFBO(IRepositorio repositorio)
        {
            this.repositorio = repositorio;
        }

        public DateTime DataReferencia { get; set; }
        public string Historico { get; set; }
        public int IdEmpresa { get; set; }
        public int? IdOrigem { get; set; }
        public string NumeroDocumento { get; set; }
        public decimal Valor { get; set; }
        public List<Partida> Partidas { get; } = new List<Partida>();
        /// <summary>
        /// A line counts as debit or credit by whether that value is set, not by its amount, so a
        /// line with both set shows up in both sequences.
        /// </summary>
        public IEnumerable<Partida> Debitos => Partidas.Where(p => p.ValorDebito.HasValue);
        public IEnumerable<Partida> Creditos => Partidas.Where(p => p.ValorCredito.HasValue);

        public void AdicionaPartida(Partida partida)
        {
            Partidas.Add(partida);
            // Each added line is given the entry's repository.
            partida.Repositorio = repositorio;
        }

        public void AjustaCreditos(decimal valor)
        {
            // Scales every credit by valor/soma, rounds to cents (decimal.Round, half to even),
            // then adds the rounding leftover to the largest credit so the credits sum to exactly
            // valor. Example: three credits of 1 with valor 10 become 3.33 each (sum 9.99); the
            // first of the tied largest gets the 0.01, giving 3.34, 3.33, 3.33. With no credits or
            // a zero total nothing changes, which also keeps the division and First() from
            // failing.
            var creditos = Creditos.ToList();
            var soma = creditos.Sum(p => p.ValorCredito.Value);
            if (soma == 0)
                return;

            foreach (var credito in creditos)
                credito.ValorCredito = decimal.Round(credito.ValorCredito.Value * valor / soma, 2);
            creditos.OrderByDescending(p => p.ValorCredito).First().ValorCredito += valor - creditos.Sum(p => p.ValorCredito.Value);
        }

        public void AjustaDebitos(decimal valor)
        {
            // Same proportional rescaling as AjustaCreditos, applied to the debit side. For debits
            // of 30 and 70 with valor 50 the results are 15 and 35, with no leftover.
            var debitos = Debitos.ToList();
            var soma = debitos.Sum(p => p.ValorDebito.Value);
            if (soma == 0)
                return;

            foreach (var debito in debitos)
                debito.ValorDebito = decimal.Round(debito.ValorDebito.Value * valor / soma, 2);
            debitos.OrderByDescending(p => p.ValorDebito).First().ValorDebito += valor - debitos.Sum(p => p.ValorDebito.Value);
        }

        public void RemovePartidasZeradas()
        {
            // A missing value and a zero count the same, so a line with neither side set, or with
            // both at zero, is removed.
            Partidas.RemoveAll(p => p.ValorDebito.GetValueOrDefault() == 0 && p.ValorCredito.GetValueOrDefault() == 0);
        }

        public void ConsolidaPartidas()
        {
            // Lines merge only when account, party, rural property and side (debit set or not) all
            // match, and only groups of two or more are touched. ToList fixes the groups before
            // any line is removed from Partidas.
            var grupos = Partidas
                .GroupBy(p => new { p.IdContaIRPF, p.IdClienteFornecedor, p.IdImovelRural, IsDebito = p.ValorDebito.HasValue })
                .Where(g => g.Count() > 1)
                .ToList();

            foreach (var grupo in grupos)
            {
                // The first line of each group keeps its other fields and receives the group
                // total; the rest are removed. Example: debits of 100 and 50 on the same key leave
                // one line of 150. Sum skips nulls, so a group with no credit values ends with
                // ValorCredito 0.
                var partida = grupo.First();
                if (grupo.Key.IsDebito)
                    partida.ValorDebito = grupo.Sum(p => p.ValorDebito);
                else
                    partida.ValorCredito = grupo.Sum(p => p.ValorCredito);

                foreach (var consolidada in grupo.Skip(1))
                    Partidas.Remove(consolidada);
            }
        }

        public void OrigemChanged(object sender, PropertyChangedEventArgs e)
        {
            // Works as a PropertyChanged handler whose sender must be a LancamentoContabilBO. When
            // that entry's Id changes, the Id is copied to IdOrigem; other properties are ignored.
            if (e.PropertyName == nameof(Id))
                IdOrigem = (sender as LancamentoContabilBO).Id;
        }

        /// <summary>
        /// Debit or credit line of the entry; its side depends on whether ValorDebito or
        /// ValorCredito is set. IdLancamentoProvisao and IdPartidaProvisao record the
        /// LancamentoContabilBO line it follows.
        /// </summary>
        public class Partida : BasicBO
        {
            public string Historico { get; set; }
            public string HistoricoComplementar { get; set; }
            public int? IdClienteFornecedor { get; set; }
            public int IdContaIRPF { get; set; }
            public int? IdImovelRural { get; set; }
            public int IdLancamentoProvisao { get; set; }
            public int IdPartidaProvisao { get; set; }
            public decimal? ValorDebito { get; set; }
            public decimal? ValorCredito { get; set; }

            public void OrigemChanged(object sender, PropertyChangedEventArgs e)
            {
                var origem = sender as LancamentoContabilBO.Partida;
                // When the source line gets an Id, both its id and its entry id are copied. When
                // only its IdLancamento changes, just the entry id is refreshed. Other property
                // changes are ignored.
                switch (e.PropertyName)
                {
                    case nameof(Id):
                        IdPartidaProvisao = origem.Id;
                        IdLancamentoProvisao = origem.IdLancamento;
                        break;
                    case nameof(LancamentoContabilBO.Partida.IdLancamento):
                        IdLancamentoProvisao = origem.IdLancamento;
                        break;
                }
            }
        }
    }
}
