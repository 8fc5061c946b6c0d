/*
 * An XML-serializable enum with two choices, CNPJ and CPF, left out of the generated schema.
 */
using System.Xml.Serialization;

namespace nfe200
{
    [XmlType(Namespace = "http://www.portalfiscal.inf.br/nfe", IncludeInSchema = false)]
    public enum ItemChoiceType
    {
        CNPJ,
        CPF
    }
}
