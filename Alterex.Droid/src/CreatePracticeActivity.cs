/*
 * Builds a practice from a date, a course and a start time, plus a set list assembled one row at a
 * time. Each add reads repetitions, distance, interval and energy zone into a PracticeLapModel
 * that stays in memory and is shown by the laps adapter. Save needs a date and at least one set.
 * It inserts the practice first to get its id, then stamps every set with that id and a shared
 * timestamp before saving the list. Nothing is stored until save, and the screen closes only after
 * the practice insert succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace Alterex.Droid
{
    [Activity(Label = "CreatePracticeActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.AppCompat.Light.NoActionBar.FullScreen")]
    public class CreatePracticeActivity : BaseActivity
    {
        TextView lblTitle, lblAddSet, tvDate, btnAdd, btnSave;
        EditText etTime, etRep, etMin, etSec, etDesc;
        Spinner spCourse, spDistance, spEnergyZone;
        RecyclerView recList;
        LapsFinishSourceAdapter lapsAdapter;
        List<PracticeLapModel> laps = new List<PracticeLapModel>();
        /// <summary>
        /// Nullable so that null means no date has been picked yet; BtnSave_Click refuses to save
        /// while it is null.
        /// </summary>
        DateTime? selDate;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.layout_create_practice);

            lblTitle = FindViewById<TextView>(Resource.Id.lblTitle);
            lblTitle.Text = NLString.curLang.CreatePractice;
            lblAddSet = FindViewById<TextView>(Resource.Id.lblAddSet);
            lblAddSet.Text = NLString.curLang.AddSetList;
            tvDate = FindViewById<TextView>(Resource.Id.tvDate);
            tvDate.Click += TvDate_Click;
            etTime = FindViewById<EditText>(Resource.Id.etTime);
            etRep = FindViewById<EditText>(Resource.Id.etRep);
            etMin = FindViewById<EditText>(Resource.Id.etMin);
            etSec = FindViewById<EditText>(Resource.Id.etSec);
            etDesc = FindViewById<EditText>(Resource.Id.etDesc);

            spCourse = FindViewById<Spinner>(Resource.Id.spCourse);
            // Each spinner is built from the same list that is later indexed by its
            // SelectedItemPosition, so a position maps to the entry shown.
            spCourse.Adapter = spinnerAdapter(myApp.courseTypeList.Select(x => x.Name).ToList());
            spDistance = FindViewById<Spinner>(Resource.Id.spDistance);
            spDistance.Adapter = spinnerAdapter(DatabaseConn.StrokeDistanceList);
            spEnergyZone = FindViewById<Spinner>(Resource.Id.spEnergyZone);
            spEnergyZone.Adapter = spinnerAdapter(DatabaseConn.EnergyZoneList);

            recList = FindViewById<RecyclerView>(Resource.Id.recList);
            recList.SetLayoutManager(new LinearLayoutManager(this, LinearLayoutManager.Vertical, false));
            lapsAdapter = new LapsFinishSourceAdapter(this, laps);
            recList.SetAdapter(lapsAdapter);

            btnAdd = FindViewById<TextView>(Resource.Id.btnAdd);
            btnAdd.Text = NLString.curLang.Add;
            btnAdd.Click += BtnAdd_Click;
            btnSave = FindViewById<TextView>(Resource.Id.btnSave);
            btnSave.Text = NLString.curLang.Save;
            btnSave.Click += BtnSave_Click;
        }

        /// <summary>
        /// Shared by the three spinners, so they all use the platform's simple item and dropdown
        /// layouts.
        /// </summary>
        ArrayAdapter<string> spinnerAdapter(List<string> items)
        {
            var adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerItem, items);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            return adapter;
        }

        void TvDate_Click(object sender, EventArgs e)
        {
            var datePickerFragment = DatePickerFragment.NewInstance(delegate (DateTime time)
            {
                tvDate.Text = time.ToString("MM/dd/yyyy");
                selDate = time;
            });
            datePickerFragment.Show(this.FragmentManager, DatePickerFragment.TAG);
        }

        void BtnAdd_Click(object sender, EventArgs e)
        {
            if (!GlobalDroid.isValidString(etRep.Text))
            {
                showToast(NLString.curLang.EnterRepetitionsNumber);
                return;
            }
            // An interval needs minutes or seconds; a blank one of the two counts as 0.
            if (!GlobalDroid.isValidString(etMin.Text) && !GlobalDroid.isValidString(etSec.Text))
            {
                showToast(NLString.curLang.EnterInterval);
                return;
            }
            var min = GlobalDroid.isValidString(etMin.Text) ? etMin.Text : "0";
            var sec = GlobalDroid.isValidString(etSec.Text) ? etSec.Text : "0";
            // Non-numeric text in any box fails TryParse, and no set is added.
            if (!int.TryParse(etRep.Text, out var rep) || !int.TryParse(min, out var mins) || !int.TryParse(sec, out var secs))
            {
                showToast(NLString.curLang.EnterCorrectData);
                return;
            }
            // The interval is stored in whole seconds, unlike goal times: 2 min 15 s gives 2 * 60
            // + 15 = 135. The distance is the chosen distance string parsed as a float.
            laps.Add(new PracticeLapModel
            {
                rep = rep,
                distance = float.Parse(DatabaseConn.StrokeDistanceList[spDistance.SelectedItemPosition]),
                interval = mins * 60 + secs,
                energy_zone = DatabaseConn.EnergyZoneList[spEnergyZone.SelectedItemPosition],
                description = etDesc.Text
            });
            lapsAdapter.NotifyDataSetChanged();
            // Text inputs are cleared after each add so the next set starts empty; the chosen
            // distance and zone stay selected.
            etRep.Text = "";
            etMin.Text = "";
            etSec.Text = "";
            etDesc.Text = "";
        }

        void BtnSave_Click(object sender, EventArgs e)
        {
            if (selDate == null)
            {
                showToast(NLString.curLang.SelectDate);
                return;
            }
            if (laps.Count == 0)
            {
                showToast(NLString.curLang.NoSet);
                return;
            }
            // One timestamp string is used for the practice and for every set, in the same
            // "yyyy-MM-dd HH:mm:ss" form as the practice date.
            var now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            var model = new PracticeModel
            {
                practice_dateString = selDate.Value.ToString("yyyy-MM-dd HH:mm:ss"),
                practice_time = etTime.Text,
                CourseTypeLookupId = myApp.courseTypeList[spCourse.SelectedItemPosition].CourseTypeLookupId,
                createdAtString = now,
                isFinished = false
            };
            // An id of zero or less counts as failure; the sets are then left unsaved and the
            // screen stays open.
            int practiceId = myApp.conn.Insert_PracticeModel(model);
            if (practiceId <= 0)
            {
                showToast(NLString.curLang.FailedToCreate);
                return;
            }
            // The sets can be linked only after the insert, because the id comes from it.
            foreach (var lap in laps)
            {
                lap.practice_id = practiceId;
                lap.createdAtString = now;
            }
            myApp.conn.SaveLapList(laps, model);
            Finish();
        }
    }
}
