// Stand-in for the LANRIDORCloud balance-sheet service: no cloud here, a book is a folder of CSV files
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class LANRIDORCloud
{
    public static string folder = DefaultFolder();

    private class Waiting
    {
        public Action<string, bool> listener;
        public int frame;
    }

    private static readonly List<Waiting> waiting = new List<Waiting>();
    private static Runner runner;

    static LANRIDORCloud()
    {
        Engine.Resetting += () =>
        {
            waiting.Clear();
            runner = null;
            folder = DefaultFolder();
        };
    }

    private static string DefaultFolder()
    {
        return Path.Combine(AppContext.BaseDirectory, "CloudData");
    }

    /// <summary>
    /// The listener is told (bookId, false) for every book folder on the next frame.
    /// </summary>
    public static void AddOnLoadListener(Action<string, bool> listener)
    {
        if (listener == null)
            return;
        waiting.Add(new Waiting { listener = listener, frame = Time.frameCount });
        if (runner == null)
        {
            GameObject obj = new GameObject("LANRIDORCloud");
            UnityEngine.Object.DontDestroyOnLoad(obj);
            runner = obj.AddComponent<Runner>();
        }
    }

    public static void RemoveOnLoadListener(Action<string, bool> listener)
    {
        int index = waiting.FindIndex(w => w.listener == listener);
        if (index >= 0)
            waiting.RemoveAt(index);
    }

    /// <summary>
    /// Rows of &lt;folder&gt;/&lt;book&gt;/&lt;sheet&gt;.csv, or null when there is no such sheet.
    /// </summary>
    public static T[] ReadSheet<T>(string book, string sheet)
    {
        if (string.IsNullOrEmpty(book) || string.IsNullOrEmpty(sheet))
            return null;
        string path = Path.Combine(folder, book, sheet + ".csv");
        if (!File.Exists(path))
            return null;

        List<List<string>> rows = ParseCsv(File.ReadAllText(path));
        List<T> result = new List<T>();
        if (rows.Count == 0)
            return result.ToArray();

        List<string> header = rows[0];
        FieldInfo[] fields = new FieldInfo[header.Count];
        for (int c = 0; c < header.Count; c++)
            fields[c] = typeof(T).GetField(header[c].Trim(), BindingFlags.Public | BindingFlags.Instance);

        for (int r = 1; r < rows.Count; r++)
        {
            List<string> row = rows[r];
            if (row.TrueForAll(string.IsNullOrWhiteSpace))
                continue;
            object item = Activator.CreateInstance(typeof(T));
            for (int c = 0; c < row.Count && c < fields.Length; c++)
            {
                if (fields[c] == null || row[c].Length == 0)
                    continue;
                try
                {
                    fields[c].SetValue(item, Convert(row[c], fields[c].FieldType));
                }
                catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException || e is InvalidCastException)
                {
                    Debug.LogError("LANRIDORCloud: " + book + "/" + sheet + " row " + r + ": cannot read \"" + row[c] + "\" as " + fields[c].FieldType.Name + " for " + fields[c].Name);
                }
            }
            result.Add((T)item);
        }
        return result.ToArray();
    }

    private static object Convert(string text, Type type)
    {
        if (type == typeof(string))
            return text;
        text = text.Trim();
        if (type == typeof(bool))
            return bool.Parse(text);
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    private static List<List<string>> ParseCsv(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < text.Length; i++)
        {
            char ch = text[i];
            if (quoted)
            {
                if (ch != '"')
                    cell.Append(ch);
                else if (i + 1 < text.Length && text[i + 1] == '"')
                {
                    cell.Append('"');
                    i++;
                }
                else
                    quoted = false;
            }
            else if (ch == '"')
                quoted = true;
            else if (ch == ',')
            {
                row.Add(cell.ToString());
                cell.Clear();
            }
            else if (ch == '\r' || ch == '\n')
            {
                if (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                    i++;
                row.Add(cell.ToString());
                cell.Clear();
                rows.Add(row);
                row = new List<string>();
            }
            else
                cell.Append(ch);
        }
        if (cell.Length > 0 || row.Count > 0)
        {
            row.Add(cell.ToString());
            rows.Add(row);
        }
        return rows;
    }

    private static string[] Books()
    {
        if (!Directory.Exists(folder))
            return new string[0];
        string[] books = Directory.GetDirectories(folder);
        for (int i = 0; i < books.Length; i++)
            books[i] = Path.GetFileName(books[i]);
        Array.Sort(books, StringComparer.Ordinal);
        return books;
    }

    private class Runner : MonoBehaviour
    {
        void Update()
        {
            List<Waiting> due = waiting.FindAll(w => w.frame < Time.frameCount);
            if (due.Count == 0)
                return;
            string[] books = Books();
            foreach (Waiting w in due)
            {
                // A listener removed by an earlier one in this frame is not told.
                if (!waiting.Remove(w))
                    continue;
                foreach (string book in books)
                {
                    try
                    {
                        w.listener(book, false);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }
    }
}
