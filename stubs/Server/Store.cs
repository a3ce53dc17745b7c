// Stand-in for the app's server: everything it knows, kept in memory. One id counter serves every
// kind of record, so an id of one kind never matches a record of another. Callers lock the store.
using System;
using System.Collections.Generic;
using System.Linq;
using Alterex;

namespace AlterexServer;

// A request between two sides and where it stands: coach A and swimmer B (ByB: the swimmer asked),
// swimmer A asking swimmer B, or team A and swimmer B (Status a TeamMemberStatus, which itself
// tells who asked). Note is the notification the request made, if any.
public class Link
{
    public int A, B, Status;
    public bool ByB;
    public TeamNotification Note;
}

public class Store
{
    int lastId;
    public int NextId() => ++lastId;

    public readonly Dictionary<int, User> Users = new();
    public readonly Dictionary<int, string> Passwords = new();
    public readonly Dictionary<int, CoachUser> Coaches = new();
    public readonly Dictionary<int, Team> Teams = new();
    public readonly List<Link> CoachLinks = new();
    public readonly List<Link> FriendLinks = new();
    public readonly List<Link> Members = new();
    /// <summary>Notifications with the id of the user they are for.</summary>
    public readonly List<(int to, TeamNotification note)> Notes = new();
    public readonly List<TeamPost> Posts = new();
    public readonly List<(int coachId, CoachReview review)> Reviews = new();
    public readonly Dictionary<string, byte[]> Images = new();
    /// <summary>Backed-up rows per user and table, each row its columns and SQL literals.</summary>
    public readonly Dictionary<(int user, string table), List<OrderedDictionary<string, string>>> Backups = new();

    // Reviews have no endpoint that writes them; this puts one in (the id is given here).
    public CoachReview AddReview(int coachId, CoachReview review)
    {
        lock (this)
        {
            review.id = NextId();
            Reviews.Add((coachId, review));
            return review;
        }
    }

    public User UserByEmail(string email) =>
        Users.Values.FirstOrDefault(u => string.Equals(u.email, email?.Trim(), StringComparison.OrdinalIgnoreCase));

    public User GetUser(int id) => Users.GetValueOrDefault(id);
    public CoachUser GetCoach(int id) => Coaches.GetValueOrDefault(id);
    public Team GetTeam(int id) => Teams.GetValueOrDefault(id);

    public static string Name(User u) => (u.fname + " " + u.lname).Trim();
    public static string Name(CoachUser c) => (c.fname + " " + c.lname).Trim();

    // A PENDING notification for user `to`; param and data each hold two values joined by ">>".
    public TeamNotification Notify(int to, TeamNotification.Action action, object param1, object param2, string data1, string data2)
    {
        var note = new TeamNotification { id = NextId(), action = action, status = TeamNotification.Status.PENDING, param = param1 + ">>" + param2, data = data1 + ">>" + data2 };
        Notes.Add((to, note));
        return note;
    }
}
