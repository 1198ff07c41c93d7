// Stand-in for the online spreadsheet service that serves the game's tables: a book is a folder of
// CSV files, one a sheet, under the folder named by LANRIDOR_CLOUD_BOOKS (default: data/ next to the
// program).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class LANRIDORCloud
{
    public static void Init()
    {
    }

    /// <summary>
    /// Answers on the next frame with (bookId, true) when the book's folder exists, else false.
    /// </summary>
    public static void FetchBook(string bookId, Action<string, bool> done)
    {
        EngineHost.NextFrame(() =>
        {
            bool found = !string.IsNullOrEmpty(bookId) && Directory.Exists(Path.Combine(BooksPath(), bookId));
            if (done != null)
            {
                done(bookId, found);
            }
        });
    }

    /// <summary>
    /// One T a row of the sheet's CSV; the first row names the fields. Each public field whose
    /// name is a column is set from its cell; an empty cell keeps the default. Null when the sheet
    /// is missing.
    /// </summary>
    public static T[] ReadSheet<T>(string bookId, string sheet) where T : new()
    {
        if (string.IsNullOrEmpty(bookId) || string.IsNullOrEmpty(sheet))
        {
            return null;
        }
        string file = Path.Combine(BooksPath(), bookId, sheet + ".csv");
        if (!File.Exists(file))
        {
            return null;
        }

        List<List<string>> rows = ParseCsv(File.ReadAllText(file));
        if (rows.Count < 1)
        {
            return new T[0];
        }

        List<string> header = rows[0];
        FieldInfo[] fields = new FieldInfo[header.Count];
        for (int c = 0; c < header.Count; c++)
        {
            fields[c] = typeof(T).GetField(header[c].Trim(), BindingFlags.Public | BindingFlags.Instance);
        }

        T[] result = new T[rows.Count - 1];
        for (int r = 1; r < rows.Count; r++)
        {
            T item = new T();
            object boxed = item;
            List<string> cells = rows[r];
            for (int c = 0; c < fields.Length && c < cells.Count; c++)
            {
                if (fields[c] == null || cells[c].Trim().Length == 0)
                {
                    continue;
                }
                try
                {
                    fields[c].SetValue(boxed, ConvertCell(cells[c], fields[c].FieldType));
                }
                catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException || e is InvalidCastException)
                {
                    throw new FormatException(file + ", row " + (r + 1) + ", column " + header[c] + ": cannot read \"" + cells[c] + "\" as " + fields[c].FieldType.Name, e);
                }
            }
            result[r - 1] = (T)boxed;
        }
        return result;
    }

    /// <summary>
    /// The folder of books: LANRIDOR_CLOUD_BOOKS when set, else data/ beside the program.
    /// </summary>
    static string BooksPath()
    {
        string path = Environment.GetEnvironmentVariable("LANRIDOR_CLOUD_BOOKS");
        if (string.IsNullOrEmpty(path))
        {
            path = Path.Combine(AppContext.BaseDirectory, "data");
        }
        return path;
    }

    static object ConvertCell(string cell, Type type)
    {
        if (type == typeof(string))
        {
            return cell;
        }
        string text = cell.Trim();
        if (type == typeof(bool))
        {
            if (text == "0")
            {
                return false;
            }
            if (text == "1")
            {
                return true;
            }
            return bool.Parse(text);
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, text, true);
        }
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Comma separated rows; a cell in "..." may hold commas, line breaks and "" for a quote. Blank
    /// lines are skipped.
    /// </summary>
    static List<List<string>> ParseCsv(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;
        bool rowHasText = false;

        for (int i = 0; i < text.Length; i++)
        {
            char ch = text[i];
            if (quoted)
            {
                if (ch == '"')
                {
                    if (i + 1 < text.Length && text[i + 1] == '"')
                    {
                        cell.Append('"');
                        i++;
                    }
                    else
                    {
                        quoted = false;
                    }
                }
                else
                {
                    cell.Append(ch);
                }
            }
            else if (ch == '"')
            {
                quoted = true;
                rowHasText = true;
            }
            else if (ch == ',')
            {
                row.Add(cell.ToString());
                cell.Clear();
                rowHasText = true;
            }
            else if (ch == '\n' || ch == '\r')
            {
                if (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                {
                    i++;
                }
                if (rowHasText)
                {
                    row.Add(cell.ToString());
                    rows.Add(row);
                }
                row = new List<string>();
                cell.Clear();
                rowHasText = false;
            }
            else
            {
                cell.Append(ch);
                if (!char.IsWhiteSpace(ch))
                {
                    rowHasText = true;
                }
            }
        }
        if (rowHasText)
        {
            row.Add(cell.ToString());
            rows.Add(row);
        }
        return rows;
    }
}
