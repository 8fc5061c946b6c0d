/*
 * Holds one notes-control record as notifying properties on top of BasicBO: an IdEmpresa, a note
 * type, a series, and the last note, RPS and RPS batch numbers. Every setter follows the same
 * pattern. It compares the new value with the stored field and returns early if they are equal.
 * Otherwise it stores the value and calls the inherited OnPropertyChanged with the property's
 * name. No method here reads or advances the counters, so callers set them directly.
 */
using System;
using DataTransfer.DTO;

namespace Domain.Servicos
{
    public class ControleNotasFiscaisBO : BasicBO
    {
        private Int32 idEmpresa;
        public Int32 IdEmpresa
        {
            get { return this.idEmpresa; }
            set
            {
                // The early return means listeners hear only real changes: setting IdEmpresa to 7
                // when it already holds 7 stores nothing and raises no notification.
                if (this.idEmpresa == value)
                    return;

                this.idEmpresa = value;
                this.OnPropertyChanged(nameof(IdEmpresa));
            }
        }

        private String tipoDeNota;
        public String TipoDeNota
        {
            get { return this.tipoDeNota; }
            set
            {
                // For String, == compares contents, so assigning a different instance with the
                // same text, or null over null, counts as unchanged and notifies nothing.
                if (this.tipoDeNota == value)
                    return;

                this.tipoDeNota = value;
                this.OnPropertyChanged(nameof(TipoDeNota));
            }
        }

        private String serie;
        public String Serie
        {
            get { return this.serie; }
            set
            {
                if (this.serie == value)
                    return;

                this.serie = value;
                this.OnPropertyChanged(nameof(Serie));
            }
        }

        private Int32 numeroDaUltimaNota;
        public Int32 NumeroDaUltimaNota
        {
            get { return this.numeroDaUltimaNota; }
            set
            {
                // Int32 fields start at 0, so assigning 0 to a fresh object hits this guard and
                // raises no notification.
                if (this.numeroDaUltimaNota == value)
                    return;

                this.numeroDaUltimaNota = value;
                this.OnPropertyChanged(nameof(NumeroDaUltimaNota));
            }
        }

        private Int32 numeroDoUltimoRPS;
        public Int32 NumeroDoUltimoRPS
        {
            get { return this.numeroDoUltimoRPS; }
            set
            {
                if (this.numeroDoUltimoRPS == value)
                    return;

                this.numeroDoUltimoRPS = value;
                this.OnPropertyChanged(nameof(NumeroDoUltimoRPS));
            }
        }

        private Int32 numeroDoUltimoLoteDeRPS;
        public Int32 NumeroDoUltimoLoteDeRPS
        {
            get { return this.numeroDoUltimoLoteDeRPS; }
            set
            {
                if (this.numeroDoUltimoLoteDeRPS == value)
                    return;

                this.numeroDoUltimoLoteDeRPS = value;
                this.OnPropertyChanged(nameof(NumeroDoUltimoLoteDeRPS));
            }
        }
    }
}
