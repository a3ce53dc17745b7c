// Stand-in for the Java types of Mono.Android (Java.Lang, Java.IO, Java.Util, Org.Json) that the
// app uses, over plain .NET.
using System;
using System.IO;
using System.Text.Json;

namespace Java.Lang
{
    /// <summary>
    /// Base of the bound Java types. Like the binding, it boxes an int for View.Tag and unboxes it.
    /// </summary>
    public class Object : IDisposable
    {
        object boxed;

        /// <summary>
        /// Does nothing here, unlike Mono.Android, where disposing a bound object releases its
        /// reference to the Java peer.
        /// </summary>
        public void Dispose() { }

        public static implicit operator Object(int value) => new Object { boxed = value };

        public static explicit operator int(Object value) => (int)value.boxed;
    }

    public class Exception : System.Exception
    {
        public Exception() { }

        public Exception(string message) : base(message) { }

        public void PrintStackTrace() => Console.Error.WriteLine(this);
    }
}

namespace Java.IO
{
    public class IOException : Java.Lang.Exception
    {
        public IOException(string message) : base(message) { }
    }

    public class File : Java.Lang.Object
    {
        public static readonly string Separator = "/";

        public File(string path) { Path = path; }

        public File(string parent, string child) : this(System.IO.Path.Combine(parent, child)) { }

        public string Path { get; }

        public string AbsolutePath => System.IO.Path.GetFullPath(Path);

        public bool Exists() => System.IO.File.Exists(Path) || Directory.Exists(Path);

        public bool Mkdirs()
        {
            if (Exists())
                return false;
            Directory.CreateDirectory(Path);
            return true;
        }

        public void DeleteOnExit() => AppDomain.CurrentDomain.ProcessExit += (s, e) => System.IO.File.Delete(Path);

        /// <summary>
        /// A null directory throws here, unlike Java, which then uses the default temporary-file
        /// directory. The prefix is also not checked, where Java rejects one shorter than three
        /// characters.
        /// </summary>
        public static File CreateTempFile(string prefix, string suffix, File directory)
        {
            try
            {
                var file = new File(System.IO.Path.Combine(directory.Path, prefix + Guid.NewGuid().ToString("N") + suffix));
                System.IO.File.Create(file.Path).Dispose();
                return file;
            }
            catch (System.IO.IOException e)
            {
                throw new IOException(e.Message);
            }
        }

        public override string ToString() => Path;
    }
}

namespace Java.Util
{
    public enum CalendarField { AmPm = 9, Date = 5, Hour = 10, Minute = 12, Month = 2, Second = 13, Year = 1 }

    public class Calendar : Java.Lang.Object
    {
        readonly DateTime now = DateTime.Now;

        public static Calendar Instance => new Calendar();

        /// <summary>
        /// Java's numbering: months from 0, hours 0-11 with AmPm 0 before noon.
        /// </summary>
        public int Get(CalendarField field)
        {
            switch (field)
            {
                case CalendarField.Year: return now.Year;
                case CalendarField.Month: return now.Month - 1;
                case CalendarField.Date: return now.Day;
                case CalendarField.AmPm: return now.Hour < 12 ? 0 : 1;
                case CalendarField.Hour: return now.Hour % 12;
                case CalendarField.Minute: return now.Minute;
                default: return now.Second;
            }
        }
    }
}

namespace Org.Json
{
    public class JSONException : Java.Lang.Exception
    {
        public JSONException(string message) : base(message) { }
    }

    public class JSONObject : Java.Lang.Object
    {
        readonly JsonElement root;

        public JSONObject(string json)
        {
            try
            {
                // Any valid JSON is accepted here, unlike Android's JSONObject, which throws
                // JSONException when the text is not an object.
                root = JsonDocument.Parse(json).RootElement;
            }
            catch (JsonException e)
            {
                throw new JSONException(e.Message);
            }
        }

        public bool Has(string name) => root.TryGetProperty(name, out _);

        public string GetString(string name)
        {
            if (!root.TryGetProperty(name, out var value))
                throw new JSONException("No value for " + name);
            return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
        }
    }
}
