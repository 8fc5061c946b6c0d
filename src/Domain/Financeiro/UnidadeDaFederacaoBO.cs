/*
 * Holds a federation unit's Sigla and Nome, plus an id and a text each for CSRT Homologacao and
 * CSRT Producao. Each setter stores the new value and calls the inherited OnPropertyChanged with
 * that property's name only when the value really differs, so assigning an equal value is silent.
 * No property reads another, so they may be set in any order.
 */
namespace Domain.Financeiro
{
	public class UnidadeDaFederacaoBO : BasicBO
    {
        #region Propriedades privadas
        
		/// <summary>
		/// These fields are written only by the matching setters below, so each stored change is
		/// paired with one notification.
		/// </summary>
		string sigla;
        string nome;
        int? idCsrtNFeHomologacao;
        int? idCsrtNFeProducao;
        string csrtNFeHomologacao;
        string csrtNFeProducao;

        #endregion Membros
        
        #region Construtores

        public UnidadeDaFederacaoBO()
        {
        }

		#endregion Construtores
		
		#region Propriedades

        public string Sigla
        {
            get
            {
                return sigla;
            }
			set
            {
				// Ordinal comparison is case-sensitive: changing "sp" to "SP" counts as a change
				// and notifies, while null to null does not.
				if (string.Equals(sigla, value, System.StringComparison.Ordinal))
				{
                    return;
				}

                sigla = value;
                OnPropertyChanged(nameof(Sigla));
            }
        }

        public string Nome
        {
            get
            {
                return nome;
            }
			set
            {
				if (string.Equals(nome, value, System.StringComparison.Ordinal))
				{
                    return;
				}

                nome = value;
                OnPropertyChanged(nameof(Nome));
            }
        }

        public int? IdCsrtNFeHomologacao
        {
            get
            {
                return idCsrtNFeHomologacao;
            }
			set
            {
				// Nullable.Equals treats two nulls as equal and otherwise compares values, so null
				// to 5 notifies but 5 to 5 does not.
				if (System.Nullable.Equals(idCsrtNFeHomologacao, value))
				{
                    return;
				}

                idCsrtNFeHomologacao = value;
                OnPropertyChanged(nameof(IdCsrtNFeHomologacao));
            }
        }

        public int? IdCsrtNFeProducao
        {
            get
            {
                return idCsrtNFeProducao;
            }
			set
            {
				if (System.Nullable.Equals(idCsrtNFeProducao, value))
				{
                    return;
				}

                idCsrtNFeProducao = value;
                OnPropertyChanged(nameof(IdCsrtNFeProducao));
            }
        }

        public string CsrtNFeHomologacao
        {
            get
            {
                return csrtNFeHomologacao;
            }
			set
            {
				if (string.Equals(csrtNFeHomologacao, value, System.StringComparison.Ordinal))
				{
                    return;
				}

                csrtNFeHomologacao = value;
                OnPropertyChanged(nameof(CsrtNFeHomologacao));
            }
        }

        public string CsrtNFeProducao
        {
            get
            {
                return csrtNFeProducao;
            }
			set
            {
				// Null and an empty string are not equal here, so switching between them notifies.
				if (string.Equals(csrtNFeProducao, value, System.StringComparison.Ordinal))
				{
                    return;
				}

                csrtNFeProducao = value;
                OnPropertyChanged(nameof(CsrtNFeProducao));
            }
        }

		#endregion Propriedades
    }
}
