/*
 * Groups per-day practice lists under the course type they belong to; the second constructor sets
 * both fields.
 */
using System.Collections.Generic;

namespace Alterex{
	public class TrainingModel{
		public CourseTypeLookup course;
		public List<YMDModel> ymdList;

        public TrainingModel() {
        }

        public TrainingModel(CourseTypeLookup course, List<YMDModel> ymdList)
        {
            this.course = course;
            this.ymdList = ymdList;
        }
    }
}
