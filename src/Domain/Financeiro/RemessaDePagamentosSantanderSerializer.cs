/*
 * Turns a RemessaDePagamentosDTO into the text of a fixed-width payment remittance file, one
 * record per line, by concatenating each field formatted to its column width. Serializa stores the
 * DTO in a field, then calls the writers in a fixed order: file header, own-bank deposit lot, TED
 * lot, Pix lot with key, Pix lot without key, the lots of titles, and the file trailer. Each
 * writer appends its lines to one shared StringBuilder. Every lot is written as a lot header, its
 * detail segments and a lot trailer. Monetary values pass through decimalParaInteiro so they are
 * written as whole cents.
 */
using DataTransfer.DTO;
using Infra.TypeExtension;
using System;
using System.Text;

namespace Domain.Financeiro
{
    public class RemessaDePagamentosSantanderSerializer
    {
        /// <summary>
        /// Collects every line of the output and is never cleared, so Serializa returns whatever an
        /// earlier call on the same instance appended, followed by the new lines.
        /// </summary>
        private readonly StringBuilder builder = new StringBuilder();
        /// <summary>
        /// Assigned by Serializa before any writer runs; every private writer reads its header,
        /// lots and trailer from here, so none of them can run before Serializa sets it.
        /// </summary>
        RemessaDePagamentosDTO remessa;

        /// <summary>
        /// Returns the whole file as one string, each record ending with the newline that
        /// AppendLine adds. Cabecalho, Rodape and LotesDeTitulos are read without null checks, so
        /// they must be present, while the four transfer lots are optional and skipped when null.
        /// The counts and totals written in the trailers are copied from the DTO, not computed
        /// here, so the caller must supply values that match what is written.
        /// </summary>
        public string Serializa(RemessaDePagamentosDTO pRemessa)
        {
            this.remessa = pRemessa;
            this.serializaCabecalhoDoArquivo();

            // The own-bank deposit lot and the TED lot share one DTO type and one writer; only the
            // lot passed in differs.
            if (this.remessa.LoteDeDepositosProprioBanco != null)
            {
                this.serializaDepositos(this.remessa.LoteDeDepositosProprioBanco);
            }

            if (this.remessa.LoteDeTed != null)
            {
                this.serializaDepositos(this.remessa.LoteDeTed);
            }

            if (this.remessa.LoteDePixComChave != null)
            {
                // The Pix writers take no argument and read their lot straight from the remessa
                // field, unlike serializaDepositos.
                this.serializaTransferenciasPixComChave();
            }

            if (this.remessa.LoteDePixSemChave != null)
            {
                this.serializaTransferenciasPixSemChave();
            }

            // Title lots come after all transfer lots; an empty LotesDeTitulos writes nothing
            // here.
            this.serializaTitulos();

            // Written last so that it follows every lot; its lot and record counts come from
            // remessa.Rodape.
            this.serializaRodapeDoArquivo();

            return this.builder.ToString();
        }

        /// <summary>
        /// Writes the single file header record. The zeros in a numeric format set the minimum
        /// digit count, so CodigoDoLote 0 with "0000" gives "0000" and bank 33 with "000" gives
        /// "033". Counting the fixed widths, the line totals 240 characters when
        /// DigitoVerificadorDaConta is one character and both names fit in 30.
        /// </summary>
        private void serializaCabecalhoDoArquivo()
        {
            string linha = string.Empty;
            linha += this.remessa.Cabecalho.CodigoDoBanco.ToString("000");
            linha += this.remessa.Cabecalho.CodigoDoLote.ToString("0000");
            linha += this.remessa.Cabecalho.TipoDeRegistro.ToString("0");
            linha += new string(' ', 9);
            linha += this.remessa.Cabecalho.TipoDeInscricaoDaEmpresa.ToString("0");
            // Left-padded with zeros to 14 characters; a longer value stays whole and shifts every
            // later field to the right.
            linha += this.remessa.Cabecalho.InscricaoDaEmpresa.PadLeft(14, '0');
            // Twenty-character agreement block: the bank code in four digits (33 becomes "0033",
            // one digit wider than the code at the start of the line), the agency in four digits,
            // and the convenio left-padded with zeros to 12. This block is always built from the
            // file header, and every lot header repeats it.
            linha += $"{remessa.Cabecalho.CodigoDoBanco:0000}{remessa.Cabecalho.CodigoDaAgencia:0000}{remessa.Cabecalho.CodigoDoConvenio.PadLeft(12, '0')}";
            linha += this.remessa.Cabecalho.CodigoDaAgencia.ToString("00000");
            linha += new string(' ', 1);
            linha += this.remessa.Cabecalho.NumeroDaContaCorrente.ToString("000000000000");
            linha += this.remessa.Cabecalho.DigitoVerificadorDaConta;
            linha += new string(' ', 1);
            // PadRight only lengthens, so a company or bank name over 30 characters is written
            // whole and moves the rest of the line.
            linha += this.remessa.Cabecalho.NomeDaEmpresa.PadRight(30);
            linha += this.remessa.Cabecalho.NomeDoBanco.PadRight(30);
            linha += new string(' ', 10);
            linha += this.remessa.Cabecalho.CodigoRemessaRetorno.ToString("0");
            // Date and time of generation both come from DataEHoraDaGeracao, as day-month-year and
            // as 24-hour hour-minute-second, with no separators.
            linha += this.remessa.Cabecalho.DataEHoraDaGeracao.ToString("ddMMyyyy");
            linha += this.remessa.Cabecalho.DataEHoraDaGeracao.ToString("HHmmss");
            linha += this.remessa.Cabecalho.NumeroDoArquivo.ToString("000000");
            linha += this.remessa.Cabecalho.VersaoDoLayout.ToString("000");
            linha += this.remessa.Cabecalho.DensidadeDeGravacao.ToString("00000");
            linha += new string(' ', 20); // USO RESERVADO DO BANCO
            linha += new string(' ', 20); // USO RESERVADO DA EMPRESA
            linha += new string(' ', 19); // UTILIZAÇÃO EXCLUSIVA PARA LAYOUT DO SISTEMA DE COBRANÇA
            linha += new string(' ', 10); // USO RESERVADO PARA IMPORTAÇÃO
            this.builder.AppendLine(linha);
        }

