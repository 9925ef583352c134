using System;
using System.Collections.Generic;
using System.Linq;
using AndroidHost;
using Xunit;

namespace TelvaLin.Coach.Tests
{
    /// <summary>
    /// The Coach's physical jobs: find a player and list their reports (C11), view and edit a
    /// report (C12).
    /// </summary>
    public class PhysicalJobTests
    {
        /// <summary>
        /// C11: the players page in (a search keeps its name on the next page), a submitted name
        /// shows only matching players, clearing it shows all, the team filter narrows the list,
        /// only players with reports can be tapped, and a tapped player's reports are listed.
        /// </summary>
        [Fact]
        public void C11_FindPlayersAndListTheirReports()
        {
            var app = CoachApp.SignedIn;
            var store = CoachApp.Server.Store;
            var errors = app.Errors.Count;
            var allNames = store.Players.Select(p => p.FullName).OrderByDescending(n => n).ToList();
            OpenPhysical(app);

            app.Scroll("recycler_view");
            Assert.Equal(allNames, Shown(app, "nameTextView"));

            // "o" matches 11 of the 12 players, so the search's second page must keep the name.
            app.Submit("search_view", "o");
            app.Scroll("recycler_view");
            var matching = allNames.Where(n => n.IndexOf("o", StringComparison.OrdinalIgnoreCase) >= 0).ToList();
            Assert.Equal(11, matching.Count);
            Assert.Equal(matching, Shown(app, "nameTextView"));

            app.Tap("search_close_button");
            app.Scroll("recycler_view");
            Assert.Equal(allNames, Shown(app, "nameTextView"));

            var team = store.Teams.Single(t => t.Name == "Under-17 B");
            app.Menu("item_filter");
            app.Tap("recyclerView", Shown(app, "name").IndexOf(team.Name));
            app.Tap("ok_btn");
            var teamNames = store.Players.Where(p => p.TeamId == team.Id).Select(p => p.FullName).OrderByDescending(n => n).ToList();
            Assert.Equal(teamNames, Shown(app, "nameTextView"));
            Assert.All(Shown(app, "teamTextView"), t => Assert.Equal(team.Name, t));
            Assert.Equal(new[] { team.Name }, Shown(app, "filter_name"));
            Assert.True(app.IsShown("badge_imageview"));

            var withoutReports = store.Players.First(p => p.TeamId == team.Id && !store.InternalReports.Any(r => r.Report.PlayerId == p.Id));
            var row = teamNames.IndexOf(withoutReports.FullName);
            Assert.False(app.IsShown("chevronImageView", row));
            // A tap on the row of a player without reports opens nothing.
            app.Tap("mainView", row);
            Assert.Equal("PhysicalActivity", app.CurrentActivity.GetType().Name);

            var withReports = store.Players.First(p => p.TeamId == team.Id && store.InternalReports.Any(r => r.Report.PlayerId == p.Id));
            app.Tap("mainView", teamNames.IndexOf(withReports.FullName));

            Assert.Equal("PlayerReportListActivity", app.CurrentActivity.GetType().Name);
            Assert.Contains(withReports.FullName, app.Title);
            var reports = store.InternalReports.Where(r => r.Report.PlayerId == withReports.Id).OrderBy(r => r.Report.CreationDate).ToList();
            Assert.Equal(reports.Select(r => r.Report.CreationDate.ToString("dd/MM/yyyy")), Shown(app, "reportDate"));
            Assert.Equal(reports.Select(r => "Level: " + r.PlayerLevelType), Shown(app, "playerLevel"));
            Assert.Equal(reports.Select(r => "Offensive performance: " + r.AttackingPerformance), Shown(app, "offensivePerformance"));
            Assert.Equal(reports.Select(r => "Defensive performance: " + r.DefensivePerformance), Shown(app, "defensivePerformance"));

            // The team filter lives in the shared view model: removing its chip reloads all players.
            app.Back();
            app.Tap("filter_remove");
            Assert.Empty(Shown(app, "filter_name"));
            Assert.Equal(app.Errors.Count, errors);
            CoachApp.ReopenHome();
        }

