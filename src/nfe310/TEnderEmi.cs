/*
 * Maps the address held in TNFeInfNFeEmit.enderEmit for XmlSerializer in the NF-e XML namespace;
 * each property is written as a child element of the same name, and UF only takes TUfEmi values.
 */
using System.Xml.Serialization;

namespace nfe310
{
    [XmlType(Namespace = "http://www.portalfiscal.inf.br/nfe")]
    public class TEnderEmi
    {
        public string xLgr { get; set; }
        public string nro { get; set; }
        public string xCpl { get; set; }
        public string xBairro { get; set; }
        public string cMun { get; set; }
        public string xMun { get; set; }
        public TUfEmi UF { get; set; }
        public string CEP { get; set; }
        public string fone { get; set; }
    }
}
