/*
 * Shows the laps of the practice in myApp.tempPracticeModel and lets the user confirm finishing
 * it. A practice already finished goes straight to FinishActivity. Otherwise the lap list is
 * loaded from myApp.conn and passed to finishPractice on confirmation. FinishActivity is started
 * for a result, and a "gotoroot" action in that result closes this activity too.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace Alterex.Droid
{
    [Activity(Label = "PracticeSetTimeActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.AppCompat.Light.NoActionBar.FullScreen")]
    public class PracticeSetTimeActivity : BaseActivity
    {
        const int REQ_FINISH = 1;
        TextView tvDateTime, btnFinish;
        RecyclerView recList;
        PracticeModel practiceModel;
        List<PracticeLapModel> laps;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            practiceModel = myApp.tempPracticeModel;
            // This check runs before SetContentView, and the return skips all view setup, so no
            // view fields are assigned on this path.
            if (practiceModel.isFinished)
            {
                gotoFinish();
                return;
            }
            SetContentView(Resource.Layout.layout_practice_set_time);

            tvDateTime = FindViewById<TextView>(Resource.Id.tvDateTime);
            // The format gives the full month name, a two-digit day and a four-digit year,
            // followed by a comma and the stored practice_time text.
            tvDateTime.Text = practiceModel.practice_date.ToString("MMMM dd yyyy") + ", " + practiceModel.practice_time;

            // The list is kept in a field so the finish handler sends the same laps the adapter
            // shows.
            laps = myApp.conn.Get_PracticeLapModelList(practiceModel.practice_id);
            recList = FindViewById<RecyclerView>(Resource.Id.recList);
            recList.SetLayoutManager(new LinearLayoutManager(this, LinearLayoutManager.Vertical, false));
            recList.SetAdapter(new LapsFinishSourceAdapter(this, laps));

            btnFinish = FindViewById<TextView>(Resource.Id.btnFinish);
            btnFinish.Text = NLString.curLang.FinishPractice;
            btnFinish.Click += BtnFinish_Click;
        }

        void BtnFinish_Click(object sender, EventArgs e)
        {
            // The empty title and null second callback mean only Yes does anything; No just
            // dismisses the dialog.
            showAlertAskDialog("", NLString.curLang.SureFinishPractice, NLString.curLang.Yes, NLString.curLang.No, () =>
            {
                // On failure the user stays on this screen with the same laps and can try again.
                if (myApp.conn.finishPractice(laps, practiceModel))
                    gotoFinish();
                else
                    showToast(NLString.curLang.FailedToFinishPractice);
            }, null);
        }

        void gotoFinish()
        {
            StartActivityForResult(new Intent(this, typeof(FinishActivity)), REQ_FINISH);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Neither requestCode nor resultCode is checked. Any returning intent whose "action"
            // extra is "gotoroot" also finishes this activity, so the stack unwinds toward its
            // root.
            if (data != null && data.GetStringExtra("action") == "gotoroot")
                Finish();
        }
    }
}
