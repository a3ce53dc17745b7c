/*
 * Chooses which set of interface strings the app shows from a language code, and declares the
 * string fields every language class fills. NLString keeps the code in a static property and
 * creates the En and Es instances once in static fields. curLang maps the code to one of those
 * instances on each read. LangLib is only a set of public string fields with no initial values, so
 * a field that the chosen class did not set reads as null. CurrentLangCode must be assigned before
 * curLang is first read.
 */
using System;
using System.Collections.Generic;

namespace Alterex
{
    /// <summary>
    /// All members are static, so callers use NLString.curLang without creating an instance.
    /// </summary>
    public class NLString
    {
        /// <summary>
        /// Null until assigned; reading curLang while it is null throws NullReferenceException from
        /// the ToLower call. Any other string is accepted, including codes absent from LangOptions.
        /// </summary>
        public static string CurrentLangCode { get; set; }
        /// <summary>
        /// Display names keyed by language code, covering the same two codes the curLang switch
        /// handles. It is public and mutable, but adding a key here does not make curLang return a
        /// new language; that needs a new case below.
        /// </summary>
        public static Dictionary<string, string> LangOptions = new Dictionary<string, string>()
        {
            { "en", "English" },
			{ "es", "Spanish" },
        };

        /// <summary>
        /// Each is built once when NLString's type is initialized, and curLang returns these same
        /// objects on every read, so switching language builds no new strings.
        /// </summary>
        private static En curEn = new En();
        private static Es curEs = new Es();
        /// <summary>
        /// Evaluated on every read, so a change to CurrentLangCode takes effect at the next access.
        /// Code that stored an earlier result keeps the old instance.
        /// </summary>
        public static LangLib curLang {
            get {
                // ToLower makes matching case-insensitive, so "ES" and "Es" both select curEs.
                switch (CurrentLangCode.ToLower())
                {
                    case "en":
                        return curEn;
                    case "es":
                        return curEs;
                    // Any other code, such as "fr", falls back to the English instance.
                    default:
                        return curEn;
                }
            }
        }
    }

    /// <summary>
    /// Base for the language classes: public fields rather than properties, with no constructor or
    /// initial values. Each subclass constructor must assign every field it wants shown, and the
    /// rest read as null.
    /// </summary>
    public class LangLib
    {
        /// <summary>
        /// Subclasses assign these fields by name, so renaming or removing one has to be matched in
        /// every subclass constructor, or the build fails.
        /// </summary>
        public string Home;
        public string Clock;
        public string Practice;
        public string Share;
        public string Copy;
        public string Tools;
        public string Yes;
        public string No;
        public string Start;
        public string ReStart;
        public string Done;
        public string Finish;
        public string Pause;
        public string Resume;
        public string Stop;
        public string Reset;
        public string Update;
        public string Delete;
        public string Cancel;
        public string Submit;
        public string Save;
        public string Create;
        public string Back;
        public string Add;
        public string Lap;
        public string Laps;

        /// <summary>
        /// Generic prompts and failures that name no particular item, unlike the event and goal
        /// messages below.
        /// </summary>
        public string EmptyData;
        public string EnterCorrectData;
        public string SelectTime;
        public string SelectDate;
        public string FailedToCreate;
        public string FailedToUpdate;
        public string Description;
        public string EnterDescription;

        public string DaysLeft;
        public string TotalTime;
        public string AddSetList;

        public string Account;
        public string AccountInformation;
        public string EditProfile;
        public string BackupDownload;
        public string SocialSettings;
        public string ManageTeam;
        public string Notifications;
        public string ChangePassword;
        public string Logout;
        public string ApplyToCoach;
        public string EditCoachProfile;

        /// <summary>
        /// Declaration order here need not match the assignment order in a subclass, because fields
        /// are matched only by name.
        /// </summary>
        public string Login;
		public string FailedToLogin;
		public string ForgotPassword;
		public string ForgotPasswordEmailNeeded;
		public string ForgotPasswordEmailSent;
		public string Signup;
		public string DoNotRegister;

		/// <summary>
		/// Credential and profile texts. Each subclass sets them like the rest, and a missing one
		/// reads as null for that language only.
		/// </summary>
		public string Email;
        public string EnterEmail;
        public string InvalidEmail;
        public string Password;
        public string ConfirmPassword;
        public string OldPassword;
        public string NewPassword;
        public string EnterPassword;
        public string EnterCorrectCurrentPassword;
		public string PasswordNotMatch;
		public string InvalidPassword;
		public string EnterConfirmPassword;
        public string FirstName;
        public string EnterFirstName;
        public string LastName;
        public string EnterLastName;
        public string Dob;
        public string Gender;
        public string Language;
        public string Height;
        public string Weight;
        public string ShoeSize;
        public string HandSize;

        public string SelectPhoto;
        public string SelectLang;
        public string Date;
        public string EnterDate;
        public string Time;
        public string EnterTime;
        public string BackupComment;
        public string BackupToServer;
        public string DownloadFromServer;
        public string ConnectedTeam;
        public string EnterCode;
        public string FacebookConnected;
        public string TwitterConnected;