        /// <summary>
        /// Writes one deposit-style lot: the lot header, one detail record per entry of
        /// lote.Depositos, and the lot trailer. Both the own-bank deposit lot and the TED lot use
        /// it, so a layout change here affects both. lote.Depositos must not be null; an empty list
        /// produces only the header and the trailer.
        /// </summary>
        private void serializaDepositos(RemessaDePagamentosDTO.LoteDeDepositos lote)
        {
            string linha = string.Empty;
            linha += lote.Cabecalho.CodigoDoBanco.ToString("000");
            linha += lote.Cabecalho.CodigoDoLote.ToString("0000");
            linha += lote.Cabecalho.TipoDeRegistro.ToString("0");
            linha += "C"; // Conta Corrente
            linha += lote.Cabecalho.TipoDePagamento.ToString("00");
            linha += lote.Cabecalho.FormaDePagamento.ToString("00");
            linha += lote.Cabecalho.VersaoDoLayout.ToString("000");
            linha += new string(' ', 1);
            linha += lote.Cabecalho.TipoDeInscricaoDaEmpresa.ToString("0");
            linha += lote.Cabecalho.InscricaoDaEmpresa.PadLeft(14, '0');
            // Taken from the file header, not from this lot, so all lots carry the same bank,
            // agency and convenio in this block.
            linha += $"{remessa.Cabecalho.CodigoDoBanco:0000}{remessa.Cabecalho.CodigoDaAgencia:0000}{remessa.Cabecalho.CodigoDoConvenio.PadLeft(12, '0')}";
            linha += lote.Cabecalho.CodigoDaAgencia.ToString("00000");
            linha += new string(' ', 1);
            linha += lote.Cabecalho.NumeroDaContaCorrente.ToString("000000000000");
            linha += lote.Cabecalho.DigitoVerificadorDaConta;
            linha += new string(' ', 1);
            linha += lote.Cabecalho.NomeDaEmpresa.PadRight(30); // Nome do Titular
            linha += new string(' ', 40); // Mensagem 1
            linha += lote.Cabecalho.EnderecoDaEmpresa.PadRight(30);
            linha += lote.Cabecalho.NumeroDoLocal.ToString("00000");
            linha += lote.Cabecalho.ComplementoDoEndereco.PadRight(15);
            linha += lote.Cabecalho.NomeDaCidade.PadRight(20);
            // The CEP is written as eight digits, so 1234567 becomes "01234567".
            linha += lote.Cabecalho.Cep.ToString("00000000");
            // SiglaDoEstado is written without padding; with a two-letter state and a
            // one-character account digit, the lot header comes to 240 characters.
            linha += lote.Cabecalho.SiglaDoEstado;
            linha += new string(' ', 8); // Indicador Forma Pagto (utilizado nos serviços cheque e projud)
            linha += new string(' ', 10); // Uso Exclusivo do Sistema de Pagamentos (PGTO)
            this.builder.AppendLine(linha);

            // Record numbers inside this lot are produced here, starting at 1 for the first
            // deposit and restarting for each lot; the DTO is not consulted for them, unlike in
            // the Pix writers.
            int numeroDoRegistro = 0;
            foreach (var transferencia in lote.Depositos)
            {
                numeroDoRegistro++;
                linha = string.Empty;
                linha += transferencia.SegmentoA.CodigoDoBanco.ToString("000");
                linha += transferencia.SegmentoA.CodigoDoLote.ToString("0000");
                linha += transferencia.SegmentoA.TipoDeRegistro.ToString("0");
                linha += numeroDoRegistro.ToString("00000");
                linha += transferencia.SegmentoA.Segmento;
                linha += transferencia.SegmentoA.TipoDeMovimento.ToString("0");
                linha += transferencia.SegmentoA.CodigoDaInstrucao.ToString("00");
                linha += transferencia.SegmentoA.CodigoDaCamaraCentralizadora.ToString("000");
                linha += transferencia.SegmentoA.CodigoDoBancoFavorecido.ToString("000");
                linha += transferencia.SegmentoA.CodigoDaAgenciaFavorecida.ToString("00000");
                linha += new string(' ', 1);
                linha += transferencia.SegmentoA.NumeroDaContaFavorecida.ToString("000000000000");
                linha += transferencia.SegmentoA.DigitoVerificadorDaContaFavorecida;
                linha += new string(' ', 1);
                // PadRight never shortens a string, so the name goes through Truncate(30) before
                // it is padded to 30; the document number on the next line is only padded.
                linha += transferencia.SegmentoA.NomeDoFavorecido.Truncate(30).PadRight(30);
                linha += transferencia.SegmentoA.NumeroDoDocumentoDoPagador.PadRight(20);
                linha += transferencia.SegmentoA.DataDePagamento.ToString("ddMMyyyy");
                linha += transferencia.SegmentoA.TipoDeMoeda;
                // Formatted directly to 15 digits, not scaled to cents like the payment amount on
                // the next line.
                linha += transferencia.SegmentoA.QuantidadeDeMoeda.ToString("000000000000000");
                // The amount is written in cents, so 1234.56 becomes 123456 and then
                // "000000000123456". The format sets a minimum of 15 digits, not a maximum.
                linha += decimalParaInteiro(transferencia.SegmentoA.ValorDoPagamento).ToString("000000000000000");
                linha += new string(' ', 20);
                // Fields the DTO does not supply are filled with constants: zeros for numeric
                // fields and blanks for text fields, each sized to its column.
                linha += "0".PadLeft(8, '0');
                linha += "0".PadLeft(15, '0');
                linha += new string(' ', 40);
                linha += new string(' ', 2);
                linha += transferencia.SegmentoA.CodigoDaFinalidade.ToString("00000");
                linha += transferencia.SegmentoA.CodigoDaFinalidadeComplementar;
                linha += new string(' ', 3);
                linha += transferencia.SegmentoA.AvisoAoFavorecido.ToString("0");
                // This lot's detail line ends with ten zeros, while the Pix detail lines end with
                // ten blanks.
                linha += "0".PadLeft(10, '0');
                this.builder.AppendLine(linha);
            }

            // Lot trailer. QuantidadeDeRegistros and ValorDosPagamentos are copied from
            // lote.Rodape, not counted or summed from the deposits written above, so the caller
            // keeps them in agreement. The widths add up to 3+4+1+9+6+18+18+6+165+10 = 240.
            linha = string.Empty;
            linha += lote.Rodape.CodigoDoBanco.ToString("000");
            linha += lote.Rodape.CodigoDoLote.ToString("0000");
            linha += lote.Rodape.TipoDeRegistro.ToString("0");
            linha += new string(' ', 9);
            linha += lote.Rodape.QuantidadeDeRegistros.ToString("000000");
            // The lot total in cents takes 18 digits, three more than each detail amount.
            linha += decimalParaInteiro(lote.Rodape.ValorDosPagamentos).ToString("000000000000000000");
            linha += "0".PadLeft(18, '0');
            linha += "0".PadLeft(6, '0');
            linha += new string(' ', 165);
            linha += new string(' ', 10);
            this.builder.AppendLine(linha);
        }

