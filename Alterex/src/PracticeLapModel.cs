/*
 * SQLite row for one lap or set inside a practice, linked by practice_id; its creation time is
 * stored as text and parsed on read.
 */
using System;
using SQLite;

namespace Alterex {
	[Table("PracticeLapModel")]
	public class PracticeLapModel {
		[PrimaryKey, AutoIncrement]
		public int practice_lap_id {get;set;}
		public int practice_id {get;set;}
		public int rep {get;set;}
		public float distance {get;set;}
		public float interval {get;set;}
		public string energy_zone {get;set;}
		public string description {get;set;}
		public int time {get;set;}
		public string createdAtString {get;set;}
		/// <summary>
		/// Unmapped; an unparsable or null createdAtString falls back to 1970-01-01.
		/// </summary>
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

		public int passedRepNumber{get;set;}
		public bool isNoEditable {get;set;}

        public PracticeLapModel() {
        }

        /// <summary>
        /// Copies all eleven stored properties, primary key included, so the copy keeps the same
        /// practice_lap_id.
        /// </summary>
        public PracticeLapModel Clone()
        {
            return new PracticeLapModel
            {
                practice_lap_id = practice_lap_id,
                practice_id = practice_id,
                rep = rep,
                distance = distance,
                interval = interval,
                energy_zone = energy_zone,
                description = description,
                time = time,
                createdAtString = createdAtString,
                passedRepNumber = passedRepNumber,
                isNoEditable = isNoEditable
            };
        }

        public string shortDescription()
        {
            // Cuts to the first ten characters, so a 16-character description becomes its first
            // 10; a null description throws NullReferenceException.
            if (description.Length >= 10) { return description.Substring(0, 10); }
            return description;
        }
    }
}