        /// <summary>
        /// Backup texts. RecordsDownloaded and RecordsUploaded read as sentence tails after a
        /// count.
        /// </summary>
        public string RecordsDownloaded;
        public string RecordsUploaded;
        public string AreYouSureWaitDownload;
        public string AreYouSureWaitUpload;
        public string ConnectionInvalid;
        public string YouNotRegisterYet;
        public string KeepConnection;

        public string Event;
        public string EnterEvent;
        public string SelectEvent;
        public string FailedToAddEvent;
        public string FailedToUpdateEvent;

        public string Goal;
        public string Goals;
        public string AddGoal;
        public string EditGoal;
        public string GoalDate;
        public string GoalTime;
        public string GoalTimes;
        public string SureDeleteThisGoal;
        public string FailedToAddNewGoal;
        public string SureDeleteGoal;
        public string NewSplit;
        public string GoalSplit;
        public string SplitDistance;
        public string AddSplit;
        public string AlreadyAddedAllSplit;
        public string NoFinishedPracticeYet;
        public string GoToFinish;

        /// <summary>
        /// Period labels, with Monthly and Weekly declared here even though En sets them near the
        /// start of its constructor.
        /// </summary>
        public string ThisWeek;
        public string LastWeek;
        public string ThisMonth;
        public string LastMonth;
        public string Monthly;
        public string Weekly;

        public string WhatDoYouWant;
        public string PersonalBests;
        public string TrainingRecords;
        public string NoTeam;

        /// <summary>
        /// Set-building, practice and course texts, in the same topic order as En's constructor.
        /// </summary>
        public string SwimTimes;
        public string Power;
        public string RealTime;
        public string Set;
        public string Ladder;
        public string N0;
        public string RepOf;
        public string Interval;
        public string Rounds;
        public string RepetitionsOf;
        public string Intervals;
        public string StartingOn;
        public string Ascend;
        public string Descend;
        public string Pace;

        public string PracticeBook;
        public string CreatePractice;
        public string EditPractice;
        public string NewPractice;
        public string Yardage;
        public string Yards;
        public string EnterRepetitionsNumber;
        public string EnterInterval;
        public string SureRemoveThis;
        public string NoSet;
        public string SureDelPractice;
        public string FailedToRemovePracticeSets;
        public string FailedToRemovePractice;
        public string SetWasFinished;
        public string FinishPractice;
        public string SureFinishPractice;
        public string FailedToFinishPractice;

        public string SelectCourseType;
        public string Course;
        public string ChooseCourse;
        public string EnergyZone;
        public string SelectEnergyZone;
        public string SelectDistance;
        public string EnterDistance;

        public string Calories;
        public string MakeClaim;
        public string Leps;
        public string Repeat;
        public string Attendance;
        public string CurrentSet;
        public string PreviousSet;
        public string NextSet;
        public string CurrentlyOn;
        public string PracticeCopied;
        public string FailedToCopyPractice;

        public string ComingSoon;

        public string Swimmers;
        public string Feed;

        /// <summary>
        /// Tools menu and clock-connection texts.
        /// </summary>
        public string ConnectToClock;
        public string WaterPolo;
        public string StopWatch;
        public string TimeConverter;
        public string PaceCalculator;
        public string Scan;

        public string SelectMinSec;
        public string Stroke;
        public string SelectStroke;
        public string FromCourse;
        public string ToCourse;
        public string TotalDistance;
        public string Convert;
        public string Distance;
        public string Calculate;
        /// <summary>
        /// These fragments take appended input, and En ends PleaseInputLessThan and PleaseInput
        /// with a space so that the input stays separated.
        /// </summary>
        public string PleaseInputLessThan;
        public string PleaseInputNumber;
        public string PleaseInput;
        public string Connecting;
        public string ConnectingTo;
        public string RenameClock;
        public string RenameClockMessage;

        public string Message;
        public string Find;

        /// <summary>
        /// Team, coach, chat and account labels.
        /// </summary>
        public string Team;
        public string Acct;
        public string SwimmingInfo;
        public string SetMonthlyPricing;
        public string CoachProfile;
        public string TeamProfile;
        public string Chats;
        public string NewMessage;
        public string MyTeams;
        public string NewTeam;
        public string EditTeam;
        public string AddSwimmers;
        public string MyAccount;
        public string AddPayment;
        public string RecommendedCoaches;
        public string ShowMore;
        public string Search;

        /// <summary>
        /// Validation and failure messages for contact details, bank details and coach sign-up.
        /// </summary>
        public string NeedCompleteUserProfile;
        public string EnterPhone;
        public string EnterStreet;
        public string EnterCity;
        public string EnterState;
        public string EnterCountry;
        public string EnterZip;
        public string WrongEmailPassword;
        public string EnterPackageValue;
        public string EnterBankInfo;
        public string SuccessApplyToCoach;
        public string SelectAccountType;
        public string FailedToCoachLogin;
        public string SomethingWentWrong;

        /// <summary>
        /// Post and social labels. The Add/Added and Invite/Invited pairs hold the before and after
        /// text of one action.
        /// </summary>
        public string CreatePost;
        public string FriendAdd;
        public string FriendAdded;
        public string SwimmerInvite;
        public string SwimmerInvited;
        public string EnterTeamName;
    }
}
