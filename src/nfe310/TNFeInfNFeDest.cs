/*
 * Maps the dest element for XmlSerializer. Item holds one document number that is written as a
 * CNPJ or a CPF element, and ItemElementName, which is not serialized, picks which, so both must
 * be set together.
 */
using System.Xml.Serialization;

namespace nfe310
{
    [XmlType(Namespace = "http://www.portalfiscal.inf.br/nfe")]
    public class TNFeInfNFeDest
    {
        [XmlElement("CNPJ", typeof(string))]
        [XmlElement("CPF", typeof(string))]
        [XmlChoiceIdentifier("ItemElementName")]
        public string Item { get; set; }
        [XmlIgnore]
        public ItemChoiceType ItemElementName { get; set; }
        public string xNome { get; set; }
        public TEndereco enderDest { get; set; }
        public string IE { get; set; }
    }
}