        /// <summary>
        /// Writes the Pix lot with key from remessa.LoteDePixComChave: the lot header, then a
        /// segment A line followed by its segment B line for each transfer, then the lot trailer.
        /// Record numbers come from each segment's NumeroDoRegistro and nothing here counts them,
        /// so the caller must number the A and B lines in sequence.
        /// </summary>
        private void serializaTransferenciasPixComChave()
        {
            string linha = string.Empty;
            linha += remessa.LoteDePixComChave.Cabecalho.CodigoDoBanco.ToString("000");
            linha += remessa.LoteDePixComChave.Cabecalho.CodigoDoLote.ToString("0000");
            linha += remessa.LoteDePixComChave.Cabecalho.TipoDeRegistro.ToString("0");
            linha += "C"; // Conta Corrente
            linha += remessa.LoteDePixComChave.Cabecalho.TipoDePagamento.ToString("00");
            linha += remessa.LoteDePixComChave.Cabecalho.FormaDePagamento.ToString("00");
            linha += remessa.LoteDePixComChave.Cabecalho.VersaoDoLayout.ToString("000");
            linha += new string(' ', 1);
            linha += remessa.LoteDePixComChave.Cabecalho.TipoDeInscricaoDaEmpresa.ToString("0");
            linha += remessa.LoteDePixComChave.Cabecalho.InscricaoDaEmpresa.PadLeft(14, '0');
            linha += $"{remessa.Cabecalho.CodigoDoBanco:0000}{remessa.Cabecalho.CodigoDaAgencia:0000}{remessa.Cabecalho.CodigoDoConvenio.PadLeft(12, '0')}";
            linha += remessa.LoteDePixComChave.Cabecalho.CodigoDaAgencia.ToString("00000");
            linha += new string(' ', 1);
            linha += remessa.LoteDePixComChave.Cabecalho.NumeroDaContaCorrente.ToString("000000000000");
            linha += remessa.LoteDePixComChave.Cabecalho.DigitoVerificadorDaConta;
            linha += new string(' ', 1);
            linha += remessa.LoteDePixComChave.Cabecalho.NomeDaEmpresa.PadRight(30); // Nome do Titular
            linha += new string(' ', 40); // Mensagem 1
            linha += remessa.LoteDePixComChave.Cabecalho.EnderecoDaEmpresa.PadRight(30);
            linha += remessa.LoteDePixComChave.Cabecalho.NumeroDoLocal.ToString("00000");
            linha += remessa.LoteDePixComChave.Cabecalho.ComplementoDoEndereco.PadRight(15);
            linha += remessa.LoteDePixComChave.Cabecalho.NomeDaCidade.PadRight(20);
            linha += remessa.LoteDePixComChave.Cabecalho.Cep.ToString("00000000");
            linha += remessa.LoteDePixComChave.Cabecalho.SiglaDoEstado;
            linha += new string(' ', 8); // Indicador Forma Pagto (utilizado nos serviços cheque e projud)
            linha += new string(' ', 10); // Uso Exclusivo do Sistema de Pagamentos (PGTO)
            this.builder.AppendLine(linha);

            // Transferencias must be non-null, and each element needs both SegmentoA and
            // SegmentoB, since both are read unconditionally.
            foreach (var transferencia in remessa.LoteDePixComChave.Transferencias)
            {
                linha = string.Empty;
                linha += transferencia.SegmentoA.CodigoDoBanco.ToString("000");
                linha += transferencia.SegmentoA.CodigoDoLote.ToString("0000");
                linha += transferencia.SegmentoA.TipoDeRegistro.ToString("0");
                // The sequence number comes from the DTO here, not from a local counter as in
                // serializaDepositos.
                linha += transferencia.SegmentoA.NumeroDoRegistro.ToString("00000");
                linha += transferencia.SegmentoA.Segmento;
                linha += transferencia.SegmentoA.TipoDeMovimento.ToString("0");
                linha += transferencia.SegmentoA.CodigoDaInstrucao.ToString("00");
                linha += transferencia.SegmentoA.CodigoDaCamaraCentralizadora.ToString("000");
                linha += transferencia.SegmentoA.CodigoDoBancoFavorecido.ToString("000"); //  precisa ser código do Banco Santander e código da câmara centralizadora = 009, mas se o Banco for diferente de Santander tem que ser o código da Câmara de Compensação do Banco Favorecido
                linha += new string('0', 5); // preencher com zero se o campo Banco Favorecido preenchimento abaixo diferente de Santander, caso contrário preencher o código da agência beneficiária
                linha += new string(' ', 1);  // brancos se a modalidade for 10 ou 11 (crédito em conta) - pagto via crédito em conta
                linha += new string('0', 12); // preencher com zero se o campo Banco Favorecido preenchimento abaixo diferente de Santander, caso contrário preencher com código da conta beneficiária
                linha += new string(' ', 1); // brancos se a modalidade for 10 ou 11 (crédito em conta) - pagto via crédito em conta
                linha += new string(' ', 1); // brancos se a modalidade for 10 ou 11 (crédito em conta) - pagto via crédito em conta
                linha += transferencia.SegmentoA.NomeDoFavorecido.Truncate(30).PadRight(30);
                linha += transferencia.SegmentoA.NumeroDoDocumentoDoPagador.PadRight(20);
                linha += transferencia.SegmentoA.DataDePagamento.ToString("ddMMyyyy");
                linha += transferencia.SegmentoA.TipoDeMoeda;
                linha += transferencia.SegmentoA.QuantidadeDeMoeda.ToString("000000000000000");
                // The amount goes through decimalParaInteiro, so 50 becomes 5000 cents, written as
                // "000000000005000".
                linha += decimalParaInteiro(transferencia.SegmentoA.ValorDoPagamento).ToString("000000000000000");
                linha += new string(' ', 20);
                linha += "0".PadLeft(8, '0');
                linha += "0".PadLeft(15, '0');
                linha += new string(' ', 40);
                linha += new string(' ', 2);
                linha += transferencia.SegmentoA.CodigoDaFinalidade.ToString("00000");
                linha += transferencia.SegmentoA.CodigoDaFinalidadeComplementar;
                linha += new string(' ', 3);
                linha += transferencia.SegmentoA.AvisoAoFavorecido.ToString("0");
                linha += new string(' ', 10); // Uso Exclusivo de FEBRABAN/CNAB
                this.builder.AppendLine(linha);

                // Segment B of the same transfer follows its segment A immediately and carries the
                // key type, the payee's registration and the Pix key.
                linha = string.Empty;
                linha += transferencia.SegmentoB.CodigoDoBanco.ToString("000");
                linha += transferencia.SegmentoB.CodigoDoLote.ToString("0000");
                linha += transferencia.SegmentoB.TipoDeRegistro.ToString("0");
                linha += transferencia.SegmentoB.NumeroDoRegistro.ToString("00000");
                linha += transferencia.SegmentoB.Segmento;
                // Written without padding. The fixed parts of this line take 236 characters, so
                // with a one-character segment code, a two-character key type and a one-digit
                // registration type the line reaches 240.
                linha += transferencia.SegmentoB.TipoDeChave;
                linha += new string(' ', 1);
                // Plain ToString applies no zero padding, unlike the "0" format used for the
                // company's registration type in the headers.
                linha += transferencia.SegmentoB.TipoDeInscricaoDoFavorecido.ToString();
                linha += transferencia.SegmentoB.InscricaoDoFavorecido.PadLeft(14, '0');
                linha += new string(' ', 35);
                linha += new string(' ', 60);
                // Padded with blanks to 99 characters; a longer key is not cut and widens the
                // line.
                linha += transferencia.SegmentoB.ChavePix.PadRight(99, ' ');
                linha += new string(' ', 6);
                linha += new string(' ', 8); // Uso Exclusivo FEBRABAN/CNAB
                this.builder.AppendLine(linha);
            }

            // Same trailer layout as in serializaDepositos, again with the count and the total
            // taken from the DTO.
            linha = string.Empty;
            linha += remessa.LoteDePixComChave.Rodape.CodigoDoBanco.ToString("000");
            linha += remessa.LoteDePixComChave.Rodape.CodigoDoLote.ToString("0000");
            linha += remessa.LoteDePixComChave.Rodape.TipoDeRegistro.ToString("0");
            linha += new string(' ', 9);
            linha += remessa.LoteDePixComChave.Rodape.QuantidadeDeRegistros.ToString("000000");
            linha += decimalParaInteiro(remessa.LoteDePixComChave.Rodape.ValorDosPagamentos).ToString("000000000000000000");
            linha += "0".PadLeft(18, '0');
            linha += "0".PadLeft(6, '0');
            linha += new string(' ', 165);
            linha += new string(' ', 10);
            this.builder.AppendLine(linha);
        }

