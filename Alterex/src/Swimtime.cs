/*
 * Goal records for swim events, their planned splits, and helpers describing event types.
 * GoalModel and GoalSplit are SQLite rows joined by goal_id, and GoalListModel bundles a goal with
 * its splits and an Event as the personal best. Dates are text columns parsed on read, with
 * 1970-01-01 on failure.
 */
using System;
using System.Collections.Generic;
using SQLite;

namespace Alterex
{
	[Table("GoalModel")]
	public class GoalModel
	{
		[PrimaryKey, AutoIncrement]
		public int goal_id {get;set;}
		public string event_type {get;set;}
		public int goal_time {get;set;}
		public string goal_dateString{get;set;}
		[Ignore]
		public DateTime goal_date{
            get
            {
                try
                {
					return DateTime.Parse(goal_dateString);
				}
                catch (Exception)
                {
					return new DateTime(1970, 01, 01);
				}
            }
		}
		public string createdAtString {get;set;}
		[Ignore]
		public DateTime createdAt{
            get
            {
                try
                {
					return DateTime.Parse(createdAtString);
				}
                catch (Exception)
                {
					return new DateTime(1970, 01, 01);
				}
            }
        }
		
		public int CourseTypeLookupId { get; set; }

        public GoalModel() {
        }

        public GoalModel(string evType, int goalTime, DateTime goalDate, DateTime createdAt, int courseTypeLookupId)
        {
            event_type = evType;
            goal_time = goalTime;
			// Both dates use a fixed 24-hour format that DateTime.Parse reads back.
			goal_dateString = goalDate.ToString("yyyy-MM-dd HH:mm:ss");
			createdAtString = createdAt.ToString("yyyy-MM-dd HH:mm:ss");
            CourseTypeLookupId = courseTypeLookupId;
        }
    }

	[Table("GoalSplit")]
	public class GoalSplit{
		[PrimaryKey, AutoIncrement]
		public int goal_split_id {get;set;}
		/// <summary>
		/// Refers to the owning GoalModel's goal_id.
		/// </summary>
		public int goal_id {get;set;}
		public int split_number {get;set;}
		public int split_distance {get;set;}
		public int goal_split_time {get;set;}
		public string createdAtString {get;set;}
		[Ignore]
		public DateTime createdAt{
            get
            {
                try
                {
					return DateTime.Parse(createdAtString);
				}
                catch (Exception)
                {
					return new DateTime(1970, 01, 01);
				}
            }
		}

        public GoalSplit() {
        }
    }

	public class GoalListModel{
		public GoalModel model{get;set;}
		public List<GoalSplit> splitList {get;set;}
		public Event personalBest {get;set;}

        public GoalListModel() {
        }
    }

    public class EventTypeModel
    {
        public int Distance;
        public string Name;
        public string courseName;
        public EventTypeModel(int dist, string name, string courseName)
        {
            this.Distance = dist;
            this.Name = name;
            this.courseName = courseName;
        }

        public EventTypeModel() { }

        /// <summary>
        /// Distance, then a space, then Name, so 100 and "Free" give "100 Free".
        /// </summary>
        public string getFullName()
        {
            return Distance.ToString() + " " + Name;
        }

        /// <summary>
        /// Picks how many splits to record: 50 gives 2; up to 200, IM uses 25-length splits (200 IM
        /// gives 8) and others use 50 (200 gives 4); up to 1500 uses 100 (1500 gives 15); 1650
        /// gives 17; anything else gives 0.
        /// </summary>
        public int splitCount() {
			int distance = Distance;
			int splitCount;
			if(distance == 50) {
				splitCount = 2;
			}
			else if(distance <=  200)
			{
				// An ordinal, case-sensitive match, so "im" takes the 50-length branch.
				if(Name == "IM") {
					splitCount = Distance / 25;
				}
                else {
					// Distances under 50 land here, so 25 gives 0.
					splitCount = Distance / 50;
				}
			}
			else if(distance <= 1500)
			{
				splitCount = Distance / 100;
			}
			else if(distance == 1650)
			{
				splitCount = 17;
			}
            else
            {
                splitCount = 0;
            }
			return splitCount;
		}
    }
}
