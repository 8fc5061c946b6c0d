/*
 * Holds a tag with a name, a list of allowed values and a list of screen associations, each child
 * being a business object of its own. AdicionaValor and AdicionaAssociacao attach children by
 * setting their IdTag and repository from the tag and subscribing them to the tag's
 * PropertyChanged, so later changes to the tag's Id or Repositorio flow down to them. The Remove
 * methods undo both the list entry and the subscription. Atualiza replaces both child lists
 * wholesale from a DTO.
 */
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Domain.Administracao
{
    public class TagBO : BasicBO
    {
        private string nome;

        public string Nome
        {
            get { return nome; }
            set
            {
                if (!string.Equals(nome, value, StringComparison.Ordinal))
                {
                    nome = value;
                    OnPropertyChanged(nameof(Nome));

                }
            }
        }

        /// <summary>
        /// Copies the name and timestamp, then discards every current value and association and
        /// rebuilds both lists from the DTO. tagDTO and its Valores and Associacoes collections
        /// must be non-null.
        /// </summary>
        public void Atualiza(TagDTO tagDTO)
        {
            Nome = tagDTO.Nome;
            TimeStamp = tagDTO.TimeStamp;

            //Remove os valores
            RemoveValores();

            //Atualiza os valores na lista
            foreach (var valorDTO in tagDTO.Valores)
            {
                // AdicionaValor overwrites the IdTag copied from the DTO with this tag's Id, so
                // the DTO's IdTag only holds until that call.
                ValorDeTag valor = new ValorDeTag()
                {
                    Valor = valorDTO.Valor,
                    IdTag = valorDTO.IdTag,
                    Id = valorDTO.Id
                };
                AdicionaValor(valor);
            }

            //Remove associações
            RemoveAssociacoes();

            foreach (var associacaoDTO in tagDTO.Associacoes)
            {
                // As with values, AdicionaAssociacao replaces the DTO's IdTag with this tag's Id.
                Associacao associacao = new Associacao()
                {
                    Tela = associacaoDTO.Tela,
                    Rotulo = associacaoDTO.Rotulo,
                    Obrigatorio = associacaoDTO.Obrigatorio,
                    IdTag = associacaoDTO.IdTag,
                    Id = associacaoDTO.Id
                };
                AdicionaAssociacao(associacao);
            }
        }

        /// <summary>
        /// Adds the value, stamps it with this tag's Id and repository, and subscribes its
        /// TagChanged so later Id or Repositorio changes on the tag reach it. Adding the same
        /// instance twice lists it twice and subscribes it twice.
        /// </summary>
        public void AdicionaValor(ValorDeTag valor)
        {
            Valores.Add(valor);
            valor.IdTag = Id;
            valor.Repositorio = repositorio;
            PropertyChanged += valor.TagChanged;
        }

        public void AdicionaValores(IEnumerable<ValorDeTag> valoresaAdicionar)
        {
            foreach (ValorDeTag valor in valoresaAdicionar)
                AdicionaValor(valor);
        }

        /// <summary>
        /// Unsubscribes, then removes. List.Remove drops only the first matching entry and -=
        /// removes only one subscription, so a value added twice needs two calls.
        /// </summary>
        public void RemoveValor(ValorDeTag valor)
        {
            PropertyChanged -= valor.TagChanged;
            Valores.Remove(valor);
        }

        public void RemoveValores()
        {
            // Iterates a copy because RemoveValor changes Valores; removing while enumerating the
            // list itself would throw InvalidOperationException.
            foreach (ValorDeTag valor in Valores.ToList())
                RemoveValor(valor);
        }

        /// <summary>
        /// Follows the same attach steps as AdicionaValor, for associations.
        /// </summary>
        public void AdicionaAssociacao(Associacao associacao)
        {
            Associacoes.Add(associacao);
            associacao.IdTag = Id;
            associacao.Repositorio = repositorio;
            PropertyChanged += associacao.TagChanged;
        }

        public void AdicionaAssociacoes(IEnumerable<Associacao> associacoesaAdicionar)
        {
            foreach (Associacao associacao in associacoesaAdicionar)
                AdicionaAssociacao(associacao);
        }

        public void RemoveAssociacao(Associacao associacao)
        {
            PropertyChanged -= associacao.TagChanged;
            Associacoes.Remove(associacao);
        }

        public void RemoveAssociacoes()
        {
            // Iterates a copy for the same reason as RemoveValores.
            foreach (Associacao associacao in Associacoes.ToList())
                RemoveAssociacao(associacao);
        }

        /// <summary>
        /// The references are read-only, but the lists can still be changed directly. Doing so
        /// skips the IdTag, repository and subscription steps of the Adiciona and Remove methods.
        /// </summary>
        public List<ValorDeTag> Valores { get; } = new List<ValorDeTag>();
        public List<Associacao> Associacoes { get; } = new List<Associacao>();

        /// <summary>
        /// One allowed value of the tag. While subscribed, it follows the tag's Id and repository
        /// through TagChanged.
        /// </summary>
        public class ValorDeTag : BasicBO
        {
            private int idTag;
            private string valor;

            public int IdTag
            {
                get { return idTag; }
                set
                {
                    if (idTag != value)
                    {
                        idTag = value;
                        OnPropertyChanged(nameof(IdTag));
                    }
                }
            }
            public string Valor
            {
                get { return valor; }
                set
                {
                    if (!string.Equals(valor, value, StringComparison.Ordinal))
                    {
                        valor = value;
                        OnPropertyChanged(nameof(Valor));
                    }
                }
            }

            /// <summary>
            /// Handler that the owning tag subscribes; it expects the sender to be a TagBO. An Id
            /// change copies the new id into IdTag, which raises this value's own IdTag event if
            /// the id differs. A Repositorio change replaces the repository field directly and
            /// raises nothing. Other property names are ignored.
            /// </summary>
            public void TagChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case nameof(Id):
                        IdTag = (sender as TagBO).Id;
                        break;
                    case nameof(Repositorio):
                        repositorio = (sender as TagBO).Repositorio;
                        break;
                }
            }
        }

        /// <summary>
        /// One screen association of the tag, with a label and a required flag. It tracks the tag's
        /// Id and repository the same way ValorDeTag does.
        /// </summary>
        public class Associacao : BasicBO
        {
            private int idTag;
            private string tela;
            private string rotulo;
            private bool obrigatorio;

            public int IdTag
            {
                get { return idTag; }
                set
                {
                    if (idTag != value)
                    {
                        idTag = value;
                        OnPropertyChanged(nameof(IdTag));
                    }
                }
            }
            public string Tela
            {
                get { return tela; }
                set
                {
                    if (!string.Equals(tela, value, StringComparison.Ordinal))
                    {
                        tela = value;
                        OnPropertyChanged(nameof(Tela));

                    }
                }
            }
            public string Rotulo
            {
                get { return rotulo; }
                set
                {
                    if (!string.Equals(rotulo, value, StringComparison.Ordinal))
                    {
                        rotulo = value;
                        OnPropertyChanged(nameof(Rotulo));

                    }
                }
            }
            public bool Obrigatorio 
            { 
                get { return obrigatorio; }
                set
                {
                    if (obrigatorio != value)
                    {
                        obrigatorio = value;
                        OnPropertyChanged(nameof(Obrigatorio));
                    }
                }
            }
            /// <summary>
            /// Works like ValorDeTag.TagChanged: Id updates IdTag, Repositorio replaces the
            /// repository field, and any other name is ignored.
            /// </summary>
            public void TagChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case nameof(Id):
                        IdTag = (sender as TagBO).Id;
                        break;
                    case nameof(Repositorio):
                        repositorio = (sender as TagBO).Repositorio;
                        break;
                }
            }
        }
    }
}
