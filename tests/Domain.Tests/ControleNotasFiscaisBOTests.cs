/*
 * Checks that six settable properties of ControleNotasFiscaisBO raise PropertyChanged under their
 * own names, and only when the assigned value differs from the current one.
 */
using System.Collections.Generic;
using Domain.Servicos;
using Xunit;

namespace Domain.Tests
{
    public class ControleNotasFiscaisBOTests
    {
        [Fact]
        public void Propriedades_NotificamMudancaPeloNomeSoQuandoOValorMuda()
        {
            var controle = new ControleNotasFiscaisBO();
            var mudancas = new List<string>();
            controle.PropertyChanged += (sender, e) => mudancas.Add(e.PropertyName);

            // The second pass assigns the same values again. The expected list holds each name
            // once, so a notification for an unchanged value would add a duplicate and fail.
            for (var vez = 0; vez < 2; vez++)
            {
                controle.IdEmpresa = 1;
                controle.TipoDeNota = "NFS-e";
                controle.Serie = "1";
                controle.NumeroDaUltimaNota = 10;
                controle.NumeroDoUltimoRPS = 11;
                controle.NumeroDoUltimoLoteDeRPS = 12;
            }

            // The names must also arrive in assignment order.
            Assert.Equal(new[] { "IdEmpresa", "TipoDeNota", "Serie", "NumeroDaUltimaNota", "NumeroDoUltimoRPS", "NumeroDoUltimoLoteDeRPS" }, mudancas);
        }
    }
}
