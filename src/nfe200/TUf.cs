/*
 * Lists the state codes accepted by TEndereco.UF; XmlSerializer writes each member by its name,
 * and EX is the one member that TUfEmi lacks.
 */
using System.Xml.Serialization;

namespace nfe200
{
    [XmlType(Namespace = "http://www.portalfiscal.inf.br/nfe")]
    public enum TUf
    {
        AC,
        AL,
        AM,
        AP,
        BA,
        CE,
        DF,
        ES,
        GO,
        MA,
        MG,
        MS,
        MT,
        PA,
        PB,
        PE,
        PI,
        PR,
        RJ,
        RN,
        RO,
        RR,
        RS,
        SC,
        SE,
        SP,
        TO,
        EX
    }
}
