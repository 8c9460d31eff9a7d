// A stand-in for Excel (the host program is not to be had here), working through ClosedXML.
// A block of cells. A text put into a cell is stored as a number when it reads as one, as
// Excel does with typed input.
using System;
using System.Globalization;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public class Range
    {
        private readonly IXLWorksheet sheet;
        private readonly int firstRow;
        private readonly int firstColumn;
        private readonly int lastRow;
        private readonly int lastColumn;
        // A text not yet in a cell, from "cells[r, c] = text".
        private readonly string text;

        internal Range(IXLWorksheet sheet, int firstRow, int firstColumn, int lastRow, int lastColumn)
        {
            this.sheet = sheet;
            this.firstRow = firstRow;
            this.firstColumn = firstColumn;
            this.lastRow = lastRow;
            this.lastColumn = lastColumn;
        }

        private Range(string text)
        {
            this.text = text;
        }

        public static implicit operator Range(string text)
        {
            return new Range(text);
        }

        private IXLRange Block => sheet.Range(firstRow, firstColumn, lastRow, lastColumn);

        /// <summary>The cell at RowIndex, ColumnIndex (from 1) within this range; setting it puts a value in.</summary>
        public Range this[int RowIndex, int ColumnIndex]
        {
            get
            {
                int row = firstRow + RowIndex - 1;
                int column = firstColumn + ColumnIndex - 1;
                return new Range(sheet, row, column, row, column);
            }
            set
            {
                sheet.Cell(firstRow + RowIndex - 1, firstColumn + ColumnIndex - 1).Value = value.CellValue();
            }
        }

        /// <summary>The block from Cell1 to Cell2.</summary>
        public Range this[Range Cell1, Range Cell2]
        {
            get
            {
                return new Range(sheet,
                    Math.Min(Cell1.firstRow, Cell2.firstRow), Math.Min(Cell1.firstColumn, Cell2.firstColumn),
                    Math.Max(Cell1.lastRow, Cell2.lastRow), Math.Max(Cell1.lastColumn, Cell2.lastColumn));
            }
        }

        private XLCellValue CellValue()
        {
            if (sheet != null)
            {
                return sheet.Cell(firstRow, firstColumn).Value;
            }
            if (text == null)
            {
                return Blank.Value;
            }
            double number;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out number)
                && !double.IsNaN(number) && !double.IsInfinity(number))
            {
                return number;
            }
            return text;
        }

        public Borders Borders => new Borders(Block);

        public bool WrapText
        {
            set { Block.Style.Alignment.WrapText = value; }
        }

        public double RowHeight
        {
            set
            {
                for (int row = firstRow; row <= lastRow; row++)
                {
                    sheet.Row(row).Height = value;
                }
            }
        }

        public XlHAlign HorizontalAlignment
        {
            set
            {
                if (value == XlHAlign.xlHAlignCenter)
                {
                    Block.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
                }
            }
        }

        public bool MergeCells
        {
            set
            {
                if (value)
                {
                    Block.Merge();
                }
                else
                {
                    Block.Unmerge();
                }
            }
        }
    }

    /// <summary>The lines around and between the cells of a range.</summary>
    public class Borders
    {
        private readonly IXLRange block;

        internal Borders(IXLRange block)
        {
            this.block = block;
        }

        public XlLineStyle LineStyle
        {
            set
            {
                if (value == XlLineStyle.xlContinuous)
                {
                    block.Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                    block.Style.Border.InsideBorder = XLBorderStyleValues.Thin;
                }
            }
        }
    }
}
