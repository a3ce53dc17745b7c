/*
 * Builds a coach account screen: it inflates the account layout, fills one list with fixed team
 * names and another with fixed banking entries, and opens the add-banking activity when the add
 * button is tapped. The host activity comes from the constructor, or from the attached activity in
 * OnCreate when the system re-creates the fragment. The banking adapter turns each entry into a
 * row showing its name, masked number and an image.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace Alterex.Droid
{
    public class AcctFragment : AndroidX.Fragment.App.Fragment
    {
        public CoachTabActivity context;

        private ListView lstTeam;
        private ListView lstBankingInfo;
        private TextView btnAddBank;

        private BankingInfoAdapter bankingAdapter;

        // The system re-creates a restored fragment through this constructor; its host is then
        // the activity it is attached to.
        public AcctFragment()
        {
        }

        public AcctFragment(CoachTabActivity context)
        {
            this.context = context;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // This must run before OnCreateView, which passes context to the team adapter and the
            // button's intent. The cast throws if the host activity is not a CoachTabActivity.
            context = context ?? (CoachTabActivity)Activity;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_coach_account, container, false);

            btnAddBank = view.FindViewById<TextView>(Resource.Id.btnAddBank);
            lstTeam = view.FindViewById<ListView>(Resource.Id.lstTeam);
            lstBankingInfo = view.FindViewById<ListView>(Resource.Id.lstBankingInfo);

            // The handler is added to the newly inflated button each time a view is created, so
            // the fields always point at the latest view.
            btnAddBank.Click += BtnAddBank_Click;

            string[] a = { "Northfield Varsity", "Lakeside Sharks" };
            
            lstTeam.Adapter = new ArrayAdapter<string>(context, Resource.Layout.row_acct_team, a);

            List<BankingInfo> bankingInfos = new List<BankingInfo>();
            bankingInfos.Add(new BankingInfo { name = "USAA Federal Savings Bank", number = "Bank **5566"});
            bankingInfos.Add(new BankingInfo { name = "Visa Debit", number = "Debit **7788"});


            // Unlike the team list, this adapter takes the attached Activity rather than the
            // context field, because its base needs an Activity to reach a LayoutInflater.
            bankingAdapter = new BankingInfoAdapter(this.Activity, Resource.Layout.row_acct_bank, bankingInfos);
            lstBankingInfo.Adapter = bankingAdapter;

            return view;
        }

        private void BtnAddBank_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(context, typeof(AcctAddBankingActivity));
            StartActivity(intent);
        }
    }

    internal class BankingInfoAdapter : GenericAdapterBase<BankingInfo>
    {
        public BankingInfoAdapter(Activity _context, int _resource, List<BankingInfo> _items) : base(_context, _resource, _items) { }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            // Inflation happens only when the list gives no recycled row; a reused row keeps its
            // layout, and the lines below overwrite its text and image.
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(resource, parent, false);
            }

            BankingInfo b = this[position];

            view.FindViewById<TextView>(Resource.Id.row_acct_bank_name).Text = b.name;
            view.FindViewById<TextView>(Resource.Id.row_acct_bank_number).Text = b.number;

            ImageViews.Rounded.RoundedImageView imgView = view.FindViewById<ImageViews.Rounded.RoundedImageView>(Resource.Id.row_acct_bank_image);
            // Every row gets this same drawable, whatever its entry.
            imgView.SetImageResource(Resource.Drawable.bank_usaa);
            return view;
        }
    }
}
