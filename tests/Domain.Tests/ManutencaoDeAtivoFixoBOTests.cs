/*
 * Checks ManutencaoDeAtivoFixoBO.Atualiza. Scalar fields are copied from the DTO, nested item and
 * supplier DTOs collapse to their ids, and the item list is replaced rather than merged. Items
 * must follow the parent's Id and Repositorio while they belong to it. Items dropped by a later
 * Atualiza keep the values they had at that moment.
 */
using System;
using System.Linq;
using DataTransfer.DTO;
using Domain.Imobilizado;
using Domain.interfaces;
using Moq;
using Xunit;

namespace Domain.Tests
{
    public class ManutencaoDeAtivoFixoBOTests
    {
        /// <summary>
        /// Builds a DTO with one item per description, with item ids numbered from 1. Each item
        /// carries a parent id of 99, which the BO is expected to override with its own Id.
        /// </summary>
        private static ManutencaoDeAtivoFixoDTO manutencaoDTO(ClienteFornecedorDTO fornecedor, params string[] descricoes) => new ManutencaoDeAtivoFixoDTO
        {
            Tipo = "PREVENTIVA", ItemDeImobilizado = new ItemDeImobilizadoDTO { Id = 8 }, DataReferencia = new DateTime(2026, 3, 2), Notas = "REVISAO",
            HorimetroOdometro = 1200, IdAnoAgricola = 5, Fornecedor = fornecedor, TimeStamp = new byte[] { 1 },
            Itens = descricoes.Select((descricao, i) => new ManutencaoDeAtivoFixoDTO.Item { Id = i + 1, IdManutencao = 99, Descricao = descricao, Quantidade = 2, Unidade = "UN", Valor = 10m }).ToList()
        };

        [Fact]
        public void Atualiza_CopiaCamposESubstituiItensQueSeguemIdERepositorio()
        {
            var repositorioAntigo = new Mock<IRepositorio>().Object;
            // Id and Repositorio are set before the first Atualiza, so the new items must pick
            // them up when they are created.
            var manutencao = new ManutencaoDeAtivoFixoBO { Id = 4, Repositorio = repositorioAntigo };
            manutencao.Atualiza(manutencaoDTO(new ClienteFornecedorDTO { Id = 3 }, "FILTRO", "OLEO"));
            var antigos = manutencao.Itens.ToList();

            // The item and supplier DTOs are reduced to their ids, 8 and 3.
            Assert.Equal(("PREVENTIVA", 8, new DateTime(2026, 3, 2), "REVISAO", (int?)1200, 5, (int?)3),
                (manutencao.Tipo, manutencao.IdItemDeImobilizado, manutencao.DataReferencia, manutencao.Notas, manutencao.HorimetroOdometro, manutencao.IdAnoAgricola, manutencao.IdFornecedor));
            Assert.Equal(new[] { "FILTRO", "OLEO" }, antigos.Select(i => i.Descricao));
            // IdManutencao is 4, the BO's Id, not the 99 from the DTO.
            Assert.All(antigos, i => Assert.Equal((4, repositorioAntigo), (i.IdManutencao, i.Repositorio)));

            // The second update has no supplier and a single item. Id and Repositorio change only
            // afterwards, so the current item must follow later changes to the parent as well.
            manutencao.Atualiza(manutencaoDTO(null, "CORREIA"));
            var repositorio = new Mock<IRepositorio>().Object;
            manutencao.Id = 7;
            manutencao.Repositorio = repositorio;

            // A null Fornecedor clears IdFornecedor instead of keeping 3.
            Assert.Null(manutencao.IdFornecedor);
            var item = Assert.Single(manutencao.Itens);
            // The item id 1 comes from the DTO, while parent id 7 and the repository come from the
            // BO after the change.
            Assert.Equal((1, "CORREIA", 2m, "UN", 10m, 7, repositorio), (item.Id, item.Descricao, item.Quantidade, item.Unidade, item.Valor, item.IdManutencao, item.Repositorio));
            // The replaced items still show 4 and the old repository, so parent changes no longer
            // reach them.
            Assert.All(antigos, i => Assert.Equal((4, repositorioAntigo), (i.IdManutencao, i.Repositorio)));
        }
    }
}
