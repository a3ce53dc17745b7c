/*
 * Exercises the client API against a local server started once per test instance, using calls to
 * account, profile, image, backup, coach, team, friend, notification, post and geocoding
 * endpoints. Responses carry status 1 for success and 0 for refusal. The connection and team calls
 * return small int codes: in these tests, 1 for a new request or a recorded answer, 3 when a
 * request is already pending, 2 when the link already exists, and 0 when the call does not apply.
 * The server's data is shared across tests, so helpers give each user, coach and team unique tags.
 * Tests that change static state, such as connectivity or the geocoding host, restore it in
 * finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Alterex;
using Plugin.Connectivity;
using Xunit;
using static Alterex.API;
using Act = Alterex.TeamNotification.Action;

namespace Alterex.Tests
{
    public class ServerTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test makes sure the shared server is
        /// up before it runs.
        /// </summary>
        public ServerTests() => LocalServer.EnsureStarted();

        /// <summary>
        /// Ten hex characters of a new GUID make emails and search names unique on the shared
        /// server.
        /// </summary>
        static string Tag() => Guid.NewGuid().ToString("N").Substring(0, 10);

        static IEnumerable<int> Ids(IEnumerable<User> users) => users.Select(u => u.id);

        static async Task<User> NewUser(string fname = "Sam")
        {
            var response = await API.signup(Tag() + "@pool.org", "pw", fname, "Tester");
            Assert.Equal(1, response.status);
            return response.data;
        }

        /// <summary>
        /// A coach is a fresh user who then applies. The given first name goes to the coach record,
        /// and "Legal" is passed as the coach's last name, which shows in notification text later.
        /// </summary>
        static async Task<CoachUser> NewCoach(string fname = "Kai")
        {
            var user = await NewUser();
            var response = await API.ApplyToCoach(user.id, fname, "Legal", "M", "555", "1 Main", "Austin", "TX", "USA", "78701", "bio", "accolades", "certs", "p1", "p2", "p3", "acct", "bank", "123", "456", "checking", null);
            Assert.Equal(1, response.status);
            return response.data;
        }

        /// <summary>
        /// The status is not checked here, so a refused creation shows up later as a null team.
        /// </summary>
        static async Task<Team> NewTeam(CoachUser coach, string name = "Orcas") =>
            (await API.CreateTeam(coach.id, name, "Austin", "TX", "USA", "info", null, null)).data;

        [Fact]
        public async Task Account_SignupLoginPasswordsAndProfile()
        {
            var email = Tag() + "@pool.org";
            var user = (await API.signup(email, "old", "Ann", "Lee")).data;
            // The same email in upper case is still refused as a duplicate, with a message.
            var again = await API.signup(email.ToUpperInvariant(), "other", "Bo", "Ray");
            Assert.Equal(0, again.status);
            Assert.False(string.IsNullOrEmpty(again.msg));

            Assert.Equal(user.id, (await API.login(email, "old")).data.id);
            Assert.Equal(0, (await API.login(email, "wrong")).status);
            Assert.Equal(0, (await API.ChangePassword(email, "wrong", "new")).status);
            Assert.Equal(1, (await API.ChangePassword(email, "old", "new")).status);
            // Once changed, the old password no longer logs in.
            Assert.Equal(0, (await API.login(email, "old")).status);
            Assert.Equal(1, (await API.login(email, "new")).status);
            Assert.Equal(1, (await API.ForgotPassword(email)).status);
            // Forgot-password fails for an email with no account.
            Assert.Equal(0, (await API.ForgotPassword("nobody." + email)).status);

            // The floats go into height, weight, shoesize and handsize in that order, and the
            // three ints are read back as floats.
            Assert.Equal(1, (await API.updateProfile(user.id, "2000-01-02", "F", 170.5f, 60, 8, 7, "es", "Ana", "Lopez", "http://img/1.jpg")).status);
            var u = (await API.GetUser(user.id, true)).data;
            Assert.Equal(("2000-01-02", "F", "es", "Ana", "Lopez", "http://img/1.jpg"), (u.dob, u.gender, u.lang, u.fname, u.lname, u.image));
            Assert.Equal((170.5f, 60f, 8f, 7f), (u.height, u.weight, u.shoesize, u.handsize));
        }

        [Fact]
        public async Task GetUser_CachedServedOfflineAndFetchedOnForceOrAfterInvalidate()
        {
            var user = await NewUser("First");
            // The first plain GetUser caches the user. The next plain call returns that copy even
            // after the server record has changed.
            Assert.Equal("First", (await API.GetUser(user.id)).data.fname);
            await API.updateProfile(user.id, null, null, 0, 0, 0, 0, null, "Second", null, null);
            Assert.Equal("First", (await API.GetUser(user.id)).data.fname);
            // Turning connectivity off makes even a forced fetch fall back to the cached user.
            CrossConnectivity.Current.Enabled = false;
            try
            {
                Assert.Equal("First", (await API.GetUser(user.id, true)).data.fname);
            }
            finally
            {
                // CrossConnectivity.Current is process-wide, so it must be switched back even if
                // the assertion fails.
                CrossConnectivity.Current.Enabled = true;
            }
            // With connectivity back, the forced fetch gets the updated name.
            Assert.Equal("Second", (await API.GetUser(user.id, true)).data.fname);

            await API.updateProfile(user.id, null, null, 0, 0, 0, 0, null, "Third", null, null);
            // Clearing the cache lets a plain GetUser fetch the latest name without forcing.
            API.invalidateCache();
            Assert.Equal("Third", (await API.GetUser(user.id)).data.fname);
        }

        [Fact]
        public async Task ImageUploads_GiveLinksThatServeTheBytes()
        {
            var bytes = new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3 };
            // All four uploads start when the array is built. The loop only awaits them one by
            // one.
            foreach (var upload in new[] { API.UploadUserImage(bytes), API.UploadPracticeImage(bytes), API.UploadCoachUserImage(bytes), API.UploadTeamImage(bytes, "cover") })
            {
                var response = await upload;
                Assert.Equal(1, response.status);
                Assert.StartsWith(LocalServer.Address + "/", response.image_link);
                // Each returned link, fetched through the shared HttpClient, serves back the exact
                // uploaded bytes.
                Assert.Equal(bytes, await HttpClientSingleton.GetInstance.GetByteArrayAsync(response.image_link));
            }
        }

        [Fact]
        public async Task Backup_UploadedThenDownloadedPageByPageIntoTheDatabase()
        {
            var user = await NewUser();
            // The second row's Type contains a doubled quote, double quotes, a comma and a
            // newline, to prove they survive the round trip.
            var query = "INSERT INTO Event (EventId, CourseLookupId, dateString, Time, Type) VALUES (1, 1, '2026-01-01 00:00:00', 61000, '100 Free'),"
                + " (2, 1, '2026-01-02 00:00:00', 30000, 'Coach''s \"Mile\",\n(open)'), (3, 2, '2026-01-03 00:00:00', 90000, '200 IM')";
            var up = await API.uploadData(user.id, query, "Event");
            Assert.Equal((1, true, 3), (up.status, up.data.ret, up.data.rows));
            // The DELETE upload is refused, and the later download still finds all three rows.
            Assert.Equal(0, (await API.uploadData(user.id, "DELETE FROM Event", "Event")).status);

            // Imports go into a fresh database file, so no earlier rows mix in.
            var conn = new DatabaseConn(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db3"));
            var imported = new List<int>();
            // Pages are two rows each, at offsets 0, 2, 4 and so on. An empty page ends the loop.
            for (int offset = 0; offset < 10; offset += 2)
            {
                var page = await API.downloadData(user.id, "Event", 2, offset);
                Assert.Equal(1, page.status);
                if (page.data == "")
                    break;
                imported.Add(conn.InsertAllModels(page.data));
            }
            // Three rows arrive as pages of 2 and 1, and InsertAllModels reports the rows it
            // inserted from each page.
            Assert.Equal(new[] { 2, 1 }, imported);
            var events = conn.Get_EventList();
            Assert.Equal(new[] { 1, 2, 3 }, events.Select(e => e.EventId));
            // events[1] is EventId 2, whose awkward text must come back unchanged.
            Assert.Equal("Coach's \"Mile\",\n(open)", events[1].Type);
        }

        [Fact]
        public async Task Coaches_ApplyReviewFindAndConnectWithSwimmers()
        {
            var tag = Tag();
            var coach = await NewCoach("Kim" + tag);
            // Applying links the user record to the new coach id.
            Assert.Equal(coach.id, (await API.GetUser(coach.user_id, true)).data.coach_id);
            Assert.Equal("Kim" + tag, (await API.GetCoachUser(coach.id)).data.fname);
            // Reviews go straight into the server store, since the client has no call for adding
            // them here.
            LocalServer.Store.AddReview(coach.id, new CoachReview { title = "Great", score = 4, created_at = DateTime.Now });
            LocalServer.Store.AddReview(coach.id, new CoachReview { title = "Fine", score = 2, created_at = DateTime.Now });
            Assert.Equal(new[] { "Great", "Fine" }, (await API.GetCoachReviews(coach.id)).Select(r => r.title));
            // The name search ignores case.
            Assert.Equal(coach.id, (await API.FindCoaches(0, 0, "KIM" + tag.ToUpperInvariant(), 0)).Single().id);
            Assert.Empty(await API.FindCoaches(0, 0, tag, 1));

            var (swimmer, other, third) = (await NewUser(), await NewUser(), await NewUser());
            Assert.Equal(1, await API.SwimmerConnectToCoach(swimmer.id, coach.id));
            // Asking again while the first request is pending returns 3. So does the coach asking
            // the same swimmer.
            Assert.Equal(3, await API.SwimmerConnectToCoach(swimmer.id, coach.id));
            Assert.Equal(3, await API.CoachConnectToSwimmer(coach.id, swimmer.id));
            // The pending request came from the swimmer, so accepting it as if the coach had asked
            // returns 0. Accepting from the coach's side returns 1.
            Assert.Equal(0, await API.AcceptCoachConnectionFromCoach(swimmer.id, coach.id, true));
            Assert.Equal(1, await API.AcceptCoachConnectionFromSwimmer(coach.id, swimmer.id, true));
            // Once connected, a further request returns 2.
            Assert.Equal(2, await API.SwimmerConnectToCoach(swimmer.id, coach.id));

            Assert.Equal(1, await API.CoachConnectToSwimmer(coach.id, other.id));
            // A decline is still a recorded answer, so it returns 1 and files the swimmer as
            // declined.
            Assert.Equal(1, await API.AcceptCoachConnectionFromCoach(other.id, coach.id, false));
            Assert.Equal(1, await API.SwimmerConnectToCoach(third.id, coach.id));
            // Passing the coach's user id instead of the coach id finds no coach and returns 0.
            Assert.Equal(0, await API.SwimmerConnectToCoach(third.id, coach.user_id));
            Assert.Equal(new[] { swimmer.id }, Ids(await API.GetCoachSwimmers(coach.id, UserConnectionStatus.ACCEPTED)));
            Assert.Equal(new[] { other.id }, Ids(await API.GetCoachSwimmers(coach.id, UserConnectionStatus.DECLINED)));
            // Pending-and-accepted lists the connected swimmer and the pending one, but not the
            // swimmer who declined.
            Assert.Equal(new[] { swimmer.id, third.id }, Ids(await API.GetCoachSwimmers(coach.id, UserConnectionStatus.PENDING_AND_ACCEPTED)));
        }

        [Fact]
        public async Task Teams_CreateFindAndMoveMembersThroughJoinInviteAndAnswers()
        {
            var tag = Tag();
            var coach = await NewCoach();
            var team = await NewTeam(coach, "Sharks " + tag);
            // A plain user id is not a coach id, so team creation is refused.
            Assert.Equal(0, (await API.CreateTeam(coach.user_id, "No coach", "", "", "", "", null, null)).status);
            var (a, b, c) = (await NewUser(), await NewUser(), await NewUser());
            // AddTeamMember makes the user an accepted member straight away.
            Assert.Equal(1, (await API.AddTeamMember(team.id, new[] { a.id })).status);
            Assert.Equal(team.id, (await API.GetSwimmerTeams(a.id)).Single().id);
            Assert.Equal(team.id, (await API.GetCoachTeams(coach.id)).Single().id);
            // Team search also ignores case.
            Assert.Equal(team.id, (await API.FindTeams(a.id, 0, "sharks " + tag.ToUpperInvariant(), 0)).Single().id);
            Assert.Equal(coach.id, (await API.GetTeamCoaches(team.id)).Single().id);
            // A swimmer who is already a member gets 2 when asking to join.
            Assert.Equal(2, await API.JoinToTeam(a.id, team.id));

            Assert.Equal(1, await API.JoinToTeam(b.id, team.id));
            // Inviting a swimmer whose own join request is pending returns 3, and the swimmer
            // stays pending from the swimmer side.
            Assert.Equal(3, await API.InviteToTeam(coach.id, b.id, team.id));
            Assert.Equal(new[] { b.id }, Ids(await API.GetTeamSwimmers(team.id, TeamMemberStatus.PENDING_FROM_SWIMMER)));
            // Answering yes to the join request returns 1, and the swimmer then counts as
            // accepted.
            Assert.Equal(1, await API.AcceptJoinTeam(b.id, team.id, true));

            Assert.Equal(1, await API.InviteToTeam(coach.id, c.id, team.id));
            Assert.Equal(new[] { c.id }, Ids(await API.GetTeamSwimmers(team.id, TeamMemberStatus.PENDING_FROM_COACH)));
            // The invited swimmer has no join request, so AcceptJoinTeam returns 0. The invite has
            // to be answered with AcceptInviteTeam.
            Assert.Equal(0, await API.AcceptJoinTeam(c.id, team.id, true));
            Assert.Equal(1, await API.AcceptInviteTeam(c.id, coach.id, team.id, false));
            Assert.Equal(new[] { a.id, b.id }, Ids(await API.GetTeamSwimmers(team.id, TeamMemberStatus.ACCEPTED)));
            Assert.Equal(new[] { c.id }, Ids(await API.GetTeamSwimmers(team.id, TeamMemberStatus.DECLINED)));
        }

        [Fact]
        public async Task Friends_ConnectAcceptAndFilterByStatusAndTeam()
        {
            var tag = Tag();
            var me = await NewUser();
            var (b, c) = (await NewUser("Bea" + tag), await NewUser("Cy" + tag));
            // Both tagged users match the upper-case tag. The searching user is not among the
            // results.
            Assert.Equal(new[] { b.id, c.id }, Ids(await API.FindSwimmers(me.id, 0, tag.ToUpperInvariant(), 0)));
            Assert.Equal(1, await API.SwimmerConnectToSwimmer(me.id, b.id));
            // The same codes as with coaches: 3 while pending, 0 for accepting your own request,
            // then 2 once connected.
            Assert.Equal(3, await API.SwimmerConnectToSwimmer(b.id, me.id));
            Assert.Equal(0, await API.AcceptSwimmerConnection(me.id, b.id, true));
            Assert.Equal(1, await API.AcceptSwimmerConnection(b.id, me.id, true));
            Assert.Equal(2, await API.SwimmerConnectToSwimmer(b.id, me.id));
            // This request stays pending, which the status filters below rely on.
            Assert.Equal(1, await API.SwimmerConnectToSwimmer(c.id, me.id));

            var coach = await NewCoach();
            var team = await NewTeam(coach);
            // One friend becomes an accepted team member, and the other is only invited by the
            // coach.
            await API.AddTeamMember(team.id, new[] { b.id });
            await API.InviteToTeam(coach.id, c.id, team.id);
            Assert.Equal(new[] { b.id }, Ids(await API.GetUserFriendSwimmers(me.id, UserConnectionStatus.ACCEPTED, 0, TeamMemberStatus.ACCEPTED)));
            Assert.Equal(new[] { c.id }, Ids(await API.GetUserFriendSwimmers(me.id, UserConnectionStatus.PENDING, 0, TeamMemberStatus.ACCEPTED)));
            Assert.Equal(new[] { b.id, c.id }, Ids(await API.GetUserFriendSwimmers(me.id, UserConnectionStatus.PENDING_AND_ACCEPTED, 0, TeamMemberStatus.ACCEPTED)));
            // Naming the team and the pending-from-coach status leaves only the invited friend.
            Assert.Equal(new[] { c.id }, Ids(await API.GetUserFriendSwimmers(me.id, UserConnectionStatus.PENDING_AND_ACCEPTED, team.id, TeamMemberStatus.PENDING_FROM_COACH)));
        }

        [Fact]
        public async Task Notifications_MadeByRequestsFollowTheAnswerAndDelete()
        {
            var coach = await NewCoach("Kai");
            var (swimmer, invited) = (await NewUser("Sam"), await NewUser());
            var team = await NewTeam(coach, "Orcas");
            await API.SwimmerConnectToCoach(swimmer.id, coach.id);
            await API.JoinToTeam(swimmer.id, team.id);
            await API.InviteToTeam(coach.id, invited.id, team.id);

            // Newest first, so the join request comes before the earlier coach connection request.
            var notes = await API.FetchNotifications(coach.user_id);
            Assert.Equal(new[] { Act.SWIMMER_WANT_JOIN_TEAM, Act.SWIMMER_WANT_CONNECT_COACH }, notes.Select(n => n.action));
            var join = notes[0];
            // param holds the swimmer id and team id, and data holds the swimmer's full name and
            // the team name. NewUser always uses the last name "Tester".
            Assert.Equal((TeamNotification.Status.PENDING, swimmer.id + "", team.id + "", "Sam Tester", "Orcas"), (join.status, join.getParamAt(0), join.getParamAt(1), join.getDataAt(0), join.getDataAt(1)));
            var invite = (await API.FetchNotifications(invited.id)).Single();
            // The invite's param and data are each two values joined by ">>".
            Assert.Equal((Act.COACH_WANT_INVITE_TEAM, coach.id + ">>" + team.id, "Kai Legal>>Orcas"), (invite.action, invite.param, invite.data));

            await API.AcceptJoinTeam(swimmer.id, team.id, false);
            // Declining the join updates the existing notification's status instead of adding a
            // new one.
            Assert.Equal(TeamNotification.Status.DECLINED, (await API.FetchNotifications(coach.user_id))[0].status);
            Assert.True(await API.DeleteNotification(coach.user_id, join.id));
            // Deleting an already deleted notification reports false.
            Assert.False(await API.DeleteNotification(coach.user_id, join.id));
            Assert.Equal(Act.SWIMMER_WANT_CONNECT_COACH, (await API.FetchNotifications(coach.user_id)).Single().action);
        }

        [Fact]
        public async Task TeamPosts_ByCoachOrMembersNewestFirstInPagesOfTen()
        {
            var coach = await NewCoach();
            var (member, outsider) = (await NewUser(), await NewUser());
            var team = await NewTeam(coach);
            await API.AddTeamMember(team.id, new[] { member.id });
            for (int i = 1; i <= 11; i++)
                Assert.Equal(1, await API.PublishTeamPost(team.id, coach.user_id, coach.id, "post " + i));
            Assert.Equal(1, await API.PublishTeamPost(team.id, member.id, 0, "from member"));
            // A user who is not on the team cannot post.
            Assert.Equal(0, await API.PublishTeamPost(team.id, outsider.id, 0, "not a member"));

            var first = await API.FetchTeamPosts(team.id, member.id, 0, 0);
            Assert.Equal(10, first.Count);
            // Page 0 holds the ten newest posts: the member's post, then post 11 down to post 3.
            Assert.Equal(("from member", member.id, "post 11"), (first[0].text, first[0].user_id, first[1].text));
            // Page 1 holds the two oldest posts, post 2 and then post 1.
            Assert.Equal(new[] { "post 2", "post 1" }, (await API.FetchTeamPosts(team.id, member.id, 0, 1)).Select(p => p.text));
        }

        [Fact]
        public async Task Geocode_KnownCityMissAndServerDown()
        {
            var hit = await GoogleAPI.GetCoordinateFromCitySate("Austin", "TX");
            Assert.True(hit.success);
            var geometry = hit.results.Single().geometry;
            Assert.Equal((30.2672, -97.7431, "APPROXIMATE"), (geometry.location.lat, geometry.location.lng, geometry.location_type));
            // The bounds and viewport must enclose the returned point.
            Assert.True(geometry.bounds.northeast.lat > 30.2672 && geometry.viewport.southwest.lng < -97.7431);

            var miss = await GoogleAPI.GetCoordinateFromCitySate("Atlantis", "ZZ");
            // An unknown city gives ZERO_RESULTS, success false and an empty result list.
            Assert.Equal(("ZERO_RESULTS", false), (miss.status, miss.success));
            Assert.Empty(miss.results);

            var host = GoogleAPI.Host;
            // GoogleAPI.Host is static, so it is pointed at a port with nothing listening and
            // restored in finally. A failed connection must report success false.
            GoogleAPI.Host = "http://127.0.0.1:1";
            try
            {
                Assert.False((await GoogleAPI.GetCoordinateFromCitySate("Austin", "TX")).success);
            }
            finally
            {
                GoogleAPI.Host = host;
            }
        }
    }
}
