/*
 * Checks that TagBO.Atualiza replaces its value and association children from a TagDTO. The new
 * children must follow later changes to the tag's Id and Repositorio. Children created by an
 * earlier call must be dropped rather than reused.
 */
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.interfaces;
using Moq;
using Xunit;

namespace Domain.Tests
{
    public class TagBOTests
    {
        /// <summary>
        /// Every child carries IdTag 99, which never equals the tag's Id, so the asserts can show
        /// that IdTag comes from the tag and not the DTO. Rotulo and Obrigatorio are fixed, so only
        /// Valor and Tela differ between calls.
        /// </summary>
        private static TagDTO Dto(string nome, string valor1, string valor2, string tela1, string tela2) => new TagDTO
        {
            Nome = nome,
            Valores = new List<TagDTO.ValorDeTag> { new TagDTO.ValorDeTag { Id = 1, IdTag = 99, Valor = valor1 }, new TagDTO.ValorDeTag { Id = 2, IdTag = 99, Valor = valor2 } },
            Associacoes = new List<TagDTO.Associacao>
            {
                new TagDTO.Associacao { Id = 1, IdTag = 99, Tela = tela1, Rotulo = "Safra", Obrigatorio = true },
                new TagDTO.Associacao { Id = 2, IdTag = 99, Tela = tela2, Rotulo = "Cultura" }
            }
        };

        [Fact]
        public void AtualizaTrocaValoresEAssociacoesQueSeguemATag()
        {
            var tag = new TagBO { Id = 4, Repositorio = new Mock<IRepositorio>().Object };
            tag.Atualiza(Dto("Safra", "2024/25", "2025/26", "Requisicao", "Pedido"));
            var valorAntigo = tag.Valores[0];
            var associacaoAntiga = tag.Associacoes[0];

            tag.Atualiza(Dto("Cultura", "Soja", "Milho", "NotaFiscal", "Contrato"));
            var repositorio = new Mock<IRepositorio>().Object;
            // Id and Repositorio change only after Atualiza, so the children it built must pick
            // the new values up afterwards.
            tag.Id = 6;
            tag.Repositorio = repositorio;

            Assert.Equal("Cultura", tag.Nome);
            // For "1 6 Soja", Id 1 is kept from the DTO, IdTag is 6 from the tag rather than 99,
            // and Valor comes from the second DTO.
            Assert.Equal(new[] { "1 6 Soja", "2 6 Milho" }, tag.Valores.Select(v => $"{v.Id} {v.IdTag} {v.Valor}"));
            Assert.Equal(new[] { "1 6 NotaFiscal Safra True", "2 6 Contrato Cultura False" },
                tag.Associacoes.Select(a => $"{a.Id} {a.IdTag} {a.Tela} {a.Rotulo} {a.Obrigatorio}"));
            Assert.All(tag.Valores.Concat<BasicBO>(tag.Associacoes), filho => Assert.Same(repositorio, filho.Repositorio));
            // The first call's children still hold IdTag 4, proving they were replaced by new
            // objects and no longer track the tag.
            Assert.Equal((4, 4), (valorAntigo.IdTag, associacaoAntiga.IdTag));
        }
    }
}
