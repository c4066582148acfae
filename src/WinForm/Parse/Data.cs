/*
 * Turns parsed rows of cells into a DataTable and then reshapes it into the standard company and
 * contact fields for import. The constructor builds the raw table, taking column names from the
 * first row or naming them Column0, Column1 and so on. removeColumn drops raw columns,
 * renameColumns copies the table under the mapped field names, and createNeededTable builds the
 * output from that copy, so the calls must come in that order. Throughout, a single space " "
 * marks an empty cell. The static company list is rebuilt on each createNeededTable call.
 */
namespace WinForm.Parse {
    using System;
    using System.Collections;
    using System.Data;   
    
    internal class Data {
        /// <summary>
        /// Raw table built by the constructor and returned by Table. removeColumn edits it and
        /// renameColumns copies it.
        /// </summary>
        private DataTable dtTable;
        /// <summary>
        /// Copy of dtTable with the mapped column names, set by renameColumns. createNeededTable
        /// reads it, deletes rows from it and may add name columns to it, so renameColumns must run
        /// first.
        /// </summary>
        private DataTable dtTableTemp;
        private DataSet dsData;
        /// <summary>
        /// Output table of createNeededTable. Its columns start with the same names in the same
        /// order as dtTableTemp, so index j addresses the matching cell in both.
        /// </summary>
        private DataTable temp;
        /// <summary>
        /// Columns made by createColumn and added to the table by createTable.
        /// </summary>
        private DataColumn[] dcColumns;
        
        public static ArrayList error;
        /// <summary>
        /// Indexes into dtTableTemp of rows whose CompanyName is " ", taken after rows without a
        /// company are deleted. These rows are counted here but never copied to the output.
        /// </summary>
        public static ArrayList company;
        /// <summary>
        /// Standard target field names in a fixed order. createNeededTable folds Full Name into
        /// FirstName, MiddleName and LastName, and folds Address2 and Address3 into Address.
        /// </summary>
        public static ArrayList names = new ArrayList(new object[43] 
        {
            "CompanyName", //0
            "Address", //1
            "City", //2
            "State", //3
            "PostalCode", //4
            "Country", //5
            "MainBusinessLine", //6
            "MainFaxLine", //7
            "WWW", //8
            "CancellationPolicy", //9
            "Specialties", //10
            "Notes", //11
            "Tax", //12
            "Tip", //13
            "AvgPrice", //14
            "PerUnit", //15
            "System", //16
            "MyCompany", //17
            "FontName", //18
            "FontSize", //19
            "FontBold", //20
            "FontItalic", //21
            "FontColor", //22
            "ReportFooter", //23
            "Title", //24
            "FirstName",  //25 
            "MiddleName",  //26 
            "LastName",  //27 
            "Suffix",  //28 
            "Phone",  //29 
            "Fax",  //30 
            "Mobile",  //31 
            "Pager",  //32 
            "EMail",  //33 
            "JobTitle",  //34 
            "NickName",  //35 
            "ContactNotes",  //36 
            "ReportOrder",  //37 
            "ContactPic",  //38 
            "Full Name", //39
            "Address2", //40
            "Address3", //41
            "Category" //42
        }); 

        /// <summary>
        /// With first set, value[0] is the header row and is skipped as data. Otherwise value[0]
        /// only fixes the column count, and every row, value[0] included, becomes data. No row may
        /// have more cells than value[0], or the cell assignment throws.
        /// </summary>
        public Data(object[][] value,bool first)
        {
            createColumn(value[0], first);
                                        
            createTable();
            
            createData(value,first);

            dsData = new DataSet("Table");

            dsData.Tables.Add(dtTable);
        }
        
