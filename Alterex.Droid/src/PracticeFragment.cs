/*
 * Shows the practice tab: a header with the user's name, team and profile picture, a button to
 * create a practice, and a vertical list of practice books read from the app's connection.
 * OnCreateView wires the views to an adapter that starts empty. Each OnResume refreshes the header
 * and reloads the list. Tapping a row or the create button puts a model, or null, in the shared
 * myApp.tempPracticeModel before starting the next activity, so that field is how the choice
 * reaches it. The profile bitmap and isTookProfileImage are cached on myApp, and the flag decides
 * where a tap on the picture leads.
 */
using System.Collections.Generic;
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Graphics;
using Plugin.Permissions;
using Android.Provider;
using AndroidX.RecyclerView.Widget;
using Refractored.Controls;
using Square.Picasso;
using Uri = Android.Net.Uri;

namespace Alterex.Droid
{
    /// <summary>
    /// This fragment is tied to the TabActivity passed in its constructor and uses that activity's
    /// myApp for shared state.
    /// </summary>
    public class PracticeFragment : AndroidX.Fragment.App.Fragment
    {
        /// <summary>
        /// Set by the constructor, or by OnCreate from the attached activity, and used for every
        /// later access to myApp and Application, so it must be non-null before OnCreateView runs.
        /// </summary>
        public TabActivity context;
        TextView tvUserName;
        TextView tvTeamName;
        CircleImageView imgProfile;
        TextView tvBtnCreatePractice;
        TextView lblPractice, lblPracticeBook, lblDate, lblTime, lblYardage;

        RecyclerView recList;
        PracticeSourceAdapter adapter;
        // The system re-creates a restored fragment through this constructor; its host is then
        // the activity it is attached to.
        public PracticeFragment()
        {
        }

        /// <summary>
        /// Keeps the host so its shared app state can be reached before the fragment is attached.
        /// </summary>
        public PracticeFragment(TabActivity context)
        {
            this.context = context;
        }
        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // After the system re-creates the fragment through the empty constructor, context is
            // null and is taken from the attached activity; the cast throws if the host is not a
            // TabActivity.
            context = context ?? (TabActivity)Activity;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragmentPractice, container, false);

            tvBtnCreatePractice = view.FindViewById<TextView>(Resource.Id.tvBtnCreatePractice);
            tvBtnCreatePractice.Text = NLString.curLang.CreatePractice;
            tvBtnCreatePractice.Click += TvBtnCreatePractice_Click;

            lblPractice = view.FindViewById<TextView>(Resource.Id.lblPractice);
            lblPractice.Text = NLString.curLang.Practice;
            lblPracticeBook = view.FindViewById<TextView>(Resource.Id.lblPracticeBook);
            lblPracticeBook.Text = NLString.curLang.PracticeBook;
            lblDate = view.FindViewById<TextView>(Resource.Id.lblDate);
            lblDate.Text = NLString.curLang.Date;
            lblTime = view.FindViewById<TextView>(Resource.Id.lblTime);
            lblTime.Text = NLString.curLang.Time;
            lblYardage = view.FindViewById<TextView>(Resource.Id.lblYardage);
            lblYardage.Text = NLString.curLang.Yardage;


            imgProfile = view.FindViewById<CircleImageView>(Resource.Id.imgProfile);
            tvUserName = view.FindViewById<TextView>(Resource.Id.tvUserName);
            tvTeamName = view.FindViewById<TextView>(Resource.Id.tvTeamName);

            // Same header text as initImgProfileView, so the views are filled before OnResume
            // runs.
            tvUserName.Text = GlobalDroid.FirstUpper(GLocalDroid.UserFirstName) + " " + GLocalDroid.UserLastName;
            tvTeamName.Text = GlobalDroid.isValidString(GLocalDroid.TeamName) ? GLocalDroid.TeamName : NLString.curLang.NoTeam;
            // Only an already cached bitmap is shown here; loading from the user's image address
            // happens later in initImgProfileView.
            if (context.myApp.profileImage != null)
            {
                imgProfile.SetImageBitmap(context.myApp.profileImage);
            }
            imgProfile.Click += ImgProfile_Click;

            recList = view.FindViewById<RecyclerView>(Resource.Id.recList);
            var llm = new LinearLayoutManager(context)
            {
                Orientation = LinearLayoutManager.Vertical
            };

