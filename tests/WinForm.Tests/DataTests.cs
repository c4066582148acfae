/*
 * Checks what Data makes of a delimited text file, up to the import table that createNeededTable
 * returns. Each test writes its lines to a temporary file, splits them with Parse.createText and
 * builds Data. Most tests then rename the columns and build the import table. The expected cells
 * show the rules kept on the way: a free row 0, blanks stored as a single space, split names,
 * joined addresses, digit-only phones and no rows without a company.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using WinForm.Parse;
using Xunit;

namespace WinForm.Tests
{
    public class DataTests
    {
        /// <summary>
        /// A fresh temporary file per call keeps tests from sharing input; first says whether line
        /// one holds the column names.
        /// </summary>
        private static Data Load(char separator, bool first, params string[] lines)
        {
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, lines);
            WinForm.Parse.Parse parse = new WinForm.Parse.Parse(path);
            parse.createText(separator);
            return new Data(parse.Text, first);
        }

        // Builds the import table as MainForm does, with the header line as the mapping.
        private static DataTable Need(ArrayList v, ArrayList c, bool categories, params string[] lines)
        {
            Data data = Load('\t', true, lines);
            // Splitting the header line by tab gives one name per column, so each column is
            // renamed to its own header.
            data.renameColumns(new ArrayList(lines[0].Split('\t')));
            return data.createNeededTable(v, c, categories);
        }

        private static ArrayList List(params string[] names)
        {
            return new ArrayList(names);
        }

        [Fact]
        public void LoadFillsTableWithOrWithoutHeaderRow()
        {
            DataTable named = Load('|', true, "Name|City", "Acme|Oslo", "Beta|").Table;
            Assert.Equal(new object[] { "Name", "City" }, new object[] { named.Columns[0].ColumnName, named.Columns[1].ColumnName });
            // Row 0 is kept empty above the file's lines, so two data lines give three rows, and
            // the empty cell after Beta becomes a single space.
            Assert.Equal(3, named.Rows.Count);
            Assert.Equal(new object[] { DBNull.Value, DBNull.Value }, named.Rows[0].ItemArray);
            Assert.Equal(new object[] { "Acme", "Oslo" }, named.Rows[1].ItemArray);
            Assert.Equal(new object[] { "Beta", " " }, named.Rows[2].ItemArray);

            DataTable plain = Load(';', false, "Name;City", "Acme;Oslo").Table;
            // Without a header the columns get generated names and the first line stays as data in
            // row 1.
            Assert.Equal("Column1", plain.Columns[1].ColumnName);
            Assert.Equal(new object[] { "Name", "City" }, plain.Rows[1].ItemArray);
            Assert.Equal(new object[] { "Acme", "Oslo" }, plain.Rows[2].ItemArray);
        }

        [Fact]
        public void RenameColumnsDropsSelectColumns()
        {
            Data data = Load('\t', true, "a\tb\tc", "Acme\tx\tOslo");
            // Mapping b to Select drops it, so City moves to index 1; Rows[0] is the data line, so
            // the free row 0 is not carried over.
            data.renameColumns(List("CompanyName", "Select", "City"));
            DataTable table = data.createNeededTable(List("CompanyName", "City"), List(), false);
            Assert.Equal(new object[] { "Acme", "Oslo" }, table.Rows[0].ItemArray);
            Assert.Equal("City", table.Columns[1].ColumnName);
        }

        [Fact]
        public void FullNameIsSplitAndNameCellsFillMissingParts()
        {
            // Full Name becomes LastName, FirstName and MiddleName columns after the mapped ones:
            // the first word is the first name, the last word the last name and any words between
            // the middle name. A one-word name like Cher takes its last name from the LastName
            // cell.
            DataTable table = Need(List("CompanyName"), List("LastName"), false,
                "CompanyName\tFull Name\tLastName",
                "A\tCher\tDoe",
                "B\tJohn Smith\t",
                "C\tJane Q Doe\t",
                "D\tJean Claude van Damme\t");
            Assert.Equal(new object[] { "A", "Doe", "Cher", " " }, table.Rows[0].ItemArray);
            Assert.Equal(new object[] { "B", "Smith", "John", " " }, table.Rows[1].ItemArray);
            Assert.Equal(new object[] { "C", "Doe", "Jane", "Q" }, table.Rows[2].ItemArray);
            Assert.Equal(new object[] { "D", "Damme", "Jean", "Claude van" }, table.Rows[3].ItemArray);
            Assert.Equal("MiddleName", table.Columns[3].ColumnName);
        }

        [Fact]
        public void AddressesAreJoinedInEachBranch()
        {
            ArrayList v = List("CompanyName", "Address");
            DataTable table = Need(v, List(), false,
                "CompanyName\tFirstName\tLastName\tAddress\tAddress2\tAddress3",
                "A\tAnn\t\t12 Main St\tSuite 4\t",
                "B\t\tLee\t\tSuite 4\t",
                "C\t\t\t\tSuite 4\tFloor 2");
            // The address cells are joined with \n and blank parts are skipped: A has no Address3,
            // B has only Address2 and C has no Address.
            Assert.Equal("12 Main St\nSuite 4", table.Rows[0]["Address"]);
            Assert.Equal("Suite 4", table.Rows[1]["Address"]);
            Assert.Equal("Suite 4\nFloor 2", table.Rows[2]["Address"]);

            table = Need(v, List(), false, "CompanyName\tFull Name\tAddress\tAddress3", "D\tAl Bo\t1 Road\tUnit 9");
            Assert.Equal("1 Road\nUnit 9", table.Rows[0]["Address"]);

            // Address2 without an Address column.
            table = Need(List("CompanyName"), List(), false, "CompanyName\tAddress2", "E\tSuite 4");
            Assert.Equal("E", table.Rows[0][0]);
        }

        [Fact]
        public void PhoneCellsKeepOnlyDigitsAndQuotedCompanyLosesQuotes()
        {
            DataTable table = Need(List("CompanyName"), List("Phone", "Fax", "Mobile", "Pager"), false,
                "CompanyName\tPhone\tFax\tMobile\tPager",
                "\"Acme Co\"\t+1 (555) 123-4567\t555.1\tm 2\tp-3");
            // Each phone cell keeps only its digits, so +1 (555) 123-4567 becomes 15551234567 and
            // p-3 becomes 3; the quotes round Acme Co are removed.
            Assert.Equal(new object[] { "Acme Co", "15551234567", "5551", "2", "3" }, table.Rows[0].ItemArray);
        }

        [Fact]
        public void RowsWithoutCompanyAreCountedAndLeftOut()
        {
            DataTable table = Need(List("CompanyName"), List(), false,
                "CompanyName\tCity", "\tOslo", "Acme\tRome", "\tBern");
            // Data.company is static; the two rows with a blank CompanyName are in it, and only
            // Acme reaches the table.
            Assert.Equal(2, Data.company.Count);
            Assert.Single(table.Rows);
            Assert.Equal("Acme", table.Rows[0][0]);
        }

        [Fact]
        public void OnlyMappedColumnsAreKeptAndBlanksAreMarked()
        {
            DataTable table = Need(List("CompanyName", "City"), List("EMail"), true,
                "CompanyName\tCity\tNotes\tEMail\tCategory",
                "Acme\tOslo\tnone\t\t");
            // Notes is not mapped and is dropped; the order is vendor names, then contact names,
            // then Category because the flag is true.
            Assert.Equal(new object[] { "CompanyName", "City", "EMail", "Category" },
                         new object[] { table.Columns[0].ColumnName, table.Columns[1].ColumnName, table.Columns[2].ColumnName, table.Columns[3].ColumnName });
            Assert.Equal(4, table.Columns.Count);
            Assert.Equal(new object[] { "Acme", "Oslo", " ", " " }, table.Rows[0].ItemArray);
        }
    }
}