        /// <summary>
        /// Writes the Pix lot without key with the same structure as
        /// serializaTransferenciasPixComChave. Segment A here carries the payee's bank, agency and
        /// account from the DTO, and after the account digit it writes
        /// DigitoVerificadorDaAgenciaContaFavorecida instead of a fixed blank.
        /// </summary>
        private void serializaTransferenciasPixSemChave()
        {
            string linha = string.Empty;
            linha += remessa.LoteDePixSemChave.Cabecalho.CodigoDoBanco.ToString("000");
            linha += remessa.LoteDePixSemChave.Cabecalho.CodigoDoLote.ToString("0000");
            linha += remessa.LoteDePixSemChave.Cabecalho.TipoDeRegistro.ToString("0");
            linha += "C"; // Conta Corrente
            linha += remessa.LoteDePixSemChave.Cabecalho.TipoDePagamento.ToString("00");
            linha += remessa.LoteDePixSemChave.Cabecalho.FormaDePagamento.ToString("00");
            linha += remessa.LoteDePixSemChave.Cabecalho.VersaoDoLayout.ToString("000");
            linha += new string(' ', 1);
            linha += remessa.LoteDePixSemChave.Cabecalho.TipoDeInscricaoDaEmpresa.ToString("0");
            linha += remessa.LoteDePixSemChave.Cabecalho.InscricaoDaEmpresa.PadLeft(14, '0');
            linha += $"{remessa.Cabecalho.CodigoDoBanco:0000}{remessa.Cabecalho.CodigoDaAgencia:0000}{remessa.Cabecalho.CodigoDoConvenio.PadLeft(12, '0')}";
            linha += remessa.LoteDePixSemChave.Cabecalho.CodigoDaAgencia.ToString("00000");
            linha += new string(' ', 1);
            linha += remessa.LoteDePixSemChave.Cabecalho.NumeroDaContaCorrente.ToString("000000000000");
            linha += remessa.LoteDePixSemChave.Cabecalho.DigitoVerificadorDaConta;
            linha += new string(' ', 1);
            linha += remessa.LoteDePixSemChave.Cabecalho.NomeDaEmpresa.PadRight(30); // Nome do Titular
            linha += new string(' ', 40); // Mensagem 1
            linha += remessa.LoteDePixSemChave.Cabecalho.EnderecoDaEmpresa.PadRight(30);
            linha += remessa.LoteDePixSemChave.Cabecalho.NumeroDoLocal.ToString("00000");
            linha += remessa.LoteDePixSemChave.Cabecalho.ComplementoDoEndereco.PadRight(15);
            linha += remessa.LoteDePixSemChave.Cabecalho.NomeDaCidade.PadRight(20);
            linha += remessa.LoteDePixSemChave.Cabecalho.Cep.ToString("00000000");
            linha += remessa.LoteDePixSemChave.Cabecalho.SiglaDoEstado;
            linha += new string(' ', 8); // Indicador Forma Pagto (utilizado nos serviços cheque e projud)
            linha += new string(' ', 10); // Uso Exclusivo do Sistema de Pagamentos (PGTO)
            this.builder.AppendLine(linha);

            // Each transfer writes two lines, A then B, so a lot with two transfers has six lines:
            // header, A, B, A, B and trailer.
            foreach (var transferencia in remessa.LoteDePixSemChave.Transferencias)
            {
                linha = string.Empty;
                linha += transferencia.SegmentoA.CodigoDoBanco.ToString("000");
                linha += transferencia.SegmentoA.CodigoDoLote.ToString("0000");
                linha += transferencia.SegmentoA.TipoDeRegistro.ToString("0");
                linha += transferencia.SegmentoA.NumeroDoRegistro.ToString("00000");
                linha += transferencia.SegmentoA.Segmento;
                linha += transferencia.SegmentoA.TipoDeMovimento.ToString("0");
                linha += transferencia.SegmentoA.CodigoDaInstrucao.ToString("00");
                linha += transferencia.SegmentoA.CodigoDaCamaraCentralizadora.ToString("000");
                linha += transferencia.SegmentoA.CodigoDoBancoFavorecido.ToString("000");
                // Agency and account are taken from the DTO and padded to 5 and 12 digits, instead
                // of the fixed zeros of the keyed Pix lot.
                linha += transferencia.SegmentoA.CodigoDaAgenciaFavorecida.ToString("00000");
                linha += new string(' ', 1);
                linha += transferencia.SegmentoA.NumeroDaContaFavorecida.ToString("000000000000");
                linha += transferencia.SegmentoA.DigitoVerificadorDaContaFavorecida;
                linha += transferencia.SegmentoA.DigitoVerificadorDaAgenciaContaFavorecida; // brancos se a modalidade for 10 ou 11 (crédito em conta) - pagto via crédito em conta
                linha += transferencia.SegmentoA.NomeDoFavorecido.Truncate(30).PadRight(30);
                linha += transferencia.SegmentoA.NumeroDoDocumentoDoPagador.PadRight(20);
                linha += transferencia.SegmentoA.DataDePagamento.ToString("ddMMyyyy");
                linha += transferencia.SegmentoA.TipoDeMoeda;
                linha += transferencia.SegmentoA.QuantidadeDeMoeda.ToString("000000000000000");
                linha += decimalParaInteiro(transferencia.SegmentoA.ValorDoPagamento).ToString("000000000000000");
                linha += new string(' ', 20);
                linha += "0".PadLeft(8, '0');
                linha += "0".PadLeft(15, '0');
                linha += new string(' ', 40);
                linha += new string(' ', 2);
                linha += transferencia.SegmentoA.CodigoDaFinalidade.ToString("00000");
                linha += transferencia.SegmentoA.CodigoDaFinalidadeComplementar;
                linha += new string(' ', 3);
                linha += transferencia.SegmentoA.AvisoAoFavorecido.ToString("0");
                linha += new string(' ', 10); // Uso Exclusivo de FEBRABAN/CNAB
                this.builder.AppendLine(linha);

                linha = string.Empty;
                linha += transferencia.SegmentoB.CodigoDoBanco.ToString("000");
                linha += transferencia.SegmentoB.CodigoDoLote.ToString("0000");
                linha += transferencia.SegmentoB.TipoDeRegistro.ToString("0");
                linha += transferencia.SegmentoB.NumeroDoRegistro.ToString("00000");
                linha += transferencia.SegmentoB.Segmento;
                linha += transferencia.SegmentoB.TipoDeChave;
                linha += new string(' ', 1);
                linha += transferencia.SegmentoB.TipoDeInscricaoDoFavorecido.ToString();
                linha += transferencia.SegmentoB.InscricaoDoFavorecido.PadLeft(14, '0');
                linha += new string(' ', 35);
                linha += new string(' ', 60);
                // ChavePix is read here as well and must be non-null, since PadRight is called on
                // it.
                linha += transferencia.SegmentoB.ChavePix.PadRight(99, ' ');
                linha += new string(' ', 6);
                linha += new string(' ', 8); // Uso Exclusivo FEBRABAN/CNAB
                this.builder.AppendLine(linha);
            }

            // Lot trailer with the same layout as the other transfer lots.
            linha = string.Empty;
            linha += remessa.LoteDePixSemChave.Rodape.CodigoDoBanco.ToString("000");
            linha += remessa.LoteDePixSemChave.Rodape.CodigoDoLote.ToString("0000");
            linha += remessa.LoteDePixSemChave.Rodape.TipoDeRegistro.ToString("0");
            linha += new string(' ', 9);
            linha += remessa.LoteDePixSemChave.Rodape.QuantidadeDeRegistros.ToString("000000");
            linha += decimalParaInteiro(remessa.LoteDePixSemChave.Rodape.ValorDosPagamentos).ToString("000000000000000000");
            linha += "0".PadLeft(18, '0');
            linha += "0".PadLeft(6, '0');
            linha += new string(' ', 165);
            linha += new string(' ', 10);
            this.builder.AppendLine(linha);
        }

