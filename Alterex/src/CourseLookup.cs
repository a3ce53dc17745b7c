/*
 * SQLite row for one course option: name, value, sort position, plus a distance and its unit text.
 */
using SQLite;

namespace Alterex
{
	[Table("CourseLookup")]
	public class CourseLookup
	{
		[PrimaryKey,AutoIncrement]
		public int	CourseLookupId { get; set; }
		public string	Name { get; set; }
		public int	Value { get; set; }
		public int	SortOrder { get; set; }
		public int	Distance{get;set;}
		public string	Units{get;set;}

	}
}
