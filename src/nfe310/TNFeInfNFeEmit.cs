/*
 * Maps the emit element for XmlSerializer, with its address in TEnderEmi. Item is written as a
 * CNPJ or CPF element according to ItemElementName, which is not serialized itself, so set both
 * together when filling this object.
 */
using System.Xml.Serialization;

namespace nfe310
{
    [XmlType(Namespace = "http://www.portalfiscal.inf.br/nfe")]
    public class TNFeInfNFeEmit
    {
        [XmlElement("CNPJ", typeof(string))]
        [XmlElement("CPF", typeof(string))]
        [XmlChoiceIdentifier("ItemElementName")]
        public string Item { get; set; }
        [XmlIgnore]
        public ItemChoiceType ItemElementName { get; set; }
        public string xNome { get; set; }
        public string xFant { get; set; }
        public TEnderEmi enderEmit { get; set; }
        public string IE { get; set; }
        public string IM { get; set; }
    }
}
