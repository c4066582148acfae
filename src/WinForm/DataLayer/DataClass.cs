/*
 * Writes the import table to the database through SqlClient. The constructor opens the connection
 * named Vendors in App.config, attaching the database file whose path RegHelp.GetSetting returns,
 * and fills Data with the column layout of Vendors and Contacts and the rows of Categories; when
 * the server can't be reached, Data stays without tables. insert runs on its own thread and counts
 * every row it writes in the static record, which MainForm's timer reads for the progress bar.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using ImportVendorDataUtility;

namespace WinForm.DataLayer
{
    internal class DataClass
    {
        public static int record;//rows written by the running insert
        private SqlConnection connection;
        private DataSet data = new DataSet("Data");
        private DataTable dataT;//table to insert, built by Data.createNeededTable

        public DataClass()
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(
                ConfigurationManager.ConnectionStrings["Vendors"].ConnectionString);
            string path = RegHelp.GetSetting("Options", "DefaultDataPath", "");
            if (path != null && path != "")
            {
                builder.AttachDBFilename = path;
            }
            this.connection = new SqlConnection(builder.ConnectionString);
            try
            {
                this.connection.Open();
                this.fill("Vendors", "SELECT * FROM Vendors WHERE 1 = 0");
                this.fill("Contacts", "SELECT * FROM Contacts WHERE 1 = 0");
                this.fill("Categories", "SELECT * FROM Categories");
            }
            catch (SqlException)
            {
                this.data.Tables.Clear();
            }
        }

        private void fill(string table, string select)
        {
            new SqlDataAdapter(select, this.connection).Fill(this.data, table);
        }

        public DataSet Data
        {
            get { return this.data; }
        }

        public DataTable DataT
        {
            get { return this.dataT; }
            set { this.dataT = value; }
        }

        public ArrayList returnNameVendors(ArrayList headers)
        {
            return this.returnNames(headers, "Vendors");
        }

        public ArrayList returnNameContacts(ArrayList headers)
        {
            return this.returnNames(headers, "Contacts");
        }

        /// <summary>
        /// The mapped names, in order, that are columns of the table; the key columns never are
        /// mapped names.
        /// </summary>
        private ArrayList returnNames(ArrayList headers, string table)
        {
            ArrayList names = new ArrayList();
            foreach (object name in headers)
            {
                if (this.data.Tables[table].Columns.Contains(name.ToString()))
                {
                    names.Add(name.ToString());
                }
            }
            return names;
        }

        /// <summary>
        /// Each row of DataT becomes a vendor; a contact of that vendor when any contact cell is
        /// not blank; and a link to its category, which is inserted first when Categories lacks it.
        /// </summary>
        public void insert()
        {
            record = 0;
            ArrayList vendors = new ArrayList();
            ArrayList contacts = new ArrayList();
            foreach (DataColumn column in this.dataT.Columns)
            {
                if (this.data.Tables["Vendors"].Columns.Contains(column.ColumnName))
                    vendors.Add(column.ColumnName);
                else if (this.data.Tables["Contacts"].Columns.Contains(column.ColumnName))
                    contacts.Add(column.ColumnName);
            }
            foreach (DataRow row in this.dataT.Rows)
            {
                int vendorID = this.insertRow("Vendors", vendors, row, null);
                bool contact = false;
                foreach (string column in contacts)
                {
                    if (!this.blank(row[column])) contact = true;
                }
                if (contact)
                {
                    this.insertRow("Contacts", contacts, row, vendorID);
                }
                if (this.dataT.Columns.Contains("Category") && !this.blank(row["Category"]))
                {
                    int categoryID = this.category(row["Category"].ToString());
                    this.insertRow("VendorCategories", new ArrayList(new string[] { "CategoryID" }),
                                   new object[] { categoryID }, vendorID);
                }
            }
            this.connection.Close();
        }

        /// <summary>
        /// The key of the category in Data's Categories, which is inserted there and in the
        /// database when it is new.
        /// </summary>
        private int category(string name)
        {
            DataTable categories = this.data.Tables["Categories"];
            foreach (DataRow row in categories.Rows)
            {
                if (row["Category"].ToString() == name)
                {
                    return Convert.ToInt32(row["CategoryID"]);
                }
            }
            int categoryID = this.insertRow("Categories", new ArrayList(new string[] { "Category" }),
                                            new object[] { name }, null);
            categories.Rows.Add(categoryID, name);
            return categoryID;
        }

        private int insertRow(string table, ArrayList columns, DataRow row, object vendorID)
        {
            object[] values = new object[columns.Count];
            for (int i = 0; i < columns.Count; i++)
            {
                values[i] = row[columns[i].ToString()];
            }
            return this.insertRow(table, columns, values, vendorID);
        }

        /// <summary>
        /// Inserts one row, with VendorID when it is given, writes the blank marker as NULL and
        /// returns the new key.
        /// </summary>
        private int insertRow(string table, ArrayList columns, object[] values, object vendorID)
        {
            SqlCommand command = new SqlCommand("", this.connection);
            ArrayList names = new ArrayList();
            ArrayList parameters = new ArrayList();
            if (vendorID != null)
            {
                names.Add("[VendorID]");
                parameters.Add("@VendorID");
                command.Parameters.AddWithValue("@VendorID", vendorID);
            }
            for (int i = 0; i < columns.Count; i++)
            {
                names.Add("[" + columns[i] + "]");
                parameters.Add("@p" + i.ToString());
                command.Parameters.AddWithValue("@p" + i.ToString(), this.blank(values[i]) ? DBNull.Value : values[i]);
            }
            command.CommandText = "INSERT INTO " + table + " (" + String.Join(", ", (string[])names.ToArray(typeof(string))) +
                ") VALUES (" + String.Join(", ", (string[])parameters.ToArray(typeof(string))) + "); SELECT SCOPE_IDENTITY()";
            object id = command.ExecuteScalar();
            record++;
            return id == DBNull.Value ? 0 : Convert.ToInt32(id);
        }

        private bool blank(object value)
        {
            return value == DBNull.Value || value.ToString().Trim() == "";
        }
    }
}
