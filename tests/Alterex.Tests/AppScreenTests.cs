/*
 * Drives the app's screens on a fresh Phone per test and checks what each screen shows, the toasts
 * it raises and the state it leaves in GLocalDroid, the app object and the server. The online
 * signup test starts the in-process LocalServer first and reads its Store directly. The home and
 * chart tests seed the app's database through Phone.Db before opening a screen. Practice writes
 * those finished practices, and Column gives the week-chart view suffix the tests look for.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alterex.Droid;
using Xunit;

namespace Alterex.Tests
{
    public class AppScreenTests
    {
        [Fact]
        public void Signup_ChecksEachFieldThenSignsUpOnTheServerAndOpensLogin()
        {
            // The server has to be up before the app posts the signup, and EnsureStarted also
            // points API at it.
            LocalServer.EnsureStarted();
            var phone = new Phone();
            phone.Do("start SignupActivity");
            // Each tap reports only the first empty field, in the order first name, last name,
            // email, password, confirm. Filling that field moves the toast on to the next one.
            Assert.Contains("-- toast: Enter first name", phone.Do("tap btn_signup"));
            Assert.Contains("-- toast: Enter last name", phone.Do("type tf_fname ana", "tap btn_signup"));
            Assert.Contains("-- toast: Enter email", phone.Do("type tf_lname Diaz", "tap btn_signup"));
            Assert.Contains("-- toast: Enter password", phone.Do("type tf_email " + Email, "tap btn_signup"));
            Assert.Contains("-- toast: Enter confirm password", phone.Do("type tf_pwd secret1", "tap btn_signup"));
            // A confirm that differs from the password is caught only after every field is filled.
            Assert.Contains("-- toast: Enter current password correctly", phone.Do("type tf_confirm_pwd secret2", "tap btn_signup"));

            Assert.StartsWith("== LoginActivity ==", phone.Do("type tf_confirm_pwd secret1", "tap btn_signup"));
            // The new account is found on the server by email. Its id must equal the id kept in
            // GLocalDroid and the app's current user, and the first name is kept as typed.
            var user = LocalServer.Store.UserByEmail(Email);
            Assert.Equal(("ana", user.id, user.id), (GLocalDroid.UserFirstName, GLocalDroid.UserId, ((MyApp)Android.App.Application.Context).curUser.id));
            Assert.True(GLocalDroid.isSignedUp);
            // Back on the still-filled form, a second submit sends the same email, which the
            // server now refuses.
            Assert.Contains("-- toast: This email is already registered", phone.Do("back", "tap btn_signup"));
        }

        [Fact]
        public void Signup_OfflineKeepsTheCredentialsAndOpensLogin()
        {
            // There is no EnsureStarted here: with the network off, signup completes without any
            // server.
            var phone = new Phone();
            var screen = phone.Do("network off", "start SignupActivity", "type tf_fname ana", "type tf_lname Diaz", "type tf_email ana@pool.org", "type tf_pwd secret1", "type tf_confirm_pwd secret1", "tap btn_signup");
            Assert.StartsWith("== LoginActivity ==", screen);
            Assert.True(GLocalDroid.isSignedUp);
            // UserId stays 0 because no server account was made, and the typed credentials are
            // kept for a later offline login.
            Assert.Equal(("ana", "ana@pool.org", "secret1", 0), (GLocalDroid.UserFirstName, GLocalDroid.UserEmail, GLocalDroid.UserPassword, GLocalDroid.UserId));
            Assert.StartsWith("== SignupActivity ==", phone.Do("back", "back"));
        }

        /// <summary>
        /// Random per run, so no other account in the shared server Store already has this email.
        /// </summary>
        static readonly string Email = Guid.NewGuid().ToString("N") + "@pool.org";

        [Fact]
        public void Tabs_SwitchFragmentAndHighlight()
        {
            var phone = new Phone();
            // The highlighted tab shows its icon's _2 variant and every other tab its _1 variant.
            // The home tab starts highlighted.
            Assert.Contains("iv_img_tab1 @ic_tab_bottom_1_2", phone.Do("start TabActivity"));
            // Tapping either a tab's text or its layout switches tabs.
            var practice = phone.Do("tap tv_tab3");
            Phone.Shows(practice, "iv_img_tab1 @ic_tab_bottom_1_1", "iv_img_tab3 @ic_tab_bottom_3_2", "tvBtnCreatePractice \"Create practice\"");
            var share = phone.Do("tap rl_tab4");
            Phone.Shows(share, "iv_img_tab4 @ic_tab_bottom_4_2", "iv_img_tab3 @ic_tab_bottom_3_1", "tvBtnCreatePractice");
            Assert.Contains("rlTrainingCircle", phone.Do("tap rl_tab1"));
        }

        static PracticeModel Practice(DatabaseConn db, DateTime date, int course, int rep, float distance)
        {
            // The date and the created-at are both kept as text in this format, and the time is
            // fixed at 06:30.
            var model = new PracticeModel { practice_dateString = date.ToString("yyyy-MM-dd HH:mm:ss"), practice_time = "06:30", CourseTypeLookupId = course, createdAtString = date.ToString("yyyy-MM-dd HH:mm:ss") };
            // The new row's id is put on the model so that finishPractice ties the single lap to
            // it.
            model.practice_id = db.Insert_PracticeModel(model);
            // Once finished, the practice counts in the home totals as rep × distance, e.g. 4 ×
            // 100 = 400.
            db.finishPractice(new List<PracticeLapModel> { new PracticeLapModel { practice_id = model.practice_id, rep = rep, distance = distance, interval = 90, energy_zone = "En1" } }, model);
            return model;
        }

        /// <summary>
        /// The week chart's column of a day: Sunday is 1.
        /// </summary>
        static int Column(DateTime day) => (int)day.DayOfWeek + 1;

        [Fact]
        public void Home_ShowsTotalsPerCourseAndPagesTheWeekChart()
        {
            var phone = new Phone();
            var db = phone.Db;
            var today = DateTime.Today;
            // Course 1 this week gives 4 × 100 = 400, course 2 this week gives 2 × 50 = 100, and
            // course 1 a week ago gives 3 × 100 = 300.
            Practice(db, today, 1, 4, 100);
            Practice(db, today, 2, 2, 50);
            Practice(db, today.AddDays(-7), 1, 3, 100);

            var home = phone.Do("start TabActivity");
            // Course 1 is selected at first, so This shows 400 and Last shows last week's 300.
            // Today's column carries today's date, and the chart cells show 400 and 100.
            Phone.Shows(home, "tvThisVal \"400\"", "tvLastVal \"300\"", "tvDate" + Column(today) + " \"" + today.ToString("MM/dd/yy") + "\"", "    TextView \"400\"", "    TextView \"100\"");
            // Switching to SCM counts only the course 2 practice, so the total is 100.
            Assert.Contains("tvThisVal \"100\"", phone.Do("tap rlCourseSCM"));
            var monthly = phone.Do("tap rlMonthly");
            // The monthly view keeps SCM selected, so this month is still only 100.
            Phone.Shows(monthly, "tvThisTitle \"This month\"", "tvThisVal \"100\"");

            // Swiping right pages back one week: the same column now shows the date seven days
            // earlier and 300, and 400 is gone. Swiping left returns to this week.
            var lastWeek = phone.Do("swipe rlRecent right");
            Phone.Shows(lastWeek, "tvDate" + Column(today) + " \"" + today.AddDays(-7).ToString("MM/dd/yy") + "\"", "    TextView \"300\"");
            Assert.DoesNotContain("    TextView \"400\"", lastWeek);
            Assert.Contains("    TextView \"400\"", phone.Do("swipe rlRecent left"));
        }

        [Fact]
        public void ChartCellAndPracticeRow_OpenThePractice()
        {
            var phone = new Phone();
            var db = phone.Db;
            var finished = Practice(db, DateTime.Today, 1, 4, 100);
            // This open practice is created after the finished one and becomes row #0 of the
            // practice list.
            var open = new PracticeModel { practice_dateString = DateTime.Today.ToString("yyyy-MM-dd HH:mm:ss"), practice_time = "18:00", CourseTypeLookupId = 1, createdAtString = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
            db.Insert_PracticeModel(open);
            MyApp App() => (MyApp)Android.App.Application.Context;

            // Tapping today's chart column opens the finished practice's summary and makes it the
            // app's tempPracticeModel.
            Assert.StartsWith("== FinishActivity ==", phone.Do("start TabActivity", "tap llstView" + Column(DateTime.Today)));
            Assert.Equal(finished.practice_id, App().tempPracticeModel.practice_id);
            var rows = phone.Do("back", "tap rl_tab3");
            Assert.Contains("tvTime \"18:00\"", rows);
            // An unfinished practice opens the set-time screen instead of the summary.
            Assert.StartsWith("== PracticeSetTimeActivity ==", phone.Do("tap llRowBack#0"));
            Assert.Equal((open.practice_id, false), (App().tempPracticeModel.practice_id, App().tempPracticeModel.isFinished));
        }

        [Fact]
        public void PersonalBests_AddDialogChecksThenListsTheFastestPerEvent()
        {
            var phone = new Phone();
            // rl_scm picks the course the add dialog opens on.
            phone.Do("start PersonalBestActivity", "tap rl_scm", "tap ll_plus_btn");
            Assert.Contains("tv_sel_course \"Course: SCM\"", phone.Screen);
            // A time without a date is refused first.
            Assert.Contains("-- toast: Enter date", phone.Do("type tv_secs 31", "tap tv_btn_add"));
            Assert.Contains("-- dialog: date picker", phone.Do("tap tv_date"));
            // 312 seconds is refused, and so is a minutes value larger than an int can hold.
            Assert.Contains("-- toast: Enter correct data.", phone.Do("date 2026-03-01", "type tv_secs 312", "tap tv_btn_add"));
            Assert.Contains("-- toast: Enter correct data.", phone.Do("type tv_secs 31", "type tv_mins 99999999999", "tap tv_btn_add"));
            // Clearing minutes and entering 5 in tv_m_secs saves a best shown as 00:31.05.
            phone.Do("type tv_mins", "type tv_m_secs 5", "tap tv_btn_add");
            // Reopening the dialog clears the time fields, so a date alone asks for a time.
            Assert.Contains("-- toast: Enter time", phone.Do("tap ll_plus_btn", "select sp_event 0", "tap tv_date", "date 2026-04-01", "tap tv_btn_add"));
            // Adds 29.90 on April 1 and then 33 on May 1, both to the same event as the first
            // entry.
            var list = phone.Do("type tv_secs 29", "type tv_m_secs 90", "tap tv_btn_add", "tap ll_plus_btn", "tap tv_date", "date 2026-05-01", "type tv_secs 33", "tap tv_btn_add");
            Phone.Shows(list, "tv_event_name \"50 Free\"", "tv_time \"00:29.90\"", "tv_event_date \"04/01/2026\"");
            Assert.DoesNotContain("00:31.05", list);
            // Only the fastest of the three, 00:29.90 with its own date, is listed, and in a
            // single row.
            Assert.Single(list.Split('\n'), l => l.Contains("ll_row_bests"));
            // Bests are kept per course, so SCY shows none.
            Assert.DoesNotContain("ll_row_bests", phone.Do("tap rl_scy"));
        }

        [Fact]
        public void Team_StoresNameAndCodeShownInTheHomeHeader()
        {
            var phone = new Phone();
            // With no team kept, the header says No Team.
            Assert.Contains("tvTeamName \"No Team\"", phone.Do("start TabActivity"));
            // lblUpdateCode saves both fields and returns to the tabs.
            phone.Do("start TeamActivity", "type etTeamName Sharks", "type etCode SH-42", "tap lblUpdateCode");
            Assert.Equal(("Sharks", "SH-42"), (GLocalDroid.TeamName, GLocalDroid.TeamCode));
            var home = phone.Screen;
            Assert.StartsWith("== TabActivity ==", home);
            Assert.Contains("tvTeamName \"Sharks\"", home);
            Assert.Contains("etCode \"SH-42\"", phone.Do("start TeamActivity"));
            // Leaving by layoutBack drops the typed name, so the header keeps Sharks.
            Assert.Contains("tvTeamName \"Sharks\"", phone.Do("type etTeamName Rays", "tap layoutBack"));
        }

        [Fact]
        public void CoachAccount_ListsTeamsAndPaymentsAndOpensAddPayment()
        {
            var phone = new Phone();
            // Nothing is seeded, so these rows are what the coach tab shows on its own.
            var screen = phone.Do("start CoachTabActivity");
            Phone.Shows(screen, "TextView \"Northfield Varsity\"", "row_acct_bank_name \"USAA Federal Savings Bank\"", "row_acct_bank_number \"Debit **7788\"", "row_acct_bank_image @bank_usaa");
            // btnAddBank opens the add-payment screen, and btnBack returns to the coach tabs.
            Assert.Contains("lblAddPayment \"Add Payment\"", phone.Do("tap btnAddBank"));
            Assert.StartsWith("== CoachTabActivity ==", phone.Do("tap btnBack"));
        }
    }
}
