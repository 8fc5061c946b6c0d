/*
 * Checks that ServicoISSBO.Atualiza copies every field of a ServicoISSDTO and raises
 * PropertyChanged only for properties whose value actually changed.
 */
using System.Collections.Generic;
using DataTransfer.DTO;
using Domain.Servicos;
using Xunit;

namespace Domain.Tests
{
    public class ServicoISSBOTests
    {
        [Fact]
        public void Atualiza_CopiaCamposENotificaSoOQueMudou()
        {
            var servico = new ServicoISSBO();
            var mudancas = new List<string>();
            servico.PropertyChanged += (sender, e) => mudancas.Add(e.PropertyName);
            var dto = new ServicoISSDTO { Codigo = "14.01", Descricao = "MANUTENCAO", CodigoCnae = "3314", CodigoMunicipal = "1401", CodigoNacional = "140101", TimeStamp = new byte[] { 1 } };

            servico.Atualiza(dto);
            // The second call passes the same DTO, so every value already matches and it must add
            // nothing to mudancas.
            servico.Atualiza(dto);

            Assert.Equal((dto.Codigo, dto.Descricao, dto.CodigoCnae, dto.CodigoMunicipal, dto.CodigoNacional, dto.TimeStamp),
                (servico.Codigo, servico.Descricao, servico.CodigoCnae, servico.CodigoMunicipal, servico.CodigoNacional, servico.TimeStamp));
            // This is an exact sequence: one event per text field, in alphabetical order rather
            // than the DTO's order, and no event for TimeStamp.
            Assert.Equal(new[] { "Codigo", "CodigoCnae", "CodigoMunicipal", "CodigoNacional", "Descricao" }, mudancas);
        }
    }
}