        /// <summary>
        /// Writes one block per element of LotesDeTitulos, each with its own header and trailer.
        /// Each title produces two detail lines, and the lot's record counter starts at 1 and
        /// advances once per line, so two titles are numbered 1, 2, 3 and 4.
        /// </summary>
        private void serializaTitulos()
        {
            foreach (var lote in this.remessa.LotesDeTitulos)
            {
                string linha = string.Empty;
                linha += lote.Cabecalho.CodigoDoBanco.ToString("000");
                linha += lote.Cabecalho.CodigoDoLote.ToString("0000");
                linha += lote.Cabecalho.TipoDeRegistro.ToString("0");
                // The operation type comes from the DTO and passes through Truncate(1), where the
                // transfer lots write a fixed "C".
                linha += lote.Cabecalho.TipoDeOperacao.Truncate(1);
                linha += lote.Cabecalho.TipoDePagamento.ToString("00");
                linha += lote.Cabecalho.FormaDePagamento.ToString("00");
                linha += lote.Cabecalho.VersaoDoLayout.ToString("000");
                linha += new string(' ', 1);
                linha += lote.Cabecalho.TipoDeInscricaoDaEmpresa.ToString("0");
                linha += lote.Cabecalho.InscricaoDaEmpresa.PadLeft(14, '0');
                linha += $"{remessa.Cabecalho.CodigoDoBanco:0000}{remessa.Cabecalho.CodigoDaAgencia:0000}{remessa.Cabecalho.CodigoDoConvenio.PadLeft(12, '0')}";
                linha += lote.Cabecalho.CodigoDaAgencia.ToString("00000");
                linha += new string(' ', 1);
                linha += lote.Cabecalho.NumeroDaContaCorrente.ToString("000000000000");
                linha += lote.Cabecalho.DigitoVerificadorDaConta;
                linha += new string(' ', 1);
                linha += lote.Cabecalho.NomeDaEmpresa.PadRight(30); // Nome do Titular da Empresa
                linha += new string(' ', 40); // Mensagem 1
                linha += lote.Cabecalho.EnderecoDaEmpresa.PadRight(30);
                linha += lote.Cabecalho.NumeroDoLocal.ToString("00000");
                linha += lote.Cabecalho.ComplementoDoEndereco.PadRight(15);
                linha += lote.Cabecalho.NomeDaCidade.PadRight(20);
                linha += lote.Cabecalho.Cep.ToString("00000000");
                linha += lote.Cabecalho.SiglaDoEstado;
                linha += new string(' ', 8); // Indicador Forma Pagto (utilizado nos serviços cheque e projud)
                linha += new string(' ', 10); // Uso Exclusivo do Sistema de Pagamentos (PGTO)
                this.builder.AppendLine(linha);

                int numeroDoRegistro = 0;
                foreach (var pagamento in lote.TitulosEmCobranca)
                {
                    linha = string.Empty;
                    linha += pagamento.CodigoDoBanco.ToString("000");
                    linha += pagamento.CodigoDoLote.ToString("0000");
                    linha += pagamento.TipoDeRegistro.ToString("0");
                    // Pre-increment: the first line of the first title gets "00001".
                    linha += (++numeroDoRegistro).ToString("00000");
                    linha += pagamento.Segmento;
                    linha += pagamento.TipoDeMovimento.ToString("0");
                    linha += pagamento.CodigoDaInstrucao.ToString("00");
                    // Written without padding. With a one-character segment code, the other fields
                    // on this line take 196 characters, so a 44-character barcode brings the line
                    // to 240.
                    linha += pagamento.CodigoDeBarras;
                    linha += pagamento.NomeDoFavorecido.Truncate(30).PadRight(30);
                    linha += pagamento.DataDeVencimento.ToString("ddMMyyyy");
                    // Nominal value, discounts and additions are converted to cents and padded to
                    // 15 digits each; they are independent DTO fields, and no relation between
                    // them is computed here.
                    linha += decimalParaInteiro(pagamento.ValorNominalDoTitulo).ToString("000000000000000");
                    linha += decimalParaInteiro(pagamento.ValorDosDescontos).ToString("000000000000000");
                    linha += decimalParaInteiro(pagamento.ValorDosAcrescimos).ToString("000000000000000");
                    linha += pagamento.DataDePagamento.ToString("ddMMyyyy");
                    linha += decimalParaInteiro(pagamento.ValorDoPagamento).ToString("000000000000000");
                    linha += "0".PadLeft(15, '0');
                    // Only padded, so a value over 20 characters widens the line.
                    linha += pagamento.SeuNumero.PadRight(20);
                    linha += new string(' ', 20);
                    linha += "0".PadLeft(2, '0');
                    linha += new string(' ', 6); // Uso Exclusivo da CNAB/FEBRABAN
                    linha += new string(' ', 10); // Uso Exclusivo do Sistema de Pgto
                    this.builder.AppendLine(linha);

                    // The second line for the same title reuses the title's Segmento value and
                    // carries the identification of the payer, the payee and the final
                    // beneficiary.
                    linha = string.Empty;
                    linha += pagamento.CodigoDoBanco.ToString("000");
                    linha += pagamento.CodigoDoLote.ToString("0000");
                    linha += pagamento.TipoDeRegistro.ToString("0");
                    linha += (++numeroDoRegistro).ToString("00000");
                    linha += pagamento.Segmento;
                    linha += new string(' ', 1);
                    // The movement type takes two digits here, one more than on the first line of
                    // the title.
                    linha += pagamento.TipoDeMovimento.ToString("00");
                    linha += "52"; // Fixo (tipo de finalidade transferência entre contas do mesmo titular)
                    // Payer data come from the lot header, so every title in a lot shares them;
                    // the registration is padded to 15 characters here, not 14 as in the headers.
                    linha += lote.Cabecalho.TipoDeInscricaoDaEmpresa.ToString();
                    linha += lote.Cabecalho.InscricaoDaEmpresa.PadLeft(15, '0');
                    linha += lote.Cabecalho.NomeDaEmpresa.Truncate(40).PadRight(40);
                    linha += pagamento.TipoDeInscricaoDoFavorecido;
                    linha += pagamento.InscricaoDoFavorecido.PadLeft(15, '0');
                    linha += pagamento.NomeDoFavorecido.Truncate(40).PadRight(40);
                    linha += pagamento.TipoDeInscricaoDoBeneficiarioFinal;
                    // A null final-beneficiary registration is replaced by an empty string, which
                    // PadLeft turns into fifteen zeros.
                    linha += (pagamento.InscricaoDoBeneficiarioFinal ?? string.Empty).PadLeft(15, '0');
                    linha += pagamento.NomeDoBeneficiarioFinal.Truncate(40).PadRight(40);
                    // With a one-character segment code and one-character registration types, the
                    // widths add up to 3+4+1+5+1+1+2+2+1+15+40+1+15+40+1+15+40+53 = 240.
                    linha += new string(' ', 53); // Uso Exclusivo da CNAB/FEBRABAN
                    this.builder.AppendLine(linha);
                }

                // The count and total come from lote.Rodape; the last field is ten zeros here,
                // while the transfer-lot trailers end with ten blanks.
                linha = string.Empty;
                linha += lote.Rodape.CodigoDoBanco.ToString("000");
                linha += lote.Rodape.CodigoDoLote.ToString("0000");
                linha += lote.Rodape.TipoDeRegistro.ToString("0");
                linha += new string(' ', 9);
                linha += lote.Rodape.QuantidadeDeRegistros.ToString("000000");
                linha += decimalParaInteiro(lote.Rodape.ValorDosPagamentos).ToString("000000000000000000");
                linha += "0".PadLeft(18, '0'); // CAMPO NÃO INFORMADO / AVISO NÃO RETORNA
                linha += "0".PadLeft(6, '0'); // CODIGO BACEN DO FAVORECIDO
                linha += new string(' ', 165); // Uso Exclusivo da CNAB/FEBRABAN
                linha += "0".PadLeft(10, '0'); // USO EXCLUSIVO DO SISTEMA DE PAGAMENTOS
                this.builder.AppendLine(linha);
            }
        }

