/*
 * Loads teams from the coach data service into a list bound to the view, in pages of ten sorted by
 * name ascending, and navigates to a chosen team's detail view. LoadDataAsync requests page one,
 * which clears the list. LoadExtraTeamsIfPossibleAsync then requests the next page for as long as
 * the page count from the last successful response allows. The current page and the page count are
 * static fields, so every instance of this view model shares them. A null response shows a
 * connection error dialog, while other failed responses leave the list unchanged.
 */
using TelvaLin.Coach.Core.Services.Interfaces;
using TelvaLin.Coach.Data.Domain;
using TelvaLin.Coach.Data.Domain.ResponseModels;
using BELDEREN.Common.Core.Data;
using BELDEREN.Common.Core.Data.Extensions;
using BELDEREN.Common.Core.Data.Models.RequestModels;
using BELDEREN.Common.Core.Data.Models.ResponseModels;
using BELDEREN.Common.Core.Enums;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.ViewModel;
using System.Threading.Tasks;

namespace TelvaLin.Coach.Core.ViewModel
{
    public class MedicalSquadViewModel : BaseViewModel
    {
        #region Private Members
        /// <summary>
        /// Static, so it is shared by all instances. LoadTeamsDataAsync sets it, and
        /// LoadExtraTeamsIfPossibleAsync advances it.
        /// </summary>
        private static int currentPage;
        /// <summary>
        /// Total page count from the last successful response. It stays 0 until one arrives, so no
        /// extra page is requested before then.
        /// </summary>
        private static int numberOfPage;
        private readonly ICoachDataService dataServiceCoach;
        #endregion

        #region ViewModel's Properties

        private FastObservableCollection<TeamListItem> teamListItems;
        public FastObservableCollection<TeamListItem> TeamListItems
        {
            get => teamListItems;
            set => Set(() => TeamListItems, ref teamListItems, value);
        }

        #endregion

        public MedicalSquadViewModel(ICoachDataService dataServiceCoach,
            INavigationService navigationService,
            SubscriptionsManager subscriptionsManager,
            IDataService dataService,
            IDialogService dialogService,
            LanguageManager<Language> languageManager
            ) : base(navigationService, subscriptionsManager, dataService, dialogService, languageManager)
        {
            this.dataServiceCoach = dataServiceCoach;
            TeamListItems = new FastObservableCollection<TeamListItem>();
        }
        public override async Task LoadDataAsync()
        {
            await LoadTeamsDataAsync(1);
        }

        /// <summary>
        /// The first page replaces the list; a later page is appended to it.
        /// </summary>
        public async Task LoadTeamsDataAsync(int pageNumber)
        {
            // Clearing only on page one is what makes every later page append to the rows already
            // shown.
            if (pageNumber == 1) TeamListItems.Clear();
            currentPage = pageNumber;
            IsLoading = true;

            var pagedRequest = new PagedRequest()
            {
                SortField = "Name",
                SortOrder = SortOrderEnum.Ascending.ToString(),
                PageSize = 10,
                Page = pageNumber
            };

            var teamsResponse = await dataServiceCoach.PostMedicalFindTeams(pagedRequest);
            // CheckServiceResponse is reached only after the null checks pass, so it never sees a
            // null Data or Result. A non-null response that fails any of these checks shows no
            // dialog here.
            if (teamsResponse != null && teamsResponse.Data != null && teamsResponse.Data.Result != null && CheckServiceResponse(teamsResponse.Data))
            {
                if (teamsResponse.WasSuccessful && teamsResponse.Data.Success)
                {
                    // For example, if this is 3 after page one, LoadExtraTeamsIfPossibleAsync
                    // loads pages 2 and 3 and then stops, because 3 < 3 is false.
                    numberOfPage = teamsResponse.Data.Result.TotalPages;
                    foreach (var team in teamsResponse.Data.Result.Rows)
                    {
                        TeamListItems.Add(team);
                    }
                }
            }
            else if (teamsResponse == null)
            {
                dialogService.ShowError(languageManager.Language.Title.Error, languageManager.Language.ErrorMsg.UnableConnectServer);
            }

            IsLoading = false;
        }

        public async Task LoadExtraTeamsIfPossibleAsync()
        {
            if (currentPage < numberOfPage)
            {
                // The page is advanced before the load, and LoadTeamsDataAsync then stores the
                // same value again. If that load fails, the counter stays advanced, so the failed
                // page is not asked for again.
                currentPage += 1;
                await LoadTeamsDataAsync(currentPage);
            }
        }

        #region Methods
        public void NavigateToMedicalSquadDetailView(TeamListItem teamListItem)
        {
            // The selected team travels as the navigation parameter of the detail route.
            navigationService.NavigateTo("MedicalSquadDetailView", teamListItem);
        }
        #endregion
    }
}
