// Stand-in for the app's server: the backup's SQL text. An upload is one
// `INSERT INTO t (cols) VALUES (...),(...)`; its rows are kept as column -> SQL literal, and a
// download page is written back as one such statement.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace AlterexServer;

public static class Backup
{
    static readonly Regex Insert = new Regex(@"^\s*INSERT\s+INTO\s+([^\s(]+)\s*\(([^)]*)\)\s*VALUES\s*(.*?)[\s;]*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

    static string Ident(string name) => name.Trim().Trim('"', '`', '[', ']');

    // The table and rows of one INSERT statement; FormatException when it is not one.
    public static (string table, List<OrderedDictionary<string, string>> rows) Parse(string sql)
    {
        var m = Insert.Match(sql ?? "");
        if (!m.Success)
            throw new FormatException("not an INSERT INTO t (cols) VALUES (...) statement");
        var cols = m.Groups[2].Value.Split(',').Select(Ident).ToList();
        var rows = new List<OrderedDictionary<string, string>>();
        foreach (var tuple in Tuples(m.Groups[3].Value))
        {
            if (tuple.Count != cols.Count)
                throw new FormatException($"{tuple.Count} values for {cols.Count} columns");
            var row = new OrderedDictionary<string, string>();
            for (int i = 0; i < cols.Count; i++)
                row[cols[i]] = tuple[i];
            rows.Add(row);
        }
        if (rows.Count == 0)
            throw new FormatException("no rows");
        return (Ident(m.Groups[1].Value), rows);
    }

    // Splits "(a, 'b, c'), (d, f(1, 2))" into its tuples of raw literals. Commas and parentheses
    // inside single-quoted strings (where '' is a quote) are text.
    static List<List<string>> Tuples(string text)
    {
        var tuples = new List<List<string>>();
        var cur = new StringBuilder();
        int depth = 0;
        bool quoted = false;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (depth == 0)
            {
                if (c == '(') { depth = 1; tuples.Add(new List<string>()); cur.Clear(); }
                else if (c != ',' && !char.IsWhiteSpace(c)) throw new FormatException("text between tuples");
                continue;
            }
            if (quoted)
            {
                cur.Append(c);
                if (c == '\'' && i + 1 < text.Length && text[i + 1] == '\'') cur.Append(text[++i]);
                else if (c == '\'') quoted = false;
                continue;
            }
            if (c == '\'') quoted = true;
            else if (c == '(') depth++;
            else if (c == ')' && --depth == 0 || c == ',' && depth == 1)
            {
                tuples[^1].Add(cur.ToString().Trim());
                cur.Clear();
                continue;
            }
            cur.Append(c);
        }
        if (depth != 0 || quoted)
            throw new FormatException("unclosed tuple or string");
        return tuples;
    }

    // One INSERT statement of the rows (their columns in order of first appearance, NULL where a
    // row lacks one), each literal as it was uploaded; "" for no rows.
    public static string Render(string table, List<OrderedDictionary<string, string>> rows)
    {
        if (rows.Count == 0)
            return "";
        var cols = rows.SelectMany(r => r.Keys).Distinct().ToList();
        var tuples = rows.Select(r => "(" + string.Join(", ", cols.Select(c => r.GetValueOrDefault(c) ?? "NULL")) + ")");
        return $"INSERT INTO {table} ({string.Join(", ", cols)}) VALUES {string.Join(", ", tuples)}";
    }
}
