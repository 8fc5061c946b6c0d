/*
 * Accounting entry made of debit and credit legs (Partida). It is refreshed from
 * LancamentoContabilDTO, rescaled to its Valor, and checked by Valida. A leg is a debit when
 * ValorDebito is non-null and a credit when ValorCredito is non-null, so one leg can be both or
 * neither. Every leg added through AdicionaPartida subscribes to the entry's PropertyChanged, so
 * later changes to the entry's Id or Repositorio flow into each leg.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DataTransfer.DTO;

namespace Domain.ContabilidadeGerencial
{
    public class LancamentoContabilBO : BasicBO
    {
        public DateTime? DataReferencia { get; set; }
        public string Historico { get; set; }
        public int IdAnoAgricola { get; set; }
        public int IdEmpresa { get; set; }
        public int? IdOrigem { get; set; }
        public string NumeroDocumento { get; set; }
        public string Origem { get; set; }
        public decimal? QuantidadeTotal { get; set; }
        public decimal? Valor { get; set; }
        /// <summary>
        /// The list instance is fixed. Legs should go through AdicionaPartida, because a direct Add
        /// skips the id, the repository and the subscription.
        /// </summary>
        public List<Partida> Partidas { get; } = new List<Partida>();
        /// <summary>
        /// Re-evaluated on each enumeration, so it reflects every leg's current values.
        /// </summary>
        public IEnumerable<Partida> Debitos => Partidas.Where(p => p.IsDebito);
        public IEnumerable<Partida> Creditos => Partidas.Where(p => p.IsCredito);

        public void AdicionaPartida(Partida partida)
        {
            Partidas.Add(partida);
            // Copies the current Id now; the subscription keeps IdLancamento in step if Id changes
            // later.
            partida.IdLancamento = Id;
            partida.Repositorio = repositorio;
            // Adding the same leg twice lists it twice and subscribes it twice.
            PropertyChanged += partida.LancamentoChanged;
        }

        /// <summary>
        /// Overwrites the header fields from the DTO and replaces all legs. Id, IdOrigem,
        /// QuantidadeTotal and Valor are left as they were.
        /// </summary>
        public void Atualiza(LancamentoContabilDTO lancamentoContabilDTO)
        {
            DataReferencia = lancamentoContabilDTO.DataReferencia;
            Historico = lancamentoContabilDTO.Historico;
            IdAnoAgricola = lancamentoContabilDTO.IdAnoAgricola;
            IdEmpresa = lancamentoContabilDTO.IdEmpresa;
            NumeroDocumento = lancamentoContabilDTO.NumeroDocumento;
            Origem = lancamentoContabilDTO.Origem;
            TimeStamp = lancamentoContabilDTO.TimeStamp;

            // Unsubscribing before Clear stops discarded legs from still receiving Id and
            // Repositorio updates.
            foreach (var partida in Partidas)
                PropertyChanged -= partida.LancamentoChanged;
            Partidas.Clear();

            foreach (var p in lancamentoContabilDTO.Partidas)
            {
                // Each new leg keeps its DTO Id; AdicionaPartida then sets its IdLancamento and
                // repository.
                AdicionaPartida(new Partida
                {
                    Id = p.Id,
                    Historico = p.Historico,
                    IdClienteFornecedor = p.IdClienteFornecedor,
                    IdContaContabil = p.IdContaContabil,
                    IdImovelRural = p.IdImovelRural,
                    IdVinculo = p.IdVinculo,
                    TipoDeVinculo = p.TipoDeVinculo,
                    Quantidade = p.Quantidade,
                    ValorCredito = p.ValorCredito,
                    ValorDebito = p.ValorDebito
                });
            }
        }

        /// <summary>
        /// Scales the debit legs so they add up to Valor while keeping their proportions. A single
        /// debit simply takes Valor.
        /// </summary>
        public void RecalculaDebitos()
        {
            var debitos = Debitos.ToList();
            if (debitos.Count == 1 && Valor.HasValue)
            {
                debitos[0].ValorDebito = Valor;
                return;
            }

            // Debitos yields only legs whose ValorDebito has a value, so .Value does not throw
            // here. With no debits the sum is 0, and the method returns at the next check.
            var soma = debitos.Sum(p => p.ValorDebito.Value);
            if (soma == 0 || !Valor.HasValue)
                return;

            // decimal.Round rounds midpoints to even. For example, Valor 100 over three debits of
            // 1 gives 33.33 each, which sums to 99.99.
            foreach (var debito in debitos)
                debito.ValorDebito = decimal.Round(debito.ValorDebito.Value * Valor.Value / soma, 2);
            // The rounding residue goes to the largest leg. OrderByDescending is stable, so among
            // equal values the first in the list gets it: in the example above that leg becomes
            // 33.34.
            debitos.OrderByDescending(p => p.ValorDebito).First().ValorDebito += Valor.Value - debitos.Sum(p => p.ValorDebito.Value);
        }

        /// <summary>
        /// Same steps as RecalculaDebitos, applied to credit legs: the single-leg shortcut, the
        /// exits on a zero sum or a null Valor, and the residue rule.
        /// </summary>
        public void RecalculaCreditos()
        {
            var creditos = Creditos.ToList();
            if (creditos.Count == 1 && Valor.HasValue)
            {
                creditos[0].ValorCredito = Valor;
                return;
            }

            var soma = creditos.Sum(p => p.ValorCredito.Value);
            if (soma == 0 || !Valor.HasValue)
                return;

            foreach (var credito in creditos)
                credito.ValorCredito = decimal.Round(credito.ValorCredito.Value * Valor.Value / soma, 2);
            creditos.OrderByDescending(p => p.ValorCredito).First().ValorCredito += Valor.Value - creditos.Sum(p => p.ValorCredito.Value);
        }

        /// <summary>
        /// Throws at the first failure, checked in this order: a debit exists, a credit exists,
        /// every leg has an account, debits equal credits, and debits equal Valor when Valor is
        /// set.
        /// </summary>
        public void Valida()
        {
            if (!Debitos.Any())
                throw new Exception("Lançamento contábil sem débito!");
            if (!Creditos.Any())
                throw new Exception("Lançamento contábil sem crédito!");
            // IdContaContabil 0 counts as no account; the account itself is not loaded here.
            if (Partidas.Any(p => p.IdContaContabil == 0))
                throw new Exception("Partida sem conta contábil!");

            var totalDebitos = Debitos.Sum(p => p.ValorDebito.Value);
            var totalCreditos = Creditos.Sum(p => p.ValorCredito.Value);
            // Exact decimal comparison. For example, debits of 100.00 against credits of 99.99
            // fail.
            if (totalDebitos != totalCreditos)
                throw new Exception($"Total de débitos ({totalDebitos:N2}) diferente do total de créditos ({totalCreditos:N2})!");
            if (Valor.HasValue && totalDebitos != Valor.Value)
                throw new Exception($"Total das partidas ({totalDebitos:N2}) diferente do valor do lançamento ({Valor.Value:N2})!");
        }

        /// <summary>
        /// One leg of the entry. Its account is loaded from the repository on first read and cached
        /// until IdContaContabil changes.
        /// </summary>
        public class Partida : BasicBO
        {
            private int idLancamento;
            private int idContaContabil;
            private ContaContabilBO contaContabil;

            public int IdLancamento
            {
                get { return idLancamento; }
                set
                {
                    if (idLancamento != value)
                    {
                        idLancamento = value;
                        OnPropertyChanged(nameof(IdLancamento));
                    }
                }
            }
            public string Historico { get; set; }
            public decimal? Quantidade { get; set; }
            public decimal? ValorDebito { get; set; }
            public decimal? ValorCredito { get; set; }
            /// <summary>
            /// A leg with both values set counts in both Debitos and Creditos. A leg with neither
            /// counts in neither, but Valida still checks its account.
            /// </summary>
            public bool IsDebito => ValorDebito.HasValue;
            public bool IsCredito => ValorCredito.HasValue;
            public int? IdImovelRural { get; set; }
            public int? IdClienteFornecedor { get; set; }
            public int? IdVinculo { get; set; }
            public string TipoDeVinculo { get; set; }
            public int IdContaContabil
            {
                get { return idContaContabil; }
                set
                {
                    if (idContaContabil != value)
                    {
                        idContaContabil = value;
                        contaContabil = null;
                        OnPropertyChanged(nameof(ContaContabil));
                        OnPropertyChanged(nameof(IdContaContabil));
                    }
                }
            }
            public ContaContabilBO ContaContabil
            {
                get
                {
                    // Uses the repository the entry passed in, or one set directly on the leg; an
                    // unknown id throws.
                    if (contaContabil == null)
                    {
                        contaContabil = repositorio.ContasContabeis.ConsultaConta(idContaContabil);
                        if (contaContabil == null)
                            throw new Exception($"Conta contábil {idContaContabil} não encontrada!");

                        contaContabil.Repositorio = contaContabil.Repositorio ?? repositorio;
                    }
                    return contaContabil;
                }
            }

            /// <summary>
            /// Handler subscribed by AdicionaPartida. It copies the entry's Id into IdLancamento
            /// and the entry's Repositorio into this leg, and ignores other property names.
            /// </summary>
            public void LancamentoChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case nameof(Id):
                        IdLancamento = (sender as LancamentoContabilBO).Id;
                        break;
                    case nameof(Repositorio):
                        // Writes the field directly, so unlike the Repositorio setter it raises no
                        // notification from the leg.
                        repositorio = (sender as LancamentoContabilBO).Repositorio;
                        break;
                }
            }
        }
    }
}
