/*
 * Checks that EmitenteDeNotaFiscalFactory builds the issuer from the infNFe element of each NF-e
 * layout sample, and that any other input is refused. All issuer fields are expected to match
 * across the three layouts except the phone number, whose expected text differs per layout.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using Domain.Compras;
using Xunit;

namespace Domain.Tests
{
    public class EmitenteDeNotaFiscalFactoryTests
    {
        /// <summary>
        /// Uses the same loader as the recipient tests: the root's first child element is
        /// deserialized into the given layout type.
        /// </summary>
        private static object LeInfNFe(string arquivo, Type tipo) =>
            new XmlSerializer(tipo).Deserialize(XElement.Load(Path.Combine(AppContext.BaseDirectory, "NFe", arquivo)).Elements().First().CreateReader());

        /// <summary>
        /// Only the expected phone text changes between the cases; one has a mask and one has no
        /// area code.
        /// </summary>
        [Theory]
        [InlineData("nfe200.xml", typeof(nfe200.TNFeInfNFe), "(65) 3544-1234")]
        [InlineData("nfe310.xml", typeof(nfe310.TNFeInfNFe), "(65) 99988-7766")]
        [InlineData("nfe400.xml", typeof(nfe400.TNFeInfNFe), "35441234")]
        public void CriaEmitenteDoXmlDeCadaLeiaute(string arquivo, Type tipo, string telefone)
        {
            var emitente = new EmitenteDeNotaFiscalFactory().CriaEmitente(LeInfNFe(arquivo, tipo));

            Assert.Equal(new[] { "12345678000195", "FAZENDA BOA VISTA LTDA", "BOA VISTA", "RODOVIA BR 163", "km 12 lote", "SEDE ADMINISTRATIVA ANEXA AO ARMAZEM GER",
                "DISTRITO INDUSTRIAL SETOR NORTE NOVA MUT", "5106240", "NOVA MUTUM", "MT", "78450000", telefone, "131234567", "4455" },
                new[] { emitente.CnpjCpf, emitente.Nome, emitente.NomeFantasia, emitente.Logradouro, emitente.Numero, emitente.Complemento, emitente.Bairro,
                emitente.CodigoDoMunicipio, emitente.NomeDoMunicipio, emitente.SiglaDoEstado, emitente.Cep, emitente.Telefone, emitente.InscricaoEstadual, emitente.InscricaoMunicipal });
        }

        [Fact]
        public void OutroObjetoNaoESuportado()
        {
            // Even a string holding NF-e markup is refused, because the factory works on
            // deserialized objects. The message shows System.String, the full name of the runtime
            // type.
            var erro = Assert.Throws<Exception>(() => new EmitenteDeNotaFiscalFactory().CriaEmitente("<NFe/>"));
            Assert.Equal("XML versão System.String não suportada!", erro.Message);
        }
    }
}
