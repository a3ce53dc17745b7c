/*
 * Binds a list of PracticeLapModel entries to RecyclerView rows where each lap's repetition count,
 * minutes and seconds can be edited or the row deleted. The adapter owns the data list. On each
 * focused text change a view holder parses its three fields and raises DidUpdate, and the adapter
 * writes the result into data at the holder's stored position. Delete clicks raise DidDelete with
 * the row index kept in etMin.Tag, and the adapter removes that entry and rebinds all rows.
 * Editing is enabled only while the ClockFragment timer is neither running nor paused.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Java.Lang;
using static AndroidX.RecyclerView.Widget.RecyclerView;

namespace Alterex.Droid
{
	class ClockLapsAdapter : RecyclerView.Adapter
	{
		RecyclerView recList;
		public ClockFragment clockFragment;

		public ClockLapsAdapter(RecyclerView list, ClockFragment context)
		{
			recList = list;
			clockFragment = context;
			data = new List<PracticeLapModel>();
		}

		public List<PracticeLapModel> data;
		public override int ItemCount
		{
			get
			{
				if (data != null)
				{
					return data.Count;
				}
				return 0;
			}
		}
		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			ClockLapListholder vh = holder as ClockLapListholder;
			vh.position = position;
			PracticeLapModel lap = data[position];
			// Even and odd rows get alternating background colors.
			var p = position % 2;
			vh.llRow.SetBackgroundColor(p == 0 ? Color.ParseColor("#164781") : Color.ParseColor("#0C3165"));
			vh.etReq.Text = lap.rep.ToString();
			// A repetition count of zero is shown as an empty field.
			if (vh.etReq.Text == "0")
				vh.etReq.Text = "";

			vh.tvLapNumber.Text = "[" + (position + 1).ToString() + "]";

			// Whole seconds are split into minutes and seconds, for example interval 125.7 gives
			// totalSec 125, sec 5 and min 2.
			int totalSec = (int)lap.interval;
			int sec = totalSec % 60;
			int min = (int)(lap.interval / 60.0);


			// The bound position is stored here so the delete click can report which entry to
			// remove.
			vh.etMin.Tag = position;
			vh.etMin.Text = min.ToString();

			// A zero value is shown as a hint rather than as text, leaving the field empty for
			// typing.
			if (min <= 0)
			{
				vh.etMin.Text = "";
				vh.etMin.Hint = min.ToString();
			}

			vh.etSec.Text = string.Format("{0:00}", sec);
			if (sec <= 0)
			{
				vh.etSec.Text = "";
				vh.etSec.Hint = string.Format("{0:00}", sec);
			}


			// Removing before adding keeps a recycled holder from getting the same handler once
			// per bind.
			vh.DidUpdate -= Eh_DidUpdate;
			vh.DidUpdate += Eh_DidUpdate;

			vh.DidDelete -= Eh_DidDelete;
			vh.DidDelete += Eh_DidDelete;

			if (!clockFragment.isTimerOn && !clockFragment.isClockPaused)
			{
				vh.etReq.Enabled = true;
				vh.etMin.Enabled = true;
				vh.etSec.Enabled = true;
				vh.imgDelete.Enabled = true;
			}
			else
			{
				vh.etReq.Enabled = false;
				vh.etMin.Enabled = false;
				vh.etSec.Enabled = false;
				vh.imgDelete.Enabled = false;
			}
		}

		void Eh_DidDelete(object sender, int e)
		{
			data.RemoveAt(e);
			// A full rebind refreshes every row's position and tag, which shift down after the
			// removal.
			NotifyDataSetChanged();
		}

		void Eh_DidUpdate(object sender, PracticeLapModel e)
		{
			var lh = (ClockLapListholder)sender;
			int i = lh.position;
			// Writes back only when the stored position is inside the list.
			if (i >= 0 && i < data.Count)
			{
				data[i].interval = e.interval;
				data[i].rep = e.rep;

			}
		}

		public override ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			View v = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.row_clock_lap, parent, false);
			return new ClockLapListholder(v);
		}

		class ClockLapListholder : RecyclerView.ViewHolder
		{
			public LinearLayout llRow;
			public int position;
			public TextView tvLapNumber;
			public EditText etMin;
			public EditText etSec;
			public EditText etReq;
			public ImageView imgDelete;

			public EventHandler<PracticeLapModel> DidUpdate;
			public EventHandler<int> DidDelete;

			public ClockLapListholder(View v) : base(v)
			{
				tvLapNumber = v.FindViewById<TextView>(Resource.Id.tvLapNumber);
				llRow = v.FindViewById<LinearLayout>(Resource.Id.ll1);

				etMin = v.FindViewById<EditText>(Resource.Id.etMin);
				etSec = v.FindViewById<EditText>(Resource.Id.etSec);
				etReq = v.FindViewById<EditText>(Resource.Id.etReq);

				imgDelete = v.FindViewById<ImageView>(Resource.Id.imgDelete);

				etMin.TextChanged -= EtMin_TextChanged;
				etMin.TextChanged += EtMin_TextChanged;

				etSec.TextChanged -= EtMin_TextChanged;
				etSec.TextChanged += EtMin_TextChanged;

				etReq.TextChanged -= EtMin_TextChanged;
				etReq.TextChanged += EtMin_TextChanged;

				imgDelete.Click += ImgDelete_Click;
			}

			void EtMin_TextChanged(object sender, TextChangedEventArgs e)
			{
				// Text assigned while binding an unfocused row is not written back into data.
				if (!((EditText)sender).IsFocused)
					return;

				int min = 0;
				try
				{
					min = int.Parse(etMin.Text);
				}
				catch (System.Exception)
				{ }

				int sec = 0;
				try
				{
					sec = int.Parse(etSec.Text);
				}
				catch (System.Exception)
				{ }


				// Unparseable or empty fields count as zero, so minutes 2 and seconds 5 give 125.
				int time = (sec + (min * 60));
				var lap = new PracticeLapModel { interval = time };
				try
				{
					lap.rep = int.Parse(etReq.Text);
				}
				catch (System.Exception)
				{
					lap.rep = 0;
				}
				DidUpdate?.Invoke(this, lap);
			}


			void ImgDelete_Click(object sender, EventArgs e)
			{
				try
				{
					etMin.Text = "";
					etSec.Text = "";
					etReq.Text = "";
					DidDelete?.Invoke(sender, (int)etMin.Tag);

				}
				catch (System.Exception)
				{ }
			}
		}

	}
}