            recList.SetLayoutManager(llm);
            // The list starts empty and is filled by loading() once OnResume runs.
            adapter = new PracticeSourceAdapter(context, new List<PracticeBook>());
            adapter.didSelectRow += Adapter_DidSelectRow;
            recList.SetAdapter(adapter);
            return view;

        }
        /// <summary>
        /// Runs after OnCreateView on every return to the tab, so header and list are re-read each
        /// time rather than only once.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            initImgProfileView();
            loading();
        }
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

        }
        /// <summary>
        /// Ends in one of three states: a cached bitmap shown with the flag set, an asynchronous
        /// load from the user's image address, or no valid address with the flag cleared.
        /// </summary>
        public void initImgProfileView()
        {
            tvUserName.Text = GlobalDroid.FirstUpper(GLocalDroid.UserFirstName) + " " + GLocalDroid.UserLastName;
            tvTeamName.Text = GlobalDroid.isValidString(GLocalDroid.TeamName) ? GLocalDroid.TeamName : NLString.curLang.NoTeam;

            // Read through Application, while the rest of the method goes through context.myApp.
            var curImg = (context.Application as MyApp).curUser.image;

            if (context.myApp.profileImage != null)
            {
                imgProfile.SetImageBitmap(context.myApp.profileImage);
                context.myApp.isTookProfileImage = true;
            }
            else
            {
                if (GlobalDroid.isValidString(curImg))
                {
                    // Picasso loads asynchronously; on success the decoded bitmap is copied to
                    // myApp so the next call takes the cached branch without loading again.
                    Picasso.With(context).Load(curImg).Into(imgProfile, () =>
                    {
                        try
                        {
                            // If the drawable is not a BitmapDrawable the cast gives null and the
                            // exception is swallowed, leaving isTookProfileImage unchanged.
                            context.myApp.profileImage = (imgProfile.Drawable as BitmapDrawable).Bitmap;
                            context.myApp.isTookProfileImage = true;
                        }
                        catch (Exception)
                        {
                        }
                    }, (e) =>
                    {
                        // A failed load clears the flag, so a tap on the picture opens
                        // EditProfileActivity.
                        context.myApp.isTookProfileImage = false;
                    });
                }
                else
                {
                    context.myApp.isTookProfileImage = false;
                }
            }

        }

        private void Adapter_DidSelectRow(object sender, PracticeBook book)
        {
            ObjToJson.parserToSerialize(book.model);
            var intent = new Intent(context, typeof(PracticeSetTimeActivity));
            // Must be set before StartActivity, because PracticeSetTimeActivity reads the chosen
            // practice from this shared field.
            context.myApp.tempPracticeModel = book.model;
            context.StartActivity(intent);
        }
        private void ImgProfile_Click(object sender, EventArgs e)
        {
            // True only after a bitmap was cached or loaded; it sends the user to the profile
            // menu, otherwise to profile editing.
            if ((context.Application as MyApp).isTookProfileImage)
            {
                Intent intent = new Intent(context, typeof(ProfileMenuActivity));
                this.StartActivity(intent);
            }
            else
            {
                Intent intent = new Intent(context, typeof(EditProfileActivity));
                this.StartActivity(intent);
            }
        }
        /// <summary>
        /// The query runs on the calling thread, which is the main thread when called from
        /// OnResume; only the adapter swap is posted through RunOnUiThread.
        /// </summary>
        void loading()
        {

            List<PracticeBook> bookList = (context.Application as MyApp).conn.Get_PracticeBookData();
            // A null result becomes an empty list, so the adapter shows zero rows instead of
            // failing.
            if (bookList == null)
                bookList = new List<PracticeBook>();
            context.RunOnUiThread(() =>
            {
                adapter.data = bookList;
                adapter.NotifyDataSetChanged();
            });
        }

        void TvBtnCreatePractice_Click(object sender, EventArgs e)
        {
            var intent = new Intent(context, typeof(CreatePracticeActivity));
            // Null marks a new practice and clears any model left by an earlier row selection.
            context.myApp.tempPracticeModel = null;
            context.StartActivity(intent);
        }
    }
    /// <summary>
    /// Binds practice books to rows and reports taps through didSelectRow; data is replaced
    /// wholesale by the fragment and then redrawn with NotifyDataSetChanged.
    /// </summary>
    class PracticeSourceAdapter : RecyclerView.Adapter
    {

        private TabActivity context;
        public List<PracticeBook> data;
        public EventHandler<PracticeBook> didSelectRow;

        public PracticeSourceAdapter(TabActivity context, List<PracticeBook> data)
        {
            this.context = context;
            this.data = data;
        }
        /// <summary>
        /// Null data counts as zero rows.
        /// </summary>
        public override int ItemCount
        {
            get
            {
                if (data != null)
                    return data.Count;
                return 0;
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewholder = holder as PracticeListholder;
            var itemData = data[position];
            // Colors alternate by position: 0 and 2 get "#164781", 1 and 3 get "#0C3165".
            var colorSet = position % 2;
            viewholder.llRowBack.SetBackgroundColor(colorSet == 0 ? Android.Graphics.Color.ParseColor("#164781") : Android.Graphics.Color.ParseColor("#0C3165"));
            // The position is kept in Tag so one shared click handler can find the row; a recycled
            // holder gets its new position on each bind.
            viewholder.llRowBack.Tag = position;
            viewholder.tvDate.Text = itemData.model.practice_date.ToString("MM/dd/yyyy");
            viewholder.tvTime.Text = itemData.model.practice_time;
            viewholder.tvYardage.Text = itemData.distance.ToString() ?? "";
            // Removing first keeps exactly one subscription per recycled holder; without it, each
            // rebind would add another handler and one tap would raise didSelectRow several times.
            viewholder.llRowBack.Click -= Row_Click;
            viewholder.llRowBack.Click += Row_Click;

        }
        void Row_Click(object sender, EventArgs e)
        {
            var btn = sender as LinearLayout;
            // Unboxes the position stored at bind time and looks it up in the current data list.
            int position = (int)btn.Tag;
            var book = data[position];
            didSelectRow?.Invoke(sender, book);
        }
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).
                    Inflate(Resource.Layout.recRow_PracticeBook, parent, false);
            return new PracticeListholder(itemView);
        }
        /// <summary>
        /// Holds the row's views, looked up once when the row is inflated, so binding needs no
        /// further searches.
        /// </summary>
        private class PracticeListholder : RecyclerView.ViewHolder
        {
            public LinearLayout llRowBack;
            public TextView tvDate;
            public TextView tvTime;
            public TextView tvYardage;

            public PracticeListholder(View v) : base(v)
            {

                tvDate = v.FindViewById<TextView>(Resource.Id.tvDate);
                tvTime = v.FindViewById<TextView>(Resource.Id.tvTime);
                tvYardage = v.FindViewById<TextView>(Resource.Id.tvYardage);
                llRowBack = v.FindViewById<LinearLayout>(Resource.Id.llRowBack);
            }
        }
    }
    /// <summary>
    /// Wraps the platform date picker in a dialog fragment and passes the chosen date to a
    /// callback.
    /// </summary>
    public class DatePickerFragment : DialogFragment,
                                  DatePickerDialog.IOnDateSetListener
    {
        // TAG can be any string of your choice.
        public static readonly string TAG = "X:" + typeof(DatePickerFragment).Name.ToUpper();

        // Initialize this value to prevent NullReferenceExceptions.
        Action<DateTime> _dateSelectedHandler = delegate { };

        /// <summary>
        /// The handler lives only in this field, so a fragment re-created by the system through its
        /// default constructor reports to the empty delegate.
        /// </summary>
        public static DatePickerFragment NewInstance(Action<DateTime> onDateSelected)
        {
            DatePickerFragment frag = new DatePickerFragment();
            frag._dateSelectedHandler = onDateSelected;
            return frag;
        }
        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // Android months run from zero while DateTime months run from one, so March (3) is
            // passed as 2.
            DateTime currently = DateTime.Now;
            DatePickerDialog dialog = new DatePickerDialog(Activity,
                                                           this,
                                                           currently.Year,
                                                           currently.Month - 1,
                                                           currently.Day);
            return dialog;
        }
        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // Adds the month offset back: a picked monthOfYear of 2 gives March, with the time at
            // midnight.
            DateTime selectedDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            _dateSelectedHandler(selectedDate);

        }
    }
}
