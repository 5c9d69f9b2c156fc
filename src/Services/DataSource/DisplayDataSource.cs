/*
 * Loads one entity model through the injected display service and keeps it, along with the
 * requested id, in a replaceable state object. Init stores the id and calls Refresh, which raises
 * IsLoading around the fetch and then announces ModelToDisplay. Assigning State instead restores
 * an earlier state and marks the source initialised without fetching.
 */
using Torrivo.Web.Shared.Models;
using Torrivo.Web.Shared.Services.Crud;
using InjectAttribute = Torrivo.DependencyInjection.InjectAttribute;

namespace Torrivo.Web.UI.Services.DataSource {

    public class DisplayDataSourceState<TDisplayModel> where TDisplayModel : IEntityModel {
        public Guid? DisplayModelId;
        public TDisplayModel? ModelToDisplay { get; set; }
    }

    public class DisplayDataSource<TDisplayModel> : DataSource where TDisplayModel : IEntityModel {
        private DisplayDataSourceState<TDisplayModel> _state { get; set; } = new DisplayDataSourceState<TDisplayModel>();
        public DisplayDataSourceState<TDisplayModel> State {
            get => _state;
            set {
                _state = value;
                Initialised = true;
            }
        }


        public TDisplayModel? ModelToDisplay => _state.ModelToDisplay;

        #region Dependencies
        [Inject]
        public required IDisplayModelService<TDisplayModel> _displayService { protected get; init; }

        #endregion

        public async Task Init(Guid? id) {
            _state.DisplayModelId = id;
            await Refresh();
            // Set only after Refresh completes, so listeners see Initialised once the model is
            // present.
            Initialised = true;
        }

        public Task Init() {
            return Init(null);
        }


        public override async Task Refresh() {
            IsLoading = true;
            // A null or empty id selects the parameterless Get; any other id is fetched by its
            // value.
            _state.ModelToDisplay = (_state.DisplayModelId == null || _state.DisplayModelId == Guid.Empty) ? await _displayService.Get() : await _displayService.Get(_state.DisplayModelId.Value);
            NotifyChanged(nameof(ModelToDisplay));
            IsLoading = false;
        }
    }
}
