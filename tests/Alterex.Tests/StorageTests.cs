/*
 * Tests DatabaseConn on a new database file for each test instance, seeded with two course types.
 * AddPractice inserts a practice, saves its laps, and can finish it, which most distance and
 * record queries need. A practice's distance is the sum of rep × distance over its laps. The tests
 * cover practice life cycles, home-screen totals and week charts, calendar helpers, training
 * records, personal bests, goals with splits, course lookups, and backup import and delete.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alterex;
using Xunit;

namespace Alterex.Tests
{
    public class StorageTests
    {
        /// <summary>
        /// xUnit creates one instance per test, so every test gets its own empty database file.
        /// </summary>
        readonly DatabaseConn conn = new DatabaseConn(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db3"));

        public StorageTests()
        {
            // Course type 1 is SCY and 2 is SCM. The last lookup test expects exactly these two,
            // in this order.
            conn.InsertOrReplace_CourseTypeLookup(new CourseTypeLookup { CourseTypeLookupId = 1, Name = "SCY", SortOrder = 1 });
            conn.InsertOrReplace_CourseTypeLookup(new CourseTypeLookup { CourseTypeLookupId = 2, Name = "SCM", SortOrder = 2 });
        }

        /// <summary>
        /// The practice id is assigned before the laps are saved, because each lap refers to it.
        /// Finishing reads the laps back from the database, not from the tuples.
        /// </summary>
        PracticeModel AddPractice(DateTime date, int course, bool finished, params (int rep, float distance, string zone)[] laps)
        {
            var model = new PracticeModel { practice_dateString = date.ToString("yyyy-MM-dd HH:mm:ss"), practice_time = "06:00", CourseTypeLookupId = course, createdAtString = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
            model.practice_id = conn.Insert_PracticeModel(model);
            conn.SaveLapList(laps.Select(l => new PracticeLapModel { practice_id = model.practice_id, rep = l.rep, distance = l.distance, interval = 60, energy_zone = l.zone }).ToList(), model);
            if (finished)
                conn.finishPractice(conn.Get_PracticeLapModelList(model.practice_id), model);
            return model;
        }

        [Fact]
        public void PracticeLog_InsertsUpdatesFinishesClonesAndDeletes()
        {
            // 4 × 100 + 2 × 50 = 500.
            var model = AddPractice(DateTime.Today, 1, false, (4, 100, "En1"), (2, 50, "Sp1"));
            Assert.True(model.practice_id > 0);
            Assert.Equal(500f, conn.GetDistance_PracticeModel(model.practice_id));

            model.practice_time = "07:30";
            Assert.True(conn.Update_PracticeModel(model.practice_id, model));
            Assert.Equal("07:30", conn.Get_PracticeModelList().Single().practice_time);
            // Get_PracticeBookData(false) lists unfinished practices. After finishing, the
            // practice moves to the true list.
            Assert.Single(conn.Get_PracticeBookData(false));

            Assert.True(conn.finishPractice(conn.Get_PracticeLapModelList(model.practice_id), model));
            Assert.Empty(conn.Get_PracticeBookData(false));
            Assert.Equal(500f, conn.Get_PracticeBookData(true).Single().distance);

            var copy = model.Clone();
            // A clone has its id reset to 0, so inserting it makes a new row with a larger id.
            Assert.Equal(0, copy.practice_id);
            Assert.True(conn.Insert_PracticeModel(copy) > model.practice_id);
            Assert.Equal(2, conn.Get_PracticeModelList().Count);

            // DeleteFinishPractice removes the laps and also the practice itself, since only the
            // copy is left to delete afterwards.
            Assert.True(conn.DeleteFinishPractice(model));
            Assert.Empty(conn.Get_PracticeLapModelList(model.practice_id));
            Assert.True(conn.Delete_PracticeModel(copy));
            Assert.Empty(conn.Get_PracticeModelList());
        }

        [Fact]
        public void PracticeWithoutLaps_FinishAndDeleteReportFalse()
        {
            var model = AddPractice(DateTime.Today, 1, false);
            Assert.Equal(0f, conn.GetDistance_PracticeModel(model.practice_id));
            // With no laps, finishing reports false.
            Assert.False(conn.finishPractice(new List<PracticeLapModel>(), model));
            Assert.False(conn.DeleteFinishPractice(model));
            // Even though both calls report false, no practice row is left.
            Assert.Empty(conn.Get_PracticeModelList());
        }

        [Fact]
        public void SaveLapList_ReplacesTheWholeSetKeepingIds()
        {
            var model = AddPractice(DateTime.Today, 1, false, (1, 100, "En1"), (1, 200, "En2"));
            var laps = conn.Get_PracticeLapModelList(model.practice_id);
            // The clone keeps the second lap's id. Saving only it drops the first lap and keeps
            // that id, and 3 × 200 = 600.
            var kept = laps[1].Clone();
            kept.rep = 3;
            Assert.Equal(1, conn.SaveLapList(new List<PracticeLapModel> { kept }, model));
            var stored = conn.Get_PracticeLapModelList(model.practice_id).Single();
            Assert.Equal(kept.practice_lap_id, stored.practice_lap_id);
            Assert.Equal(600f, conn.GetDistance_PracticeModel(model.practice_id));
        }

        [Fact]
        public void HomeTotals_SplitWeeksMonthsAndCoursesAndChartTheWeek()
        {
            // An empty database gives null instead of zero totals.
            Assert.Null(conn.GetHomeDataInThisLastWeekMonth());
            var today = DateTime.Today;
            var lastMonthEnd = new DateTime(today.Year, today.Month, 1).AddDays(-1);
            // The 17:00 practice must still count as today. The unfinished 900-yard practice must
            // count nowhere.
            AddPractice(today.AddHours(17), 1, true, (4, 100, "En1"));
            AddPractice(today, 2, true, (1, 50, "En1"));
            AddPractice(today.AddDays(-7), 1, true, (2, 100, "En1"));
            AddPractice(lastMonthEnd, 1, true, (1, 1000, "En1"));
            AddPractice(today, 1, false, (9, 100, "En1"));

            var home = conn.GetHomeDataInThisLastWeekMonth();
            float Total(int course, HomeDateMode mode) => home.distanceList.Single(x => x.courseTypeId == course && x.dateMode == mode).distance;
            float If(bool cond, float distance) => cond ? distance : 0;
            bool InWeekOf(DateTime day, DateTime anchor) => conn.DatesInWeek(anchor).Contains(day);
            var weekAgo = today.AddDays(-7);
            // Two course types times four periods makes eight totals.
            Assert.Equal(8, home.distanceList.Count);
            Assert.Equal(50f, Total(2, HomeDateMode.ThisWeek));
            // The practice on the last day of the previous month adds 1000 only when that day
            // falls in the current week.
            Assert.Equal(400f + If(InWeekOf(lastMonthEnd, today), 1000), Total(1, HomeDateMode.ThisWeek));
            Assert.Equal(200f + If(InWeekOf(lastMonthEnd, weekAgo), 1000), Total(1, HomeDateMode.LastWeek));
            // The practice from a week ago counts in this month only when it is in the same month.
            // Otherwise it joins the 1000 of last month.
            Assert.Equal(400f + If(weekAgo.Month == today.Month, 200), Total(1, HomeDateMode.ThisMonth));
            Assert.Equal(1000f + If(weekAgo.Month != today.Month, 200), Total(1, HomeDateMode.LastMonth));

            Assert.Equal(7, home.ymdModelList.Count);
            var todayCell = home.ymdModelList.Single(x => x.getDate() == today);
            // Today's cell adds both courses, 400 + 50 = 450, across two finished practices.
            Assert.Equal(450f, todayCell.distance);
            Assert.Equal(2, todayCell.practiceBookList.Count);
            Assert.Equal(200f, conn.GetHomeDataYmdModelInOneWeekOf(today.AddDays(-7)).Single(x => x.getDate() == today.AddDays(-7)).distance);
        }

        [Fact]
        public void DatesInWeekAndMonth_CrossYearAndLeapBoundaries()
        {
            var week = conn.DatesInWeek(new DateTime(2026, 1, 1, 15, 0, 0));
            // Weeks run Sunday to Saturday. A week that starts before the new year begins on the
            // Sunday of the old year, and the time of day is dropped.
            Assert.Equal(new DateTime(2025, 12, 28), week[0]);
            Assert.Equal(new DateTime(2026, 1, 3), week[6]);
            // A date that is itself a Sunday is the first day of its own week.
            Assert.Equal(new DateTime(2026, 3, 1), conn.DatesInWeek(new DateTime(2026, 3, 1))[0]);
            var feb = conn.DatesInMonth(new DateTime(2024, 2, 10));
            // DatesInMonth follows leap years, giving 29 days in a leap February.
            Assert.Equal(29, feb.Count);
            Assert.Equal(new DateTime(2024, 2, 1), feb[0]);
        }

        [Fact]
        public void TrainingRecords_FindBestPracticeDayAndMonth()
        {
            Assert.Null(conn.GetMostYardsSinglePractice(1));
            Assert.Null(conn.GetMostYardsInADay(1));
            // Two practices on one day make the best day, 2000 + 1500 = 3500. The single best
            // practice is 3000. The best month is 3000 + 1000 = 4000. The 9900 on course 2 is
            // ignored.
            AddPractice(new DateTime(2026, 3, 5, 6, 0, 0), 1, true, (20, 100, "En1"));
            AddPractice(new DateTime(2026, 3, 5, 18, 0, 0), 1, true, (15, 100, "En1"));
            AddPractice(new DateTime(2026, 4, 2), 1, true, (30, 100, "En1"));
            AddPractice(new DateTime(2026, 4, 9), 1, true, (10, 100, "En1"));
            AddPractice(new DateTime(2026, 4, 9), 2, true, (99, 100, "En1"));

            Assert.Equal(3000f, conn.GetMostYardsSinglePractice(1).distance);
            var day = conn.GetMostYardsInADay(1);
            Assert.Equal((3500f, new DateTime(2026, 3, 5)), (day.distance, day.getDate()));
            var month = conn.GetMostYardsInAMonth(1);
            Assert.Equal((4000f, 4, 2026), (month.distance, month.month, month.year));
        }

        [Fact]
        public void PersonalBests_FastestPerTypeWithItsOwnDateAndHistoryOrders()
        {
            Assert.True(conn.Insert_Event(new Event(new DateTime(2026, 1, 10), 65000, "100 Free", 1)));
            Assert.True(conn.Insert_Event(new Event(new DateTime(2026, 2, 10), 61000, "100 Free", 1)));
            Assert.True(conn.Insert_Event(new Event(new DateTime(2026, 3, 10), 63000, "100 Free", 1)));
            Assert.True(conn.Insert_Event(new Event(new DateTime(2026, 1, 5), 30000, "50 Fly", 1)));
            // This faster time is on course 2, so course 1's best ignores it.
            Assert.True(conn.Insert_Event(new Event(new DateTime(2026, 1, 5), 10000, "100 Free", 2)));

            var best = conn.Get_BestEventList(1);
            Assert.Equal(new[] { "50 Fly", "100 Free" }, best.Select(x => x.Type));
            // The best entry carries the date of its own fastest swim, not the date of another
            // swim of that type.
            Assert.Equal((61000, new DateTime(2026, 2, 10)), (best[1].Time, best[1].Date));

            Assert.Equal(new[] { 61000, 63000, 65000 }, conn.GetPersonalBestIn("100 Free", 1).Select(x => x.Time));
            // By default results are fastest first. With the flag set they come in date order.
            Assert.Equal(new[] { 65000, 61000, 63000 }, conn.GetPersonalBestIn("100 Free", 1, true).Select(x => x.Time));

            var ev = conn.GetPersonalBestIn("50 Fly", 1).Single();
            ev.Time = 29000;
            Assert.True(conn.Update_Event(ev));
            Assert.Equal(29000, conn.Get_EventList(1).Single(x => x.Type == "50 Fly").Time);
            Assert.True(conn.Delete_Event(ev));
            // Five events minus the deleted one leaves four across all courses.
            Assert.Equal(4, conn.Get_EventList().Count);
        }

        [Fact]
        public void Goals_NewestFirstWithSplitsInOrderAndFastestAsPersonalBest()
        {
            conn.Insert_Event(new Event(new DateTime(2026, 1, 1), 70000, "100 Free", 1));
            conn.Insert_Event(new Event(new DateTime(2026, 2, 1), 66000, "100 Free", 1));
            var older = new GoalModel("100 Free", 60000, new DateTime(2026, 8, 1), new DateTime(2026, 1, 1), 1);
            var newer = new GoalModel("50 Fly", 28000, new DateTime(2026, 9, 1), new DateTime(2026, 2, 1), 1);
            var splits = new List<GoalSplit> { new GoalSplit { split_number = 2, goal_split_time = 31000 }, new GoalSplit { split_number = 1, goal_split_time = 29000 } };
            // The return value is the number of splits stored, so 2 here and 0 for a goal without
            // splits.
            Assert.Equal(2, conn.Insert_GoalModel(older, splits));
            Assert.Equal(0, conn.Insert_GoalModel(newer, new List<GoalSplit>()));
            conn.Insert_GoalModel(new GoalModel("100 Free", 50000, DateTime.Today, DateTime.Today, 2), new List<GoalSplit>());

            // Goals are ordered by creation date, newest first.
            var goals = conn.GetAllGoalList(1);
            Assert.Equal(new[] { "50 Fly", "100 Free" }, goals.Select(x => x.model.event_type));
            // No event of that type exists, so the goal has no personal best.
            Assert.Null(goals[0].personalBest);
            Assert.Equal(66000, goals[1].personalBest.Time);
            // The splits were given in order 2, 1 but are read back by number.
            Assert.Equal(new[] { 1, 2 }, goals[1].splitList.Select(x => x.split_number));
            // Get_GoalModel filters by the date passed, and only one goal matches it.
            Assert.Single(conn.Get_GoalModel(new DateTime(2026, 2, 1)));
            Assert.Equal(3, conn.GetAllGoalList().Count);

            Assert.Equal(1, conn.DeleteGoal(older.goal_id));
            // Deleting a goal also removes its splits, which were the only ones stored.
            Assert.Empty(conn.GetSplitsFor(older.goal_id));
            Assert.Empty(conn.GetSplitsAll());
            Assert.Single(conn.GetAllGoalList(1));
        }

        [Fact]
        public void CourseLookups_CrudAndKeepOnlyListed()
        {
            var a = new CourseLookup { CourseLookupId = 1, Name = "Pool A", Distance = 25, Units = "yd" };
            var b = new CourseLookup { CourseLookupId = 2, Name = "Pool B", Distance = 50, Units = "m" };
            conn.InsertOrReplace_CourseLookup(a);
            conn.InsertOrReplace_CourseLookup(b);
            a.Name = "Pool A2";
            conn.Update_CourseLookup(a);
            Assert.Equal("Pool A2", conn.Get_CourseLookups().Single(x => x.CourseLookupId == 1).Name);
            Assert.True(conn.isExistCourseLookup(b));
            conn.Delete_CourseLookups(new List<CourseLookup> { b });
            // Delete_CourseLookups keeps only the listed lookups, so a is gone and b remains.
            Assert.False(conn.isExistCourseLookup(a));
            conn.Delete_CourseLookup(b);
            Assert.Empty(conn.Get_CourseLookups());
            conn.InsertOrReplace_CourseLookup(a);
            conn.DeleteAll_CourseLookups();
            Assert.Empty(conn.Get_CourseLookups());
            // None of the course lookup calls touch the course type table.
            Assert.Equal(new[] { "SCY", "SCM" }, conn.Get_CourseTypeLookupList().Select(x => x.Name));
        }

        [Fact]
        public void BackupImport_InsertsAllRowsAndDeletesByTableName()
        {
            // InsertAllModels returns the number of rows inserted and keeps the given EventId
            // values.
            var cnt = conn.InsertAllModels("INSERT INTO Event (EventId, CourseLookupId, dateString, Time, Type) VALUES (7, 1, '2026-01-01 00:00:00', 61000, '100 Free'), (8, 1, '2026-01-02 00:00:00', 30000, '50 Fly')");
            Assert.Equal(2, cnt);
            Assert.Equal(new[] { 7, 8 }, conn.Get_EventList().Select(x => x.EventId));
            // A statement for a table that does not exist inserts nothing and returns 0.
            Assert.Equal(0, conn.InsertAllModels("INSERT INTO Nowhere VALUES (1)"));

            // A table name carrying extra statements deletes nothing, and the course types stay as
            // they were.
            Assert.Equal(0, conn.DeleteAllRows("Event\"; DELETE FROM CourseTypeLookup; --"));
            Assert.Equal(2, conn.Get_CourseTypeLookupList().Count);
            // A plain table name removes its rows and returns how many were deleted.
            Assert.Equal(2, conn.DeleteAllRows("Event"));
            Assert.Empty(conn.Get_EventList());
        }
    }
}
