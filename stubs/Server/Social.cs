// Stand-in for the app's server: coach profiles, teams and their members, coach/swimmer and
// swimmer/swimmer links, the notifications their requests make, team posts, finds and reviews.
// A `coach_id` is always the id of a CoachUser (not of its user).
using System;
using System.Collections.Generic;
using System.Linq;
using Alterex;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using static Alterex.API;
using static AlterexServer.ServerApp;
using static AlterexServer.Store;
using Act = Alterex.TeamNotification.Action;

namespace AlterexServer;

/// <summary>
/// Registers the coach, link, team, post and notification endpoints on the app. Every form post
/// goes through ServerApp.Post, so each handler reads and changes the Store while holding its lock.
/// </summary>
public static class Social
{
    /// <summary>
    /// These enum values are held as int constants so they can be compared with the int Link.Status
    /// and used in the constant patterns of join_to_team and invite_to_team.
    /// </summary>
    const int PENDING = (int)UserConnectionStatus.PENDING, ACCEPTED = (int)UserConnectionStatus.ACCEPTED, DECLINED = (int)UserConnectionStatus.DECLINED;
    /// <summary>
    /// Team member links mix these two TeamMemberStatus values with ACCEPTED from
    /// UserConnectionStatus, so one Status field carries numbers from both enums.
    /// </summary>
    const int FROM_SWIMMER = (int)TeamMemberStatus.PENDING_FROM_SWIMMER, FROM_COACH = (int)TeamMemberStatus.PENDING_FROM_COACH;

    // The reply code of a request over `link`: 2 when already accepted, 3 when a request waits;
    // otherwise `fresh` replaces it as a new request with its notification, 1.
    static int Request(List<Link> links, Link link, bool waiting, Link fresh, Func<TeamNotification> notify)
    {
        // A null link has no Status, and a DECLINED link is neither accepted nor waiting, so both
        // cases end as a new request.
        if (link?.Status == ACCEPTED)
            return 2;
        if (waiting)
            return 3;
        // Removing a null link removes nothing, so a first request only adds. A declined link is
        // dropped and replaced rather than kept beside the new one.
        links.Remove(link);
        // The notification is made only after both checks pass, so a repeated request answered 2
        // or 3 notifies no one. It is kept on the link so that Answer can set its status later.
        fresh.Note = notify();
        links.Add(fresh);
        return 1;
    }

    // Accepts (action 1) or declines (action 2) a waiting request: the link and its notification
    // take the answer. 0 when no such request waits.
    static int Answer(Link link, string action)
    {
        // && binds tighter than ||, so an unknown link, or any action other than "1" or "2" (such
        // as "0" or null), gives 0 and changes nothing.
        if (link == null || action != "1" && action != "2")
            return 0;
        link.Status = action == "1" ? ACCEPTED : DECLINED;
        if (link.Note != null)
            link.Note.status = action == "1" ? TeamNotification.Status.ACCEPTED : TeamNotification.Status.DECLINED;
        return 1;
    }

    // UserConnectionStatus filter: PENDING_AND_ACCEPTED matches either.
    static bool Match(int have, int want) => have == want || want == (int)UserConnectionStatus.PENDING_AND_ACCEPTED && (have == PENDING || have == ACCEPTED);

    // Items whose name holds the "name" field (any case), page "page" of 10 from 0.
    static NormalResponse Find<T>(IEnumerable<T> items, Func<T, string> name, IFormCollection f) =>
        List(items.Where(x => name(x).Contains(f.S("name") ?? "", StringComparison.OrdinalIgnoreCase)).Skip(Math.Max(0, f.I("page")) * 10).Take(10));

