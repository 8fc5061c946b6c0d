/*
 * Builds pending approval requests. Each public method turns one kind of operation into a new
 * AprovacaoBO, which carries the operation code for that kind, a pending status, and the request
 * DTO serialized to JSON by Newtonsoft in Dados. The methods share no state and touch only their
 * arguments. The one exception is GeraCompraSemOrdemAAprovar, which writes the note id into the
 * DTO it receives. Each record is stamped with the local clock when it is built, so the caller
 * controls the request time by when it calls.
 */
using System;
using System.Runtime.CompilerServices;
using DataTransfer.DTO;
using Constants.VO;
using Newtonsoft.Json;

namespace Domain.Administracao
{
    public class AprovacaoBuilder : System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Change of due date on an account payable. IdOrigem comes from the DTO, and the company
        /// and requesting user come from the parameters. Dados is a snapshot taken at this moment,
        /// so later changes to alteracao do not reach the stored JSON.
        /// </summary>
        public AprovacaoBO GeraAlteracaoDeVencimentoDeContaAPagarAAprovar(int idEmpresa, int idUsuario, AlteracaoDeVencimentoDTO alteracao)
        {
            return new AprovacaoBO
            {
                CodigoDaOperacao = OperacaoAAprovarVO.AlteracaoDeVencimentoDeContaAPagar.Codigo,
                CodigoDaSituacao = SituacaoDeAprovacaoVO.Pendente.Codigo,
                Dados = JsonConvert.SerializeObject(alteracao),
                DataDaSolicitacao = DateTime.Now,
                IdEmpresa = idEmpresa,
                IdOrigem = alteracao.IdOrigem,
                IdUsuarioSolicitante = idUsuario
            };
        }

        /// <summary>
        /// Differs from the payable variant only in the operation code. Both kinds store JSON with
        /// the same structure and can be told apart only by CodigoDaOperacao.
        /// </summary>
        public AprovacaoBO GeraAlteracaoDeVencimentoDeContaAReceberAAprovar(int idEmpresa, int idUsuario, AlteracaoDeVencimentoDTO alteracao)
        {
            return new AprovacaoBO
            {
                CodigoDaOperacao = OperacaoAAprovarVO.AlteracaoDeVencimentoDeContaAReceber.Codigo,
                CodigoDaSituacao = SituacaoDeAprovacaoVO.Pendente.Codigo,
                Dados = JsonConvert.SerializeObject(alteracao),
                DataDaSolicitacao = DateTime.Now,
                IdEmpresa = idEmpresa,
                IdOrigem = alteracao.IdOrigem,
                IdUsuarioSolicitante = idUsuario
            };
        }

        /// <summary>
        /// Duplicate changes for a sales invoice and for a sales NF both use
        /// AlteracaoDeDuplicatasDTO. The operation code is the only field that separates the two
        /// requests.
        /// </summary>
        public AprovacaoBO GeraAlteracaoDeDuplicatasDeFaturaDeVenda(int idEmpresa, int idUsuario, AlteracaoDeDuplicatasDTO alteracao)
        {
            return new AprovacaoBO
            {
                CodigoDaOperacao = OperacaoAAprovarVO.AlteracaoDeDuplicatasDeFaturaDeVenda.Codigo,
                CodigoDaSituacao = SituacaoDeAprovacaoVO.Pendente.Codigo,
                Dados = JsonConvert.SerializeObject(alteracao),
                DataDaSolicitacao = DateTime.Now,
                IdEmpresa = idEmpresa,
                IdOrigem = alteracao.IdOrigem,
                IdUsuarioSolicitante = idUsuario
            };
        }

        /// <summary>
        /// The initializer reads alteracao.IdOrigem, so a null alteracao throws there instead of
        /// producing a record. The same holds for every builder that reads its DTO.
        /// </summary>
        public AprovacaoBO GeraAlteracaoDeDuplicatasDeNFDeVenda(int idEmpresa, int idUsuario, AlteracaoDeDuplicatasDTO alteracao)
        {
            return new AprovacaoBO
            {
                CodigoDaOperacao = OperacaoAAprovarVO.AlteracaoDeDuplicatasDeNFDeVenda.Codigo,
                CodigoDaSituacao = SituacaoDeAprovacaoVO.Pendente.Codigo,
                Dados = JsonConvert.SerializeObject(alteracao),
                DataDaSolicitacao = DateTime.Now,
                IdEmpresa = idEmpresa,
                IdOrigem = alteracao.IdOrigem,
                IdUsuarioSolicitante = idUsuario
            };
        }

