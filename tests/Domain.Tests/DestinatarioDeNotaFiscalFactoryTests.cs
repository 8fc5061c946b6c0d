/*
 * Checks that DestinatarioDeNotaFiscalFactory builds the recipient from the deserialized infNFe
 * element of three NF-e layout versions. Any other object type is refused with a message that
 * names that type.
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
    public class DestinatarioDeNotaFiscalFactoryTests
    {
        /// <summary>
        /// Loads the sample file from the NFe folder beside the test binaries and takes the first
        /// child element of its root. XmlSerializer turns that element into the layout-specific
        /// infNFe type. The factory receives the result as a plain object.
        /// </summary>
        private static object LeInfNFe(string arquivo, Type tipo) =>
            new XmlSerializer(tipo).Deserialize(XElement.Load(Path.Combine(AppContext.BaseDirectory, "NFe", arquivo)).Elements().First().CreateReader());

        /// <summary>
        /// The samples differ only in the document number and the complement. The 3.10 sample
        /// carries an 11-digit number where the others have 14 digits, and the 4.00 sample has no
        /// complement, so null is expected there.
        /// </summary>
        [Theory]
        [InlineData("nfe200.xml", typeof(nfe200.TNFeInfNFe), "98765432000110", "Bloco B do Centro Empresarial Paulista N")]
        [InlineData("nfe310.xml", typeof(nfe310.TNFeInfNFe), "12345678909", "Bloco B do Centro Empresarial Paulista N")]
        [InlineData("nfe400.xml", typeof(nfe400.TNFeInfNFe), "98765432000110", null)]
        public void CriaDestinatarioDoXmlDeCadaLeiaute(string arquivo, Type tipo, string cnpjCpf, string complemento)
        {
            var destinatario = new DestinatarioDeNotaFiscalFactory().CriaDestinatario(LeInfNFe(arquivo, tipo));

            // Comparing two string arrays reports the first position that differs, which points
            // straight at the broken field.
            Assert.Equal(new[] { cnpjCpf, "Agropecuaria Sol Nascente", "Avenida Brasil", "1500 conju", complemento, "Jardim das Palmeiras e Adjacencias Norte",
                "3550308", "Sao Paulo", "SP", "01430000", "110042490114" },
                new[] { destinatario.CnpjCpf, destinatario.Nome, destinatario.Logradouro, destinatario.Numero, destinatario.Complemento, destinatario.Bairro,
                destinatario.CodigoDoMunicipio, destinatario.NomeDoMunicipio, destinatario.SiglaDoEstado, destinatario.Cep, destinatario.InscricaoEstadual });
        }

        [Fact]
        public void OutroObjetoNaoESuportado()
        {
            // A nfe400 recipient element is still refused. Only whole infNFe objects are accepted,
            // and the message carries the full type name, namespace included.
            var erro = Assert.Throws<Exception>(() => new DestinatarioDeNotaFiscalFactory().CriaDestinatario(new nfe400.TNFeInfNFeDest()));
            Assert.Equal("XML versão nfe400.TNFeInfNFeDest não suportada!", erro.Message);
        }
    }
}
