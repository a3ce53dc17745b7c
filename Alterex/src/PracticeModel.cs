/*
 * SQLite row for one practice session, plus in-memory aggregates built around it: per-day lists of
 * practices with distances, and distance totals per course type and date window. Dates are stored
 * as text and parsed on read, falling back to 1970-01-01 on failure.
 */
using System;
using System.Collections.Generic;
using SQLite;

namespace Alterex {
	[Table("PracticeModel")]	
	public class PracticeModel {
		[PrimaryKey, AutoIncrement]
		public int practice_id {get;set;}
		public string practice_dateString {get;set;}
		[Ignore]
		public DateTime practice_date{
            get
            {
                try
                {
					return DateTime.Parse(practice_dateString);
				}
                catch (Exception)
                {
					return new DateTime(1970, 01, 01);
				}
            }
		}
		public string practice_time {get;set;}
		public int CourseTypeLookupId { get; set; }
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
		
		public bool isFinished {get;set;}
		public string imageData { get; set; }

        public PracticeModel() {
		}

		/// <summary>
		/// Classifies imageData in order: null or empty first, then a case-sensitive "http" prefix
		/// means a link, and any other text is treated as Base64.
		/// </summary>
		public PracticeImageDataType isLinkImageData()
		{
			if (imageData == null || string.IsNullOrEmpty(imageData))
			{
				return PracticeImageDataType.NullOrEmpty;
			}

			if (imageData.StartsWith("http", StringComparison.Ordinal))
			{
				return PracticeImageDataType.Link;
			}

			return PracticeImageDataType.Base64;
		}

        /// <summary>
        /// practice_id is not copied and stays 0, so the copy does not carry the original's key.
        /// </summary>
        public PracticeModel Clone()
        {
            return new PracticeModel
            {
                CourseTypeLookupId = CourseTypeLookupId,
                practice_dateString = practice_dateString,
                practice_time = practice_time,
                createdAtString = createdAtString,
                isFinished = isFinished,
                imageData = imageData
            };
        }
	}

	public enum PracticeImageDataType { NullOrEmpty, Link, Base64 }

	/// <summary>
	/// Pairs a practice with a distance figure.
	/// </summary>
	public class PracticeBook {
		public PracticeModel model;
		public float distance;
	}

	public class YMDModel {
		
		public int year;
		public int month;
		public int day;
		
		public List<PracticeBook> practiceBookList;
		public float distance;
		/// <summary>
		/// Throws ArgumentOutOfRangeException for impossible dates, such as month 0 or February 30.
		/// </summary>
		public DateTime getDate() {
			return new DateTime(year, month, day);
		}
	}

	public enum HomeDateMode {ThisWeek, LastWeek, ThisMonth, LastMonth }

	/// <summary>
	/// Distance total for one course type within one HomeDateMode window.
	/// </summary>
	public class DistanceByCourseType {
		public int courseTypeId;
		public HomeDateMode dateMode;
		public float distance;
	}

	public class HomeDataModel {
		public List<YMDModel> ymdModelList;
		public List<DistanceByCourseType> distanceList; 
	}
}
