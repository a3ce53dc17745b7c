/*
 * Supplies the English wording for the interface. En derives from LangLib, and its constructor
 * fills the inherited public string fields with fixed English text. NLString creates one En
 * instance in a static field and returns it from curLang whenever the language code is "en" or
 * unrecognized, so every reader shares that single object. Because the fields are public and
 * writable, a change made to one after construction is seen by every later reader. Any LangLib
 * field the constructor does not assign keeps its default of null.
 */
namespace Alterex
{
    public class En : LangLib
    {
        /// <summary>
        /// Runs once, when NLString's static fields are initialized. The blank lines only group the
        /// wording by topic: common commands, account and login, profile fields, backup, events,
        /// goals, periods, set options, practice, course, tools, clock, team and coach, and social
        /// labels.
        /// </summary>
        public En()
        {
            // Short one- or two-word labels for common commands, with no trailing punctuation.
            Home = "Home";
            Clock = "Clock";
            Practice = "Practice";
            Share = "Share";
            Copy = "Copy";
            Tools = "Tools";
            Yes = "Yes";
            No = "No";
            Start = "Start";
            ReStart = "Restart";
            Done = "Done";
            Finish = "Finish";
            Pause = "Pause";
            Resume = "Resume";
            Stop = "Stop";
            Reset = "Reset";
            Update = "Update";
            Delete = "Delete";
            Cancel = "Cancel";
            Submit = "Submit";
            Create = "Create";
            Save = "Save";
            Back = "Back";
            Add = "Add";
            Lap = "Lap";
            Laps = "Laps";
            // Prompts start with Enter or Select and use sentence case, while labels such as
            // DaysLeft and TotalTime use title case.
            EmptyData = "Empty data";
            EnterCorrectData = "Enter correct data.";
            SelectDate = "Select date";
            Date = "Date";
            EnterDate = "Enter date";
            Time = "Time";
            EnterTime = "Enter time";
            SelectTime = "Select time";
            FailedToCreate = "Failed to create";
            FailedToUpdate = "Failed to update";
            DaysLeft = "Days Left";
            Monthly = "Monthly";
            Weekly = "Weekly";
            TotalTime = "Total Time";
            NoTeam = "No Team";

            // Account-area labels in title case come first, followed by login messages written as
            // full sentences.
            AddSetList = "Add Set List";
            AccountInformation = "Account Information";
            Account = "Account";
            EditProfile = "Edit Profile";
            BackupDownload = "Backup/Download";
            SocialSettings = "Social Settings";
            ManageTeam = "Manage Team";
            Notifications = "Notifications";
            ChangePassword = "Change Password";
            Login = "Login";
            FailedToLogin = "Failed to login. try again with correct email and password.";
            ForgotPassword = "Forgot Password?";
            ForgotPasswordEmailNeeded = "We just need your registered Email Id to send you password reset instruction";
            ForgotPasswordEmailSent = "Email sent! Check your inbox for an email from Alterex with password reset instruction";
            Signup = "Sign Up";
            DoNotRegister = "Signed up already? Login here";
            Logout = "Logout";
            ApplyToCoach = "Apply To Coach";
            EditCoachProfile = "Edit Coach Profile";

            // Profile fields come in label and prompt pairs, such as FirstName with EnterFirstName
            // and Email with EnterEmail. InvalidEmail and InvalidPassword are the matching error
            // texts.
            Email = "Email";
            EnterEmail = "Enter email";
            InvalidEmail = "Invalid email";
            Password = "Password";
            ConfirmPassword = "Confirm Password";
            OldPassword = "Old password";
            NewPassword = "New password";
            EnterPassword = "Enter password";
            EnterCorrectCurrentPassword = "Enter current password correctly";
            PasswordNotMatch = "Password does not match.";
            InvalidPassword = "Invalid password";
            EnterConfirmPassword = "Enter confirm password";
            FirstName = "First Name";
            EnterFirstName = "Enter first name";
            LastName = "Last Name";
            EnterLastName = "Enter last name";
            Dob = "Dob";
            Gender = "Gender";
            Language = "Language";
            Height = "Height";
            Weight = "Weight";
            ShoeSize = "Shoe size";
            HandSize = "Hand size";

            SelectPhoto = "Select photo";
            SelectLang = "Select Language";
            Description = "Description";
            EnterDescription = "Enter description";
            FacebookConnected = "Facebook connected";
            TwitterConnected = "Twitter connected";

            // RecordsDownloaded and RecordsUploaded begin in lower case and carry no count, so
            // they read as a sentence only with text put in front, for example "12 records are
            // downloaded."
            RecordsDownloaded = "records are downloaded.";
            RecordsUploaded = "records are uploaded to server.";
            // Backup and download wording: the questions, the status sentences, and the labels for
            // the two directions, BackupToServer and DownloadFromServer.
            AreYouSureWaitDownload = "Are you sure you want to download all data from server? Current data on local will be replaced with them?";
            AreYouSureWaitUpload = "Are you sure you want to backup current database";
            ConnectionInvalid = "Connection to server is invalid. please check again.";
            YouNotRegisterYet = "Did you not register yet?";
            KeepConnection = "Keep connection while backup or download";
            BackupComment = "Backup your account so that you never lose your data even if you remove this app from your phone.";
            BackupToServer = "Backup to server";
            DownloadFromServer = "Download from server";
            ConnectedTeam = "Connected team";
            EnterCode = "Enter code";

            // The event failure messages name the item, while FailedToCreate and FailedToUpdate
            // above are generic.
            Event = "Event";
            EnterEvent = "Enter event";
            SelectEvent = "Select event";
            FailedToAddEvent = "Failed to add new event.";
            FailedToUpdateEvent = "Failed to update event data.";

            // Goal wording: title- and sentence-case labels, a delete question, an add failure,
            // and the split labels NewSplit, SplitDistance, AddSplit and GoalSplit.
            Goal = "Goal";
            Goals = "Goals";
            AddGoal = "Add goal";
            EditGoal = "Edit goal";
            GoalDate = "Goal date";
            GoalTime = "Goal time";
            GoalTimes = "Goal Times";
            SureDeleteGoal = "Are you sure want to delete this goal?";
            FailedToAddNewGoal = "Failed to add new goal.";
            NewSplit = "New Split";
            SplitDistance = "Split Distance";
            AddSplit = "Add Split";
            GoalSplit = "Goal Split";
            AlreadyAddedAllSplit = "You have already added all split";
            SureDeleteGoal = "Are you want to delete this goal?";
            GoToFinish = "Go to finish";

            // Monthly and Weekly near the top are the adjective forms, while these name one
            // specific week or month relative to the current one.
            ThisWeek = "This week";
            LastWeek = "Last week";
            ThisMonth = "This month";
            LastMonth = "Last month";

            WhatDoYouWant = "What do you want?";
            PersonalBests = "Personal Bests";
            TrainingRecords = "Training Records";

            // Set-building labels. RepOf and RepetitionsOf are the short and long forms of the
            // same count label, and Interval and Intervals are the singular and plural.
            SwimTimes = "Swim Times";
            Power = "Power";
            Reset = "Reset";
            RealTime = "Real-time";
            Set = "Set";
            Ladder = "Ladder";
            N0 = "No.";
            RepOf = "# of Rep";
            Interval = "Interval";
            Rounds = "Rounds";
            RepetitionsOf = "# of Repetitions";
            Intervals = "Intervals";
            StartingOn = "Start on...";
            Ascend = "Ascend";
            Descend = "Descend";
            Pace = "Pace";

            // Practice-book wording: title-case labels, then confirmation questions starting with
            // Sure and failure statements starting with FailedTo.
            PracticeBook = "Practice Book";
            FinishPractice = "Finish Practice";
            CreatePractice = "Create practice";
            EditPractice = "Edit practice";
            NewPractice = "New Practice";
            Yardage = "Yardage";
            Yards = "Yards";
            EnterRepetitionsNumber = "Enter repetitions number";
            EnterInterval = "Enter interval";
            SureRemoveThis = "Are you sure want to remove this";
            NoSet = "No Set";
            SureDelPractice = "Are you sure want to remove this practice?";
            FailedToRemovePracticeSets = "Failed to remove sets of practice";
            FailedToRemovePractice = "Failed to remove practice";
            SetWasFinished = "This set was finished";
            SureFinishPractice = "Are you sure want to finish this practice?";
            FailedToFinishPractice = "Failed to finish this practice.";

            // Course, energy-zone and distance selection prompts.
            SelectCourseType = "Select course type";
            Course = "Course";
            ChooseCourse = "Choose course";
            EnergyZone = "Energy Zone";
            SelectEnergyZone = "Select energy zone";
            SelectDistance = "Select distance";
            EnterDistance = "Enter distance";
            
            // Practice summary and live-practice labels. PracticeCopied names the destination by
            // the same words as the PracticeBook label, "Practice Book".
            NoFinishedPracticeYet = "There is no finished practice yet.";
            Calories = "Calories";
            MakeClaim = "Make a claim...";
            Leps = "Leps";
            Repeat = "Repeat";
            Attendance = "Attendance";
            CurrentSet = "Current Set";
            PreviousSet = "Previous Set";
            NextSet = "Next Set";
            CurrentlyOn = "Currently on";
            PracticeCopied = "This practice has been copied and put at top of your Practice Book";
            FailedToCopyPractice = "Failed to copy this practice";

            // Placeholder text for a page that has no content yet.
            ComingSoon = "This page will come in next version.";

            Swimmers = "Swimmers";
            Feed = "Feed";

            // Tools menu entries. The next group holds the prompts and buttons of the converter
            // and calculator.
            ConnectToClock = "Connect to clock";
            WaterPolo = "Water Polo";
            StopWatch = "Stop Watch";
            TimeConverter = "Time Converter";
            PaceCalculator = "Pace Calculator";
            Scan = "Scan";

            SelectMinSec = "Select minutes, seconds";
            Stroke = "Stroke";
            SelectStroke = "Select stroke";
            FromCourse = "From course";
            ToCourse = "To course";
            Distance = "Distance";
            TotalDistance = "Total Distance";
            Convert = "Convert";
            Calculate = "Calculate";
            // PleaseInputLessThan and PleaseInput end with a space so that a value appended
            // directly stays separated; appending 100 to PleaseInputLessThan gives "Please input
            // number less than 100". PleaseInputNumber is already a full sentence.
            PleaseInputLessThan = "Please input number less than ";
            PleaseInput = "Please input ";
            PleaseInputNumber = "Please input number.";

            // Clock connection texts. ConnectingTo has no trailing space, so a name joined to it
            // needs its own separator.
            Connecting = "Connecting";
            ConnectingTo = "Connecting to";
            RenameClock = "Rename Clock";
            // The alphanumeric rule stated in RenameClockMessage is wording only; this class does
            // not check clock names.
            RenameClockMessage = "You can rename clock devices properly to manage them easily. Clock name should be alphanumeric!";


            Message = "Message";
            Find = "Find";

            // Team, coach, chat and account labels.
            Team = "Team";
            Acct = "Acct";
            SwimmingInfo = "Swimming Info";
            SetMonthlyPricing = "Set Monthly Pricing";
            CoachProfile = "Coach Profile";
            TeamProfile = "Team Profile";
            Chats = "Chats";
            NewMessage = "New Message";
            MyTeams = "My Teams";
            NewTeam = "New Team";
            EditTeam = "Edit Team Profile";
            AddSwimmers = "Add Swimmers";
            MyAccount = "My Account";
            AddPayment = "Add Payment";
            RecommendedCoaches = "Recommended swim coaches for you";
            ShowMore = "Show more";
            Search = "Search";

            // Prompts and errors for contact details, bank and package values, and coach sign-in.
            NeedCompleteUserProfile = "Complete user profile first, please";
            EnterPhone = "Enter Phone Number";
            EnterStreet = "Enter Street";
            EnterCity = "Enter City";
            EnterState = "Enter State";
            EnterCountry = "Enter Country";
            EnterZip = "Enter Zip Code";
            WrongEmailPassword = "Email or password is wrong";
            EnterPackageValue = "Enter correct package values";
            EnterBankInfo = "Enter correct bank info";
            SuccessApplyToCoach = "You have been successfully applied to coach!";
            SelectAccountType = "Select Account Type";
            FailedToCoachLogin = "Failed to login as coach user";
            SomethingWentWrong = "Sorry, something went wrong, please try again later";

            // The FriendAdd/FriendAdded and SwimmerInvite/SwimmerInvited pairs differ only by a
            // leading "+" or "✓". Each pair gives one text for an action not yet taken and one for
            // an action already done.
            CreatePost = "Create Post";
            FriendAdd = "+Friend";
            FriendAdded = "✓Friend";
            SwimmerInvite = "+Invite";
            SwimmerInvited = "✓Invited";
            EnterTeamName = "Enter correct team name";
        }
    }
}
