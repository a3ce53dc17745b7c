/*
 * Shows a finished practice session held in myApp.tempPracticeModel: the header shows its date and
 * photo, and the two lists are filled from the database each time the screen resumes. Laps go to
 * two RecyclerView adapters. One lists every lap; the other shows each energy zone's share of the
 * total distance. The photo can come from a URL loaded by Picasso or from a Base64 string, and
 * tapping it opens PhotoZoomActivity. Back, and a successful delete, both finish with an "action"
 * extra of "gotoroot" for the caller; copy inserts a new unfinished practice and its laps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Refractored.Controls;
using Square.Picasso;
namespace Alterex.Droid
{
    [Activity(Label = "FinishActivity", Theme = "@style/Theme.AppCompat.Light.NoActionBar.FullScreen", ScreenOrientation = ScreenOrientation.Portrait)]
    public class FinishActivity : BaseActivity
    {
        LinearLayout btnBack, btnDel;
        TextView lblTDistance, lblTime, lblCalories;
        TextView lblDistance, lblInterval, lblEnergyZone, lblMakeClaim;
        TextView tvDistance, tvTime, tvCalories, tvDateTime;
        RecyclerView recList, recEnergyZone;
        TextView btnShareFinish, btnCopyFinish;
        public PracticeModel practiceModel;
        List<PracticeLapModel> laps;
        private LapsFinishSourceAdapter lapsAdapter;
        private FinishCalorySourceAdapter calAdapter;
        ImageView imgPhoto;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.FinishPracticeActivity);

            btnBack = FindViewById<LinearLayout>(Resource.Id.btnBack);
            btnBack.Click += (object sender, System.EventArgs e) =>
            {
                Intent resultIntent = new Intent();
                resultIntent.PutExtra("action", "gotoroot");
                this.SetResult(Result.Ok, resultIntent);
                this.Finish();
            };
            // The practice must be set on the application object before this activity starts,
            // because imageData, practice_date and practice_id are read from it without a null
            // check.
            practiceModel = myApp.tempPracticeModel;
            btnDel = FindViewById<LinearLayout>(Resource.Id.btnDel);
            tvDateTime = FindViewById<TextView>(Resource.Id.tvDateTime);
            tvDistance = FindViewById<TextView>(Resource.Id.tvDistance);
            // This text is only a placeholder; loading() replaces it with the total distance and
            // course type name on resume.
            tvDistance.Text = NLString.curLang.Course;
            tvTime = FindViewById<TextView>(Resource.Id.tvTime);
            tvCalories = FindViewById<TextView>(Resource.Id.tvCalories);
            lblTDistance = FindViewById<TextView>(Resource.Id.lblTDistance);
            lblTDistance.Text = NLString.curLang.Distance;
            lblDistance = FindViewById<TextView>(Resource.Id.lblDistance);
            lblDistance.Text = NLString.curLang.Distance;
            lblTime = FindViewById<TextView>(Resource.Id.lblTime);
            lblTime.Text = NLString.curLang.TotalTime;
            lblCalories = FindViewById<TextView>(Resource.Id.lblCalories);
            lblCalories.Text = NLString.curLang.Calories;
            lblInterval = FindViewById<TextView>(Resource.Id.lblInterval);
            lblInterval.Text = NLString.curLang.Interval;
            lblEnergyZone = FindViewById<TextView>(Resource.Id.lblEnergyZone);
            lblEnergyZone.Text = NLString.curLang.EnergyZone;
            lblMakeClaim = FindViewById<TextView>(Resource.Id.lblMakeClaim);
            lblMakeClaim.Text = NLString.curLang.MakeClaim;
            recList = FindViewById<RecyclerView>(Resource.Id.recList);
            recEnergyZone = FindViewById<RecyclerView>(Resource.Id.recEnergyZone);
            imgPhoto = FindViewById<ImageView>(Resource.Id.imgPhoto);
            imgPhoto.Clickable = true;
            LinearLayoutManager layoutManager = new LinearLayoutManager(this, LinearLayoutManager.Vertical, false);
            recList.SetLayoutManager(layoutManager);
            // Both adapters start with empty lists because OnResume, which runs after OnCreate,
            // calls loading() to supply the real laps.
            lapsAdapter = new LapsFinishSourceAdapter(this, new List<PracticeLapModel>());
            recList.SetAdapter(lapsAdapter);

            LinearLayoutManager elayoutManager = new LinearLayoutManager(this, LinearLayoutManager.Horizontal, false);
            recEnergyZone.SetLayoutManager(elayoutManager);
            calAdapter = new FinishCalorySourceAdapter(this, new List<PracticeLapModel>());
            recEnergyZone.SetAdapter(calAdapter);

            if (practiceModel.imageData != null)
            {
                // isLinkImageData decides how imageData is read. URLs load asynchronously, so the
                // progress spinner is hidden in both the success and error callbacks to avoid
                // leaving it on screen.
                if (practiceModel.isLinkImageData() == PracticeImageDataType.Link)
                {
                    Console.WriteLine("ImageLink : " + practiceModel.imageData);
                    Utils.showProgress(this);

                    Picasso.With(this).Load(practiceModel.imageData)
                        .Into(imgPhoto, () =>
                        {
                            Utils.hideProgress();
                        }
                    , (e) =>
                    {
                        Utils.hideProgress();
                    });
                }
                else if (practiceModel.isLinkImageData() == PracticeImageDataType.Base64)
                {
                    imgPhoto.SetImageBitmap(GlobalDroid.Base64ToBitmap(practiceModel.imageData));
                }
                else
                {
                    imgPhoto.SetImageBitmap(null);
                }

                // The photo is only tappable when the practice has image data, even if the decoded
                // bitmap ends up null.
                imgPhoto.Clickable = true;
            }
            else
            {
                imgPhoto.Clickable = false;
            }

            // If the drawable is null or is not a BitmapDrawable, the resulting exception is
            // caught and only logged, so the tap does nothing.
            imgPhoto.Click += (sender, e) =>
            {
                try
                {
                    Bitmap bElem = ((BitmapDrawable)imgPhoto.Drawable).Bitmap;
                    if (bElem != null)
                    {
                        // The bitmap reaches PhotoZoomActivity through the shared application
                        // object rather than the Intent, and is_new_capturable=false opens it for
                        // viewing only.
                        myApp.tempDocImage = bElem;
                        Intent intent = new Intent(this, typeof(PhotoZoomActivity));
                        intent.PutExtra("is_new_capturable", false);
                        StartActivityForResult(intent, PhotoZoomActivity.REQ_CLOSE);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            };

            btnShareFinish = FindViewById<TextView>(Resource.Id.btnShare);
            btnShareFinish.Text = NLString.curLang.Share;
            btnCopyFinish = FindViewById<TextView>(Resource.Id.btnCopy);
                       
            // Uses the full month name, a two-digit day and a four-digit year, followed by the
            // stored practice_time text.
            tvDateTime.Text = practiceModel.practice_date.ToString("MMMM dd yyyy") + ", " + practiceModel.practice_time;

            btnDel.Click += BtnTrash_TouchUpInside;

            btnShareFinish.Click += BtnShare_TouchUpInside;
            btnCopyFinish.Click += BtnCopy_TouchUpInside;
        }

        protected override void OnResume()
        {
            base.OnResume();
            loading();
        }
        /// <summary>
        /// Gives the same "gotoroot" result as btnBack, so the hardware back button and the
        /// on-screen button behave alike.
        /// </summary>
        public override void OnBackPressed()
        {
            Intent resultIntent = new Intent();
            resultIntent.PutExtra("action", "gotoroot");
            this.SetResult(Result.Ok, resultIntent);
            this.Finish();
        }


        /// <summary>
        /// Re-queries the laps on every resume so edits made elsewhere appear, and then refreshes
        /// both adapters with the same list. Total distance is the sum of distance × rep; for
        /// example, laps of 100×4 and 50×2 give 500. courseTypeList must contain the practice's
        /// CourseTypeLookupId, because otherwise typeModel is null and reading Name throws.
        /// </summary>
        public void loading()
        {
            laps = (Application as MyApp).conn.Get_PracticeLapModelList(practiceModel.practice_id);
            lapsAdapter.setSource(laps);
            lapsAdapter.NotifyDataSetChanged();
            calAdapter.setSource(laps);
            calAdapter.NotifyDataSetChanged();
            float total = laps.Sum(x => x.distance * x.rep);
            CourseTypeLookup typeModel = (Application as MyApp).courseTypeList.Find(x => x.CourseTypeLookupId == practiceModel.CourseTypeLookupId);
            tvDistance.Text = total.ToString() + " " + typeModel.Name;
            // Interval is multiplied by rep and then by 1000 to get milliseconds for
            // timeStringfrom. For example, laps of 90×4 and 60×2 give 480 seconds, which is
            // 480000.
            float total_sec = laps.Sum(x => x.interval * x.rep) * 1000;
            tvTime.Text = GlobalDroid.timeStringfrom((int)total_sec, TimeFormatForPractice.MinSecMSecs);
            // No calorie figure is computed, so a dash placeholder is shown.
            tvCalories.Text = "- -";
        }

        /// <summary>
        /// Asks for confirmation first. On Yes, a successful database delete returns "gotoroot" so
        /// the caller leaves this deleted practice; a failed delete keeps the screen and shows a
        /// toast. No does nothing.
        /// </summary>
        void BtnTrash_TouchUpInside(object sender, EventArgs e)
        {
            showAlertAskDialog("", NLString.curLang.SureDelPractice, NLString.curLang.Yes, NLString.curLang.No, () =>
            {
                if ((Application as MyApp).conn.DeleteFinishPractice(practiceModel))
                {
                    Intent resultIntent = new Intent();
                    resultIntent.PutExtra("action", "gotoroot");
                    this.SetResult(Result.Ok, resultIntent);
                    this.Finish();
                }
                else
                {
                    Toast.MakeText(this, NLString.curLang.FailedToRemovePractice, ToastLength.Long).Show();
                }
            }, () =>
            {

            });
        }

        void BtnShare_TouchUpInside(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Duplicates the practice as a new unfinished one with a fresh creation timestamp. The
        /// insert returns the new id, and only a positive id counts as success. The laps copied are
        /// those from the last loading() call, and this screen stays on the original practice.
        /// </summary>
        void BtnCopy_TouchUpInside(object sender, EventArgs e)
        {
            PracticeModel tPModel = practiceModel.Clone();
            tPModel.createdAtString = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            tPModel.isFinished = false;
            int last_id = (Application as MyApp).conn.Insert_PracticeModel(tPModel);
            // The id is assigned before the check, but the laps below are only written when it is
            // positive.
            tPModel.practice_id = last_id;
            if (last_id > 0)
            {
                if (laps.Count > 0)
                {
                    List<PracticeLapModel> temp_laps = new List<PracticeLapModel>();
                    foreach (PracticeLapModel temp_lap in laps)
                    {
                        // Each cloned lap points at the new practice, has its lap id cleared to 0
                        // and its passedRepNumber reset to 0, and shares the copy's timestamp.
                        PracticeLapModel tLap = temp_lap.Clone();
                        tLap.practice_id = tPModel.practice_id;
                        tLap.practice_lap_id = 0;
                        tLap.createdAtString = tPModel.createdAtString;
                        tLap.passedRepNumber = 0;
                        temp_laps.Add(tLap);
                    }
                    (Application as MyApp).conn.SaveLapList(temp_laps, tPModel);
                }
                showAlertDialog("", NLString.curLang.PracticeCopied);
            }
            else
            {
                showToast(NLString.curLang.FailedToCopyPractice);
            }
        }
    }
    /// <summary>
    /// Binds one row per lap, showing its reps, distance, energy zone, total time and description.
    /// </summary>
    class LapsFinishSourceAdapter : RecyclerView.Adapter
    {
        BaseActivity context;
        List<PracticeLapModel> data;
        public EventHandler<PracticeLapModel> didSelectRow;
        public LapsFinishSourceAdapter(BaseActivity context, List<PracticeLapModel> data)
        {
            this.context = context;
            setSource(data);
        }

        public void setSource(List<PracticeLapModel> new_data)
        {
            data = new_data;
        }
        /// <summary>
        /// A null source is treated as empty, so the list shows no rows instead of throwing.
        /// </summary>
        public override int ItemCount
        {
            get
            {
                if (data != null)
                {
                    return data.Count;
                }
                else
                {
                    return 0;
                }
            }
        }

        class PracticeLapListholder : RecyclerView.ViewHolder
        {
            public LinearLayout llRowBack;
            public TextView tvLapNumber, tvLapDistance, tvLapInterval, tvLapEnergyZone, tvLapDesc;

            public PracticeLapListholder(View v) : base(v)
            {
                tvLapNumber = v.FindViewById<TextView>(Resource.Id.tvLapNumber);
                tvLapDistance = v.FindViewById<TextView>(Resource.Id.tvLapDistance);
                tvLapInterval = v.FindViewById<TextView>(Resource.Id.tvLapInterval);
                tvLapEnergyZone = v.FindViewById<TextView>(Resource.Id.tvLapEnergyZone);
                tvLapDesc = v.FindViewById<TextView>(Resource.Id.tvLapDesc);
                llRowBack = v.FindViewById<LinearLayout>(Resource.Id.llRowBack);
            }
        }
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var temp = (holder as PracticeLapListholder);
            PracticeLapModel tmodel = data[position];
            // Even positions get the first colour and odd positions the second, which stripes the
            // rows.
            int even = position % 2;
            temp.llRowBack.SetBackgroundColor((even == 0 ? Color.ParseColor("#164781") : Color.ParseColor("#0C3165")));
            temp.llRowBack.Tag = position;
            temp.tvLapNumber.Text = tmodel.rep.ToString() ?? "";
            temp.tvLapDistance.Text = tmodel.distance.ToString() ?? "";
            temp.tvLapEnergyZone.Text = tmodel.energy_zone;
            // The row time is the whole lap, interval × rep, in milliseconds. For example,
            // interval 30 with rep 4 gives 120000, shown in minutes and seconds.
            var total_z = tmodel.interval * 1000 * tmodel.rep;
            temp.tvLapInterval.Text = GlobalDroid.timeStringfrom((int)total_z, TimeFormatForPractice.MinSecs);
            temp.tvLapDesc.Text = tmodel.description ?? "";
        }
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new PracticeLapListholder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.LapItemRow, parent, false));
        }
    }
    /// <summary>
    /// Shows one cell per entry in DatabaseConn.EnergyZoneList, each with that zone's percentage of
    /// the total distance across the given laps.
    /// </summary>
    class FinishCalorySourceAdapter : RecyclerView.Adapter
    {
        FinishActivity context;
        List<PracticeLapModel> data;
        public EventHandler<PracticeLapModel> didSelectRow;
        public Dictionary<string, string> values = new Dictionary<string, string>();
        public FinishCalorySourceAdapter(FinishActivity context, List<PracticeLapModel> data)
        {
            this.context = context;
            setSource(data);
        }

        /// <summary>
        /// Rebuilds the percentage table for every zone, so new_laps must not be null, unlike the
        /// lap adapter. Zone names in EnergyZoneList must be unique or values.Add throws. For
        /// example, with a total of 500 and 400 of it in one zone, that zone shows "80.00%". When
        /// the total is 0 or less, every zone shows "- -". Laps whose energy_zone is not in the
        /// list still count toward the total, so the shown percentages can add up to less than 100.
        /// </summary>
        public void setSource(List<PracticeLapModel> new_laps)
        {
            data = new_laps;
            values = new Dictionary<string, string>();
            float total = new_laps.Sum(x => x.distance * x.rep);
            foreach (string one in DatabaseConn.EnergyZoneList)
            {
                float tdis = new_laps.FindAll(x => x.energy_zone == one).Sum(x => x.distance * x.rep);
                if (total <= 0)
                {
                    values.Add(one, "- -");
                }
                else {
                    float perc = tdis * 100 / total;
                    values.Add(one, perc.ToString("0.00") + "%");
                }
            }
        }

        class CalListHolder : RecyclerView.ViewHolder
        {
            public TextView tvTitle, tvVal;

            public CalListHolder(View v) : base(v)
            {
                tvVal = v.FindViewById<TextView>(Resource.Id.tvVal);
                tvTitle = v.FindViewById<TextView>(Resource.Id.tvTitle);
            }
        }
        /// <summary>
        /// The count follows the zone list, not the laps, so every zone gets a cell even when it
        /// has no distance.
        /// </summary>
        public override int ItemCount
        {
            get
            {
                return DatabaseConn.EnergyZoneList.Count;
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var temp = (holder as CalListHolder);
            var one = DatabaseConn.EnergyZoneList[position];
            temp.tvTitle.Text = one;
            // values has a key for every zone because setSource fills all of them. It must
            // therefore run before binding and after any change to EnergyZoneList, or the indexer
            // throws KeyNotFoundException.
            temp.tvVal.Text = values[one] ?? "";
        }
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new CalListHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.FinishCalItem, parent, false));
        }
    }
}
