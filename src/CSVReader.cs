using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Reads a settings spreadsheet saved as CSV: the first line names the columns and is skipped,
/// each further line is a row. Cells may be quoted to hold commas; typed reads of an empty cell or
/// one past the row's end give 0 (or an empty string). Each read is logged with its row count.
/// </summary>
public class CSVReader
{
    private List<string[]> rows = new List<string[]>();

    /// <param name="fileName">The file's path in the data folder, or in the persistent data folder when fromPersistent.</param>
    public CSVReader(string fileName, bool fromPersistent)
    {
        string folder = fromPersistent ? Application.persistentDataPath : Application.dataPath;
        string[] lines = File.ReadAllLines(Path.Combine(folder, fileName), Encoding.UTF8);
        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i].Trim().Length > 0)
            {
                rows.Add(SplitLine(lines[i]));
            }
        }
        Debug.Log("CSVReader: " + fileName + ", " + rows.Count + " rows");
    }

    private static string[] SplitLine(string line)
    {
        List<string> cells = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];
            if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"')
            {
                cell.Append('"');
                i++;
            }
            else if (c == '"')
            {
                quoted = !quoted;
            }
            else if (c == ',' && !quoted)
            {
                cells.Add(cell.ToString());
                cell.Length = 0;
            }
            else
            {
                cell.Append(c);
            }
        }
        cells.Add(cell.ToString());
        return cells.ToArray();
    }

    public int getRowCount()
    {
        return rows.Count;
    }

    public string getString(int row, int column)
    {
        string[] cells = rows[row];
        return column < cells.Length ? cells[column].Trim() : string.Empty;
    }

    public int getInt(int row, int column)
    {
        string cell = getString(row, column);
        return cell.Length == 0 ? 0 : int.Parse(cell, CultureInfo.InvariantCulture);
    }

    public float getFloat(int row, int column)
    {
        string cell = getString(row, column);
        return cell.Length == 0 ? 0f : float.Parse(cell, CultureInfo.InvariantCulture);
    }
}
