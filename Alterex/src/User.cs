/*
 * Data shapes for JSON sent to and from a web service: user, coach and team profiles, chat and
 * review entries, and response envelopes that pair a numeric status with data and a message.
 * TeamNotification also splits its param and data strings on ">>" into at most two parts.
 */
using System;
using Newtonsoft.Json;

namespace Alterex
{
	public class User
	{
		public int id;
		public string fname;
		public string lname;
		public string email;
		public string dob;
		public string gender;
		public string lang;
		public float height;
		public float weight;
		public float shoesize;
		public float handsize;
		public string image;
		/// <summary>
		/// Nullable, so a missing or null JSON value maps to null instead of 0.
		/// </summary>
		public int? coach_id;
	}

	public class ImageUploadResponse {
		public int status;
		public string msg;
		public string image_link;
	}

	/// <summary>
	/// Login reply: a status plus the user record.
	/// </summary>
	public class LoginResponse {
		public int status;
		public User data;
	}

	public class NormalResponse {
		public int status;
		public string data;
		public string msg;
	}

	public class ProfileResponse {
		public int status;
		public User data;
		public string msg;
	}

	public class UploadData {
		public bool ret;
		public int rows;
	}

	/// <summary>
	/// Upload reply whose data carries a success flag and a row count.
	/// </summary>
	public class UploadResponse {
		public int status;
		public UploadData data;
		public string msg;
	}

	public class DownloadResponse {
		public int status;
		public string data;
		public string msg;
	}


	/* EXTENDED */
	public class CoachProfileResponse
	{
		public int status;
		public CoachUser data;
		public string msg;
	}

	public class TeamProfileResponse
	{
		public int status;
		public Team data;
		public string msg;
	}

	public class CoachUser
	{
		public int id;
		public int user_id;
		public string fname;
		public string lname;
		public string mname;
		public string dob;
		public string phone;
		public string gender;
		public string street;
		public string city;
		public string state;
		public string country;
		public string zip;
		public string bio;
		public string accolades;
		public string certs;
		public string pkg1;
		public string pkg2;
		public string pkg3;
		public string account_name;
		public string bank_name;
		public string account_number;
		public string routing_number;
		public string account_type;
		public string image;
		/// <summary>
		/// Nullable, so an absent rating, score or review count stays null.
		/// </summary>
		public float? rating;
		public float? score;
		public int? reviews;
	}

	public class CoachReview
	{
		public int id;
		public string title;
		public string comment;
		public float score;
		public DateTime created_at;
		public int user_id;
	}

	public class ChatEntry
	{
		public int id;
		public string latest_message;
		public int user_id;
		public string user_name;
	}

	public class ChatContact
	{
		public int id;
		public int user_id;
		public string user_name;
	}

	public class Team
	{
		public int id;
		public int coach_id;
		public string name;
		public string city;
		public string state;
		public string country;
		public string info;
		public string profile_image;
		public string cover_image;
	}

	public class BankingInfo
	{
		public int id;
		public string name;
		public string number;
	}

	public class TeamPost
	{
		public int id;
		public int user_id;
		public int coach_id;
		public int team_id;
		public DateTime created_at;
		public string text;
		public string photo;
		public string place;
	}

	public class TeamNotification
	{
		public int id;
		/// <summary>
		/// Within this class, Action and Status name the nested enums below, not System.Action.
		/// </summary>
		public Action action;
		public Status status;
		public string param;
		public string data;

		/// <summary>
		/// Splits param on "&gt;&gt;" and keeps the first two parts: "12&gt;&gt;Team A" gives "12"
		/// for 0 and "Team A" for 1. A third part is dropped. With no "&gt;&gt;", index 1 returns
		/// null; an index of 2 or more returns "", and a negative index throws
		/// IndexOutOfRangeException.
		/// </summary>
		public string getParamAt(int idx)
		{
			var params_arr = new string[2];
			// A null param throws NullReferenceException here.
			var getted_params = param.Split(new string[] { ">>" }, StringSplitOptions.None);
			for (int i = 0; i < Math.Min(getted_params.Length, params_arr.Length); i++)
			{
				params_arr[i] = getted_params[i];
			}
			if (idx >= params_arr.Length) return "";

			return params_arr[idx];
		}

		/// <summary>
		/// The same two-part split as getParamAt, applied to data.
		/// </summary>
		public string getDataAt(int idx)
		{
			var params_arr = new string[2];
			var getted_params = data.Split(new string[] { ">>" }, StringSplitOptions.None);
			for (int i = 0; i < Math.Min(getted_params.Length, params_arr.Length); i++)
			{
				params_arr[i] = getted_params[i];
			}
			if (idx >= params_arr.Length) return "";

			return params_arr[idx];
		}

		/// <summary>
		/// Kinds of connection request a notification can carry.
		/// </summary>
		public enum Action
		{
			SWIMMER_WANT_CONNECT_COACH,
			SWIMMER_WANT_CONNECT_SWIMMER,
			SWIMMER_WANT_JOIN_TEAM,
			COACH_WANT_INVITE_TEAM,
			COACH_WANT_CONNECT_SWIMMER,
		};

		public enum Status
		{
			PENDING,
			ACCEPTED,
			DECLINED,
		};
	}
}
