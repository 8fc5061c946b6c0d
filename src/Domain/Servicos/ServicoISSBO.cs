/*
 * Represents an ISS service entry with a code, a description and CNAE, municipal and national
 * codes. Each is a property that calls the inherited OnPropertyChanged only when its value
 * actually changes. Atualiza copies a ServicoISSDTO onto the object through those same setters, so
 * data flows from the transfer object into this model with change notifications.
 */
using System;
using DataTransfer.DTO;

namespace Domain.Servicos
{
    public class ServicoISSBO : BasicBO
    {
        private String codigo;
        public String Codigo
        {
            get { return this.codigo; }
            set
            {
                // Same early-return guard as the other setters: with Codigo "01" already stored,
                // assigning "01" again does nothing.
                if (this.codigo == value)
                    return;

                this.codigo = value;
                this.OnPropertyChanged(nameof(Codigo));
            }
        }

        private String descricao;
        public String Descricao
        {
            get { return this.descricao; }
            set
            {
                if (this.descricao == value)
                    return;

                this.descricao = value;
                this.OnPropertyChanged(nameof(Descricao));
            }
        }

        private String codigoCnae;
        public String CodigoCnae
        {
            get { return this.codigoCnae; }
            set
            {
                if (this.codigoCnae == value)
                    return;

                this.codigoCnae = value;
                this.OnPropertyChanged(nameof(CodigoCnae));
            }
        }

        private String codigoMunicipal;
        public String CodigoMunicipal
        {
            get { return this.codigoMunicipal; }
            set
            {
                if (this.codigoMunicipal == value)
                    return;

                this.codigoMunicipal = value;
                this.OnPropertyChanged(nameof(CodigoMunicipal));
            }
        }

        private String codigoNacional;
        public String CodigoNacional
        {
            get { return this.codigoNacional; }
            set
            {
                if (this.codigoNacional == value)
                    return;

                this.codigoNacional = value;
                this.OnPropertyChanged(nameof(CodigoNacional));
            }
        }

        /// <summary>
        /// Each assignment goes through the property setter, so only fields that differ from the
        /// DTO raise notifications. A null servicoDTO throws NullReferenceException on the first
        /// line, before any field changes.
        /// </summary>
        public void Atualiza(ServicoISSDTO servicoDTO)
        {
            this.Codigo = servicoDTO.Codigo;
            this.CodigoCnae = servicoDTO.CodigoCnae;
            this.CodigoMunicipal = servicoDTO.CodigoMunicipal;
            this.CodigoNacional = servicoDTO.CodigoNacional;
            this.Descricao = servicoDTO.Descricao;
            // TimeStamp is declared in BasicBO, so whether copying it notifies depends on that
            // class.
            this.TimeStamp = servicoDTO.TimeStamp;
        }
    }
}
