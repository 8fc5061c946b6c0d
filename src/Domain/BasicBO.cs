/*
 * Base for domain objects: an Id, a repository that lazy references use for loading, a TimeStamp
 * and a Uid. Change notification is raised only when Id or Repositorio actually changes value.
 */
using System.ComponentModel;
using Domain.interfaces;

namespace Domain
{
    public class BasicBO : INotifyPropertyChanged
    {
        private int id;
        /// <summary>
        /// Protected so subclasses can load related objects; LancamentoContabilBO legs also write
        /// it directly.
        /// </summary>
        protected IRepositorio repositorio;

        public event PropertyChangedEventHandler PropertyChanged;

        public IRepositorio Repositorio
        {
            get { return repositorio; }
            set
            {
                if (repositorio != value)
                {
                    repositorio = value;
                    OnPropertyChanged(nameof(Repositorio));
                }
            }
        }
        /// <summary>
        /// Legs of LancamentoContabilBO listen for this notification to copy the entry's new Id.
        /// </summary>
        public virtual int Id
        {
            get { return id; }
            set
            {
                if (id != value)
                {
                    id = value;
                    OnPropertyChanged(nameof(Id));
                }
            }
        }
        public byte[] TimeStamp { get; set; }
        public string Uid { get; set; }

        /// <summary>
        /// Does nothing when there are no subscribers.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
