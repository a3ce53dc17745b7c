// Stand-in for the app's server, written from the calls of Alterex/src/API.cs: form posts
// (and multipart uploads) under /api/, replies in the shapes of User.cs serialized with
// Newtonsoft (the models have public fields), everything kept in memory in a Store.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Alterex;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Net.Http.Headers;
using Newtonsoft.Json;

namespace AlterexServer;

public static class ServerApp
{
    // The server, not yet started; its Store is the singleton service of type Store.
    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.SetMinimumLevel(LogLevel.Warning).AddFilter("Microsoft.Hosting.Lifetime", LogLevel.Information);
        var store = new Store();
        builder.Services.AddSingleton(store);
        var app = builder.Build();
        MapAccounts(app, store);
        MapUploads(app, store);
        MapBackup(app, store);
        Social.Map(app, store);
        Geocode.Map(app);
        return app;
    }

    public static IResult Json(object reply) => Results.Content(JsonConvert.SerializeObject(reply), "application/json");

    // A form post at /api/path, answered under the store's lock.
    public static void Post(WebApplication app, Store store, string path, Func<IFormCollection, object> handle) =>
        app.MapPost("/api/" + path, async (HttpRequest req) =>
        {
            var form = req.HasFormContentType ? await req.ReadFormAsync() : FormCollection.Empty;
            lock (store)
                return Json(handle(form));
        });

    // A GET of /api/path/{id}, answered under the store's lock.
    public static void Get(WebApplication app, Store store, string path, Func<int, object> handle) =>
        app.MapGet("/api/" + path + "/{id:int}", (int id) =>
        {
            lock (store)
                return Json(handle(id));
        });

    public static string S(this IFormCollection f, string key) => f.TryGetValue(key, out var v) ? v.FirstOrDefault() : null;
    public static int I(this IFormCollection f, string key) => int.TryParse(f.S(key), out var n) ? n : 0;

    // A list reply: data is the list as a JSON string.
    public static NormalResponse List<T>(IEnumerable<T> items) => new NormalResponse { status = 1, data = JsonConvert.SerializeObject(items.ToList()) };
    public static NormalResponse Code(int status, string msg = null) => new NormalResponse { status = status, msg = msg };

    static void MapAccounts(WebApplication app, Store store)
    {
        Post(app, store, "login/signup", f =>
        {
            var email = f.S("email")?.Trim();
            if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(f.S("pwd")))
                return new ProfileResponse { msg = "Email and password are required" };
            if (store.UserByEmail(email) != null)
                return new ProfileResponse { msg = "This email is already registered" };
            var user = new User { id = store.NextId(), email = email, fname = f.S("fname"), lname = f.S("lname") };
            store.Users[user.id] = user;
            store.Passwords[user.id] = f.S("pwd");
            return new ProfileResponse { status = 1, data = user };
        });
        Post(app, store, "login/check", f =>
        {
            var user = store.UserByEmail(f.S("email"));
            return user != null && store.Passwords[user.id] == f.S("password") ? new LoginResponse { status = 1, data = user } : new LoginResponse();
        });
        Post(app, store, "login/change_password", f =>
        {
            var user = store.UserByEmail(f.S("email"));
            if (user == null || store.Passwords[user.id] != f.S("old_password"))
                return Code(0, "Wrong email or password");
            if (string.IsNullOrEmpty(f.S("new_password")))
                return Code(0, "The new password is empty");
            store.Passwords[user.id] = f.S("new_password");
            return Code(1, "Password changed");
        });
        Post(app, store, "login/forgot_password", f =>
            store.UserByEmail(f.S("email")) != null ? Code(1, "Reset instructions were sent") : Code(0, "Unknown email"));

        // Stores each field the form holds with a value (by its name); an empty or missing one stays.
        Post(app, store, "login/update_profile", f =>
        {
            var user = store.GetUser(f.I("id"));
            if (user == null)
                return new ProfileResponse { msg = "Unknown user" };
            foreach (var field in typeof(User).GetFields())
            {
                var value = f.S(field.Name);
                if (field.Name is "id" or "email" or "coach_id" || string.IsNullOrEmpty(value))
                    continue;
                if (field.FieldType == typeof(string))
                    field.SetValue(user, value);
                else if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var n) || float.TryParse(value, out n))
                    field.SetValue(user, n);
            }
            return new ProfileResponse { status = 1, data = user };
        });
        Get(app, store, "login/get_user/id", id =>
            store.GetUser(id) is User user ? new ProfileResponse { status = 1, data = user } : new ProfileResponse { msg = "Unknown user" });
    }

    static void MapUploads(WebApplication app, Store store)
    {
        void Upload(string path, string part, string prefix) => app.MapPost("/api/" + path, async (HttpRequest req) =>
        {
            var parts = await ReadParts(req);
            if (parts == null || !parts.TryGetValue(part, out var bytes) || bytes.Length == 0)
                return Json(new ImageUploadResponse { msg = "No image in part \"" + part + "\"" });
            var isPng = bytes.Length > 4 && bytes[0] == 0x89 && bytes[1] == 'P';
            string name;
            lock (store)
            {
                name = prefix + store.NextId() + (isPng ? ".png" : ".jpg");
                store.Images[name] = bytes;
            }
            return Json(new ImageUploadResponse { status = 1, image_link = $"{req.Scheme}://{req.Host}/uploads/{name}" });
        });
        Upload("login/upload_user_image", "image", "user-");
        Upload("backup/upload_practice_image", "file", "practice-");
        Upload("login/upload_coach_user_image", "image", "coach-");
        Upload("teams/upload_team_image", "image", "team-"); // its image_mode part changes nothing here
        app.MapGet("/uploads/{name}", (string name) =>
        {
            lock (store)
                return store.Images.TryGetValue(name, out var bytes) ? Results.Bytes(bytes, name.EndsWith(".png") ? "image/png" : "image/jpeg") : Results.NotFound();
        });
    }

    // The parts of a multipart body by name. API.cs sends its file parts with an "attachment"
    // disposition, which ASP.NET Core's form reader skips, so they are read here; null when the
    // body is not multipart.
    static async Task<Dictionary<string, byte[]>> ReadParts(HttpRequest req)
    {
        if (!MediaTypeHeaderValue.TryParse(req.ContentType, out var type) || !type.MediaType.Equals("multipart/form-data", StringComparison.OrdinalIgnoreCase))
            return null;
        var parts = new Dictionary<string, byte[]>();
        var reader = new MultipartReader(HeaderUtilities.RemoveQuotes(type.Boundary).Value, req.Body);
        for (var section = await reader.ReadNextSectionAsync(); section != null; section = await reader.ReadNextSectionAsync())
        {
            if (!ContentDispositionHeaderValue.TryParse(section.ContentDisposition, out var disposition))
                continue;
            var buffer = new MemoryStream();
            await section.Body.CopyToAsync(buffer);
            parts[HeaderUtilities.RemoveQuotes(disposition.Name).Value ?? ""] = buffer.ToArray();
        }
        return parts;
    }

    static void MapBackup(WebApplication app, Store store)
    {
        // Rows are kept per user and table (tblName, else the statement's table); an uploaded
        // row whose first column has the value of a kept row's first column replaces it, so a
        // second backup does not double the rows.
        Post(app, store, "backup/upload", f =>
        {
            if (store.GetUser(f.I("user_id")) == null)
                return new UploadResponse { data = new UploadData(), msg = "Unknown user" };
            try
            {
                var (table, rows) = Backup.Parse(f.S("query"));
                table = string.IsNullOrEmpty(f.S("tblName")) ? table : f.S("tblName");
                var key = (f.I("user_id"), table);
                var kept = store.Backups.TryGetValue(key, out var list) ? list : store.Backups[key] = new List<OrderedDictionary<string, string>>();
                foreach (var row in rows)
                {
                    var at = kept.FindIndex(k => k.GetAt(0).Equals(row.GetAt(0)));
                    if (at >= 0) kept[at] = row; else kept.Add(row);
                }
                return new UploadResponse { status = 1, data = new UploadData { ret = true, rows = rows.Count } };
            }
            catch (FormatException e)
            {
                return new UploadResponse { data = new UploadData(), msg = e.Message };
            }
        });
        // The page of rows from offset (a row count), at most page_limit rows, as one INSERT
        // statement; past the last row the reply is status 1 with data "" (nothing to import).
        Post(app, store, "backup/downloadRows", f =>
        {
            if (store.GetUser(f.I("user_id")) == null)
                return new DownloadResponse { msg = "Unknown user" };
            var table = f.S("tblName") ?? "";
            var rows = store.Backups.GetValueOrDefault((f.I("user_id"), table)) ?? new List<OrderedDictionary<string, string>>();
            var page = rows.Skip(Math.Max(0, f.I("offset"))).Take(Math.Max(0, f.I("page_limit"))).ToList();
            return new DownloadResponse { status = 1, data = Backup.Render(table, page), msg = page.Count + " rows" };
        });
    }
}
