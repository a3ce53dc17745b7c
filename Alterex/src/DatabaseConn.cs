/*
 * Wraps one SQLite connection, opened and given its tables in the constructor, and reads and
 * writes course lookups, race events, practices with their laps, and goals with their splits. Many
 * methods build SQL text or call sqlite-net on that shared connection, then turn failures into
 * null, false, 0 or negative codes rather than exceptions. Practice statistics are layered: lap
 * rows are summed into a distance per practice, practices are paired with those distances as
 * PracticeBook items, and the record and home-screen methods filter and group those items by
 * course type, day, week or month. Goal listings join each goal with its splits and the fastest
 * matching event. Static lists hold fixed choices, and a few date helpers build Sunday-to-Saturday
 * weeks and whole months.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace Alterex
{
    public class DatabaseConn
    {
        /// <summary>
        /// The single connection every method uses; it is opened in the constructor and not
        /// reassigned afterwards, so all calls share its transaction state.
        /// </summary>
        private SQLiteConnection conn;
        /// <summary>
        /// Fixed labels offered as energy zones, nine entries in display order.
        /// </summary>
        public static readonly List<string> EnergyZoneList = new List<string>() { "Warm Up", "En1", "En2", "En3", "Sp1", "Sp2", "Sp3", "Recovery", "Extra Rest" };
        /// <summary>
        /// Distances kept as text in ascending order.
        /// </summary>
        public static readonly List<string> StrokeDistanceList = new List<string> { "50", "100", "200", "300", "400", "500", "600", "800", "1000", "1500", "1650" };
        /// <summary>
        /// Every selectable event, 18 for each of the three course codes SCY, SCM and LCM, 54 in
        /// all; within a course the order is Free, Fly, Back, Breast, then IM, shortest first. The
        /// free events differ by course: 500, 1000 and 1650 under SCY against 400, 800 and 1500
        /// under SCM and LCM.
        /// </summary>
        public static readonly List<EventTypeModel> EventTypeList = new List<EventTypeModel>() {
            //SCY
            new EventTypeModel(50, "Free", "SCY"),
            new EventTypeModel(100, "Free", "SCY"),
            new EventTypeModel(200, "Free", "SCY"),
            new EventTypeModel(500, "Free", "SCY"),
            new EventTypeModel(1000, "Free", "SCY"),
            new EventTypeModel(1650, "Free", "SCY"),
            new EventTypeModel(50, "Fly", "SCY"),
            new EventTypeModel(100, "Fly", "SCY"),
            new EventTypeModel(200, "Fly", "SCY"),
            new EventTypeModel(50, "Back", "SCY"),
            new EventTypeModel(100, "Back", "SCY"),
            new EventTypeModel(200, "Back", "SCY"),
            new EventTypeModel(50, "Breast", "SCY"),
            new EventTypeModel(100, "Breast", "SCY"),
            new EventTypeModel(200, "Breast", "SCY"),
            new EventTypeModel(100, "IM", "SCY"),
            new EventTypeModel(200, "IM", "SCY"),
            new EventTypeModel(400, "IM", "SCY"),
            //SCM
            new EventTypeModel(50, "Free", "SCM"),
            new EventTypeModel(100, "Free", "SCM"),
            new EventTypeModel(200, "Free", "SCM"),
            new EventTypeModel(400, "Free", "SCM"),
            new EventTypeModel(800, "Free", "SCM"),
            new EventTypeModel(1500, "Free", "SCM"),
            new EventTypeModel(50, "Fly", "SCM"),
            new EventTypeModel(100, "Fly", "SCM"),
            new EventTypeModel(200, "Fly", "SCM"),
            new EventTypeModel(50, "Back", "SCM"),
            new EventTypeModel(100, "Back", "SCM"),
            new EventTypeModel(200, "Back", "SCM"),
            new EventTypeModel(50, "Breast", "SCM"),
            new EventTypeModel(100, "Breast", "SCM"),
            new EventTypeModel(200, "Breast", "SCM"),
            new EventTypeModel(100, "IM", "SCM"),
            new EventTypeModel(200, "IM", "SCM"),
            new EventTypeModel(400, "IM", "SCM"),
            //LCM
            new EventTypeModel(50, "Free", "LCM"),
            new EventTypeModel(100, "Free", "LCM"),
            new EventTypeModel(200, "Free", "LCM"),
            new EventTypeModel(400, "Free", "LCM"),
            new EventTypeModel(800, "Free", "LCM"),
            new EventTypeModel(1500, "Free", "LCM"),
            new EventTypeModel(50, "Fly", "LCM"),
            new EventTypeModel(100, "Fly", "LCM"),
            new EventTypeModel(200, "Fly", "LCM"),
            new EventTypeModel(50, "Back", "LCM"),
            new EventTypeModel(100, "Back", "LCM"),
            new EventTypeModel(200, "Back", "LCM"),
            new EventTypeModel(50, "Breast", "LCM"),
            new EventTypeModel(100, "Breast", "LCM"),
            new EventTypeModel(200, "Breast", "LCM"),
            new EventTypeModel(100, "IM", "LCM"),
            new EventTypeModel(200, "IM", "LCM"),
            new EventTypeModel(400, "IM", "LCM"),
        };

        public DatabaseConn(String db_path)
        {
            try
            {
                // SQLite creates the database file at db_path when it is missing, so a first run
                // starts from an empty file that the calls below fill with tables.
                conn = new SQLiteConnection(db_path, true);

                // CreateTable creates each mapped table only when it is absent, so building a
                // DatabaseConn on an existing database keeps its rows.
                conn.CreateTable<CourseLookup>();
                conn.CreateTable<CourseTypeLookup>();
                conn.CreateTable<Event>();

                conn.CreateTable<PracticeModel>();
                conn.CreateTable<PracticeLapModel>();

                conn.CreateTable<GoalModel>();
                conn.CreateTable<GoalSplit>();
            }
            catch (SQLiteException ex)
            {
                // A bare throw passes the SQLiteException on with its original stack, so
                // construction fails and the caller gets no instance.
                throw;
            }
        }

        public static string DatabaseFilePath
        {
            get
            {
                // Recomputed on each read: the local application data folder joined with the file
                // name alterex.db3. This yields a path only; the file itself is made when a
                // DatabaseConn is built from it.
                var path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "alterex.db3");
                return path;
            }
        }

        /// <summary>
        /// Executes the given SQL text inside a transaction and returns the row count Execute
        /// reports. On any exception the transaction is rolled back and 0 is returned, so a
        /// statement that changes no rows and a failed one look the same to the caller.
        /// </summary>
        public int InsertAllModels(String insertAllText)
        {
            try
            {
                this.conn.BeginTransaction();
                var cnt = this.conn.Execute(insertAllText);
                this.conn.Commit();
                return cnt;
            }
            catch (Exception e)
            {
                // Rollback undoes everything done since BeginTransaction, leaving the database as
                // it was before the call.
                this.conn.Rollback();
                return 0;
            }
        }

        /// <summary>
        /// Removes every row from the named table inside a transaction and returns how many were
        /// removed, or 0 after a rollback on failure.
        /// </summary>
        public int DeleteAllRows(String tblName)
        {
            try
            {
                this.conn.BeginTransaction();
                // The table name is wrapped in double quotes with any inner quote doubled, the
                // SQLite escaping for identifiers: a name a"b becomes "a""b".
                var cnt = this.conn.Execute("Delete  From \"" + tblName.Replace("\"", "\"\"") + "\"");
                this.conn.Commit();
                return cnt;
            }
            catch (Exception e)
            {
                this.conn.Rollback();
                return 0;
            }
        }

        /// <summary>
        /// Steps back to the latest startOfWeek day on or before dt and drops the time of day.
        /// </summary>
        public DateTime StartOfWeek(DateTime dt, DayOfWeek startOfWeek)
        {
            // DayOfWeek runs from Sunday = 0 to Saturday = 6, so the difference is the number of
            // days to go back; for a Wednesday with Sunday as start it is 3 - 0 = 3.
            int diff = dt.DayOfWeek - startOfWeek;
            // A negative difference means the start day has a higher number than dt's day: a
            // Sunday with Monday as start gives 0 - 1 = -1, plus 7 is 6 days back to the previous
            // Monday.
            if (diff < 0)
            {
                diff += 7;
            }
            return dt.AddDays(-1 * diff).Date;
        }

        /// <summary>
        /// Returns the seven midnight dates of the week containing targetDay, Sunday through
        /// Saturday; index 0 is always the Sunday and index 6 the Saturday, which the home data
        /// methods rely on.
        /// </summary>
        public List<DateTime> DatesInWeek(DateTime targetDay)
        {
            var sundayInWeek = StartOfWeek(targetDay, DayOfWeek.Sunday);

            var dates = new List<DateTime>();
            for (var i = 0; i < 7; i++)
            {
                var date = sundayInWeek.AddDays(i);
                dates.Add(date);
            }

            return dates;
        }

        public List<DateTime> DatesInMonth(DateTime targetMonth)
        {
            var targetMonthValue = targetMonth.Month;
            var targetYearValue = targetMonth.Year;
            // Only the year and month of targetMonth are used, and DaysInMonth accounts for leap
            // years: February 2024 gives 29, so the list runs from the 1st to the 29th at
            // midnight.
            var totalDaysInMonth = DateTime.DaysInMonth(targetYearValue, targetMonthValue);

            var firstDateOfMonth = new DateTime(targetYearValue, targetMonthValue, 1);
            var dates = new List<DateTime>();
            for (var i = 0; i < totalDaysInMonth; i++)
            {
                var date = firstDateOfMonth.AddDays(i);
                dates.Add(date);
            }

            return dates;
        }

        /********CourseLookup ************/
        public void Update_CourseLookup(CourseLookup courseLookup)
        {
            try
            {
                // Update matches the row by the model's primary key; every exception is caught and
                // dropped, so the caller gets no signal whether a row changed.
                conn.Update(courseLookup);
            }
            catch (Exception e)
            {

            }
        }

        public void InsertOrReplace_CourseLookup(CourseLookup model)
        {
            try
            {
                // Inserts the model or overwrites the row with the same primary key; errors are
                // caught and dropped.
                conn.InsertOrReplace(model);
            }
            catch (Exception e)
            {

            }
        }

        public List<CourseLookup> Get_CourseLookups()
        {
            try
            {
                // Returns every CourseLookup row, or null when SQLite raises an error, so callers
                // must handle both an empty list and null.
                var modelList = conn.Query<CourseLookup>("select * from CourseLookup");
                return modelList.ToList();
            }
            catch (SQLiteException ex)
            {
                return null;
            }
        }

        public void Delete_CourseLookup(CourseLookup model)
        {
            try
            {
                // Deletes by CourseLookupId alone, with the id written into the SQL as a quoted
                // literal; the other fields of model are not used.
                conn.Execute("DELETE FROM CourseLookup where CourseLookupId = '" + model.CourseLookupId + "'");
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// True when at least one row carries the model's CourseLookupId; a SQLite error also reads
        /// as false, so an error and absence look alike.
        /// </summary>
        public bool isExistCourseLookup(CourseLookup model)
        {
            try
            {
                var list = new List<CourseLookup>();
                list = conn.Query<CourseLookup>("select * from CourseLookup where CourseLookupId = '" + model.CourseLookupId + "'");
                return list.ToList().Count > 0;
            }
            catch (SQLiteException ex)
            {
                return false;
            }
        }

        public void DeleteAll_CourseLookups()
        {
            try
            {
                // Empties the CourseLookup table; failures are not reported.
                conn.Execute("DELETE FROM CourseLookup");
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Keeps only the rows whose ids appear in modelList and deletes every other row, since the
        /// statement uses NOT IN.
        /// </summary>
        public void Delete_CourseLookups(List<CourseLookup> modelList)
        {
            var idList = modelList.Select(x => x.CourseLookupId).ToList();
            // Ids are joined into a quoted SQL list: ids 3 and 5 give ('3', '5').
            string ids = string.Join("', '", idList);
            ids = "('" + ids + "')";

            try
            {
                conn.Execute("DELETE FROM CourseLookup WHERE  CourseLookupId NOT IN " + ids);
            }
            catch (Exception e)
            {
            }

        }

        /********CourseTypeLookup ************/
        public void InsertOrReplace_CourseTypeLookup(CourseTypeLookup model)
        {
            try
            {
                // Inserts the model or overwrites the row with the same primary key; errors are
                // caught and dropped.
                conn.InsertOrReplace(model);
            }
            catch (Exception e)
            {

            }
        }

        public List<CourseTypeLookup> Get_CourseTypeLookupList()
        {
            try
            {
                // Sorted ascending by SortOrder; the home data method builds its per-course totals
                // in this order.
                var modelList = conn.Query<CourseTypeLookup>("select * from CourseTypeLookup order by SortOrder asc");
                return modelList.ToList();
            }
            catch (SQLiteException ex)
            {
                return null;
            }
        }

        /********Event ************/
        public bool Insert_Event(Event model)
        {
            try
            {
                // Returns true whenever Insert does not throw; the number of inserted rows is not
                // checked.
                conn.Insert(model);
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        public bool Update_Event(Event model)
        {
            try
            {
                // True whenever Update does not throw, even if no row had the model's key and
                // nothing changed.
                conn.Update(model);
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        public bool Delete_Event(Event model)
        {
            try
            {
                // Removes the row by EventId only; the rest of model is not used.
                conn.Execute("DELETE FROM Event where EventId = '" + model.EventId + "'");
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        public List<Event> Get_EventList()
        {
            try
            {
                // All events across every course, oldest first by dateString.
                var modelList = conn.Query<Event>("select * from Event order by dateString asc");
                return modelList.ToList();
            }
            catch (SQLiteException ex)
            {
                return null;
            }
        }

        public List<Event> Get_EventList(int courseTypeId)
        {
            try
            {
                // Matches the courseTypeId argument against the CourseLookupId column and returns
                // those events oldest first.
                var modelList = conn.Query<Event>("select * from Event where CourseLookupId = '" + courseTypeId + "' order by dateString asc");
                return modelList.ToList();
            }
            catch (SQLiteException ex)
            {
                return null;
            }
        }

        public List<Event> Get_BestEventList(int courseTypeId)
        {
            try
            {
                // Returns one event per Type within the course: with a bare MIN in the select,
                // SQLite takes the other columns from the row holding the smallest Time, so each
                // group yields the fastest swim of that type. The groups are then listed by that
                // row's dateString, oldest first. Example: Free times of 30.1 and a later 29.8
                // give the 29.8 row.
                var modelList = conn.Query<Event>(
                    "SELECT *, MIN(Time) FROM " +
                    "(SELECT * FROM Event WHERE CourseLookupId = '" + courseTypeId + "' ORDER BY dateString DESC) " +
                    "GROUP BY Type " +
                    "ORDER BY dateString ASC"
                );
                return modelList.ToList();
            }
            catch (SQLiteException ex)
            {
                return null;
            }
        }

        public List<Event> GetPersonalBestIn(String event_type, int courseTypeId, bool orderByDate = false)
        {
            try
            {
                // event_type is bound as a parameter while courseTypeId is written into the text.
                // Rows come fastest first by default, so index 0 is the personal best; with
                // orderByDate the same rows come oldest first instead.
                var modelList = conn.Query<Event>(
                    "SELECT * FROM Event WHERE CourseLookupId = '" + courseTypeId + "' AND Type = ? " +
                    "ORDER BY " + (orderByDate ? "dateString ASC" : "Time ASC"),
                    event_type ?? ""
                );
                return modelList.ToList();
            }
            catch (SQLiteException ex)
            {
                return null;
            }
        }

        public bool DeletePersonalBest(Event best)
        {
            try
            {
                // Same statement as Delete_Event: a personal best is simply an Event row, removed
                // by EventId.
                conn.Execute("DELETE FROM Event where EventId = '" + best.EventId + "'");
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /********PracticeModel ************/
        public int Insert_PracticeModel(PracticeModel model)
        {
            try
            {
                // Insert returns the number of rows added. On success the value returned is
                // whatever practice_id holds on the model after Insert; -2 means no row was added
                // and -1 that Insert threw, so callers can tell the three cases apart.
                if (conn.Insert(model) > 0)
                {
                    return model.practice_id;
                }
                return -2;
            }
            catch (Exception e)
            {
                return -1;
            }
        }

        public bool Update_PracticeModel(int practice_id, PracticeModel newModel)
        {
            try
            {
                // The existence check looks only at the practice_id argument, while Update writes
                // newModel by its own primary key as sqlite-net maps it, so the two should name
                // the same practice. False comes back when zero or several rows match, when Update
                // changes nothing, or when either call throws.
                if (conn.Table<PracticeModel>().Where(x => x.practice_id == practice_id).ToList().Count() == 1)
                {
                    if (conn.Update(newModel) > 0)
                    {
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                return false;
            }
            return false;
        }

        public bool Delete_PracticeModel(PracticeModel model)
        {
            try
            {
                // Deletes only the practice row; its laps stay unless DeleteLapFor is called too,
                // as DeleteFinishPractice does.
                conn.Execute("DELETE FROM PracticeModel where practice_id = '" + model.practice_id + "'");
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        public List<PracticeModel> Get_PracticeModel(DateTime createdAt)
        {
            try
            {
                // createdAt is formatted to whole seconds and compared as text with
                // createdAtString, so a match needs the stored string in exactly this format;
                // fractions of a second play no part.
                var dateStr = createdAt.ToString("yyyy-MM-dd HH:mm:ss");
                return conn.Table<PracticeModel>().Where(x => x.createdAtString == dateStr).ToList();
            }
            catch (SQLiteException ex)
            {
                return null;
            }
        }

        public List<PracticeModel> Get_PracticeModelList()
        {
            try
            {
                // Newest practice date first, and newer creation first among practices on the same
                // date; Get_PracticeBookData and the record methods inherit this order.
                var list = conn.Query<PracticeModel>("select * from PracticeModel order by practice_dateString desc, createdAtString desc");
                return list.ToList();
            }
            catch (SQLiteException ex)
            {
                return null;
            }
        }

        public List<PracticeModel> Get_PracticeModelList(bool isFinished)
        {
            try
            {
                // The flag is compared as 1 or 0 written into the SQL text.
                var isFinishedValue = isFinished ? 1 : 0;
                var list = conn.Query<PracticeModel>("select * from PracticeModel where isFinished = '" + isFinishedValue + "' order by practice_dateString desc, createdAtString desc");
                return list.ToList();
            }
            catch (SQLiteException ex)
            {
                return null;
            }
        }

        /* PracticeLapModel */
        public float GetDistance_PracticeModel(int practice_id)
        {
            try
            {
                // Every lap of the practice counts: the total is the sum of distance times rep, so
                // laps of 4 x 100 and 2 x 50 give 400 + 100 = 500.
                var laps = conn.Query<PracticeLapModel>("select * from PracticeLapModel where practice_id = '" + practice_id + "'").ToList();
                // A practice without laps has distance 0, as does any SQLite error in the query.
                if (laps == null || laps.Count == 0)
                {
                    return 0f;
                }

                return laps.Sum(arg => arg.distance * arg.rep);
            }
            catch (SQLiteException ex)
            {
                return 0f;
            }
        }

        /// <summary>
        /// Removes the practice row and then its laps. The result is true only when the practice
        /// delete did not throw and at least one lap row was removed, so a practice saved with no
        /// laps gives false even though its row is gone.
        /// </summary>
        public bool DeleteFinishPractice(PracticeModel pModel)
        {
            var deletePracticeResult = Delete_PracticeModel(pModel);
            var deleteLapForResult = DeleteLapFor(pModel);

            return (deletePracticeResult && deleteLapForResult > 0);
        }

        /* PracticeBook */
        public List<PracticeBook> Get_PracticeBookData()
        {
            try
            {
                // Each PracticeBook pairs a practice with its total lap distance; one lap query
                // runs per practice, in the list's newest-first order.
                var list = Get_PracticeModelList();
                // An empty list, not null, comes back both when there are no practices and when
                // the practice query failed and returned null.
                if (list == null || list.Count == 0)
                {
                    return new List<PracticeBook>();
                }

                var arr = new List<PracticeBook>();
                for (var i = 0; i < list.Count; i++)
                {
                    var distance = GetDistance_PracticeModel(list[i].practice_id);
                    var book = new PracticeBook
                    {
                        model = list[i],
                        distance = distance
                    };

                    arr.Add(book);
                }

                return arr;
            }
            catch (SQLiteException ex)
            {
                return null;
            }
        }

        public List<PracticeBook> Get_PracticeBookData(bool isFinished)
        {
            try
            {
                // Same as the overload above, limited to practices whose isFinished flag matches.
                var list = Get_PracticeModelList(isFinished);
                if (list == null || list.Count == 0)
                {
                    return new List<PracticeBook>();
                }

                var arr = new List<PracticeBook>();
                for (var i = 0; i < list.Count; i++)
                {
                    var distance = GetDistance_PracticeModel(list[i].practice_id);
                    var book = new PracticeBook
                    {
                        model = list[i],
                        distance = distance
                    };

                    arr.Add(book);
                }

                return arr;
            }
            catch (SQLiteException ex)
            {
                return null;
            }
        }

        public PracticeBook GetMostYardsSinglePractice(int courseTypeLookupID)
        {
            // Finished practices of one course type, ranked by distance; null when there are none.
            var byIsFinished = Get_PracticeBookData(true);
            byIsFinished = byIsFinished.FindAll(x => x.model.CourseTypeLookupId == courseTypeLookupID);
            // OrderByDescending is a stable sort, so on equal distances the practice earlier in
            // the newest-first list wins: of two 5000-yard practices the more recent one is
            // returned.
            byIsFinished = byIsFinished.OrderByDescending(x => x.distance).ToList();

            if (byIsFinished.Count <= 0)
            {
                return null;
            }

            return byIsFinished[0];
        }

        /// <summary>
        /// Totals the finished practices of one course type per calendar day and returns the day
        /// with the largest total, with that day's practices attached; null when there are none.
        /// </summary>
        public YMDModel GetMostYardsInADay(int courseTypeLookupID)
        {
            var byIsFinished = Get_PracticeBookData(true);
            byIsFinished = byIsFinished.FindAll(x => x.model.CourseTypeLookupId == courseTypeLookupID);
            if (byIsFinished.Count <= 0)
            {
                return null;
            }

            // Anonymous types compare by value, so Distinct leaves one Year-Month-Day triple per
            // practice day and the time of day plays no part.
            var practiceModelList = byIsFinished.Select(book => new { book.model.practice_date.Year, book.model.practice_date.Month, book.model.practice_date.Day }).Distinct();
            var ymdModelList = new List<YMDModel>();
            foreach (var ymd in practiceModelList)
            {
                var books = byIsFinished.FindAll(x => x.model.practice_date.Year == ymd.Year && x.model.practice_date.Month == ymd.Month && x.model.practice_date.Day == ymd.Day).ToList();
                // Practices of 3000 and 2000 on the same day sum to 5000 for that day.
                var distance = books.Sum(x => x.distance);

                var ymdModel = new YMDModel()
                {
                    distance = distance,
                    practiceBookList = books,
                    day = ymd.Day,
                    month = ymd.Month,
                    year = ymd.Year
                };
                ymdModelList.Add(ymdModel);
            }
            var maxDistanceList = ymdModelList.OrderByDescending(x => x.distance).ToList();

            // The list cannot be empty here, since at least one practice passed the filter and so
            // at least one day was built.
            return maxDistanceList[0];
        }

        /// <summary>
        /// Same as GetMostYardsInADay but grouped by year and month; day is not set on the result.
        /// </summary>
        public YMDModel GetMostYardsInAMonth(int courseTypeLookupID)
        {
            var byIsFinished = Get_PracticeBookData(true);
            byIsFinished = byIsFinished.FindAll(x => x.model.CourseTypeLookupId == courseTypeLookupID);
            if (byIsFinished.Count <= 0)
            {
                return null;
            }

            // Practices on the 3rd and the 20th of the same month and year fall into one group.
            var practiceModelList = byIsFinished.Select(book => new { book.model.practice_date.Year, book.model.practice_date.Month }).Distinct();

            var ymdModelList = new List<YMDModel>();
            foreach (var ym in practiceModelList)
            {
                var books = byIsFinished.FindAll(x => x.model.practice_date.Year == ym.Year && x.model.practice_date.Month == ym.Month).ToList();
                var distance = books.Sum(x => x.distance);

                var ymdModel = new YMDModel()
                {
                    distance = distance,
                    practiceBookList = books,
                    month = ym.Month,
                    year = ym.Year
                };
                ymdModelList.Add(ymdModel);
            }
            var maxDistanceList = ymdModelList.OrderByDescending(x => x.distance).ToList();

            return maxDistanceList[0];
        }

        /// <summary>
        /// Builds the home screen totals: for each course type, the finished distance this week,
        /// last week, this month and last month, plus a per-day breakdown of the current week.
        /// </summary>
        public HomeDataModel GetHomeDataInThisLastWeekMonth()
        {
            var today = DateTime.Today;
            // Stepping back one day from the 1st of this month lands in last month, also across a
            // year boundary: on 15 January 2025 it gives 31 December 2024, whose year and month
            // the last-month filter uses.
            var lastDateinLastMonth = new DateTime(today.Year, today.Month, 1).AddDays(-1);
            // Weeks run Sunday to Saturday; last week is the week that contains the date seven
            // days before today.
            var thisWeekDateList = DatesInWeek(today);
            var lastWeekDateList = DatesInWeek(today.AddDays(-7));

            var byIsFinished = Get_PracticeBookData(true);
            // With no finished practices at all the method returns null instead of a model full of
            // zero totals.
            if (byIsFinished.Count <= 0)
            {
                return null;
            }

            var courseTypeLookupList = Get_CourseTypeLookupList();
            var homeDataModel = new HomeDataModel()
            {
                distanceList = new List<DistanceByCourseType>()
            };

            // Each course type adds exactly four entries, in the order ThisWeek, LastWeek,
            // ThisMonth, LastMonth; a course type without practices still gets four entries of 0,
            // since the sum of an empty list is 0.
            foreach (var item in courseTypeLookupList)
            {
                var courseTypeLookupID = item.CourseTypeLookupId;

                //this - 이번달, 이번주    
                var thisMonthList = byIsFinished.FindAll(x =>
                {
                    if (x.model.CourseTypeLookupId == courseTypeLookupID)
                    {
                        if (x.model.practice_date.Year == today.Year && x.model.practice_date.Month == today.Month)
                        {
                            return true;
                        }
                    }
                    return false;
                }).ToList();

                //last - 지난달, 지난주
                var lastMonthList = byIsFinished.FindAll(x =>
                {
                    if (x.model.CourseTypeLookupId == courseTypeLookupID)
                    {
                        if (x.model.practice_date.Year == lastDateinLastMonth.Year && x.model.practice_date.Month == lastDateinLastMonth.Month)
                        {
                            return true;
                        }
                    }
                    return false;
                }).ToList();

                // Indexes 0 and 6 are the Sunday and Saturday at midnight from DatesInWeek.
                var beginDateinThisWeek = thisWeekDateList[0];
                var endDateinThisWeek = thisWeekDateList[6];
                var beginDateinLastWeek = lastWeekDateList[0];
                var endDateinLastWeek = lastWeekDateList[6];

                var thisWeekList = byIsFinished.FindAll(x => {
                    if (x.model.CourseTypeLookupId == courseTypeLookupID)
                    {
                        // The practice date is rebuilt from year, month and day so its time is
                        // dropped; otherwise a Saturday practice at 10:00 would be later than
                        // Saturday midnight and fall outside the inclusive range.
                        if ((new DateTime(x.model.practice_date.Year, x.model.practice_date.Month, x.model.practice_date.Day) >= beginDateinThisWeek) && (new DateTime(x.model.practice_date.Year, x.model.practice_date.Month, x.model.practice_date.Day) <= endDateinThisWeek))
                        {
                            return true;
                        }
                    }
                    return false;
                }).ToList();
                var lastWeekList = byIsFinished.FindAll(x => {
                    if (x.model.CourseTypeLookupId == courseTypeLookupID)
                    {
                        if ((new DateTime(x.model.practice_date.Year, x.model.practice_date.Month, x.model.practice_date.Day) >= beginDateinLastWeek) && (new DateTime(x.model.practice_date.Year, x.model.practice_date.Month, x.model.practice_date.Day) <= endDateinLastWeek))
                        {
                            return true;
                        }
                    }
                    return false;
                }).ToList();

                var distanceThisWeek = thisWeekList.Sum(x => x.distance);
                var distanceLastWeek = lastWeekList.Sum(x => x.distance);
                var distanceThisMonth = thisMonthList.Sum(x => x.distance);
                var distanceLastMonth = lastMonthList.Sum(x => x.distance);

                homeDataModel.distanceList.Add(new DistanceByCourseType()
                {
                    courseTypeId = courseTypeLookupID,
                    dateMode = HomeDateMode.ThisWeek,
                    distance = distanceThisWeek
                });
                homeDataModel.distanceList.Add(new DistanceByCourseType()
                {
                    courseTypeId = courseTypeLookupID,
                    dateMode = HomeDateMode.LastWeek,
                    distance = distanceLastWeek
                });
                homeDataModel.distanceList.Add(new DistanceByCourseType()
                {
                    courseTypeId = courseTypeLookupID,
                    dateMode = HomeDateMode.ThisMonth,
                    distance = distanceThisMonth
                });
                homeDataModel.distanceList.Add(new DistanceByCourseType()
                {
                    courseTypeId = courseTypeLookupID,
                    dateMode = HomeDateMode.LastMonth,
                    distance = distanceLastMonth
                });
            }

            // The daily breakdown reuses the practices already loaded and covers all course types
            // together, unlike the per-course totals above.
            homeDataModel.ymdModelList = GetHomeDataYmdModelInOneWeekOf(today, byIsFinished);
            return homeDataModel;
        }
        /// <summary>
        /// Returns seven entries, Sunday through Saturday of the week holding ymdModelDate, each
        /// with that day's practices and summed distance; days without practice get 0 and an empty
        /// list.
        /// </summary>
        public List<YMDModel> GetHomeDataYmdModelInOneWeekOf(DateTime ymdModelDate, List<PracticeBook> practiceBookData = null)
        {
            // Passing practiceBookData avoids loading the practices again and is used as given,
            // finished or not; when it is null, only finished practices are read from the
            // database.
            var byIsFinished = practiceBookData ?? Get_PracticeBookData(true);

            var thisWeekDateList = DatesInWeek(ymdModelDate);
            var ymdModelList = new List<YMDModel>();
            foreach (var date in thisWeekDateList)
            {
                var books = byIsFinished.FindAll(x => new DateTime(x.model.practice_date.Year, x.model.practice_date.Month, x.model.practice_date.Day) == date).ToList();
                var distance = books.Sum(x => x.distance);

                var ymdModel = new YMDModel()
                {
                    day = date.Day,
                    year = date.Year,
                    month = date.Month,
                    distance = distance,
                    practiceBookList = books
                };
                ymdModelList.Add(ymdModel);
            }
            return ymdModelList;
        }

        public List<PracticeLapModel> getAllPracticeLapList()
        {
            try
            {
                // Every lap of every practice, ordered by createdAtString ascending.
                var list = conn.Query<PracticeLapModel>("select * from PracticeLapModel order by createdAtString asc");
                return list.ToList();
            }
            catch (SQLiteException ex)
            {
                return null;
            }
        }

        public List<PracticeLapModel> Get_PracticeLapModelList(int practice_id)
        {
            try
            {
                // Laps of one practice, ordered by createdAtString ascending.
                var list = conn.Query<PracticeLapModel>("select * from PracticeLapModel where practice_id = '" + practice_id + "' order by createdAtString asc");
                return list.ToList();
            }
            catch (SQLiteException ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the number of lap rows deleted, which is 0 for a practice without laps, or -1
        /// when the delete throws.
        /// </summary>
        public int DeleteLapFor(PracticeModel parcticeModel)
        {
            var practiceId = parcticeModel.practice_id;
            try
            {
                var cnt = conn.Execute("DELETE FROM PracticeLapModel where practice_id = '" + practiceId + "'");
                return cnt;
            }
            catch (Exception e)
            {
                return -1;
            }
        }

        /// <summary>
        /// Replaces a practice's stored laps with modelList and returns the number of rows written;
        /// exceptions from the writes are not caught here.
        /// </summary>
        public int SaveLapList(List<PracticeLapModel> modelList, PracticeModel parcticeModel)
        {
            var insertCount = 0;
            //save pracice Lap
            DeleteLapFor(parcticeModel);
            // All old laps were deleted first, so laps missing from modelList are gone for good. A
            // lap with an id above 0 is written back under that id by InsertOrReplace; others get
            // a new row from Insert. The practice_id on each lap is not set here and is used as it
            // comes.
            foreach (var pm in modelList)
            {
                if (pm.practice_lap_id > 0)
                {
                    insertCount += conn.InsertOrReplace(pm);
                }
                else
                {
                    insertCount += conn.Insert(pm);
                }
            }
            return insertCount;
        }

        /// <summary>
        /// Marks the practice finished and saves it together with its laps. isFinished is set on
        /// the caller's object before Update so that it is stored, and the object stays changed
        /// even if saving laps fails.
        /// </summary>
        public bool finishPractice(List<PracticeLapModel> modelList, PracticeModel parcticeModel)
        {
            //save pracice
            parcticeModel.isFinished = true;
            int parcticeInsertCount = conn.Update(parcticeModel);

            //save pracice lap
            int lapInsertCount = SaveLapList(modelList, parcticeModel);

            // True only when the practice row was updated and at least one lap was written, so an
            // empty lap list gives false.
            if (parcticeInsertCount > 0 && lapInsertCount > 0)
            {
                return true;
            }
            return false;
        }

        /********Goal ************/
        public List<GoalModel> Get_GoalModel(DateTime createdAt)
        {
            try
            {
                // Matching works as in Get_PracticeModel: whole-second text compared with
                // createdAtString.
                var dateStr = createdAt.ToString("yyyy-MM-dd HH:mm:ss");
                return conn.Table<GoalModel>().Where(x => x.createdAtString == dateStr).ToList();
            }
            catch (SQLiteException ex)
            {
                return null;
            }
        }

        public int DeleteGoal(int goalId)
        {
            try
            {
                // Deletes the goal and then its splits; the returned count covers only the goal
                // row, and a failing split delete, which returns -1, does not change it.
                var cnt = conn.Execute("DELETE FROM GoalModel where goal_id = '" + goalId + "'");
                DeleteSplitsFor(goalId);
                return cnt;
            }
            catch (Exception e)
            {
                return -1;
            }
        }

        /// <summary>
        /// Inserts the goal and then its splits under the goal's id. Returns the number of splits
        /// inserted, so a goal with no splits gives 0 although it was saved; -2 means the goal
        /// insert added no row and -1 that something threw.
        /// </summary>
        public int Insert_GoalModel(GoalModel model, List<GoalSplit> splitModels)
        {
            try
            {
                if (conn.Insert(model) > 0)
                {
                    // goal_id is read after Insert; any splits already stored under that id are
                    // removed before the new ones go in.
                    int goal_id = model.goal_id;
                    DeleteSplitsFor(goal_id);

                    int cnt = 0;
                    foreach (var splitModel in splitModels)
                    {
                        // Each split is tied to the goal by setting goal_id on the caller's own
                        // objects.
                        splitModel.goal_id = goal_id;
                        cnt += conn.Insert(splitModel);
                    }
                    return cnt;
                }
                return -2;
            }
            catch (Exception e)
            {
                return -1;
            }
        }

        /// <summary>
        /// Goals of one course type, newest created first, each with its splits and, where one
        /// exists, the fastest event of the goal's event_type in that course as personalBest.
        /// </summary>
        public List<GoalListModel> GetAllGoalList(int courseTypeId)
        {
            try
            {
                var goalListModel = new List<GoalListModel>();
                var goalModel = conn.Query<GoalModel>("SELECT * FROM GoalModel WHERE CourseTypeLookupId = '" + courseTypeId + "' ORDER BY createdAtString DESC").ToList();
                if (goalModel != null && goalModel.Count > 0)
                {
                    for (var i = 0; i < goalModel.Count; i++)
                    {
                        var splitList = GetSplitsFor(goalModel[i].goal_id);

                        var listModel = new GoalListModel();
                        // GetPersonalBestIn sorts by Time ascending, so index 0 is the fastest;
                        // with no matching event or a query error personalBest stays unset.
                        var byRecord = GetPersonalBestIn(goalModel[i].event_type, goalModel[i].CourseTypeLookupId);
                        if (byRecord != null && byRecord.Count > 0)
                        {
                            listModel.personalBest = byRecord[0];
                        }
                        listModel.model = goalModel[i];
                        listModel.splitList = splitList;
                        goalListModel.Add(listModel);
                    }
                }
                return goalListModel;
            }
            catch (SQLiteException ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Same as the overload above for goals of every course type; each goal's personal best is
        /// still looked up within its own CourseTypeLookupId.
        /// </summary>
        public List<GoalListModel> GetAllGoalList()
        {
            try
            {
                var goalListModel = new List<GoalListModel>();
                var goalModel = conn.Query<GoalModel>("SELECT * FROM GoalModel ORDER BY createdAtString DESC").ToList();
                if (goalModel != null || goalModel.Count > 0)
                {
                    for (var i = 0; i < goalModel.Count; i++)
                    {
                        var splitList = GetSplitsFor(goalModel[i].goal_id);

                        var listModel = new GoalListModel();
                        var byRecord = GetPersonalBestIn(goalModel[i].event_type, goalModel[i].CourseTypeLookupId);
                        if (byRecord != null && byRecord.Count > 0)
                        {
                            listModel.personalBest = byRecord[0];
                        }
                        listModel.model = goalModel[i];
                        listModel.splitList = splitList;
                        goalListModel.Add(listModel);
                    }
                }

                return goalListModel;
            }
            catch (SQLiteException ex)
            {
                return null;
            }
        }

        public List<GoalSplit> GetSplitsAll()
        {
            try
            {
                // Every split of every goal, with no ORDER BY.
                var list = conn.Query<GoalSplit>("select * from GoalSplit ");
                return list.ToList();
            }
            catch (SQLiteException ex)
            {
                return null;
            }
        }

        public List<GoalSplit> GetSplitsFor(int goal_id)
        {
            try
            {
                // Splits of one goal in split_number order.
                var list = conn.Query<GoalSplit>("select * from GoalSplit where goal_id = '" + goal_id + "' order by split_number asc");
                return list.ToList();
            }
            catch (SQLiteException ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the number of splits removed, or -1 when the delete throws.
        /// </summary>
        public int DeleteSplitsFor(int goal_id)
        {
            try
            {
                var cnt = conn.Execute("DELETE FROM GoalSplit where goal_id = '" + goal_id + "'");
                return cnt;
            }
            catch (Exception e)
            {
                return -1;
            }
        }

        public List<Team> Get_MyTeams()
        {
            return new List<Team>();
        }
        public List<User> Get_MyFriends()
        {
            return new List<User>();
        }
    }
}
