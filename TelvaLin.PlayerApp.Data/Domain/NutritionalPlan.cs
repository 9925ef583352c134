/*
 * Holds one day's meal plan as text, photo path and optional time for each of seven meals, plus a
 * display row type. The row's constructor turns meal-type image paths from the server into
 * lowercase local image names and leaves other paths alone.
 */
using System;
using System.Text.RegularExpressions;

namespace TelvaLin.PlayerApp.Data.Domain
{
    /// <summary>
    /// Daily plan with meal text, photo path and time for each of the seven meals.
    /// </summary>
    public class NutritionalPlan
    {
        public DateTime Date { get; set; }
        public string Clean_Breakfast { get; set; }
        public string Clean_MidMorning { get; set; }
        public string Clean_Lunch { get; set; }
        public string Clean_FirstAfternoonSnack { get; set; }
        public string Clean_SecondAfternoonSnack { get; set; }
        public string Clean_Dinner { get; set; }
        public string Clean_Supper { get; set; }
        public string BreakFastPhotoPath { get; set; }
        public string MidMorningPhotoPath { get; set; }
        public string LunchPhotoPath { get; set; }
        public string FirstAfternoonSnackPhotoPath { get; set; }
        public string SecondAfternoonSnackPhotoPath { get; set; }
        public string DinnerPhotoPath { get; set; }
        public string SupperPhotoPath { get; set; }
        /// <summary>
        /// The times are nullable, so a meal can have text and a photo but no set hour.
        /// </summary>
        public TimeSpan? BreakFastTime { get; set; }
        public TimeSpan? MidMorningTime { get; set; }
        public TimeSpan? LunchTime { get; set; }
        public TimeSpan? FirstAfternoonSnackTime { get; set; }
        public TimeSpan? SecondAfternoonSnackTime { get; set; }
        public TimeSpan? DinnerTime { get; set; }
        public TimeSpan? SupperTime { get; set; }
    }

    /// <summary>
    /// One meal row ready for display, built from a NutritionalPlan entry.
    /// </summary>
    public class NutritionalItem
    {
        /// <summary>
        /// The constructor never sets Date, so it keeps DateTime's default unless a caller assigns
        /// it.
        /// </summary>
        public DateTime Date;
        public string IconName;
        public string Meal;
        public TimeSpan? Hour;
        public string Description;
        public string ImagePlan;

        public NutritionalItem(string iconName, string meal, TimeSpan? hour, string description, string imagePlan)
        {
            IconName = iconName;
            Meal = meal;
            Hour = hour;
            Description = description;

            // A server path like /Content/Images/NutritionMealTypes/Lunch.png becomes
            // "nutritionalplanlunch"; any other path is kept as it is.
            if (!string.IsNullOrWhiteSpace(imagePlan))
            {
                // The pattern is anchored at both ends, so a path with extra segments or another
                // extension does not match. Group 1 takes the file name without ".png".
                var mealPhotoPattern = new Regex(@"^\/Content\/Images\/NutritionMealTypes\/(.+)\.png$");
                var match = mealPhotoPattern.Match(imagePlan);

                // This pattern always has two groups (the whole match and group 1), so Success is
                // what decides.
                if (match.Success && match.Groups.Count == 2)
                {
                    // ToLower uses the current culture. For example, "FirstAfternoonSnack" becomes
                    // "nutritionalplanfirstafternoonsnack".
                    imagePlan = $"nutritionalplan{match.Groups[1].Value.ToLower()}";
                }
            }

            // Null, empty or whitespace paths are stored unchanged.
            ImagePlan = imagePlan;
        }
    }
}
