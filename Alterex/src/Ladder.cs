/*
 * Plain data holder for a ladder set: round, repetition, a minutes-and-seconds time, step size and
 * direction flag.
 */
namespace Alterex
{
    public class Ladder
    {
        public int Round { get; set; }
        public int Repetition { get; set; }
        public int Minutes { get; set; }
        public int Seconds { get; set; }
        public int Step { get; set; }
        public bool IsIncrease { get; set; }
    }
}
