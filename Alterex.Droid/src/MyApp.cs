using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Runtime;

namespace Alterex.Droid
{
    /// <summary>
    /// The application object every screen reaches through Application: the database, the course
    /// types in tab order (SCY, SCM, LCM), the signed-in user and what screens hand each other.
    /// </summary>
    [Application]
    public class MyApp : Application
    {
        public DatabaseConn conn;
        public List<CourseTypeLookup> courseTypeList;
        public User curUser;
        public Bitmap profileImage;
        public bool isTookProfileImage;
        public PracticeModel tempPracticeModel;
        public Bitmap tempDocImage;

        public MyApp(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            // Texts are read from the first screen on, so the language is set before anything else.
            NLString.CurrentLangCode = "en";
            API.initCache();

            conn = new DatabaseConn(DatabaseConn.DatabaseFilePath);
            if (conn.Get_CourseTypeLookupList().Count == 0)
            {
                conn.InsertOrReplace_CourseTypeLookup(new CourseTypeLookup { CourseTypeLookupId = 1, Name = "SCY", Value = 1, SortOrder = 1 });
                conn.InsertOrReplace_CourseTypeLookup(new CourseTypeLookup { CourseTypeLookupId = 2, Name = "SCM", Value = 2, SortOrder = 2 });
                conn.InsertOrReplace_CourseTypeLookup(new CourseTypeLookup { CourseTypeLookupId = 3, Name = "LCM", Value = 3, SortOrder = 3 });
            }
            courseTypeList = conn.Get_CourseTypeLookupList();

            curUser = new User
            {
                id = GLocalDroid.UserId,
                fname = GLocalDroid.UserFirstName,
                lname = GLocalDroid.UserLastName,
                email = GLocalDroid.UserEmail
            };
        }
    }
}
