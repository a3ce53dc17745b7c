/*
 * Shows the tools tab by inflating its layout and filling its title and coming-soon labels with
 * texts of the current language.
 */
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Alterex.Droid
{
    public class ToolsFragment : AndroidX.Fragment.App.Fragment
    {
        /// <summary>
        /// Set only by the constructor that takes a TabActivity; after the parameterless one it
        /// stays null, and OnCreateView does not read it.
        /// </summary>
        public TabActivity context;
        TextView lblTools, lblComingSoon;

        // The system re-creates a restored fragment through this constructor; its host is then
        // the activity it is attached to.
        public ToolsFragment()
        {
        }

        public ToolsFragment(TabActivity context)
        {
            this.context = context;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_tools, container, false);
            lblTools = view.FindViewById<TextView>(Resource.Id.lblTools);
            // The labels take the language current when the view is created, so a later language
            // change shows only once the view is created again.
            lblTools.Text = NLString.curLang.Tools;
            lblComingSoon = view.FindViewById<TextView>(Resource.Id.lblComingSoon);
            lblComingSoon.Text = NLString.curLang.ComingSoon;
            return view;
        }
    }
}
