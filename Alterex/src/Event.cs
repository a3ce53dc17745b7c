/*
 * SQLite row for a recorded event time; the date is stored as text and parsed back on read.
 */
using System;
using SQLite;

namespace Alterex
{
    [Table("Event")]
    public class Event
    {
        [PrimaryKey, AutoIncrement]
        public int EventId { get; set; }
        public int CourseLookupId { get; set; }
		public string dateString { get; set; }
        /// <summary>
        /// Not mapped to a column; parses with DateTime.Parse, and any failure, including a null
        /// dateString, yields 1970-01-01.
        /// </summary>
        [Ignore]
        public DateTime Date {
            get {
                try
                {
					return DateTime.Parse(dateString);
				}
                catch (Exception)
                {
                    return new DateTime(1970, 01, 01);
				}
            }
        }

        public int Time { get; set; }

        public string Type { get; set; }
        public Event() { }

        public Event(DateTime date, int time, string type, int courseTypeId)
        {
			// A fixed 24-hour format, so that Date can parse the stored text back.
			dateString = date.ToString("yyyy-MM-dd HH:mm:ss");
            Time = time;
            Type = type;
            CourseLookupId = courseTypeId;
        }
    }
}