    public static void Map(WebApplication app, Store store)
    {
        // Binds app and store so the handlers below read as Post(path, handler). It shadows
        // ServerApp.Post, which it calls by its full name.
        void Post(string path, Func<IFormCollection, object> handle) => ServerApp.Post(app, store, path, handle);
        // Direction matters here: A is the coach id and B the user id, so CoachLink(4, 9) never
        // finds a link whose A is 9.
        Link CoachLink(int coachId, int userId) => store.CoachLinks.FirstOrDefault(l => l.A == coachId && l.B == userId);
        // Either order matches. When 5 asked 9 (A 5, B 9), a later request from 9 to 5 finds that
        // link instead of making a second one.
        Link FriendLink(int a, int b) => store.FriendLinks.FirstOrDefault(l => l.A == a && l.B == b || l.A == b && l.B == a);
        Link Member(int teamId, int userId) => store.Members.FirstOrDefault(l => l.A == teamId && l.B == userId);

        // Coaches. Applying again updates the user's coach profile.
        Post("login/apply_to_coach", f =>
        {
            var user = store.GetUser(f.I("user_id"));
            if (user == null)
                return new CoachProfileResponse { msg = "Unknown user" };
            // A user with no coach_id looks up coach 0. When no coach is found, a new CoachUser is
            // made with an id from store.NextId and the user's id as its user_id.
            var coach = store.GetCoach(user.coach_id ?? 0) ?? new CoachUser { id = store.NextId(), user_id = user.id };
            // Each text field from the form field of its name ("legal_" + name for the names).
            foreach (var field in typeof(CoachUser).GetFields().Where(x => x.FieldType == typeof(string)))
            {
                // Only keys the form holds are written, and a key sent with an empty value sets an
                // empty string. This differs from update_profile, which skips empty values.
                var key = field.Name is "fname" or "lname" or "mname" ? "legal_" + field.Name : field.Name;
                if (f.ContainsKey(key))
                    field.SetValue(coach, f.S(key));
            }
            (coach.dob, coach.gender) = (user.dob, user.gender);
            store.Coaches[coach.id] = coach;
            // update_profile skips coach_id, so this is where a user gets one; a later
            // apply_to_coach finds the same coach through it.
            user.coach_id = coach.id;
            return new CoachProfileResponse { status = 1, data = coach };
        });
        Get(app, store, "login/get_coach_user/id", id =>
            store.GetCoach(id) is CoachUser coach ? new CoachProfileResponse { status = 1, data = coach } : new CoachProfileResponse { msg = "Unknown coach" });
        // Reviews are stored with their coach id, and only the review objects go into the list.
        Post("coaches/get_coach_reviews", f => List(store.Reviews.Where(r => r.coachId == f.I("coach_id")).Select(r => r.review)));
        // The asking user's own coach profile, matched by user_id, is left out of the results.
        Post("coaches/find_coaches", f => Find(store.Coaches.Values.Where(c => c.user_id != f.I("user_id")), Name, f));
        Post("login/find_swimmers", f => Find(store.Users.Values.Where(u => u.id != f.I("user_id")), Name, f));

        // Coach and swimmer links: A the coach, B the swimmer, ByB when the swimmer asked.
        int CoachRequest(IFormCollection f, bool bySwimmer)
        {
            var coach = store.GetCoach(f.I("coach_id"));
            var user = store.GetUser(f.I("user_id"));
            if (coach == null || user == null)
                return 0;
            var link = CoachLink(coach.id, user.id);
            // waiting looks only at PENDING, not at who asked. A swimmer asking while the coach's
            // request to them waits gets 3 and must answer it through
            // accept_coach_connection_from_coach.
            return Request(store.CoachLinks, link, link?.Status == PENDING, new Link { A = coach.id, B = user.id, ByB = bySwimmer, Status = PENDING }, () => bySwimmer
                ? store.Notify(coach.user_id, Act.SWIMMER_WANT_CONNECT_COACH, user.id, coach.id, Name(user), Name(coach))
                : store.Notify(user.id, Act.COACH_WANT_CONNECT_SWIMMER, coach.id, user.id, Name(coach), Name(user)));
        }
        Post("coaches/swimmer_connect_to_coach", f => Code(CoachRequest(f, true)));
        Post("coaches/coach_connect_to_swimmer", f => Code(CoachRequest(f, false)));
        int CoachAnswer(IFormCollection f, bool bySwimmer)
        {
            var link = CoachLink(f.I("coach_id"), f.I("user_id"));
            // A request is answered only through the route that matches its asker. When swimmer 9
            // asked coach 4, the link is A 4, B 9, ByB true: accept_coach_connection_from_swimmer
            // with coach_id 4 and user_id 9 answers it, while the from_coach route gives 0.
            return Answer(link?.Status == PENDING && link.ByB == bySwimmer ? link : null, f.S("action"));
        }
        Post("coaches/accept_coach_connection_from_swimmer", f => Code(CoachAnswer(f, true)));
        Post("coaches/accept_coach_connection_from_coach", f => Code(CoachAnswer(f, false)));
        // status goes through Match, so PENDING_AND_ACCEPTED lists the swimmers of both pending
        // and accepted links.
        Post("coaches/get_coach_swimmers", f =>
            List(store.CoachLinks.Where(l => l.A == f.I("coach_id") && Match(l.Status, f.I("status"))).Select(l => store.GetUser(l.B))));

        // Swimmer and swimmer links: A asked B.
        Post("login/swimmer_connect_to_swimmer", f =>
        {
            var user = store.GetUser(f.I("user_id"));
            var friend = store.GetUser(f.I("friend_id"));
            if (user == null || friend == null || user == friend)
                return Code(0);
            var link = FriendLink(user.id, friend.id);
            // Here too waiting ignores the asker: if 9 asked 5 and that request waits, a request
            // from 5 to 9 gets 3.
            return Code(Request(store.FriendLinks, link, link?.Status == PENDING, new Link { A = user.id, B = friend.id, Status = PENDING },
                () => store.Notify(friend.id, Act.SWIMMER_WANT_CONNECT_SWIMMER, user.id, friend.id, Name(user), Name(friend))));
        });
        Post("login/accept_swimmer_connection", f =>
        {
            var link = FriendLink(f.I("user_id"), f.I("friend_id"));
            // Only the asked side, B, can answer. When 5 asked 9, user_id 9 with friend_id 5
            // answers, while user_id 5 with friend_id 9 gets 0.
            return Code(Answer(link?.Status == PENDING && link.B == f.I("user_id") ? link : null, f.S("action")));
        });
        // The user's friends (either side of the link) whose link has friend_status
        // (PENDING_AND_ACCEPTED: pending or accepted); when team_id > 0, only those whose
        // membership of that team has team_status (friends not in the team drop out).
        Post("login/get_user_friend_swimmers", f =>
        {
            int me = f.I("user_id"), teamId = f.I("team_id");
            // Each matching link gives the id on its other side, whichever side the user is on.
            var friends = store.FriendLinks.Where(l => (l.A == me || l.B == me) && Match(l.Status, f.I("friend_status"))).Select(l => l.A == me ? l.B : l.A);
            if (teamId > 0)
                friends = friends.Where(id => Member(teamId, id)?.Status == f.I("team_status"));
            return List(friends.Select(store.GetUser));
        });

        // Teams; members are links with A the team, B the swimmer, Status a TeamMemberStatus.
        Post("teams/create_team", f =>
        {
            var coach = store.GetCoach(f.I("coach_id"));
            if (coach == null)
                return new TeamProfileResponse { msg = "Unknown coach" };
            // Fields missing from the form stay null, so a team may have no name; find_teams reads
            // a null name as empty text.
            var team = new Team
            {
                id = store.NextId(), coach_id = coach.id, name = f.S("name"), city = f.S("city"), state = f.S("state"), country = f.S("country"),
                info = f.S("info"), profile_image = f.S("profile_image"), cover_image = f.S("cover_image")
            };
            store.Teams[team.id] = team;
            return new TeamProfileResponse { status = 1, data = team };
        });
        Post("teams/add_team_member", f =>
        {
            var team = store.GetTeam(f.I("team_id"));
            if (team == null)
                return Code(0, "Unknown team");
            // Values that are not numbers become 0, ids of unknown users are dropped, and repeats
            // are counted once. For example, user_ids[] of 7, 7 and x, with user 7 known, adds one
            // member and replies "1 members added".
            var ids = f["user_ids[]"].Select(s => int.TryParse(s, out var n) ? n : 0).Where(store.Users.ContainsKey).Distinct().ToList();
            foreach (var id in ids)
            {
                // Any earlier link for the pair, pending or declined, is replaced at once by an
                // accepted one, with no request and no notification.
                store.Members.Remove(Member(team.id, id));
                store.Members.Add(new Link { A = team.id, B = id, Status = ACCEPTED });
            }
            return Code(1, ids.Count + " members added");
        });
        Post("teams/get_coach_teams", f => List(store.Teams.Values.Where(t => t.coach_id == f.I("coach_id"))));
        // Only ACCEPTED member links count, so pending requests and invites are left out.
        Post("teams/get_swimmer_teams", f => List(store.Members.Where(l => l.B == f.I("user_id") && l.Status == ACCEPTED).Select(l => store.GetTeam(l.A))));
        Post("teams/find_teams", f => Find(store.Teams.Values, t => t.name ?? "", f));
        // Teams are keyed by id, so this lists at most one coach, the team's own.
        Post("teams/get_team_coaches", f => List(store.Teams.Values.Where(t => t.id == f.I("team_id")).Select(t => store.GetCoach(t.coach_id))));
        // status is compared exactly, without Match, so it takes a single value such as ACCEPTED
        // or PENDING_FROM_SWIMMER.
        Post("teams/get_team_swimmers", f =>
            List(store.Members.Where(l => l.A == f.I("team_id") && l.Status == f.I("status")).Select(l => store.GetUser(l.B))));
        Post("teams/join_to_team", f =>
        {
            var user = store.GetUser(f.I("user_id"));
            var team = store.GetTeam(f.I("team_id"));
            if (user == null || team == null)
                return Code(0);
            var m = Member(team.id, user.id);
            // A pending request from either side counts as waiting, so a swimmer asking while the
            // coach's invite waits gets 3. An accepted member gets 2, and a declined one may ask
            // again. The notification goes to the user behind the team's coach.
            return Code(Request(store.Members, m, m?.Status is FROM_SWIMMER or FROM_COACH, new Link { A = team.id, B = user.id, Status = FROM_SWIMMER },
                () => store.Notify(store.GetCoach(team.coach_id).user_id, Act.SWIMMER_WANT_JOIN_TEAM, user.id, team.id, Name(user), team.name)));
        });
        Post("teams/invite_to_team", f =>
        {
            var coach = store.GetCoach(f.I("coach_id"));
            var user = store.GetUser(f.I("user_id"));
            var team = store.GetTeam(f.I("team_id"));
            // A null team makes team?.coach_id null, which differs from every id. So both unknown
            // teams and teams of another coach give 0.
            if (coach == null || user == null || team?.coach_id != coach.id)
                return Code(0);
            var m = Member(team.id, user.id);
            return Code(Request(store.Members, m, m?.Status is FROM_SWIMMER or FROM_COACH, new Link { A = team.id, B = user.id, Status = FROM_COACH },
                () => store.Notify(user.id, Act.COACH_WANT_INVITE_TEAM, coach.id, team.id, Name(coach), team.name)));
        });
        Post("teams/accept_join_team", f =>
        {
            var m = Member(f.I("team_id"), f.I("user_id"));
            // Only a swimmer's request to join is answered here; the route takes no coach_id and
            // finds the request by team and user alone.
            return Code(Answer(m?.Status == FROM_SWIMMER ? m : null, f.S("action")));
        });
        Post("teams/accept_invite_team", f =>
        {
            var m = Member(f.I("team_id"), f.I("user_id"));
            // An invite is answered only when the coach_id sent is the team's coach. GetTeam(m.A)
            // runs only when m exists with status FROM_COACH, through the short-circuit of &&.
            var invited = m?.Status == FROM_COACH && store.GetTeam(m.A).coach_id == f.I("coach_id");
            return Code(Answer(invited ? m : null, f.S("action")));
        });

        // Team posts: by the team's coach or an accepted member; fetched newest first.
        Post("teams/publish_team_post", f =>
        {
            var team = store.GetTeam(f.I("team_id"));
            // Either role qualifies: a coach_id equal to the team's coach, or a user_id whose
            // member link is ACCEPTED. Both ids are stored as sent, and a missing one is 0.
            var poster = team != null && (team.coach_id == f.I("coach_id") || Member(team.id, f.I("user_id"))?.Status == ACCEPTED);
            if (!poster || string.IsNullOrWhiteSpace(f.S("post_text")))
                return Code(0, "Not a member of the team, or no text");
            // created_at is local time from DateTime.Now, but fetch_team_posts orders posts by id,
            // not by this time.
            store.Posts.Add(new TeamPost { id = store.NextId(), team_id = team.id, user_id = f.I("user_id"), coach_id = f.I("coach_id"), created_at = DateTime.Now, text = f.S("post_text") });
            return Code(1);
        });
        Post("teams/fetch_team_posts", f =>
            List(store.Posts.Where(p => p.team_id == f.I("team_id")).OrderByDescending(p => p.id).Skip(Math.Max(0, f.I("page")) * 10).Take(10)));

        // Notifications of a user, newest first; deleting one answers a JSON-encoded string.
        Post("login/fetch_user_notifications", f => List(store.Notes.Where(n => n.to == f.I("user_id")).Select(n => n.note).OrderByDescending(n => n.id)));
        // Only a notification addressed to user_id with the given notif_id is removed, and the
        // count RemoveAll returns tells whether one was found.
        Post("login/delete_user_notification", f =>
            store.Notes.RemoveAll(n => n.to == f.I("user_id") && n.note.id == f.I("notif_id")) > 0
                ? new NormalResponse { status = 1, data = JsonConvert.SerializeObject("deleted") }
                : Code(0, "Unknown notification"));
    }
}
