/*
 * Runs DataClass against the database that the Vendors connection string names. One test imports a
 * small tab-separated file through Parse, Data and DataClass.insert, then reads the rows back over
 * its own connection. The other test builds DataClass where the server can't be reached and
 * expects Data to have no tables. Query runs parameterised SQL and returns the result as a
 * DataTable.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using WinForm.DataLayer;
using WinForm.Parse;
using Xunit;

namespace WinForm.Tests
{
    // Needs the SQL Server stand-in at the address of this project's App.config (test.sh starts it).
    public class ImportTests
    {
        [Fact]
        public void ImportWritesVendorsContactsAndCategories()
        {
            // A new category name each run, so that the first row inserts it and the second finds it.
            string food = "Food " + Guid.NewGuid().ToString("N");
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, new string[] {
                "CompanyName\tFull Name\tPhone\tCategory",
                "O'Brien Catering\tJohn Smith\t(555) 123-4567\t" + food,
                "Blue Hall\t\t\t" + food,
                "\tJane Doe\t555\tMusic" });
            WinForm.Parse.Parse parse = new WinForm.Parse.Parse(path);
            parse.createText('\t');
            Data data = new Data(parse.Text, true);
            DataClass dcClass = new DataClass();
            ArrayList headers = new ArrayList(new string[] { "CompanyName", "Full Name", "Phone", "Category" });
            data.renameColumns(headers);
            dcClass.DataT = data.createNeededTable(dcClass.returnNameVendors(headers),
                                                   dcClass.returnNameContacts(headers), true);
            dcClass.insert();

            // The six writes are O'Brien's vendor, contact, new category and link, then Blue
            // Hall's vendor and link. Blue Hall gets no contact because every one of its contact
            // cells is blank, and Jane Doe's row has no company.
            Assert.Equal(6, DataClass.record);
            Assert.Single(Data.company);
            using (SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings["Vendors"].ConnectionString))
            {
                connection.Open();
                // Ordering by VendorID descending puts this run's two rows first, Blue Hall being
                // written last, ahead of any rows left by earlier runs.
                DataTable vendors = Query(connection, "SELECT v.VendorID, v.CompanyName, c.FirstName, c.MiddleName, c.LastName, c.Phone, g.Category " +
                    "FROM Vendors v LEFT JOIN Contacts c ON c.VendorID = v.VendorID " +
                    "JOIN VendorCategories vc ON vc.VendorID = v.VendorID JOIN Categories g ON g.CategoryID = vc.CategoryID " +
                    "WHERE v.CompanyName IN (@a, @b) ORDER BY v.VendorID DESC", "O'Brien Catering", "Blue Hall");
                DataRow hall = vendors.Rows[0], brien = vendors.Rows[1];
                Assert.Equal("Blue Hall", hall["CompanyName"]);
                // The LEFT JOIN keeps Blue Hall although it has no contact, so FirstName comes
                // back as DBNull.
                Assert.Equal(DBNull.Value, hall["FirstName"]);
                Assert.Equal("O'Brien Catering", brien["CompanyName"]);
                // The name is split, the blank middle name is stored as NULL, the phone keeps only
                // its digits and the apostrophe in O'Brien passes through the parameters intact.
                Assert.Equal(new object[] { "John", DBNull.Value, "Smith", "5551234567", food },
                             new object[] { brien["FirstName"], brien["MiddleName"], brien["LastName"], brien["Phone"], brien["Category"] });
                Assert.Equal(food, hall["Category"]);
                // There is exactly one Categories row because the second row found the name in
                // Data's Categories instead of inserting it again.
                Assert.Equal(1L, Convert.ToInt64(Query(connection, "SELECT COUNT(*) FROM Categories WHERE Category = @a", food).Rows[0][0]));
                // The row without a company was never written.
                Assert.Equal(0L, Convert.ToInt64(Query(connection, "SELECT COUNT(*) FROM Vendors WHERE CompanyName IS NULL OR CompanyName = @a", " ").Rows[0][0]));
            }
        }

        private static DataTable Query(SqlConnection connection, string sql, params string[] values)
        {
            SqlCommand command = new SqlCommand(sql, connection);
            for (int i = 0; i < values.Length; i++)
            {
                // Parameters are named @a, @b and so on, by position in values.
                command.Parameters.AddWithValue("@" + (char)('a' + i), values[i]);
            }
            DataTable table = new DataTable();
            new SqlDataAdapter(command).Fill(table);
            return table;
        }

        [Fact]
        public void NoServerLeavesDataWithoutTables()
        {
            string config = Path.GetTempFileName();
            // The copied config differs only in the server address, so the connection fails and
            // the constructor's catch clears Data.
            File.WriteAllText(config, File.ReadAllText(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile)
                .Replace("127.0.0.1,14330", "127.0.0.1,1"));
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
            setup.ConfigurationFile = config;
            // ConfigurationManager reads the configuration file of the current AppDomain, so the
            // constructor has to run in a new domain set up with the copied file.
            AppDomain domain = AppDomain.CreateDomain("NoServer", null, setup);
            try
            {
                // TableCount derives from MarshalByRefObject, so this is a proxy and Count runs
                // inside the new domain.
                TableCount count = (TableCount)domain.CreateInstanceAndUnwrap(typeof(TableCount).Assembly.FullName, typeof(TableCount).FullName);
                Assert.Equal(0, count.Count());
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        public class TableCount : MarshalByRefObject
        {
            public int Count()
            {
                return new DataClass().Data.Tables.Count;
            }
        }
    }
}