        /// <summary>
        /// With first set, the header texts become column names, and a repeated text gets its index
        /// appended: headers Name, Phone, Name give Name, Phone, Name2. Without it, the columns are
        /// named Column0, Column1 and so on. Every column holds object values.
        /// </summary>
        private void createColumn(object[] nameColumn, bool first)
        {
            if (first)
            {

                // Tracks the header texts already seen in this call.
                ArrayList seen = new ArrayList();

                dcColumns = new DataColumn[nameColumn.Length];
                for (int i = 0; i < nameColumn.Length; i++)
                {
                    dcColumns[i] = new DataColumn();
                    if (seen.Contains(nameColumn[i].ToString()))
                    {
                        dcColumns[i].ColumnName = nameColumn[i].ToString() + i.ToString();
                    }
                    else
                    { 
                        dcColumns[i].ColumnName = nameColumn[i].ToString();
                    }
                    dcColumns[i].DataType = typeof(object);
                    // The raw header text is recorded, not the suffixed name, so a third Name at
                    // index 5 would become Name5.
                    seen.Add(nameColumn[i].ToString());
                }
                return;

            }
            dcColumns = new DataColumn[nameColumn.Length];
            for (int i = 0; i < nameColumn.Length; i++)
            {
                dcColumns[i] = new DataColumn();
                dcColumns[i].ColumnName = "Column" + i.ToString();
                dcColumns[i].DataType = typeof(object);
            }
        }

        private void createTable()
        {
            dtTable = new DataTable("Temp Table");
            dtTable.Columns.AddRange(dcColumns);
        }
        
        private void createData(object[][] values,bool first)
        {
            // One leading row with every cell set to null goes in before the data rows.
            DataRow drLabels = dtTable.NewRow();
            for (int i = 0; i < values[0].Length; i++)
            {
                drLabels[i] = null;
            }
            dtTable.Rows.Add(drLabels);

            int x;

            // With first set, values[0] is the header and is skipped.
            if (first) x = 1;
            else x = 0;
            
            
            while (x < values.Length)
            {

                DataRow drData = dtTable.NewRow();
                // Cells are filled by position, each stored as its string form. A row shorter than
                // the header leaves its remaining cells at the DBNull default.
                for (int j = 0; j < values[x].Length; j++)
                {
                    // если нет строки (например битого графического изображения, то пишем в строку " ", чтобы не убрать столбец )
                    if (values[x][j] == null) values[x][j] = " ";
                    drData[j] = values[x][j].ToString();
                }
                dtTable.Rows.Add(drData);
                x++;
            }
        }

        public DataTable Table
        {
            get { return dtTable; } 
        }

        //return only numbers for lines with phone numbers
        private String Phone(String input)
        {
            // Keeps the characters 0 to 9 in order and drops everything else, so "+1 (555)
            // 123-4567" gives "15551234567". A value with no digits, such as the blank marker " ",
            // becomes an empty string.
            String output = "";
            
            for (int i = 0; i < input.Length; i++)
            {
                if (input[i].Equals('0') || input[i].Equals('1') || input[i].Equals('2') || input[i].Equals('3') || input[i].Equals('4') ||
                    input[i].Equals('5') || input[i].Equals('6') || input[i].Equals('7') || input[i].Equals('8') || input[i].Equals('9'))
                {
                    output += input[i].ToString();
                }
            }
            
            return output;
        }

        /// <summary>
        /// Acts on the raw table, so it only affects the result when called before renameColumns
        /// copies it. DataColumnCollection.Remove throws ArgumentException when no column has that
        /// name.
        /// </summary>
        public void removeColumn(String nameColumn)
        {
            dtTable.Columns.Remove(nameColumn);
        }


