/*
 * Drives the app's screens through a test Phone, which takes text commands such as start, tap,
 * type, date, pick and button and returns the rendered screen as text. Most tests first seed the
 * phone's local database through phone.Db. They then check the screen lines, the stored rows, or
 * the shared static state in GLocalDroid and NLString. The screens covered are goal entry, the
 * swim-time history, training records, profile editing and team settings. Each test builds its own
 * Phone, and only the profile test starts the local server, because its signup and photo upload go
 * through it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alterex.Droid;
using Xunit;

namespace Alterex.Tests
{
    public class ProfileGoalScreenTests
    {
        [Fact]
        public void Goal_AddedFromHomeIsListedWithItsTimeAndPersonalBest()
        {
            var phone = new Phone();
            // Times are in milliseconds, so 30500 appears as "00:30.50". The event is stored under
            // course 2, which the SCM tab lists, so it becomes that goal's personal best.
            phone.Db.Insert_Event(new Event(new DateTime(2026, 1, 5), 30500, "50 Free", 2));
            // Goes from home to the goals screen, chooses the SCM tab, then opens the add form,
            // which carries that course forward.
            phone.Do("start TabActivity", "tap rlGoalsCircle", "tap rl_scm", "tap ll_plus_btn");
            Assert.Contains("tv_sel_course \"Course: SCM\"", phone.Screen);
            // tv_m_secs holds hundredths, so 29 seconds and 5 gives "00:29.05". Saving returns to
            // the goal list rather than staying on the form.
            var list = phone.Do("tap tv_date", "date 2026-08-01", "type tv_secs 29", "type tv_m_secs 5", "tap tv_btn_add");
            Assert.StartsWith("== GoalActivity ==", list);
            Phone.Shows(list, "row_goal_event \"50 Free\"", "row_goal_time \"00:29.05\"", "row_goal_date \"08/01/2026\"", "row_goal_best \"00:30.50\"");
            // The goal was saved under SCM, so the SCY tab must not list it.
            Assert.DoesNotContain("row_goal_event", phone.Do("tap rl_scy"));
        }

        [Fact]
        public void AddGoal_AsksForDateAndTime()
        {
            var phone = new Phone();
            phone.Do("start GoalActivity", "tap ll_plus_btn");
            // The date is checked before the time, so a filled-in time with no date still reports
            // the missing date.
            Assert.Contains("-- toast: Enter date", phone.Do("type tv_secs 30", "tap tv_btn_add"));
            Assert.Contains("-- toast: Enter time", phone.Do("tap tv_date", "date 2026-08-01", "type tv_secs", "tap tv_btn_add"));
            // Seconds of 300 are refused as incorrect data rather than carried into minutes.
            Assert.Contains("-- toast: Enter correct data.", phone.Do("type tv_secs 300", "tap tv_btn_add"));
            // A minutes value beyond the 32-bit int range is also refused.
            Assert.Contains("-- toast: Enter correct data.", phone.Do("type tv_secs 30", "type tv_mins 99999999999", "tap tv_btn_add"));
            // None of the rejected attempts may leave a goal behind.
            Assert.Empty(phone.Db.GetAllGoalList());
        }

        [Fact]
        public void Goal_UpdateReplacesItAndDeleteRemovesIt()
        {
            var phone = new Phone();
            // 65000 ms is one minute five seconds, stored under course 1, which the edit form
            // shows as SCY.
            phone.Db.Insert_GoalModel(new GoalModel("100 Fly", 65000, new DateTime(2026, 9, 1), DateTime.Now, 1), new List<GoalSplit>());
            phone.Do("start GoalActivity", "tap row_goal_more");
            Assert.Contains("What do you want? [Update|Delete]", phone.Screen);
            var edit = phone.Do("button Update");
            // The edit form splits the stored time back into 1 minute, 5 seconds and 0 hundredths.
            Phone.Shows(edit, "tv_sel_course \"Course: SCY\"", "sp_event \"100 Fly\"", "tv_date \"09/01/2026\"", "tv_mins \"1\"", "tv_secs \"5\"", "tv_m_secs \"0\"");
            // Changing the seconds to 2 and the hundredths to 50 gives 1:02.50, which is 62500 ms.
            var list = phone.Do("type tv_secs 2", "type tv_m_secs 50", "tap tv_btn_add");
            // Exactly one row for the event proves the update replaced the goal instead of adding
            // a second one.
            Assert.Single(list.Split('\n'), l => l.Contains("row_goal_event \"100 Fly\""));
            Assert.Contains("row_goal_time \"01:02.50\"", list);
            Assert.Equal(62500, Assert.Single(phone.Db.GetAllGoalList(1)).model.goal_time);

            // Delete is reached through the same row menu as Update.
            Assert.DoesNotContain("row_goal_event", phone.Do("tap row_goal_more", "button Delete"));
            Assert.Empty(phone.Db.GetAllGoalList());
        }

        [Fact]
        public void SwimTimes_OpenedFromPersonalBestsListsTheEventInDateOrder()
        {
            var phone = new Phone();
            var db = phone.Db;
            // The events are inserted out of date order, and a second event type is added, so the
            // history has to sort and filter.
            db.Insert_Event(new Event(new DateTime(2026, 3, 1), 31000, "50 Free", 1));
            db.Insert_Event(new Event(new DateTime(2026, 1, 10), 33000, "50 Free", 1));
            db.Insert_Event(new Event(new DateTime(2026, 2, 10), 30000, "50 Free", 1));
            db.Insert_Event(new Event(new DateTime(2026, 2, 11), 60000, "100 Free", 1));

            // ll_row_bests#0 is the first personal-best row, the only 50 Free entry.
            var history = phone.Do("start TabActivity", "tap rlBestsCircle", "tap ll_row_bests#0");
            Assert.StartsWith("== SwimTimesActivity ==", history);
            Assert.Contains("tv_event_name \"50 Free\"", history);
            var dates = history.Split('\n').Where(l => l.Contains("tvEventDate")).Select(l => l.Trim()).ToArray();
            // The dates come out oldest first whatever order they were inserted in.
            Assert.Equal(new[] { "TextView tvEventDate \"01/10/2026\"", "TextView tvEventDate \"02/10/2026\"", "TextView tvEventDate \"03/01/2026\"" }, dates);
            // The slowest time is still listed, so the screen shows the whole history and not just
            // the best.
            Assert.Contains("tvEventTime \"00:33.00\"", history);
            Assert.DoesNotContain("100 Free", history);
            // Back leads to the personal-bests screen that opened the history.
            Assert.StartsWith("== PersonalBestActivity ==", phone.Do("tap ll_back"));
        }

        /// <summary>
        /// Records one practice at 06:30 on the given day and course, with a single lap of rep ×
        /// 100, then finishes it so the training records count it.
        /// </summary>
        static void Practice(DatabaseConn db, string date, int course, int rep)
        {
            var model = new PracticeModel { practice_dateString = date + " 06:30:00", practice_time = "06:30", CourseTypeLookupId = course, createdAtString = date + " 06:30:00" };
            // The new id must be stored on the model before the lap is built, because the lap
            // refers to the practice by it.
            model.practice_id = db.Insert_PracticeModel(model);
            db.finishPractice(new List<PracticeLapModel> { new PracticeLapModel { practice_id = model.practice_id, rep = rep, distance = 100, interval = 90, energy_zone = "En1" } }, model);
        }

        [Fact]
        public void Training_ShowsMostYardsInAPracticeADayAndAMonthPerCourse()
        {
            var phone = new Phone();
            var db = phone.Db;
            // For course 1, two practices on one day add up to 700, another day has 500, and a
            // later month has one 600-yard practice. Course 3 gets one practice of 200.
            Practice(db, "2026-01-10", 1, 4);
            Practice(db, "2026-01-10", 1, 3);
            Practice(db, "2026-01-20", 1, 5);
            Practice(db, "2026-02-03", 1, 6);
            Practice(db, "2026-02-03", 3, 2);

            var screen = phone.Do("start TabActivity", "tap rlTrainingCircle");
            Assert.Contains("lblTrainingRecords \"Training Records\"", screen);
            var lines = screen.Split('\n').Select(l => l.Trim()).ToList();
            // Takes the three lines after a course's label, so the screen must render practice,
            // day and month in that order.
            List<string> Row(string course) => lines.GetRange(lines.IndexOf("TextView row_training_course \"" + course + "\"") + 1, 3);
            // Best single practice is 600. Best day is the 400 + 300 day at 700, beating the 600
            // day. Best month is 400 + 300 + 500 = 1200.
            Assert.Equal(new[] { "TextView row_training_practice \"600\"", "TextView row_training_day \"700 01/10/2026\"", "TextView row_training_month \"1200 01/2026\"" }, Row("SCY"));
            // A course with no practices shows "- -" in all three fields.
            Assert.Equal(new[] { "TextView row_training_practice \"- -\"", "TextView row_training_day \"- -\"", "TextView row_training_month \"- -\"" }, Row("SCM"));
            Assert.Equal(new[] { "TextView row_training_practice \"200\"", "TextView row_training_day \"200 02/03/2026\"", "TextView row_training_month \"200 02/2026\"" }, Row("LCM"));
            Assert.StartsWith("== TabActivity ==", phone.Do("tap ll_back"));
        }

        [Fact]
        public void EditProfile_SavesNameLanguageAndPhotoThenTheHomePhotoOpensTheMenu()
        {
            // Signup and the photo upload go to the local server, so it has to be running first.
            LocalServer.EnsureStarted();
            var phone = new Phone();
            // A fresh email for each run keeps signup from hitting an account left by an earlier
            // run.
            var email = Guid.NewGuid().ToString("N") + "@pool.org";
            phone.Do("start SignupActivity", "type tf_fname ana", "type tf_lname Diaz", "type tf_email " + email, "type tf_pwd secret1", "type tf_confirm_pwd secret1", "tap btn_signup");
            var photo = Path.Combine(Directory.CreateTempSubdirectory("alterex-photo").FullName, "me.png");
            // These bytes become the file the pick step selects, and the server store must later
            // hold exactly the same bytes.
            var png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAMAAAACCAYAAACddGYaAAAADklEQVR42mNgYGBgYAAAAAUAAR4f7BQAAAAASUVORK5CYII=");
            File.WriteAllBytes(photo, png);

            // Before the save, tapping the home photo opens the edit screen directly.
            var edit = phone.Do("start TabActivity", "tap imgProfile");
            Phone.Shows(edit, "== EditProfileActivity ==", "tf_fname \"ana\"", "tf_lname \"Diaz\"", "sp_lang \"English\"");
            // An empty first name is refused first, then an empty last name, each with its own
            // toast.
            Assert.Contains("-- toast: Enter first name", phone.Do("type tf_fname", "tap btn_save"));
            Assert.Contains("-- toast: Enter last name", phone.Do("type tf_fname Ana", "type tf_lname", "tap btn_save"));
            // Choosing spinner index 1 and tapping the image view opens the system document picker
            // for images.
            Assert.Contains("-- intent: android.intent.action.OPEN_DOCUMENT image/*", phone.Do("type tf_lname Ruiz", "type tf_height 170", "select sp_lang 1", "tap img_profile"));
            Assert.Contains("img_profile [3x2]", phone.Do("pick " + photo));

            var home = phone.Do("tap btn_save");
            Phone.Shows(home, "== TabActivity ==", "tvUserName \"Ana Ruiz\"", "imgProfile [3x2]");
            // The saved profile is read back from the server store. Spinner index 1 is stored as
            // "es" and the typed height as a float.
            var user = LocalServer.Store.GetUser(GLocalDroid.UserId);
            Assert.Equal(("Ana", "Ruiz", "es", 170f), (user.fname, user.lname, user.lang, user.height));
            // The last path segment of the stored image link is the key under which the server
            // kept the uploaded bytes.
            Assert.Equal(png, LocalServer.Store.Images[user.image.Split('/').Last()]);
            // Saving also switches the app's current language and updates the cached last name.
            Assert.Equal(("es", "Ruiz"), (Alterex.NLString.CurrentLangCode, GLocalDroid.UserLastName));

            // After the save, the same tap on the home photo opens the profile menu instead of the
            // edit screen.
            Assert.StartsWith("== ProfileMenuActivity ==", phone.Do("tap imgProfile"));
            Phone.Shows(phone.Do("tap lblEditProfile"), "== EditProfileActivity ==", "tf_fname \"Ana\"", "tf_height \"170\"", "sp_lang \"Spanish\"");
        }

        [Fact]
        public void ProfileMenu_ManagesTheTeam()
        {
            var phone = new Phone();
            phone.Do("start ProfileMenuActivity", "tap lblManageTeam");
            Assert.StartsWith("== ProfileMenuActivity ==", phone.Do("type etTeamName Sharks", "type etCode SH-42", "tap lblUpdateCode"));
            // The team name and code end up in GLocalDroid's static fields, which later tests in
            // the same process can see.
            Assert.Equal(("Sharks", "SH-42"), (GLocalDroid.TeamName, GLocalDroid.TeamCode));
            // The menu was started directly, and its back button leads to the login screen.
            Assert.StartsWith("== LoginActivity ==", phone.Do("tap ll_back"));
        }
    }
}