        /// <summary>
        /// This method has no company parameter. IdEmpresa is taken from the solicitacao DTO,
        /// together with IdOrigem.
        /// </summary>
        public AprovacaoBO GeraSolicitacaoDeVendaAInadimplente(int idUsuario, VendaAInadimplenteDTO solicitacao)
        {
            return new AprovacaoBO
            {
                CodigoDaOperacao = OperacaoAAprovarVO.VendaAInadimplente.Codigo,
                CodigoDaSituacao = SituacaoDeAprovacaoVO.Pendente.Codigo,
                Dados = JsonConvert.SerializeObject(solicitacao),
                DataDaSolicitacao = DateTime.Now,
                IdEmpresa = solicitacao.IdEmpresa,
                IdOrigem = solicitacao.IdOrigem,
                IdUsuarioSolicitante = idUsuario
            };
        }

        public AprovacaoBO GeraCompraSemOrdemAAprovar(int idEmpresa, int idUsuario, int idNota, ProtocoloDeCompraSemOrdemDTO protocolo)
        {
            // The id is assigned before serialization so that it appears in the JSON in Dados. As
            // a side effect the caller's protocolo object is changed. The same idNota also becomes
            // IdOrigem.
            protocolo.IdNota = idNota;
            return new AprovacaoBO
            {
                CodigoDaOperacao = OperacaoAAprovarVO.CompraSemOrdem.Codigo,
                CodigoDaSituacao = SituacaoDeAprovacaoVO.Pendente.Codigo,
                Dados = JsonConvert.SerializeObject(protocolo),
                DataDaSolicitacao = DateTime.Now,
                IdEmpresa = idEmpresa,
                IdOrigem = idNota,
                IdUsuarioSolicitante = idUsuario
            };
        }

        /// <summary>
        /// IdOrigem comes from the idMedicao parameter, not from the DTO. Justificativa is copied
        /// from medicao into its own field and is also present inside the serialized Dados.
        /// </summary>
        public AprovacaoBO GeraMedicaoAcimaDaContratada(int idEmpresa, int idUsuario, int idMedicao, MedicaoDeServicoDTO medicao)
        {
            return new AprovacaoBO
            {
                CodigoDaOperacao = OperacaoAAprovarVO.MedicaoAcimaDaContratada.Codigo,
                CodigoDaSituacao = SituacaoDeAprovacaoVO.Pendente.Codigo,
                Dados = JsonConvert.SerializeObject(medicao),
                DataDaSolicitacao = DateTime.Now,
                IdEmpresa = idEmpresa,
                IdOrigem = idMedicao,
                IdUsuarioSolicitante = idUsuario,
                Justificativa = medicao.Justificativa
            };
        }

        /// <summary>
        /// IdOrigem is set to 0 instead of being taken from the lot, so this record points at no
        /// single origin id. As in the measurement variant, the lot's Justificativa is also copied
        /// into its own field.
        /// </summary>
        public AprovacaoBO GeraPagamentoDeTituloComAcrescimo(int idEmpresa, int idUsuario, dto.PagamentoDeTitulosDTO lote)
        {
            return new AprovacaoBO
            {
                CodigoDaOperacao = OperacaoAAprovarVO.PagamentoDeTituloComAcrescimo.Codigo,
                CodigoDaSituacao = SituacaoDeAprovacaoVO.Pendente.Codigo,
                Dados = JsonConvert.SerializeObject(lote),
                DataDaSolicitacao = DateTime.Now,
                IdEmpresa = idEmpresa,
                IdOrigem = 0,
                IdUsuarioSolicitante = idUsuario,
                Justificativa = lote.Justificativa
            };
        }
    }
}