        /// <summary>
        /// name holds one target field name per column, by position, and the entry Select marks a
        /// column to drop. The list may be shorter than the column count, leaving the later columns
        /// with their raw names, but not longer. Apart from Select, the names must be unique, or
        /// the renaming throws DuplicateNameException.
        /// </summary>
        public void renameColumns(ArrayList name)
        {
            // Clone copies only the schema, so the rows are copied cell by cell below.
            dtTableTemp = dtTable.Clone();

            for (int i = 0; i < dtTable.Rows.Count; i++)
            {
                DataRow r = dtTableTemp.NewRow();
                for (int j = 0; j < dtTable.Columns.Count; j++)
                {
                    r[j] = dtTable.Rows[i][j];
                }
                dtTableTemp.Rows.Add(r);
            }
            // Every mapped column is first renamed to its index, so that the final renaming cannot
            // clash with a name another column still holds, such as when two columns named A and B
            // swap names.
            for(int i = 0;i<name.Count;i++)
            {
                dtTableTemp.Columns[i].ColumnName = i.ToString();
            }

            int n = name.Count;
            ArrayList remove = new ArrayList();
            for (int i = 0; i < n; i++)
            {
                // Each Select entry is made unique by its index, so Select at positions 2 and 4
                // becomes Select2 and Select4, and several columns can be dropped by name. This
                // changes the caller's list.
                if (name[i].Equals("Select"))
                {
                    name[i] = "Select" + i.ToString();
                    remove.Add("Select" + i.ToString());
                }
            }
            for (int i = 0; i < n; i++)
            {
                dtTableTemp.Columns[i].ColumnName = name[i].ToString();
            }
            for(int i=0;i<remove.Count;i++)
            {
                dtTableTemp.Columns.Remove(remove[i].ToString());
            }
        }

        /// <summary>
        /// Splits a full name at its spaces into first, middle and last parts, without the spaces,
        /// so "John Smith" gives "John", "", "Smith" and "John Paul Smith" gives "John", "Paul",
        /// "Smith". A name with no space is all first name. With more spaces, the middle name is
        /// everything between the first and the last space.
        /// </summary>
        private String[] addContact(String cont)
        {
            //massive for new contacts
            String[] newContact = new String[3];
            //massive for indexes of spaces
            int[] space = new int[3];  
            //number of spaces in the name
            int numberSpaces = 0;
            
            //count spaces and save their position
            for (int i = 0; i < cont.Length; i++)
            {
                if (cont[i].Equals(' '))
                {
                    // Only the first three space positions fit in the array. Later ones are
                    // dropped by the catch but still counted.
                    try { space[numberSpaces] = i; }
                    catch {}
                    numberSpaces++;
                }
            }

            //no spaces - only first Name
            if (numberSpaces == 0)
            {
                newContact[0] = cont;
                newContact[1] = "";
                newContact[2] = "";
            }
            
            //1 space - First Name, Last Name
            if (numberSpaces == 1)
            {
                newContact[0] = cont.Substring(0,space[0]);
                newContact[1] = "";
                newContact[2] = cont.Substring(space[0] + 1,cont.Length - space[0] - 1);
            }
            
            //2 or more spaces - First Name, Middle Name, Last Name
            if (numberSpaces >= 2)
            {
                space[1] = cont.LastIndexOf(' ');
                newContact[0] = cont.Substring(0, space[0]);
                newContact[1] = cont.Substring(space[0] + 1, space[1] - space[0] - 1);
                newContact[2] = cont.Substring(space[1] + 1, cont.Length - space[1] - 1);
            }

            return newContact;
        }

        /// <summary>
        /// Each flag says whether dtTableTemp already has that column. A missing name column is
        /// appended to dtTableTemp and temp together, which keeps their columns at the same
        /// indexes. After the first call both tables have all three columns, so later calls add
        /// nothing.
        /// </summary>
        private void addColumn(Boolean FirstName, Boolean LastName, Boolean MiddleName)
        {
            if (!FirstName)
            {
                dtTableTemp.Columns.Add("FirstName");
                temp.Columns.Add("FirstName");

            }
            if (!LastName)
            {
                dtTableTemp.Columns.Add("LastName");
                temp.Columns.Add("LastName");
            }
            if (!MiddleName)
            {
                dtTableTemp.Columns.Add("MiddleName");
                temp.Columns.Add("MiddleName");
            }
        }