        /// <summary>
        /// Writes the file trailer with the record type fixed at 9 rather than read from the DTO.
        /// The lot and record counts come from remessa.Rodape and are not derived from the lines
        /// already in the builder. The widths total 3+4+1+9+6+6+211 = 240.
        /// </summary>
        private void serializaRodapeDoArquivo()
        {
            string linha = string.Empty;
            linha += this.remessa.Rodape.CodigoDoBanco.ToString("000");
            linha += this.remessa.Rodape.CodigoDoLote.ToString("0000");
            linha += "9"; //  fixo: 9
            linha += new string(' ', 9);
            linha += this.remessa.Rodape.QuantidadeDeLotes.ToString("000000");
            linha += this.remessa.Rodape.QuantidadeDeRegistros.ToString("000000");
            linha += new string(' ', 211); // Uso Exclusivo da CNAB/FEBRABAN (preencher com brancos)
            this.builder.AppendLine(linha);
        }

        /// <summary>
        /// Converts an amount in currency units to whole cents: multiply by 100, round to no
        /// decimals, then convert to long. Decimal.Round without a mode rounds midpoints to the
        /// even neighbour, so 10.005 gives 1000.5 and then 1000, while 10.015 gives 1001.5 and then
        /// 1002.
        /// </summary>
        private long decimalParaInteiro(decimal valor)
        {
            return Decimal.ToInt64(Decimal.Round(valor * 100, 0));
        }
    }
}
