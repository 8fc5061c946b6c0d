/*
 * Records whether one column of one screen is visible for one user, as a change-notifying business
 * object. Each setter stores its value and raises a change event only when the value differs,
 * comparing the screen and column names ordinally.
 */
using System;

namespace Domain.Administracao
{
    public class PreferenciaDeColunaBO : BasicBO
    {
        private int idUsuario;
        private string nomeDaTela;
        private string nomeDaColuna;
        private bool isVisivel;

        public int IdUsuario 
        { 
            get { return idUsuario; }
            set
            {
                if (idUsuario != value)
                {
                    idUsuario = value;
                    OnPropertyChanged(nameof(IdUsuario));
                }
            }
        }
        public string NomeDaTela
        {
            get { return nomeDaTela; }
            set
            {
                // Ordinal, case-sensitive comparison: names that differ only in letter case count
                // as different values, and null differs from the empty string.
                if (!string.Equals(nomeDaTela, value, StringComparison.Ordinal))
                {
                    nomeDaTela = value;
                    OnPropertyChanged(nameof(NomeDaTela));

                }
            }
        }
        public string NomeDaColuna
        {
            get { return nomeDaColuna; }
            set
            {
                if (!string.Equals(nomeDaColuna, value, StringComparison.Ordinal))
                {
                    nomeDaColuna = value;
                    OnPropertyChanged(nameof(NomeDaColuna));

                }
            }
        }
        public bool IsVisivel 
        { 
            get { return isVisivel; }
            set
            {
                // Setting the same visibility again raises no event.
                if (isVisivel != value)
                {
                    isVisivel = value;
                    OnPropertyChanged(nameof(IsVisivel));
                }
            }
        }
    }
}
