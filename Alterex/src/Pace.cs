/*
 * Distance and time pair, both kept as unparsed strings.
 */
namespace Alterex
{
	public class Pace
	{
		public string Distance { get; set; }
		public string Time { get; set; }
	}
}
