/*
 * Maps the issuer block of a parsed NF-e into an EmitenteDeNotaFiscalDTO, choosing one of three
 * schema-specific overloads by the exact runtime type of the info object. Every overload copies
 * the same fields from emit and emit.enderEmit. It upper-cases name and address text, truncates
 * neighbourhood, complement and number, and formats the phone with a new FormatadorDeTelefone on
 * each call.
 */
using DataTransfer.DTO;
using Infra;
using Infra.TypeExtension;
using System;

namespace Domain.Compras
{
    public class EmitenteDeNotaFiscalFactory
    {
        public EmitenteDeNotaFiscalDTO CriaEmitente(object nfe)
        {
            // Uses the same dispatch as the recipient factory. Types must match exactly, GetType
            // fails on a null nfe, and any other type throws with its full name in the message.
            Type tipo = nfe.GetType();

            if (tipo == typeof(nfe200.TNFeInfNFe))
                return criaEmitente(nfe as nfe200.TNFeInfNFe);
            else if (tipo == typeof(nfe310.TNFeInfNFe))
                return criaEmitente(nfe as nfe310.TNFeInfNFe);
            else if (tipo == typeof(nfe400.TNFeInfNFe))
                return criaEmitente(nfe as nfe400.TNFeInfNFe);
            else
                throw new Exception(string.Format("XML versão {0} não suportada!", tipo));
        }

        private EmitenteDeNotaFiscalDTO criaEmitente(nfe200.TNFeInfNFe nfe)
        {
            // Optional text (neighbourhood, complement, street and trade name) uses ?. so an
            // absent value stays null. Name and municipality are dereferenced directly and must be
            // non-null. ToUpper follows the current culture.
            return new EmitenteDeNotaFiscalDTO
            {
                Bairro = nfe.emit.enderEmit.xBairro?.Truncate(40)?.ToUpper(),
                Cep = nfe.emit.enderEmit.CEP,
                CnpjCpf = nfe.emit.Item,
                CodigoDoMunicipio = nfe.emit.enderEmit.cMun,
                Complemento = nfe.emit.enderEmit.xCpl?.Truncate(40)?.ToUpper(),
                Logradouro = nfe.emit.enderEmit.xLgr?.ToUpper(),
                Nome = nfe.emit.xNome.ToUpper(),
                NomeFantasia = nfe.emit.xFant?.ToUpper(),
                NomeDoMunicipio = nfe.emit.enderEmit.xMun.ToUpper(),
                Numero = nfe.emit.enderEmit.nro.Truncate(10),
                SiglaDoEstado = nfe.emit.enderEmit.UF.ToString().ToUpper(),
                Telefone = new Infra.Service.FormatadorDeTelefone().Formata(nfe.emit.enderEmit.fone),
                InscricaoEstadual = nfe.emit.IE,
                InscricaoMunicipal = nfe.emit.IM
            };
        }

        private EmitenteDeNotaFiscalDTO criaEmitente(nfe310.TNFeInfNFe nfe)
        {
            // Truncation comes before upper-casing: a long bairro passes through Truncate(40)
            // first and the result is then upper-cased. CEP, CNPJ/CPF, IE and IM are copied
            // unchanged.
            return new EmitenteDeNotaFiscalDTO
            {
                Bairro = nfe.emit.enderEmit.xBairro?.Truncate(40)?.ToUpper(),
                Cep = nfe.emit.enderEmit.CEP,
                CnpjCpf = nfe.emit.Item,
                CodigoDoMunicipio = nfe.emit.enderEmit.cMun,
                Complemento = nfe.emit.enderEmit.xCpl?.Truncate(40)?.ToUpper(),
                Logradouro = nfe.emit.enderEmit.xLgr?.ToUpper(),
                Nome = nfe.emit.xNome.ToUpper(),
                NomeFantasia = nfe.emit.xFant?.ToUpper(),
                NomeDoMunicipio = nfe.emit.enderEmit.xMun.ToUpper(),
                Numero = nfe.emit.enderEmit.nro.Truncate(10),
                SiglaDoEstado = nfe.emit.enderEmit.UF.ToString().ToUpper(),
                Telefone = new Infra.Service.FormatadorDeTelefone().Formata(nfe.emit.enderEmit.fone),
                InscricaoEstadual = nfe.emit.IE,
                InscricaoMunicipal = nfe.emit.IM
            };
        }

        private EmitenteDeNotaFiscalDTO criaEmitente(nfe400.TNFeInfNFe nfe)
        {
            // Kept field-for-field equal to the two older-schema overloads, so any mapping change
            // must be made in all three.
            return new EmitenteDeNotaFiscalDTO
            {
                Bairro = nfe.emit.enderEmit.xBairro?.Truncate(40)?.ToUpper(),
                Cep = nfe.emit.enderEmit.CEP,
                CnpjCpf = nfe.emit.Item,
                CodigoDoMunicipio = nfe.emit.enderEmit.cMun,
                Complemento = nfe.emit.enderEmit.xCpl?.Truncate(40)?.ToUpper(),
                Logradouro = nfe.emit.enderEmit.xLgr?.ToUpper(),
                Nome = nfe.emit.xNome.ToUpper(),
                NomeFantasia = nfe.emit.xFant?.ToUpper(),
                NomeDoMunicipio = nfe.emit.enderEmit.xMun.ToUpper(),
                Numero = nfe.emit.enderEmit.nro.Truncate(10),
                SiglaDoEstado = nfe.emit.enderEmit.UF.ToString().ToUpper(),
                Telefone = new Infra.Service.FormatadorDeTelefone().Formata(nfe.emit.enderEmit.fone),
                InscricaoEstadual = nfe.emit.IE,
                InscricaoMunicipal = nfe.emit.IM
            };
        }
    }
}
