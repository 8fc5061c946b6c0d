/*
 * Carries an invoice recipient's identity and address as plain strings: name, CNPJ/CPF, state
 * registration, street, number, complement, district, postal code, municipality code and name, and
 * state abbreviation.
 */
namespace DataTransfer.DTO
{
    public class DestinatarioDeNotaFiscalDTO
    {
        public string Bairro { get; set; }
        public string Cep { get; set; }
        public string CnpjCpf { get; set; }
        public string CodigoDoMunicipio { get; set; }
        public string Complemento { get; set; }
        public string InscricaoEstadual { get; set; }
        public string Logradouro { get; set; }
        public string Nome { get; set; }
        public string NomeDoMunicipio { get; set; }
        public string Numero { get; set; }
        public string SiglaDoEstado { get; set; }
    }
}
