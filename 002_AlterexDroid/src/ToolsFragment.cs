namespace Alterex.Droid
{
    public class ToolsFragment : AndroidX.Fragment.App.Fragment
    {
        public TabActivity context;

        public ToolsFragment(TabActivity context)
        {
            this.context = context;
        }
    }
}
