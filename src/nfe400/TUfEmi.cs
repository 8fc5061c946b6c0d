/*
 * Lists the state codes accepted by TEnderEmi.UF, written by member name; it matches TUf without
 * EX, so TEnderEmi cannot carry that value.
 */
using System.Xml.Serialization;

namespace nfe400
{
    [XmlType(Namespace = "http://www.portalfiscal.inf.br/nfe")]
    public enum TUfEmi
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
        TO
    }
}
