/*
 * Base for UI data sources. It holds the IsLoading and Initialised flags and raises
 * PropertyChanged every time either setter runs, even when the value is unchanged, so bound views
 * can re-render. Subclasses set the flags and implement Refresh to reload their data.
 */
using System.ComponentModel;

namespace Torrivo.Web.UI.Services.DataSource {
    public abstract class DataSource : IDataSource, INotifyPropertyChanged {
        private bool _isLoading;
        public bool IsLoading {
            get => _isLoading;
            protected set {
                _isLoading = value;
                NotifyChanged(nameof(IsLoading));
            }
        }

        private bool _initialised;
        public bool Initialised {
            get => _initialised;
            protected set {
                _initialised = value;
                NotifyChanged(nameof(Initialised));
            }
        }


        public event PropertyChangedEventHandler? PropertyChanged;
        protected void NotifyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public abstract Task Refresh();
    }
}
