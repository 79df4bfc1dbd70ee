/*
 * Moves lists of links to and from Excel files through Spire.Xls. ExportExcel writes the links as
 * one column under a Links header, and GetXlsContent reads back the text of the last used column
 * of the first sheet.
 */
using Spire.Xls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace batch.App_Code
{
    class Xls
    {
        internal static void ExportExcel(string xlsFilename, List<string> linkList)
        {

            DataTable dt = new DataTable("link");

            DataColumn dc = new DataColumn("Links", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            linkList.ForEach(x =>
            {
                DataRow dr = dt.NewRow();
                dr["Links"] = x;
                dt.Rows.Add(dr);
            });

            Workbook workbook = new Workbook();
            Worksheet sheet = workbook.Worksheets[0];

            // true writes the column name as a header in row 1, so the links start in row 2. A
            // null linkList has already thrown at ForEach.
            sheet.InsertDataTable(dt, true, 1, 1);

            workbook.SaveToFile(xlsFilename);

        }

        internal static String GetXlsContent(string fileName)
        {
            var content = new StringBuilder();
            try
            {
                Workbook workbook = new Workbook();
                workbook.LoadFromFile(fileName);
                Worksheet sheet = workbook.Worksheets[0];
                // LastColumn counts from one while Columns is indexed from zero, hence the - 1.
                // Reading a file written by ExportExcel returns Links as its first line.
                var lastColumn = sheet.LastColumn;
                //获取最后一列的数据
                foreach (CellRange item in sheet.Columns[lastColumn - 1])
                {
                    var temp = item.DisplayedText;
                    if (!string.IsNullOrEmpty(temp)) content.AppendLine(temp);
                }
            }
            catch (Exception es)
            {
                // Any load or read error is shown in a message box, and whatever text was gathered
                // so far, possibly none, is returned.
                MessageBox.Show(es.Message);
            }

            return content.ToString();
        }
    }
}
