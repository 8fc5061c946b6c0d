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
                bo.TratarSujo(UnidadeDaFederacaoBODAO.Properties.Sigla);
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
                bo.TratarSujo(UnidadeDaFederacaoBODAO.Properties.Nome);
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
                bo.TratarSujo(UnidadeDaFederacaoBODAO.Properties.IdCsrtNFeHomologacao);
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
                bo.TratarSujo(UnidadeDaFederacaoBODAO.Properties.IdCsrtNFeProducao);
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
                bo.TratarSujo(UnidadeDaFederacaoBODAO.Properties.CsrtNFeHomologacao);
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
                bo.TratarSujo(UnidadeDaFederacaoBODAO.Properties.CsrtNFeProducao);
            }
        }

		#endregion Propriedades
    }
}
