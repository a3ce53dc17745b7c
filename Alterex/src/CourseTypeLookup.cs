/*
 * SQLite row for one course type option, keyed by an auto-incremented id, with name, value and
 * sort position.
 */
using SQLite;

namespace Alterex
{
    [Table("CourseTypeLookup")]
    public class CourseTypeLookup
    {
		[PrimaryKey, AutoIncrement]
		public int CourseTypeLookupId{ get; set;}
        public string Name { get; set; }
        public int Value { get; set; }
        public int SortOrder { get; set; }
    }
}
