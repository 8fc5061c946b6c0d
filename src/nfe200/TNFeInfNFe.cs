/*
 * The XML-serialized infNFe root element, which cannot be nil and exposes the emit and dest child
 * elements in the NFe namespace.
 */
using System.Xml.Serialization;

namespace nfe200
{
    [XmlType(Namespace = "http://www.portalfiscal.inf.br/nfe")]
    [XmlRoot("infNFe", Namespace = "http://www.portalfiscal.inf.br/nfe", IsNullable = false)]
    public class TNFeInfNFe
    {
        public TNFeInfNFeEmit emit { get; set; }
        public TNFeInfNFeDest dest { get; set; }
    }
}
