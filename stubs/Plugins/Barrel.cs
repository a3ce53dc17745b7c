// Stand-in for MonkeyCache.SQLite's Barrel, which NuGet does not serve here: a key/value cache of
// JSON texts with an expiry, kept in a SQLite file under LocalApplicationData/ApplicationId.
using System;
using System.IO;
using Newtonsoft.Json;
using SQLite;

namespace MonkeyCache.SQLite
{
    public class Barrel
    {
        static string applicationId = "";
        static Barrel current;

        /// <summary>
        /// Names the folder of the cache file; setting it again opens the cache of that folder.
        /// </summary>
        public static string ApplicationId
        {
            get { return applicationId; }
            set { applicationId = value; current = null; }
        }

        public static Barrel Current => current ??= new Barrel();

        readonly SQLiteConnection db;

        Barrel()
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), ApplicationId);
            Directory.CreateDirectory(folder);
            db = new SQLiteConnection(Path.Combine(folder, "Barrel.sqlite"));
            db.CreateTable<Banana>();
        }

        public void Add<T>(string key, T data, TimeSpan expireIn)
        {
            db.InsertOrReplace(new Banana
            {
                Id = key,
                Contents = JsonConvert.SerializeObject(data),
                ExpirationDate = DateTime.UtcNow.Add(expireIn).Ticks
            });
        }

        /// <summary>
        /// The stored value whether or not it has expired; default when the key is unknown.
        /// </summary>
        public T Get<T>(string key)
        {
            var entry = db.Find<Banana>(key);
            return entry == null ? default : JsonConvert.DeserializeObject<T>(entry.Contents);
        }

        /// <summary>
        /// An unknown key counts as expired.
        /// </summary>
        public bool IsExpired(string key)
        {
            var entry = db.Find<Banana>(key);
            return entry == null || entry.ExpirationDate < DateTime.UtcNow.Ticks;
        }

        public void EmptyAll()
        {
            db.DeleteAll<Banana>();
        }

        class Banana
        {
            [PrimaryKey]
            public string Id { get; set; }
            public string Contents { get; set; }
            public long ExpirationDate { get; set; }
        }
    }
}