        /// <summary>
        /// Builds the output from dtTableTemp. v may be null, but c may not, and categories adds
        /// Category. Only the columns they name are kept, plus the name columns when a Full Name
        /// was split. Every empty cell in the result is " ".
        /// </summary>
        public DataTable  createNeededTable(ArrayList v, ArrayList c, Boolean categories)
        {
            temp = new DataTable("NeedTable");

            // The output columns copy only the names and all hold object values.
            DataColumn[] dcColumnTemp = new DataColumn[dtTableTemp.Columns.Count];

            for (int i = 0; i < dtTableTemp.Columns.Count; i++)
            {
                dcColumnTemp[i] = new DataColumn();
                dcColumnTemp[i].ColumnName = dtTableTemp.Columns[i].ColumnName;
                dcColumnTemp[i].DataType = typeof(object);
            }
       
            temp.Columns.AddRange(dcColumnTemp);
            error = new ArrayList();

    
            Boolean fullname = false;
            company = new ArrayList();
            // Rows whose CompanyName is DBNull or exactly z are deleted first. i steps back after
            // each delete, because the next row moves into index i. Without a CompanyName column
            // nothing is deleted.
            for (int i = 0; i < dtTableTemp.Rows.Count; i++)
            {
                if (dtTableTemp.Columns.Contains("CompanyName"))
                {
                    if ((dtTableTemp.Rows[i]["CompanyName"] == System.DBNull.Value) || (dtTableTemp.Rows[i]["CompanyName"].ToString().Equals("z")))
                    {
                        dtTableTemp.Rows.Remove(dtTableTemp.Rows[i]);
                        i--;
                    }
                }
            }

            // Each row goes to at most one of the four branches below. All of them need a
            // CompanyName column and a company that is not " ", so a table without that column
            // yields no rows.
            for (int i = 0; i < dtTableTemp.Rows.Count; i++)
            {
                    if (dtTableTemp.Columns.Contains("CompanyName") && dtTableTemp.Rows[i]["CompanyName"].ToString().Equals(" "))
                    {
                            company.Add(i);
                    }

                    else if (
                       (dtTableTemp.Columns.Contains("CompanyName")) &&
                       (dtTableTemp.Rows[i]["CompanyName"].ToString().Length > 3) &&
                       (dtTableTemp.Rows[i]["CompanyName"].ToString().Substring(0, 1).Equals("\""))
                       )
                    {
                        // A company longer than three characters that starts with a double quote
                        // loses its first and last characters, so a quoted Acme Co of nine
                        // characters becomes Acme Co. The last character is dropped whether or not
                        // it is a quote.
                        dtTableTemp.Rows[i]["CompanyName"] = dtTableTemp.Rows[i]["CompanyName"].ToString().Substring(1, dtTableTemp.Rows[i]["CompanyName"].ToString().Length-2);
                    }
                   
                    
                    // Full Name branch, taken when both the Full Name and the company cells are
                    // not " ". It sets fullname for the rest of the call, so later rows skip the
                    // FirstName and LastName branches, and those without a full name go to the
                    // company-only branch.
                    if (dtTableTemp.Columns.Contains("CompanyName") && dtTableTemp.Columns.Contains("Full Name") && !dtTableTemp.Rows[i]["Full Name"].ToString().Equals(" ") && !dtTableTemp.Rows[i]["CompanyName"].ToString().Equals(" "))
                    {
                        fullname = true;
                        // Must run before temp.NewRow, so that the new row already has the name
                        // columns written below.
                        addColumn(dtTableTemp.Columns.Contains("FirstName"), dtTableTemp.Columns.Contains("LastName"), dtTableTemp.Columns.Contains("MiddleName"));
                                                
                        DataRow newRow = temp.NewRow();
                        for (int j = 0; j < temp.Columns.Count; j++)
                        {
                            if (temp.Columns[j].ColumnName == "Phone" || temp.Columns[j].ColumnName == "Mobile" || temp.Columns[j].ColumnName == "Fax" || temp.Columns[j].ColumnName == "Pager")
                            {
                                newRow[j] = Phone(dtTableTemp.Rows[i][j].ToString());
                            }
                            else if (temp.Columns[j].ColumnName == "Address")
                            {
                                // Address is copied first and Address2 and Address3 are then
                                // appended to it. This needs the Address column to come before
                                // them, since a later Address column would overwrite the joined
                                // text.
                                newRow[j] = dtTableTemp.Rows[i][j];
                            }
                            else if ((temp.Columns[j].ColumnName == "Address2") && temp.Columns.Contains("Address") && !(dtTableTemp.Rows[i][j].ToString().Equals(" ")))
                            {
                                // Joins with a newline when Address already holds text, so 12 Main
                                // St and Suite 4 give "12 Main St\nSuite 4". A blank or DBNull
                                // Address is replaced instead. An Address2 of " ", or one without an
                                // Address column, falls through to the last branch and is copied
                                // into its own column.
                                if (!newRow["Address"].ToString().Equals(" ") && (newRow["Address"] != System.DBNull.Value))
                                {
                                    newRow["Address"] = newRow["Address"].ToString() + '\n' + dtTableTemp.Rows[i][j];
                                }
                                else newRow["Address"] = dtTableTemp.Rows[i][j];
                            }
                            else if ((temp.Columns[j].ColumnName == "Address3") && temp.Columns.Contains("Address") && !(dtTableTemp.Rows[i][j].ToString().Equals(" ")))
                            {
                                if (!newRow["Address"].ToString().Equals(" ") && (newRow["Address"] != System.DBNull.Value))
                                {
                                    newRow["Address"] = newRow["Address"].ToString() + '\n' + dtTableTemp.Rows[i][j];
                                }
                                else newRow["Address"] = dtTableTemp.Rows[i][j];
                            }
                            else if (temp.Columns[j].ColumnName == "Full Name" && !dtTableTemp.Rows[i][j].ToString().Equals(" "))
                            {
                                // addContact runs once for each part. The parts go into the name
                                // columns that addColumn made sure exist.
                                newRow["FirstName"] = addContact(dtTableTemp.Rows[i][j].ToString())[0];
                                newRow["MiddleName"] = addContact(dtTableTemp.Rows[i][j].ToString())[1];
                                newRow["LastName"] = addContact(dtTableTemp.Rows[i][j].ToString())[2];

                                // A part the split leaves empty is taken from the row's own
                                // FirstName, MiddleName or LastName cell unless that cell is " ".
                                // A Full Name of Jane with a LastName cell of Doe gives FirstName
                                // Jane and LastName Doe.
                                if (temp.Columns.Contains("FirstName"))
                                {
                                    if ((newRow["FirstName"] == System.DBNull.Value)||newRow["FirstName"].ToString().Equals(""))
                                    {
                                        if (!dtTableTemp.Rows[i]["FirstName"].Equals(" "))
                                        {
                                            newRow["FirstName"] = dtTableTemp.Rows[i]["FirstName"];
                                        }
                                    }
                                }
                                
                                if (temp.Columns.Contains("MiddleName"))
                                {
                                    if ((newRow["MiddleName"] == System.DBNull.Value)||newRow["MiddleName"].ToString().Equals(""))
                                    {
                                        if (!dtTableTemp.Rows[i]["MiddleName"].Equals(" "))
                                        {
                                            newRow["MiddleName"] = dtTableTemp.Rows[i]["MiddleName"];
                                        }
                                    }
                                }

                                if (temp.Columns.Contains("LastName"))
                                {
                                    if ((newRow["LastName"] == System.DBNull.Value || newRow["LastName"].ToString().Equals("")) && !dtTableTemp.Rows[i]["LastName"].Equals(" "))
                                    {
                                        newRow["LastName"] = dtTableTemp.Rows[i]["LastName"];
                                    }
                                }
                            }
                            else if (!(temp.Columns[j].ColumnName == "FirstName") &&
                                     !(temp.Columns[j].ColumnName == "LastName") &&
                                     !(temp.Columns[j].ColumnName == "MiddleName") &&
                                     !(temp.Columns[j].ColumnName == "Full Name"))
                            {
                                // Every other column is copied unchanged. The name columns are set
                                // only from the split above, and Full Name stays DBNull.
                                newRow[j] = dtTableTemp.Rows[i][j];
                            }
                        }

                        temp.Rows.Add(newRow);
                    }
                    else if (!fullname &&
                            dtTableTemp.Columns.Contains("FirstName") && dtTableTemp.Columns.Contains("CompanyName") &&
                            !dtTableTemp.Rows[i]["FirstName"].ToString().Equals(" ") && !dtTableTemp.Rows[i]["CompanyName"].ToString().Equals(" "))
                    {
                        // FirstName branch, used while no Full Name row has been seen and the row
                        // has a first name and a company that are not " ". It joins addresses and
                        // keeps only digits in the phone columns as above, but copies the names as
                        // they stand.
                        DataRow newRow = temp.NewRow();
                                                
                        for (int j = 0; j < temp.Columns.Count; j++)
                        {
                            if (temp.Columns[j].ColumnName == "Address")
                            {
                                newRow[j] = dtTableTemp.Rows[i][j];
                            }
                            else if ((temp.Columns[j].ColumnName == "Address2") && temp.Columns.Contains("Address") && !(dtTableTemp.Rows[i][j].ToString().Equals(" ")))
                            {
                                if (!newRow["Address"].ToString().Equals(" ") && (newRow["Address"] != System.DBNull.Value))
                                {
                                    newRow["Address"] = newRow["Address"].ToString() + '\n' + dtTableTemp.Rows[i][j];
                                }
                                else newRow["Address"] = dtTableTemp.Rows[i][j];
                            }
                            else if ((temp.Columns[j].ColumnName == "Address3") && temp.Columns.Contains("Address") && !(dtTableTemp.Rows[i][j].ToString().Equals(" ")))
                            {
                                if (!newRow["Address"].ToString().Equals(" ") && (newRow["Address"] != System.DBNull.Value))
                                {
                                    newRow["Address"] = newRow["Address"].ToString() + '\n' + dtTableTemp.Rows[i][j];
                                }
                                else newRow["Address"] = dtTableTemp.Rows[i][j];
                            }
                            else if (!(temp.Columns[j].ColumnName.Equals("Phone")) &&
                                    !(temp.Columns[j].ColumnName.Equals("Mobile")) &&
                                    !(temp.Columns[j].ColumnName.Equals("Fax")) &&
                                    !(temp.Columns[j].ColumnName.Equals("Pager")))
                            {
                                newRow[j] = dtTableTemp.Rows[i][j];
                            }
                            else
                            {
                                newRow[j] = Phone(dtTableTemp.Rows[i][j].ToString());
                            }
                        }

                        temp.Rows.Add(newRow);
                    }
                    else if (!fullname &&
                            dtTableTemp.Columns.Contains("LastName") && dtTableTemp.Columns.Contains("CompanyName") &&
                            !dtTableTemp.Rows[i]["LastName"].ToString().Equals(" ") && !dtTableTemp.Rows[i]["CompanyName"].ToString().Equals(" "))
                    {
                        // The LastName branch and the company-only branch below join Address2 and
                        // Address3 onto Address as the branches above do.
                        DataRow newRow = temp.NewRow();
                        
                        for (int j = 0; j < temp.Columns.Count; j++)
                        {
                            if (temp.Columns[j].ColumnName == "Address")
                            {
                                newRow[j] = dtTableTemp.Rows[i][j];
                            }
                            else if ((temp.Columns[j].ColumnName == "Address2") && temp.Columns.Contains("Address") && !(dtTableTemp.Rows[i][j].ToString().Equals(" ")))
                            {
                                newRow["Address"] = (newRow["Address"] == System.DBNull.Value || newRow["Address"].ToString().Equals(" ")) ? dtTableTemp.Rows[i][j] : newRow["Address"].ToString() + '\n' + dtTableTemp.Rows[i][j];
                            }
                            else if ((temp.Columns[j].ColumnName == "Address3") && temp.Columns.Contains("Address") && !(dtTableTemp.Rows[i][j].ToString().Equals(" ")))
                            {
                                newRow["Address"] = (newRow["Address"] == System.DBNull.Value || newRow["Address"].ToString().Equals(" ")) ? dtTableTemp.Rows[i][j] : newRow["Address"].ToString() + '\n' + dtTableTemp.Rows[i][j];
                            }
                            else if (!(temp.Columns[j].ColumnName.Equals("Phone")) &&
                                    !(temp.Columns[j].ColumnName.Equals("Mobile")) &&
                                    !(temp.Columns[j].ColumnName.Equals("Fax")) &&
                                    !(temp.Columns[j].ColumnName.Equals("Pager")))
                            {
                                newRow[j] = dtTableTemp.Rows[i][j];
                            }
                            else
                            {
                                newRow[j] = Phone(dtTableTemp.Rows[i][j].ToString());
                            }
                        }

                        temp.Rows.Add(newRow);
                    }
                    else if (dtTableTemp.Columns.Contains("CompanyName") &&  !dtTableTemp.Rows[i]["CompanyName"].ToString().Equals(" "))
                    {
                        DataRow newRow = temp.NewRow();

                        for (int j = 0; j < temp.Columns.Count; j++)
                        {
                            if (temp.Columns[j].ColumnName == "Address")
                            {
                                newRow[j] = dtTableTemp.Rows[i][j];
                            }
                            else if ((temp.Columns[j].ColumnName == "Address2") && temp.Columns.Contains("Address") && !(dtTableTemp.Rows[i][j].ToString().Equals(" ")))
                            {
                                newRow["Address"] = (newRow["Address"] == System.DBNull.Value || newRow["Address"].ToString().Equals(" ")) ? dtTableTemp.Rows[i][j] : newRow["Address"].ToString() + '\n' + dtTableTemp.Rows[i][j];
                            }
                            else if ((temp.Columns[j].ColumnName == "Address3") && temp.Columns.Contains("Address") && !(dtTableTemp.Rows[i][j].ToString().Equals(" ")))
                            {
                                newRow["Address"] = (newRow["Address"] == System.DBNull.Value || newRow["Address"].ToString().Equals(" ")) ? dtTableTemp.Rows[i][j] : newRow["Address"].ToString() + '\n' + dtTableTemp.Rows[i][j];
                            }
                            else if (!(temp.Columns[j].ColumnName.Equals("Phone")) &&
                                    !(temp.Columns[j].ColumnName.Equals("Mobile")) &&
                                    !(temp.Columns[j].ColumnName.Equals("Fax")) &&
                                    !(temp.Columns[j].ColumnName.Equals("Pager")))
                            {
                                newRow[j] = dtTableTemp.Rows[i][j];
                            }
                            else
                            {
                                newRow[j] = Phone(dtTableTemp.Rows[i][j].ToString());
                            }
                        }
                       
                        temp.Rows.Add(newRow);
                    }
            }
            // The kept columns are v and c joined, Category when categories is set, and the three
            // name columns when any row used Full Name. With v of CompanyName and Phone and c of
            // City, only those three columns stay. AddRange throws on a null c.
            ArrayList needColumn = new ArrayList();
            if (v != null)
            {
                needColumn.AddRange(v);
            }
            needColumn.AddRange(c);
            if (categories)
            {
                needColumn.Add("Category");
            }
            
            if (fullname)
            {
                if (!needColumn.Contains("FirstName"))
                {
                    needColumn.Add("FirstName");
                }
                if (!needColumn.Contains("LastName"))
                {
                    needColumn.Add("LastName");
                }
                if (!needColumn.Contains("MiddleName"))
                {
                    needColumn.Add("MiddleName");
                }

            }
            // Names are collected first and removed after the loop, because removing columns while
            // iterating would shift the indexes.
            ArrayList removeColumn = new ArrayList();
            for (int i = 0; i < temp.Columns.Count; i++)
            {
                if (!needColumn.Contains(temp.Columns[i].ColumnName))
                {
                    removeColumn.Add(temp.Columns[i].ColumnName);
                }
            }

            foreach(String c1 in removeColumn)
            {
                temp.Columns.Remove(c1);
            }
                        
            // Cells never written, such as Full Name or a joined Address2, are still DBNull and
            // become the blank marker " " here.
            for (int i = 0; i < temp.Rows.Count; i++)
            {
                for (int j = 0; j < temp.Columns.Count; j++)
                {
                    if (temp.Rows[i][j] == System.DBNull.Value)
                    {
                        temp.Rows[i][j] = " ";
                    }
                }
            }
           

            return temp;

        }
    }
}
