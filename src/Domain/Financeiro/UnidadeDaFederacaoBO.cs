namespace Domain.Financeiro
{
	public class UnidadeDaFederacaoBO : BasicBO
    {
        #region Propriedades privadas
        
		string ___sigla;
        string ___nome;
        int? ___idCsrtNFeHomologacao;
        int? ___idCsrtNFeProducao;
        string ___csrtNFeHomologacao;
        string ___csrtNFeProducao;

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
                return ___sigla;
            }
			set
            {
				if (string.Equals(___sigla, value, System.StringComparison.Ordinal))
				{
                    return;
				}

				UnidadeDaFederacaoBO bo = this;

                ___sigla = value;
                bo.OnPropertyChanged(nameof(Sigla));
            }
        }

        public string Nome
        {
            get
            {
                return ___nome;
            }
			set
            {
				if (string.Equals(___nome, value, System.StringComparison.Ordinal))
				{
                    return;
				}

				UnidadeDaFederacaoBO bo = this;

                ___nome = value;
                bo.OnPropertyChanged(nameof(Nome));
            }
        }

        public int? IdCsrtNFeHomologacao
        {
            get
            {
                return ___idCsrtNFeHomologacao;
            }
			set
            {
				if (System.Nullable.Equals(___idCsrtNFeHomologacao, value))
				{
                    return;
				}

				UnidadeDaFederacaoBO bo = this;

                ___idCsrtNFeHomologacao = value;
                bo.OnPropertyChanged(nameof(IdCsrtNFeHomologacao));
            }
        }

        public int? IdCsrtNFeProducao
        {
            get
            {
                return ___idCsrtNFeProducao;
            }
			set
            {
				if (System.Nullable.Equals(___idCsrtNFeProducao, value))
				{
                    return;
				}

				UnidadeDaFederacaoBO bo = this;

                ___idCsrtNFeProducao = value;
                bo.OnPropertyChanged(nameof(IdCsrtNFeProducao));
            }
        }

        public string CsrtNFeHomologacao
        {
            get
            {
                return ___csrtNFeHomologacao;
            }
			set
            {
				if (string.Equals(___csrtNFeHomologacao, value, System.StringComparison.Ordinal))
				{
                    return;
				}

				UnidadeDaFederacaoBO bo = this;

                ___csrtNFeHomologacao = value;
                bo.OnPropertyChanged(nameof(CsrtNFeHomologacao));
            }
        }

        public string CsrtNFeProducao
        {
            get
            {
                return ___csrtNFeProducao;
            }
			set
            {
				if (string.Equals(___csrtNFeProducao, value, System.StringComparison.Ordinal))
				{
                    return;
				}

				UnidadeDaFederacaoBO bo = this;

                ___csrtNFeProducao = value;
                bo.OnPropertyChanged(nameof(CsrtNFeProducao));
            }
        }

		#endregion Propriedades
    }
}
