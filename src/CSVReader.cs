using System.Collections.Generic;
using System.Text;

/// <summary>
/// Splits CSV text into rows and cells. Cells are comma separated; a quoted cell may hold commas,
/// line breaks and "" for one quote. Lines end with CRLF or LF, and empty lines at the end of the
/// text are not rows.
/// </summary>
public class CSVReader
{
    private List<List<string>> _rows = new List<List<string>>();

    /// <summary>
    /// Number of rows, header rows included.
    /// </summary>
    public int Row
    {
        get { return _rows.Count; }
    }

    public CSVReader(string csvText)
    {
        Parse(csvText ?? string.Empty);
    }

    /// <summary>
    /// The cell at column col of row row, or "" when the row or the cell does not exist.
    /// </summary>
    public string GetData(int col, int row)
    {
        if (row < 0 || row >= _rows.Count)
        {
            return string.Empty;
        }
        List<string> cells = _rows[row];
        if (col < 0 || col >= cells.Count)
        {
            return string.Empty;
        }
        return cells[col];
    }

    private void Parse(string text)
    {
        List<string> row = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool inQuotes = false;
        int start = text.Length > 0 && text[0] == '\uFEFF' ? 1 : 0;

        for (int i = start; i < text.Length; i++)
        {
            char c = text[i];
            if (inQuotes)
            {
                if (c == '"')
                {
                    if (i + 1 < text.Length && text[i + 1] == '"')
                    {
                        cell.Append('"');
                        i++;
                    }
                    else
                    {
                        inQuotes = false;
                    }
                }
                else
                {
                    cell.Append(c);
                }
            }
            else if (c == '"')
            {
                inQuotes = true;
            }
            else if (c == ',')
            {
                row.Add(cell.ToString());
                cell.Length = 0;
            }
            else if (c == '\r' || c == '\n')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                {
                    i++;
                }
                row.Add(cell.ToString());
                cell.Length = 0;
                _rows.Add(row);
                row = new List<string>();
            }
            else
            {
                cell.Append(c);
            }
        }

        // The last line has no line break after it.
        if (cell.Length > 0 || row.Count > 0)
        {
            row.Add(cell.ToString());
            _rows.Add(row);
        }

        // Empty lines at the end are not rows.
        while (_rows.Count > 0 && _rows[_rows.Count - 1].Count == 1 && _rows[_rows.Count - 1][0].Length == 0)
        {
            _rows.RemoveAt(_rows.Count - 1);
        }
    }
}
