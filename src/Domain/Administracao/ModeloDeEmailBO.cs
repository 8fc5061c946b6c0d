/*
 * Holds an e-mail template (its type, company, subject and text) tied to the e-mail account that
 * sends it. Setters raise change events only on real changes. The account is loaded lazily from
 * the repository by IdConta and cached until that id changes. Atualiza copies a DTO in through the
 * setters.
 */
using DataTransfer.DTO;
using System;

namespace Domain.Administracao
{
    public class ModeloDeEmailBO : BasicBO
    {
        private int idConta;
        /// <summary>
        /// Cache for Conta. Null means the account is not loaded yet.
        /// </summary>
        private ContaDeEmailBO conta;
        private string tipo;
        private int idEmpresa;
        private string assunto;
        private string texto;

        public string Tipo
        {
            get { return tipo; }
            set
            {
                if (!string.Equals(tipo, value, StringComparison.Ordinal))
                {
                    tipo = value;
                    OnPropertyChanged(nameof(Tipo));
                }
            }
        }
        public int IdEmpresa 
        { 
            get { return idEmpresa; }
            set
            {
                if (idEmpresa != value)
                {
                    idEmpresa = value;
                    OnPropertyChanged(nameof(IdEmpresa));
                }
            }
        }
        public int IdConta 
        { 
            get { return idConta; }
            set
            {
                if (idConta != value)
                {
                    idConta = value;
                    // Clearing the cache makes the next Conta read load the account for the new
                    // id, and Conta is announced as changed along with the id.
                    conta = null;
                    OnPropertyChanged(nameof(Conta));
                    OnPropertyChanged(nameof(IdConta));
                }
            }
        }
        public string Assunto
        {
            get { return assunto; }
            set
            {
                if (!string.Equals(assunto, value, StringComparison.Ordinal))
                {
                    assunto = value;
                    OnPropertyChanged(nameof(Assunto));
                }
            }
        }
        public string Texto
        {
            get { return texto; }
            set
            {
                if (!string.Equals(texto, value, StringComparison.Ordinal))
                {
                    texto = value;
                    OnPropertyChanged(nameof(Texto));
                }
            }
        }
        /// <summary>
        /// Loads the account on first read through ContasDeEmails.ConsultaConta and throws if the
        /// id matches none. A loaded account without a repository is given this template's.
        /// </summary>
        public ContaDeEmailBO Conta
        {
            get
            {
                if (conta == null)
                {
                    conta = repositorio.ContasDeEmails.ConsultaConta(idConta);
                    if (conta == null)
                        throw new Exception("Conta de e-mail não encontrada!");

                    conta.Repositorio = conta.Repositorio ?? repositorio;
                }
                return conta;
            }
        }

        /// <summary>
        /// Copies the DTO through the setters. A different IdConta discards the cached account so
        /// Conta reloads on its next read. modeloDTO must be non-null.
        /// </summary>
        public void Atualiza(ModeloDeEmailDTO modeloDTO)
        {
            Assunto = modeloDTO.Assunto;
            IdConta = modeloDTO.IdConta;
            IdEmpresa = modeloDTO.IdEmpresa;
            Texto = modeloDTO.Texto;
            TimeStamp = modeloDTO.TimeStamp;
            Tipo = modeloDTO.Tipo;
        }
    }
}