        /// <summary>
        /// C12: a report opens on its info page; on the report page an int, a decimal, the notes and
        /// the observations are changed, two number fields emptied, and saving stores them; reopening
        /// the report shows the saved values.
        /// </summary>
        [Fact]
        public void C12_EditAndSaveAReport()
        {
            var app = CoachApp.SignedIn;
            var store = CoachApp.Server.Store;
            var errors = app.Errors.Count;
            var player = store.Players.Single(p => p.FullName == "Hugo Almeida");
            var record = store.InternalReports.Where(r => r.Report.PlayerId == player.Id).OrderBy(r => r.Report.CreationDate).First();
            var report = record.Report;
            OpenPhysical(app);
            app.Submit("search_view", player.FullName);
            app.Tap("mainView", 0);
            app.Tap("playerReportItemHolder", 0);

            Assert.Equal("PhysicalDetailActivity", app.CurrentActivity.GetType().Name);
            Assert.Contains(report.CreationDate.ToString("dd/MM/yyyy"), app.Title);
            var info = Shown(app, "data_card_value");
            Assert.Contains(player.FullName, info);
            Assert.Contains(report.Observations, info);

            app.Tab("activity_pdetail_tablayout", 1);
            Assert.Equal(report.PeriodicPhysicalEvaluation.Resistance.ToString(), app.Text("resistanceEditText"));
            app.Type("resistanceEditText", "x7");
            app.Type("linearVelocity10EditText", 1.65m.ToString() + "m");
            app.Type("finalNotesEditText", "Sharper on the turn.");
            app.Type("observationsEditText", "Retest in a month.");
            app.Type("yoYoResistanceEditText", "");
            app.Type("powerSquatEditText", "");
            app.Tap("saveReportButton");

            var saved = store.InternalReports.Single(r => r.Report.Id == report.Id).Report;
            Assert.Equal(7, saved.PeriodicPhysicalEvaluation.Resistance);
            Assert.Equal(1.65m, saved.PeriodicPhysicalEvaluation.LinearVelocity10);
            Assert.Equal("Sharper on the turn.", saved.PeriodicPhysicalEvaluation.FinalNotes);
            Assert.Equal("Retest in a month.", saved.Observations);
            Assert.Null(saved.PeriodicPhysicalEvaluation.YoYoResistance);
            Assert.Null(saved.PeriodicPhysicalEvaluation.PowerSquat);

            app.Back();
            app.Tap("playerReportItemHolder", 0);
            Assert.Contains("Retest in a month.", Shown(app, "data_card_value"));
            app.Tab("activity_pdetail_tablayout", 1);
            Assert.Equal("7", app.Text("resistanceEditText"));
            Assert.Equal(1.65m.ToString(), app.Text("linearVelocity10EditText"));
            Assert.Equal("Sharper on the turn.", app.Text("finalNotesEditText"));
            Assert.Equal("Retest in a month.", app.Text("observationsEditText"));
            Assert.Equal("", app.Text("yoYoResistanceEditText"));
            Assert.Equal("", app.Text("powerSquatEditText"));
            Assert.Equal(app.Errors.Count, errors);
            CoachApp.ReopenHome();
        }

        /// <summary>
        /// Home afresh, then Physical from the bottom bar.
        /// </summary>
        private static void OpenPhysical(Host app)
        {
            CoachApp.ReopenHome();
            app.Tap("PhysicalView");
            Assert.Equal("PhysicalActivity", app.CurrentActivity.GetType().Name);
        }

        /// <summary>
        /// The texts of the shown views with the id, in screen order.
        /// </summary>
        private static List<string> Shown(Host app, string id)
        {
            var texts = new List<string>();
            for (var n = 0; app.Find(id, n) != null; n++)
            {
                if (app.IsShown(id, n))
                    texts.Add(app.Text(id, n));
            }
            return texts;
        }
    }
}
