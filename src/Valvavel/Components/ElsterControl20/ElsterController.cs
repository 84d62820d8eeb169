/*
 * Keeps two in-memory lists of Elster control items, one for the outbox and one for the history,
 * and turns them into ElsterDataSet rows for display. Each list is loaded once from the data
 * server, limited to known company guids, and cleared of previews, either synchronously or on a
 * background task that opens its own data server. Query, delete, hide and refresh methods work on
 * the loaded lists, so InitializeDataModels or CreateViewModelsAsync must run first; until then
 * GetModels returns null and the LINQ-based getters throw. RefreshAfterTransmission then updates
 * outbox rows and prepends the items to a loaded history.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lannetra.Components.Elster.DataProvider;
using Lannetra.Components.Elster.DataServer;
using Lannetra.Components.Elster.DbDeclarations;
using Lannetra.Components.ElsterUtilities;
using Lannetra.Components.ElsterDataServerUtilities;

namespace Valvavel.Components.ElsterControl20
{
	//
	// Verwaltet die Datenmodelle und View-Modelle für den Postausgang und die History der Elster-Protokollsätze.
	//
	public class ElsterController
	{
		private readonly IDataServer _dataServer;
		/// <summary>
		/// Comma-separated company guids; while empty, FilterEntities asks the data server for the
		/// known companies instead.
		/// </summary>
		private string _activeCompanies = string.Empty;

		/// <summary>
		/// Stays null until loaded, and InitializeDataModels skips loading once it is non-null, so
		/// Clear, which empties but keeps the list, does not cause a reload.
		/// </summary>
		private List<ElsterControlItem> _dataModelsForOutbox; 
		private List<ElsterControlItem> _dataModelsForHistory;
		/// <summary>
		/// Remembered so a second request for the same list while loading returns the running task
		/// instead of starting another.
		/// </summary>
		private Task<Tuple<bool, ElsterDataSet>> _loadTaskOutbox;
		private Task<Tuple<bool, ElsterDataSet>> _loadTaskHistory;

		/// <summary>
		/// Subtracted from the visible rejected count; callers set or increase it as partially
		/// accepted items are hidden.
		/// </summary>
		private int _nrOfHiddenPartiallyAcceptedLstbs = 0;

		public ElsterController(IDataServer dataServer)
		{
			_dataServer = dataServer;
		}


		public int NumberOfRejectedItemsVisible
		{
			get
			{
				if (_dataModelsForOutbox == null)
					return 0;

				// && binds tighter than ||, so ShowInOutbox only limits PartiallyAccepted items.
				// Example: 2 rejected, 3 partially accepted with ShowInOutbox and a hidden count
				// of 1 give 2 + 3 - 1 = 4.
				return this._dataModelsForOutbox.Count(
					i => i.State == ElsterDbDeclarations.StatusIDs.Rejected ||
					     i.State == ElsterDbDeclarations.StatusIDs.ManuallyRejected ||
					     i.State == ElsterDbDeclarations.StatusIDs.PartiallyAccepted && i.ShowInOutbox) - _nrOfHiddenPartiallyAcceptedLstbs;
			}
		}

		public Task<Tuple<bool, ElsterDataSet>> CreateViewModelsAsync(bool forOutbox)
		{
			// The path is resolved on the calling thread so the background task can open a
			// separate data server on it.
			var path = DataServerProvider.GetDefinedDataPath(_dataServer);
			return this.CreateViewModelsAsync(forOutbox, path);
		}

		public void InitializeDataModels(bool forOutbox)
		{
			this.InitializeDataModels(this._dataServer, forOutbox);
		}

		public ElsterDataSet CreateViewModels(bool forOutbox)
		{
			return this.CreateViewModels(this._dataServer, forOutbox);
		}

		public void RefreshAfterTransmission(ElsterDataSet viewModelSet, IEnumerable<Guid> itemIdsToRefresh)
		{
			// zum Anzeigen gedachte View-Modell-Elemente auffrischen und
			// falls History geladen auch Datenmodell-Element dort einhängen
			foreach (var id in itemIdsToRefresh)
			{
				// Requires a loaded outbox; SingleOrDefault throws if an id occurs more than once
				// in the list or the dataset.
				var item = this._dataModelsForOutbox.SingleOrDefault(i => i.Id == id);
				var itemDataRow = viewModelSet.ElsterDaten.SingleOrDefault(i => i.Guid == id);
				if (item != null && itemDataRow != null)
				{
					// Daten aktualisieren
					item.UpdateItem(_dataServer);

					// View Model aktualisieren
					item.UpdateViewModel(itemDataRow, true);
					// History tatsächlich updaten
					if (_dataModelsForHistory != null && item.ShowInHistory)
					{
						// Inserting at index 0 puts the just-transmitted item at the top of the
						// history.
						_dataModelsForHistory.Insert(0, item);
					}
				}
			}
		}

		public void SetNrOfHiddenPartiallyAcceptedLstbs(int NrOfHiddenPartiallyAcceptedLstbs)
		{
			_nrOfHiddenPartiallyAcceptedLstbs = NrOfHiddenPartiallyAcceptedLstbs;
		}

		public void IncreaseNrOfHiddenPartiallyAcceptedLstbs()
		{
			_nrOfHiddenPartiallyAcceptedLstbs += 1;
		}

		public void DeleteTaxCaseInOutbox(ElsterDataSet viewModelSet, ElsterDataSet.ElsterDatenRow viewModel)
		{
			// An id not in the outbox leaves both the list and the dataset unchanged.
			var indexForOutbox = this._dataModelsForOutbox.FindIndex(item => item.Id == viewModel.Guid);
			if (indexForOutbox >= 0)
			{
				this._dataModelsForOutbox[indexForOutbox].DeleteTaxCase(this._dataServer);
				// The tax case is deleted on the data server first, then dropped from the list and
				// the displayed rows.
				this._dataModelsForOutbox.RemoveAll(i => i.Id == viewModel.Guid);
				viewModelSet.ElsterDaten.RemoveElsterDatenRow(viewModel);
			}
		}

		public void HideTaxCaseInOutbox(ElsterDataSet viewModelSet, ElsterDataSet.ElsterDatenRow viewModel)
		{
			var indexForOutbox = this._dataModelsForOutbox.FindIndex(item => item.Id == viewModel.Guid);
			if (indexForOutbox >= 0)
			{
				// Unlike deleting, the model stays in the outbox list; only the displayed row is
				// removed.
				this._dataModelsForOutbox[indexForOutbox].HideTaxCase(this._dataServer);
				viewModelSet.ElsterDaten.RemoveElsterDatenRow(viewModel);
			}
		}

		public bool ViewModelsForOutboxAlreadyLoaded
		{
			get
			{
				// IsCompleted is also true for a faulted or canceled task.
				return _loadTaskOutbox != null && _loadTaskOutbox.IsCompleted;
			}
		}

		public bool ViewModelsForHistoryAlreadyLoaded
		{
			get
			{
				return _loadTaskHistory != null && _loadTaskHistory.IsCompleted;
			}
		}

		public bool ViewModelsForOutboxStillLoading => _loadTaskOutbox != null && !_loadTaskOutbox.IsCompleted;

		public bool ViewModelsForHistoryStillLoading => _loadTaskHistory != null && !_loadTaskHistory.IsCompleted;
		
		public void SetActiveCompanies(string companies)
		{
			this._activeCompanies = companies;
		}

		public IEnumerable<string> GetTaxTypeValues(bool forOutbox)
		{
			return this.GetModels(forOutbox)
				.Select(item => item.GetRowTaxTypeDescription()).Distinct()
				.OrderBy(s => s);
		}

		public IEnumerable<string> GetYearValues(bool forOutbox)
		{
			return this.GetModels(forOutbox)
				.Select(item => item.Year).Distinct()
				.OrderByDescending(i => i).Select(i => i.ToString());
		}

		public IEnumerable<string> GetUserValues(bool forOutbox)
		{
			return this.GetModels(forOutbox)
				.Select(item => item.User).Distinct()
				.OrderBy(s => s ,new LogicalStringComparer());
		}

		public IEnumerable<string> GetCompanyValues(bool forOutbox)
		{
			return this.GetModels(forOutbox)
				.Select(item => item.Company).Distinct()
				.OrderBy(s => s, new LogicalStringComparer());
		}

		public ElsterControlItem GetItem(Guid guid, bool forOutbox)
		{
			return this.GetModels(forOutbox)
				.Single(m => m.Id == guid);
		}

		public IEnumerable<ElsterControlItem> GetItems(IEnumerable<Guid> itemGuids, bool forOutbox)
		{
			// A HashSet gives constant-time lookups; the returned sequence is evaluated lazily
			// against whatever list exists at enumeration.
			var requestedGuids = new HashSet<Guid>(itemGuids);
			return this.GetModels(forOutbox)
				.Where(m => requestedGuids.Contains(m.Id));
		}

		//
		// Filter für die Datenmodell-Objekte der betroffenen Steuerarten; alle übrigen werden immer übernommen
		//
		public static IEnumerable<ElsterControlItem> FilterItems(IEnumerable<ElsterControlItem> items,Func<ElsterControlItem, bool> showItem)
		{
			foreach (var item in items)
			{
				// Only the listed tax types are tested with showItem; items of any other type
				// always pass.
				switch (item.Type)
				{
					case ElsterDbDeclarations.TaxType.Anmeldungssteuern:
					case ElsterDbDeclarations.TaxType.LstA:
					case ElsterDbDeclarations.TaxType.Sozialversicherung:
					case ElsterDbDeclarations.TaxType.Abrufprotokoll:
					case ElsterDbDeclarations.TaxType.GewerbeAnzeige:
					case ElsterDbDeclarations.TaxType.GenericFiscalData:
					case ElsterDbDeclarations.TaxType.StateFiscalData:
						if (showItem(item))
							yield return item;
						break;
					default:
						yield return item;
						break;
				}
			}
		}

		public void Clear()
		{
			_dataModelsForOutbox?.Clear();
			// The null-conditional calls make Clear harmless before anything has been loaded.
			_dataModelsForHistory?.Clear();
		}


		private void InitializeDataModels(IDataServer dataServer, bool forOutbox)
		{
			if (forOutbox)
			{
				// Already loaded: the existing list is kept even if the active companies changed
				// since.
				if (_dataModelsForOutbox != null)
					return;

				var stopwatch = InfoIdMeasurementRecorder.Instance;
				stopwatch.StartLoadingTimeSdbContentStopwatch();
				var tempItems = ElsterControlItem.LoadItemsForOutbox(dataServer);
				// ToList enumerates the filter chain once here, so DeletePreviews removes previews
				// at load time and not on every later query.
				_dataModelsForOutbox = FilterEntities(dataServer, tempItems).ToList();
				// The flag passed to the stop call is true for the outbox and false for the
				// history load.
				stopwatch.StopLoadingTimeSdbContentStopwatch(true);
			}
			else
			{
				if (_dataModelsForHistory != null)
					return;

				var stopwatch = InfoIdMeasurementRecorder.Instance;
				stopwatch.StartLoadingTimeSdbContentStopwatch();
				var tempItems = ElsterControlItem.LoadItemsForHistory(dataServer);
				_dataModelsForHistory = FilterEntities(dataServer, tempItems).ToList();
				stopwatch.StopLoadingTimeSdbContentStopwatch(false);
			}
		}

		private ElsterDataSet CreateViewModels(IDataServer dataServer, bool forOutbox)
		{
			// An item can be in the list but hidden; only items flagged for this view get a row.
			var models = this.GetModels(forOutbox)
				.Where(m => forOutbox ? m.ShowInOutbox : m.ShowInHistory);
			var viewModelSet = new ElsterDataSet();
			foreach (var item in models)
				CreateNewDataRow(dataServer, viewModelSet, item, forOutbox);
			return viewModelSet;
		}

		private Task<Tuple<bool, ElsterDataSet>> CreateViewModelsAsync(bool forOutbox, string dataPath)
		{
			Task<Tuple<bool, ElsterDataSet>> loadTask = forOutbox
				? _loadTaskOutbox
				: _loadTaskHistory;

			// A running load is shared; a completed or missing one leads to a fresh task.
			if (loadTask != null && !loadTask.IsCompleted)
				return loadTask;

			// StartNew uses the scheduler current at call time, which is the default pool unless
			// the caller itself runs inside a task on another scheduler.
			loadTask = Task.Factory.StartNew(() =>
			{
				ElsterDataSet viewModelSet;
				// The task's own data server is disposed once the models and rows are built.
				using (var newDataServer = DataServerProvider.GetInitializedDataServer(dataPath))
				{
					InitializeDataModels(newDataServer, forOutbox);
					viewModelSet = CreateViewModels(newDataServer, forOutbox);
				}
				// The tuple carries forOutbox so a continuation knows which view the dataset
				// belongs to.
				return Tuple.Create(forOutbox, viewModelSet);
			}, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Current);

			if (forOutbox)
			{
				_loadTaskOutbox = loadTask;
			}
			else
			{
				_loadTaskHistory = loadTask;
			}

			return loadTask;
		}

		private IEnumerable<ElsterControlItem> GetModels(bool forOutbox)
		{
			// Returns null for a list that has not been loaded yet.
			return forOutbox ? this._dataModelsForOutbox : this._dataModelsForHistory;
		}

		private IEnumerable<ElsterControlItem> FilterEntities(IDataServer dataServer, IEnumerable<ElsterControlItem> entities)
		{
			ICollection<Guid> knownCompanyGuids = new List<Guid>();

			// we already have the guids from the active tab - use them
			if (!string.IsNullOrEmpty(this._activeCompanies))
				foreach (var s in this._activeCompanies.Split(','))
				{
					// Entries that are not valid guids are skipped; "g1,junk,g2" with two valid
					// guids yields two guids.
					if (Guid.TryParse(s, out var guid))
						knownCompanyGuids.Add(guid);
				}

			var zwFaZahl = knownCompanyGuids.Count;
			var tempEchoPosition = $"ElsInfInterface FaZahl = {zwFaZahl}";
			// Falls back to the data server's known companies when no active guid parsed or when
			// the option forces the fallback.
			if (knownCompanyGuids.Count == 0 || Options.ForceElsterInfoFallbackFunctionality)
			{
				knownCompanyGuids = DataServerTools.GetKnownCompanyGuids(dataServer);
				tempEchoPosition += Options.ForceElsterInfoFallbackFunctionality
										? $", ElsInfFallback per Test-RegKey FaZahl = {knownCompanyGuids?.Count ?? 0}"
										: $", ElsInfFallback ausgeloest FaZahl = {knownCompanyGuids?.Count ?? 0}";
			}
			// The diagnostic text records how many company guids were used and whether the
			// fallback was taken.
			Options.EchoPosition = tempEchoPosition;

			// Only items of the tax types checked in FilterItems must belong to a known company.
			var result = FilterItems(entities, item => item.CompanyGuidIsKnown(knownCompanyGuids));

			result = DeletePreviews(dataServer, result);

			return result;
		}

		private static IEnumerable<ElsterControlItem> DeletePreviews(IDataServer dataServer, IEnumerable<ElsterControlItem> items)
		{
			// Items for which DeleteIfPreview returns true are left out; the call happens while
			// the sequence is enumerated.
			return items.Where(item => !item.DeleteIfPreview(dataServer));
		}

		private static void CreateNewDataRow(IDataServer dataServer, ElsterDataSet viewModelSet, ElsterControlItem item, bool isOutbox)
		{
			// The row is created from the table, filled by the item, then added, so it shares the
			// table's schema.
			var viewModel = viewModelSet.ElsterDaten.NewElsterDatenRow();
			item.FillViewModel(dataServer, viewModel, isOutbox);
			viewModelSet.ElsterDaten.AddElsterDatenRow(viewModel);
		}
	}
}
