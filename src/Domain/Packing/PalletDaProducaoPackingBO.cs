/*
 * Production pallet with a number, a box count and a volume, linked to its technical sheet. The
 * sheet is loaded through the repository on first read and cached until IdFichaTecnica changes.
 */
using System;

namespace Domain.Packing
{
    public class PalletDaProducaoPackingBO : BasicBO
    {
        private int idFichaTecnica;
        private FichaTecnicaPackingBO fichaTecnica;

        public int NumeroDoPallet { get; set; }
        public int Caixas { get; set; }
        public decimal Volume { get; set; }
        public int IdFichaTecnica
        {
            get { return idFichaTecnica; }
            set
            {
                if (idFichaTecnica != value)
                {
                    idFichaTecnica = value;
                    fichaTecnica = null;
                    OnPropertyChanged(nameof(FichaTecnica));
                    OnPropertyChanged(nameof(IdFichaTecnica));
                }
            }
        }
        public FichaTecnicaPackingBO FichaTecnica
        {
            get
            {
                // A sheet that is not found throws and is not cached. The found sheet inherits
                // this pallet's repository when it has none, so its own Produto lookup has a
                // repository to use.
                if (fichaTecnica == null)
                {
                    fichaTecnica = repositorio.FichasTecnicasPacking.Consulta(idFichaTecnica);
                    if (fichaTecnica == null)
                        throw new Exception($"Ficha técnica {idFichaTecnica} não encontrada!");

                    fichaTecnica.Repositorio = fichaTecnica.Repositorio ?? repositorio;
                }
                return fichaTecnica;
            }
        }
    }
}
