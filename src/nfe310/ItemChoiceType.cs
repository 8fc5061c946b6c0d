/*
 * A two-member CNPJ/CPF choice enum for nfe310, hidden from schema generation.
 */
using System.Xml.Serialization;

namespace nfe310
{
    [XmlType(Namespace = "http://www.portalfiscal.inf.br/nfe", IncludeInSchema = false)]
    public enum ItemChoiceType
    {
        CNPJ,
        CPF
    }
}
