namespace Alterex.Droid
{
    public class ClockFragment : AndroidX.Fragment.App.Fragment
    {
        public TabActivity context;
        public bool isTimerOn;
        public bool isClockPaused;

        public ClockFragment(TabActivity context)
        {
            this.context = context;
        }
    }
}
