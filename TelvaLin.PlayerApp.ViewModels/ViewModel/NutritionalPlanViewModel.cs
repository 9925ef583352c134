/*
 * Builds a day-by-day meal calendar around a focused date and shows the meals of one chosen day.
 * LoadData fetches daily plans from two months before to two months after FocusedDate. It turns
 * each plan into meal items through GetNutritionalItems and groups them by date, sorted by hour.
 * LoadDataSelectedDay then copies the chosen day's items into SelectedDatePlans and sets the flag
 * the view uses for its empty state. A new FocusedDate triggers a refetch, while a new
 * SelectedDate only rereads the dictionary already in memory. Unlike a refetch, a change of
 * SelectedDate makes no server call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelvaLin.PlayerApp.Core.Interfaces;
using TelvaLin.PlayerApp.Data.Domain;
using BELDEREN.Common.Core.Data.Extensions;
using BELDEREN.Common.Core.Interfaces;
using BELDEREN.Common.Core.Managers;
using BELDEREN.Common.Core.Data.Models.BaseModels;
using TelvaLin.PlayerApp.Data.Models.ResponseModels;
using BELDEREN.Common.Core.ViewModel;

namespace TelvaLin.PlayerApp.ViewModels.ViewModel
{
    public class NutritionalPlanViewModel : BaseViewModel
    {
        private readonly IPlayerDataService dataServicePlayer;
        private readonly LanguageManager<PlayerLanguage> languageManagerPlayer;

        public DateTime SelectedDate
        {
            get => selectedDate;
            set
            {
                Set(() => SelectedDate, ref selectedDate, value);
                // Clears the shown meals at once; LoadDataSelectedDay below refills them from the
                // dictionary or leaves the list empty when the day has no entry.
                SelectedDatePlans?.Clear();

                LoadDataSelectedDay();
            }
        }


        private bool firstTime = true;

        public DateTime FocusedDate
        {
            get => focusedDate;
            set
            {
                Set(() => FocusedDate, ref focusedDate, value);
                // Runs on every assignment, even with an unchanged value. Because LoadData is
                // async void, the setter returns before the new plans arrive.
                LoadData();
            }
        }

        /// <summary>
        /// Keys are plan dates with the time dropped. Plans sharing a date are merged into one
        /// list, and a day whose plan has no meals maps to an empty list.
        /// </summary>
        private Dictionary<DateTime, List<NutritionalItem>> allNutritionalPlansDictionary;
        public Dictionary<DateTime, List<NutritionalItem>> AllNutritionalPlansDictionary
        {
            get => allNutritionalPlansDictionary;
            set => Set(() => AllNutritionalPlansDictionary, ref allNutritionalPlansDictionary, value);
        }

        public FastObservableCollection<NutritionalItem> SelectedDatePlans
        {
            get => selectedDatePlans;
            set => Set(() => SelectedDatePlans, ref selectedDatePlans, value);
        }

        private bool _selectedDayHasNutritionalPlans;
        public bool SelectedDayHasNutritionalPlans
        {
            get { return _selectedDayHasNutritionalPlans; }
            set { Set(() => SelectedDayHasNutritionalPlans, ref _selectedDayHasNutritionalPlans, value); }
        }


        public NutritionalPlanViewModel(IPlayerDataService dataServicePlayer, LanguageManager<PlayerLanguage> languageManagerPlayer, INavigationService navigationService, SubscriptionsManager subscriptionsManager, IDataService dataService, IDialogService dialogService, LanguageManager<BELDEREN.Common.Core.Data.Language> languageManager) : base(navigationService, subscriptionsManager, dataService, dialogService, languageManager)
        {
            this.dataServicePlayer = dataServicePlayer;
            this.languageManagerPlayer = languageManagerPlayer;
        }

        private DateTime selectedDate = DateTime.Now.Date;
        private DateTime focusedDate = DateTime.Now.Date;
        private FastObservableCollection<NutritionalItem> selectedDatePlans = new FastObservableCollection<NutritionalItem>();

        /// <summary>
        /// This load never sets IsLoading, so no busy indicator is shown while plans are fetched.
        /// </summary>
        public override async void LoadData()
        {
            base.LoadData();

            // The window spans four months around the focused day, so a FocusedDate in May asks
            // for March through July.
            ServiceResponse<NutritionalPlansResponse> result = await dataServicePlayer.GetDailyPlansAsync(FocusedDate.AddMonths(-2), FocusedDate.AddMonths(2));

            // An error dialog appears only when the response is missing. A response that fails the
            // other checks neither shows a dialog nor changes the dictionary.
            if (result != null && result.Data != null && result.Data.Result != null && CheckServiceResponse(result.Data))
            {
                if (result.WasSuccessful && result.Data.Success)
                {
                    Dictionary<DateTime, List<NutritionalItem>> newAllNutritionalPlansDictionary = new Dictionary<DateTime, List<NutritionalItem>>();

                    foreach (var nutritionalPlan in result.Data.Result)
                    {
                        if (nutritionalPlan != null)
                        {
                            // The key is created before the meals are checked, so a plan with no
                            // meals still records its day, with an empty list.
                            if (!newAllNutritionalPlansDictionary.ContainsKey(nutritionalPlan.Date.Date))
                                newAllNutritionalPlansDictionary[nutritionalPlan.Date.Date] = new List<NutritionalItem>();

                            var newNutritionalPlanItems = GetNutritionalItems(nutritionalPlan);

                            if (newNutritionalPlanItems.Count > 0)
                            {
                                newAllNutritionalPlansDictionary[nutritionalPlan.Date.Date].AddRange(newNutritionalPlanItems);
                                // The merged list is re-sorted by the hour of each item's Date. If
                                // one plan gives dinner at 21:00 and another gives breakfast at
                                // 08:00 on the same day, breakfast comes first. Equal hours keep
                                // insertion order because OrderBy is stable.
                                newAllNutritionalPlansDictionary[nutritionalPlan.Date.Date] = newAllNutritionalPlansDictionary[nutritionalPlan.Date.Date].OrderBy(item => item.Date.Hour).ToList();
                            }
                        }
                    }

                    // Published only after every plan is processed. When the success flags are
                    // false, the earlier dictionary stays in place.
                    AllNutritionalPlansDictionary = newAllNutritionalPlansDictionary;
                }

                // Runs whenever the checks above pass, even when the success flags are false, so
                // the chosen day is refreshed from whichever dictionary is current.
                LoadDataSelectedDay();
            }
            else if (result == null)
            {
                dialogService.ShowError(languageManager.Language.Title.Error, languageManager.Language.ErrorMsg.UnableConnectServer, null);
            }
        }

        /// <summary>
        /// Returns one item for each meal field that is not null, in a fixed order: breakfast,
        /// mid-morning, lunch, two afternoon snacks, dinner and supper. That gives at most seven
        /// items, and an empty list when every meal is null. Each item carries an icon key, a
        /// localized label, the meal's time, its content and its photo path.
        /// </summary>
        private IList<NutritionalItem> GetNutritionalItems(NutritionalPlan nutritionalPlan)
        {
            IList<NutritionalItem> newNutritionalPlanItems = new List<NutritionalItem>();

            if (nutritionalPlan.Clean_Breakfast != null)
            {
                newNutritionalPlanItems.Add(new NutritionalItem("ic_breakfast", languageManagerPlayer.Language.Meals.Breakfast,
                    nutritionalPlan.BreakFastTime, nutritionalPlan.Clean_Breakfast, nutritionalPlan.BreakFastPhotoPath));
            }
            if (nutritionalPlan.Clean_MidMorning != null)
            {
                newNutritionalPlanItems.Add(new NutritionalItem("ic_snack", languageManagerPlayer.Language.Meals.MidMorning,
                    nutritionalPlan.MidMorningTime, nutritionalPlan.Clean_MidMorning, nutritionalPlan.MidMorningPhotoPath));
            }
            if (nutritionalPlan.Clean_Lunch != null)
            {
                newNutritionalPlanItems.Add(new NutritionalItem("ic_lunch", languageManagerPlayer.Language.Meals.Lunch,
                    nutritionalPlan.LunchTime, nutritionalPlan.Clean_Lunch, nutritionalPlan.LunchPhotoPath));
            }
            if (nutritionalPlan.Clean_FirstAfternoonSnack != null)
            {
                // The first afternoon snack is labelled Optional and the second AfternoonSnack.
                // Both share the snack icon with mid-morning, so only their labels tell them
                // apart.
                newNutritionalPlanItems.Add(new NutritionalItem("ic_snack", languageManagerPlayer.Language.Meals.Optional,
                    nutritionalPlan.FirstAfternoonSnackTime, nutritionalPlan.Clean_FirstAfternoonSnack, nutritionalPlan.FirstAfternoonSnackPhotoPath));
            }
            if (nutritionalPlan.Clean_SecondAfternoonSnack != null)
            {
                newNutritionalPlanItems.Add(new NutritionalItem("ic_snack", languageManagerPlayer.Language.Meals.AfternoonSnack,
                    nutritionalPlan.SecondAfternoonSnackTime, nutritionalPlan.Clean_SecondAfternoonSnack, nutritionalPlan.SecondAfternoonSnackPhotoPath));
            }
            if (nutritionalPlan.Clean_Dinner != null)
            {
                newNutritionalPlanItems.Add(new NutritionalItem("ic_dinner", languageManagerPlayer.Language.Meals.Dinner,
                    nutritionalPlan.DinnerTime, nutritionalPlan.Clean_Dinner, nutritionalPlan.DinnerPhotoPath));
            }
            if (nutritionalPlan.Clean_Supper != null)
            {
                newNutritionalPlanItems.Add(new NutritionalItem("ic_supper", languageManagerPlayer.Language.Meals.Supper,
                    nutritionalPlan.SupperTime, nutritionalPlan.Clean_Supper, nutritionalPlan.SupperPhotoPath));
            }

            return newNutritionalPlanItems;
        }

        private void LoadDataSelectedDay()
        {
            var itemsToShow = new List<NutritionalItem>();

            // The lookup matches only when SelectedDate has no time part, because keys are stored
            // as bare dates.
            if (AllNutritionalPlansDictionary != null && AllNutritionalPlansDictionary.ContainsKey(SelectedDate))
            {
                foreach (var item in AllNutritionalPlansDictionary[SelectedDate])
                {
                    itemsToShow.Add(item);
                }
            }

            // A day with no entry empties the list, also after a reload.
            SelectedDatePlans.Reset(itemsToShow);
            SelectedDayHasNutritionalPlans = SelectedDatePlans.Count > 0;
        }
    }
}
