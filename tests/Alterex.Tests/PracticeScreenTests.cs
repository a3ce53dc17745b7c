/*
 * Drives login, practice creation, the set-time and finish screens, practice photos, and the clock
 * and tools tabs on a fresh Phone per test. Seed writes a practice with two sets straight into the
 * app's database, either finished or left open. The tests then check the screens and toasts, and
 * read rows back through Phone.Db. The tests that log in through the server or upload a photo
 * start the in-process server first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Alterex.Droid;
using Xunit;

namespace Alterex.Tests
{
    public class PracticeScreenTests
    {
        /// <summary>
        /// The same toast answers every refused login in these tests, online or offline, whatever
        /// the cause.
        /// </summary>
        const string FailedToLogin = "-- toast: Failed to login. try again with correct email and password.";

        static MyApp App() => (MyApp)Android.App.Application.Context;

        /// <summary>
        /// A practice of today on SCY: 4 x 100 at 1:00 in En1 and 2 x 100 at 0:50 in Sp1.
        /// </summary>
        static PracticeModel Seed(DatabaseConn db, bool finished, string image = null)
        {
            // Course 1 is shown as SCY. The fixed created-at of 2020 makes this practice older
            // than the 2021 row another test inserts.
            var model = new PracticeModel { practice_dateString = DateTime.Today.ToString("yyyy-MM-dd HH:mm:ss"), practice_time = "06:30", CourseTypeLookupId = 1, createdAtString = "2020-01-01 00:00:00", imageData = image };
            // practice_id is read from the model after this insert to tie the laps to it.
            db.Insert_PracticeModel(model);
            // Totals are 4 × 100 + 2 × 100 = 600 yards and 4 × 60 + 2 × 50 = 340 s. En1 has 400 of
            // the 600 and Sp1 has 200.
            var laps = new List<PracticeLapModel>
            {
                new PracticeLapModel { practice_id = model.practice_id, rep = 4, distance = 100, interval = 60, energy_zone = "En1", createdAtString = "2020-01-01 00:00:00" },
                new PracticeLapModel { practice_id = model.practice_id, rep = 2, distance = 100, interval = 50, energy_zone = "Sp1", createdAtString = "2020-01-01 00:00:00" },
            };
            // finishPractice closes the practice with its laps, while SaveLapList keeps the laps
            // on a practice that stays open.
            if (finished)
                db.finishPractice(laps, model);
            else
                db.SaveLapList(laps, model);
            return model;
        }

        [Fact]
        public async Task Login_Online_ChecksFieldsAndPasswordThenOpensTabsInTheUsersLanguage()
        {
            LocalServer.EnsureStarted();
            var email = "login" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@pool.org";
            // The account is made through the API and its language is set on the server, so the
            // app can only learn "es" from the login reply.
            var user = (await API.signup(email, "pw1", "eva", "Ruiz")).data;
            LocalServer.Store.Users[user.id].lang = "es";
            var phone = new Phone();
            // The app boots on login, and the signup link and signup's login button move between
            // the two screens.
            Assert.StartsWith("== SignupActivity ==", phone.Do("tap btn_signup"));
            Assert.StartsWith("== LoginActivity ==", phone.Do("tap btn_login"));
            Assert.Contains("-- toast: Enter email", phone.Do("tap btn_login"));
            Assert.Contains("-- toast: Enter password", phone.Do("type tf_email " + email, "tap btn_login"));
            // A wrong password gets the generic failure toast.
            Assert.Contains(FailedToLogin, phone.Do("type tf_pwd pw2", "tap btn_login"));

            var tabs = phone.Do("type tf_pwd pw1", "tap btn_login");
            Assert.StartsWith("== TabActivity ==", tabs);
            // The name is shown capitalised although it was signed up as eva.
            Assert.Contains("tvUserName \"Eva Ruiz\"", tabs);
            // Login keeps the server id and the credentials locally and switches the app's
            // language to the user's "es".
            Assert.Equal((user.id, user.id, email, "pw1", "es"), (App().curUser.id, GLocalDroid.UserId, GLocalDroid.UserEmail, GLocalDroid.UserPassword, NLString.CurrentLangCode));
        }

        [Fact]
        public void Login_Offline_OnlyWithTheCredentialsKeptAtSignup()
        {
            var phone = new Phone();
            phone.Do("network off", "type tf_email ana@pool.org", "type tf_pwd pw1");
            Assert.Contains(FailedToLogin, phone.Do("tap btn_login"));
            // Offline, a matching stored email and password are not enough. isSignedUp must also
            // be set, and even then the typed password must match.
            GLocalDroid.UserEmail = "ana@pool.org";
            GLocalDroid.UserPassword = "pw1";
            Assert.Contains(FailedToLogin, phone.Do("tap btn_login"));
            GLocalDroid.isSignedUp = true;
            Assert.Contains(FailedToLogin, phone.Do("type tf_pwd pw2", "tap btn_login"));
            Assert.StartsWith("== TabActivity ==", phone.Do("type tf_pwd pw1", "tap btn_login"));
        }

        [Fact]
        public void CreatePractice_ChecksDateAndSetsThenSavesTwoSetsListedInThePracticeTab()
        {
            var phone = new Phone();
            // tvBtnCreatePractice lives on the practice tab.
            phone.Do("start TabActivity", "tap rl_tab3", "tap tvBtnCreatePractice");
            // Saving checks the date first and then that at least one set exists.
            Assert.Contains("-- toast: Select date", phone.Do("tap btnSave"));
            Assert.Contains("-- toast: No Set", phone.Do("tap tvDate", "date 2026-03-02", "tap btnSave"));
            Assert.Contains("-- toast: Enter repetitions number", phone.Do("type etMin 1", "tap btnAdd"));
            Assert.Contains("-- toast: Enter interval", phone.Do("type etRep 4", "type etMin", "tap btnAdd"));
            // A repetitions count too large for an int gets the generic toast.
            Assert.Contains("-- toast: Enter correct data.", phone.Do("type etRep 99999999999", "type etMin 1", "tap btnAdd"));
            // The first set is 4 reps at 1:00 with the note kick. The assertions below show
            // spCourse index 1 stored as course 2, distance index 1 as 100 and zone index 1 as
            // En1.
            phone.Do("type etRep 4", "type etTime 06:30", "select spCourse 1", "type etMin 1", "select spDistance 1", "select spEnergyZone 1", "type etDesc kick", "tap btnAdd");
            // The second set changes only reps, seconds and zone. Distance stays 100, and the
            // stored interval of 50 shows the minutes no longer hold 1.
            var sets = phone.Do("type etRep 2", "type etSec 50", "select spEnergyZone 4", "tap btnAdd");
            // The shown interval is reps × interval, so 4 × 60 gives 04:00 and 2 × 50 gives 01:40.
            // The reps box is back to its hint after each add.
            Phone.Shows(sets, "etRep (reps)", "tvLapInterval \"04:00\"", "tvLapDesc \"kick\"", "tvLapInterval \"01:40\"", "tvLapEnergyZone \"Sp1\"");

            var list = phone.Do("tap btnSave");
            Assert.StartsWith("== TabActivity ==", list);
            // The list shows 600 = 4 × 100 + 2 × 100, and the practice is saved unfinished.
            Phone.Shows(list, "tvDate \"03/02/2026\"", "tvTime \"06:30\"", "tvYardage \"600\"");
            var practice = Assert.Single(phone.Db.Get_PracticeModelList());
            Assert.Equal(("2026-03-02 00:00:00", 2, false), (practice.practice_dateString, practice.CourseTypeLookupId, practice.isFinished));
            var laps = phone.Db.Get_PracticeLapModelList(practice.practice_id);
            Assert.Equal(new[] { (4, 100f, 60f, "En1"), (2, 100f, 50f, "Sp1") }, laps.Select(l => (l.rep, l.distance, l.interval, l.energy_zone)));
        }

        [Fact]
        public void PracticeSetTime_FinishesThePracticeAndShowsItsSummaryAndHomeTotals()
        {
            var phone = new Phone();
            var db = phone.Db;
            var seeded = Seed(db, false);
            // A second practice on the same day with no laps. Created later, it becomes row #0.
            db.Insert_PracticeModel(new PracticeModel { practice_dateString = seeded.practice_dateString, practice_time = "18:00", CourseTypeLookupId = 1, createdAtString = "2021-01-01 00:00:00" });
            phone.Do("start TabActivity", "tap rl_tab3", "tap llRowBack#0", "tap btnFinish");
            // Finishing the lap-less practice fails.
            Assert.Contains("-- toast: Failed to finish this practice.", phone.Do("button Yes"));

            var sets = phone.Do("back", "tap llRowBack#1");
            // Row #1 is the seeded practice, and its header joins the long date with the 06:30
            // time.
            Phone.Shows(sets, "== PracticeSetTimeActivity ==", "tvDateTime \"" + DateTime.Today.ToString("MMMM dd yyyy") + ", 06:30\"", "tvLapInterval \"04:00\"", "tvLapEnergyZone \"Sp1\"");
            Assert.Contains("Are you sure want to finish this practice? [Yes|No]", phone.Do("tap btnFinish"));
            var summary = phone.Do("button Yes");
            // The summary shows 600 SCY and a time of 340 s = 05:40.00. The zone shares are En1
            // 400/600 = 66.67% and Sp1 200/600 = 33.33%.
            Phone.Shows(summary, "== FinishActivity ==", "tvDistance \"600 SCY\"", "tvTime \"05:40.00\"", "tvTitle \"En1\"\n  TextView tvVal \"66.67%\"", "tvTitle \"Sp1\"\n  TextView tvVal \"33.33%\"");
            // The practice is now among the finished ones.
            Assert.True(db.Get_PracticeModelList(true).Exists(p => p.practice_id == seeded.practice_id));
            Assert.StartsWith("== TabActivity ==", phone.Do("back"));
            // Home's this-week total now counts the 600.
            Assert.Contains("tvThisVal \"600\"", phone.Do("tap rl_tab1"));
        }

        [Fact]
        public void FinishedPractice_CopyIsListedUnfinishedAndDeleteRemovesThePractice()
        {
            var phone = new Phone();
            var original = Seed(phone.Db, true);
            Assert.StartsWith("== FinishActivity ==", phone.Do("start TabActivity", "tap rl_tab3", "tap llRowBack#0"));
            // Copy makes a new, unfinished practice with the same sets.
            Assert.Contains("This practice has been copied", phone.Do("tap btnCopy"));
            var list = phone.Do("button OK", "back");
            // Two rows of 600, one for the original and one for the copy.
            Assert.Equal(2, list.Split('\n').Count(l => l.Contains("tvYardage \"600\"")));
            // The only unfinished practice is the copy.
            var copy = Assert.Single(phone.Db.Get_PracticeModelList(false));

            // Here row #1 is the original, so deleting it leaves only the copy.
            phone.Do("tap llRowBack#1", "tap btnDel");
            list = phone.Do("button Yes");
            Assert.StartsWith("== TabActivity ==", list);
            Assert.Single(list.Split('\n'), l => l.Contains("llRowBack"));
            Assert.Equal(copy.practice_id, Assert.Single(phone.Db.Get_PracticeModelList()).practice_id);
            // The copy opens on the set-time screen as an unfinished practice and keeps both laps.
            Assert.Contains("== PracticeSetTimeActivity ==", phone.Do("tap llRowBack#0"));
            Assert.Equal(2, phone.Db.Get_PracticeLapModelList(copy.practice_id).Count);
        }

        /// <summary>
        /// A PNG header of a 3 x 2 image.
        /// </summary>
        static byte[] Png()
        {
            var png = new byte[24];
            new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }.CopyTo(png, 0);
            png[19] = 3;
            png[23] = 2;
            return png;
        }

        [Fact]
        public void PracticePhotoInBase64_OpensTheZoom()
        {
            var phone = new Phone();
            // The image is kept inline in imageData as Base64 text.
            Seed(phone.Db, true, Convert.ToBase64String(Png()));
            Assert.Contains("ImageView imgPhoto [3x2]", phone.Do("start TabActivity", "tap rl_tab3", "tap llRowBack#0"));
            // The zoom screen shows the same image, and btnClose returns to the summary.
            var zoom = phone.Do("tap imgPhoto");
            Phone.Shows(zoom, "== PhotoZoomActivity ==", "ImageView imgPhoto [3x2]");
            Assert.StartsWith("== FinishActivity ==", phone.Do("tap btnClose"));
        }

        [Fact]
        public async Task PracticePhotoLink_LoadsAndHidesTheProgress()
        {
            LocalServer.EnsureStarted();
            var phone = new Phone();
            // The bytes are uploaded to the local server, and imageData holds the returned link
            // instead of the bytes.
            Seed(phone.Db, true, (await API.UploadPracticeImage(Png())).image_link);
            var finish = phone.Do("start TabActivity", "tap rl_tab3", "tap llRowBack#0");
            Assert.Contains("ImageView imgPhoto [3x2]", finish);
            // Once the image has loaded, no progress line is left on the screen.
            Assert.DoesNotContain("-- progress:", finish);
        }

        [Fact]
        public void Clock_AddsEditsAndDeletesLapsThatLockWhileRunning()
        {
            var phone = new Phone();
            phone.Do("start TabActivity", "tap rl_tab2", "tap btnAddLap", "tap btnAddLap");
            // Lap 0 gets 4 reps at 1:30, and deleting lap 1 leaves one lap.
            var laps = phone.Do("type etReq#0 4", "type etMin#0 1", "type etSec#0 30", "tap imgDelete#1");
            Assert.Single(laps.Split('\n'), l => l.Contains("tvLapNumber"));

            var running = phone.Do("tap btnStart");
            // While running, Start reads Stop, and the lap inputs and the add and delete controls
            // are all disabled.
            Phone.Shows(running, "btnStart \"Stop\"", "btnAddLap \"Add Lap\" [disabled]", "etReq \"4\" [disabled]", "etMin \"1\" [disabled]", "etSec \"30\" [disabled]", "imgDelete [disabled]");
            Phone.Shows(phone.Do("tap btnPause"), "btnPause \"Resume\"", "etReq \"4\" [disabled]");
            // Delete and add do nothing while paused, so one lap remains after stopping.
            phone.Do("tap imgDelete#0", "tap btnAddLap");
            var stopped = phone.Do("tap btnStart");
            // A line that ends right after the value, as in etReq "4" followed by a newline,
            // carries no [disabled] flag, so the inputs are enabled again. Pause is disabled once
            // stopped.
            Phone.Shows(stopped, "btnStart \"Start\"", "btnPause \"Pause\" [disabled]", "etReq \"4\"\n", "imgDelete\n");
            Assert.Single(stopped.Split('\n'), l => l.Contains("tvLapNumber"));
        }

        [Fact]
        public void Tools_ShowsItsTitleAndComingSoon()
        {
            var phone = new Phone();
            // Tab 5 holds only a title and a coming-soon line.
            Phone.Shows(phone.Do("start TabActivity", "tap rl_tab5"), "lblTools \"Tools\"", "lblComingSoon \"This page will come in next version.\"");
        }
    }
}
