using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace EEL
{
    /// <summary>
    /// The read-only tables that the input and result forms show of their condition's lists.
    /// </summary>
    static class ConditionTables
    {
        /// <summary>
        /// Adds a tab with a read-only grid in front of the tab control's pages and returns the grid.
        /// </summary>
        public static DataGridView AddTablePage(TabControl tab, string title)
        {
            var grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                Name = title + "GridView",
            };
            var page = new TabPage(title) { Name = title + "Page" };
            page.Controls.Add(grid);
            tab.TabPages.Add(page);
            return grid;
        }

        /// <summary>
        /// One row per entry: the optional row number, then the entry's public fields in order
        /// (Value1..ValueN, or Item1..Item7 of a tuple with its nested rest flattened), or the items
        /// of a list row. Columns beyond the given headers are named p1, p2 and so on.
        /// </summary>
        public static void FillGrid(DataGridView grid, string[] headers, IEnumerable rows, Func<int, int> number = null)
        {
            grid.Rows.Clear();
            grid.Columns.Clear();
            foreach (var header in headers)
            {
                grid.Columns.Add(header, header);
            }
            int i = 0;
            foreach (var row in rows)
            {
                var cells = new List<object>();
                if (number != null)
                {
                    cells.Add(number(i));
                }
                cells.AddRange(RowCells(row).Select(x => x is double d ? (object)d.ToString("G6") : x));
                while (grid.Columns.Count < cells.Count)
                {
                    var extra = "p" + (grid.Columns.Count - headers.Length + 1);
                    grid.Columns.Add(extra, extra);
                }
                grid.Rows.Add(cells.ToArray());
                i++;
            }
        }

        private static IEnumerable<object> RowCells(object row)
        {
            if (row is IEnumerable items && !(row is string))
            {
                foreach (var item in items) yield return item;
                yield break;
            }
            foreach (var field in row.GetType().GetFields().OrderBy(f => f.MetadataToken))
            {
                var value = field.GetValue(row);
                if (field.FieldType.Name.StartsWith("ValueTuple`"))
                {
                    foreach (var inner in RowCells(value)) yield return inner;
                }
                else
                {
                    yield return value;
                }
            }
        }

        /// <summary>Sets a spin box, kept within the range the designer gives it.</summary>
        public static void SetValue(NumericUpDown upDown, double value)
        {
            upDown.Value = Math.Max(upDown.Minimum, Math.Min(upDown.Maximum, (decimal)value));
        }
    }
}
