/*
 * Holds a document template (its document type, name and text) as a change-notifying business
 * object whose setters raise a change event only when the new value differs by ordinal comparison.
 */
using System;

namespace Domain.Administracao
{
    public class ModeloDeDocumentoBO : BasicBO
    {
        private string tipoDeDocumento;
        private string nome;
        private string texto;

        public string TipoDeDocumento
        {
            get { return tipoDeDocumento; }
            set
            {
                // Ordinal comparison makes an edit of letter case alone count as a change, and
                // null and the empty string are distinct values here.
                if (!string.Equals(tipoDeDocumento, value, StringComparison.Ordinal))
                {
                    tipoDeDocumento = value;
                    OnPropertyChanged(nameof(TipoDeDocumento));
                }
            }
        }
        public string Nome
        {
            get { return nome; }
            set
            {
                if (!string.Equals(nome, value, StringComparison.Ordinal))
                {
                    nome = value;
                    OnPropertyChanged(nameof(Nome));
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
    }
}
