/*
 * Reads and sets MainForm's private fields by name through reflection, and invokes its private
 * handlers with the test as sender. Each test loads a file through btnLoad_Click. It then checks
 * the grid, the combo boxes that hold each column's mapping, or the file written by
 * sfdSave_FileOk. The assembly turns off xUnit's parallel runs, so only one form is open at a
 * time.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WinForm.Tests
{
    // Drives MainForm's own handlers, as its buttons and dialogs call them, in a window under X.
    public class WindowTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts from its own form, which
        /// Dispose releases.
        /// </summary>
        private MainForm form = new MainForm();

        public WindowTests()
        {
            this.form.Show();
        }

        public void Dispose()
        {
            this.form.Dispose();
        }

        private T Get<T>(string name)
        {
            // GetField returns null for an unknown name, so a renamed field fails here with
            // NullReferenceException.
            return (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this.form);
        }

        private void Call(string handler, EventArgs e)
        {
            typeof(MainForm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this.form, new object[] { this, e });
        }

        private DataGridView Grid
        {
            get { return Get<DataGridView>("dgvTables"); }
        }

        private ComboBox Combo(int i)
        {
            // cbBoxes holds one combo per grid column, indexed like the columns.
            return Get<ComboBox[]>("cbBoxes")[i];
        }

        // Types the path into the file box, picks the separator and loads.
        private void Load(string radio, bool first, string text)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, text);
            Get<TextBox>("txtbFileName").Text = path;
            Get<RadioButton>(radio).Checked = true;
            Get<CheckBox>("chkbFirstColumn").Checked = first;
            Call("btnLoad_Click", EventArgs.Empty);
        }

        private void LoadVendors()
        {
            // Three data lines load as four rows, row 0 being left for the mapping.
            Load("rbtnTab", true, "Company\tPhone\tTown\nBeta\t2\tOslo\nAcme\t1\tRome\nCore\t3\tBern\n");
        }

        [Fact]
        public void StartShowsTitleAndIcon()
        {
            Assert.Equal("Vendor Import Utility", this.form.Text);
            Assert.Equal(16, this.form.Icon.Width);
        }

        [Fact]
        public void BrowseShowsChosenPath()
        {
            Get<OpenFileDialog>("opnfDialog").FileName = "/tmp/vendors.txt";
            Call("opnfDialog_FileOk", new CancelEventArgs());
            Assert.Equal("/tmp/vendors.txt", Get<TextBox>("txtbFileName").Text);
        }

        [Fact]
        public void LoadSplitsBySeparatorWithOrWithoutHeader()
        {
            LoadVendors();
            // Rows[2] is Acme, the second data line, because row 0 carries the ColumnName header
            // and no data; combo 2 starts on Select.
            Assert.Equal("Town", Grid.Columns[2].HeaderText);
            Assert.Equal(4, ((DataTable)Grid.DataSource).Rows.Count);
            Assert.Equal("Rome", Grid.Rows[2].Cells[2].Value);
            Assert.Equal("ColumnName", Grid.Rows[0].HeaderCell.Value);
            Assert.Equal("Select", Combo(2).Text);
            Assert.Equal(43, Combo(2).Items.Count);

            Load("rbtnSemicolon", false, "Acme;Rome\n");
            // Without a header the single line lands in row 1.
            Assert.Equal("Column1", Grid.Columns[1].HeaderText);
            Assert.Equal("Rome", Grid.Rows[1].Cells[1].Value);

            Get<TextBox>("txtbCustom").Text = "|";
            Load("rbtnCustom", true, "Company|Town\nAcme|Rome\n");
            // The separator comes from txtbCustom, and two columns give two combos.
            Assert.Equal(2, Get<ComboBox[]>("cbBoxes").Length);
            Assert.Equal("Rome", Grid.Rows[1].Cells["Town"].Value);
        }

        [Fact]
        public void MappedNameLeavesOtherCombosAndComesBack()
        {
            LoadVendors();
            Combo(0).SelectedItem = "CompanyName";
            Combo(2).SelectedItem = "City";
            // A name chosen in one combo leaves the item lists of the others; replacing City with
            // State puts City back everywhere and takes State out.
            Assert.Equal("CompanyName", Combo(0).Text);
            Assert.DoesNotContain("City", Combo(1).Items.Cast<object>());
            Assert.DoesNotContain("CompanyName", Combo(2).Items.Cast<object>());
            Combo(2).SelectedItem = "State";
            Assert.Contains("City", Combo(0).Items.Cast<object>());
            Assert.DoesNotContain("State", Combo(1).Items.Cast<object>());
        }

        [Fact]
        public void DeleteRowRemovesCurrentRow()
        {
            LoadVendors();
            // The current cell picks the row: row 2 is Acme, so Core moves up to index 2.
            Grid.CurrentCell = Grid.Rows[2].Cells[0];
            Call("btnDeleteRow_Click", EventArgs.Empty);
            DataTable table = (DataTable)Grid.DataSource;
            Assert.Equal(3, table.Rows.Count);
            Assert.Equal("Core", table.Rows[2][0]);
        }

        [Fact]
        public void DeleteColumnKeepsOtherMappings()
        {
            LoadVendors();
            Combo(0).SelectedItem = "CompanyName";
            // Country is chosen and then replaced by City, so Country is free again.
            Combo(2).SelectedItem = "Country";
            Combo(2).SelectedItem = "City";
            Grid.CurrentCell = Grid.Rows[1].Cells[1];
            // Deleting Phone, the current cell's column, shifts Town and the City combo to index 1
            // and keeps both mappings, and the lists still update afterwards.
            Call("btnDeleteColumn_Click", EventArgs.Empty);
            Assert.Equal(2, ((DataTable)Grid.DataSource).Columns.Count);
            Assert.Equal("Town", Grid.Columns[1].HeaderText);
            Assert.Equal(new object[] { "CompanyName", "City" }, new object[] { Combo(0).Text, Combo(1).Text });
            Combo(0).SelectedItem = "State";
            Assert.DoesNotContain("State", Combo(1).Items.Cast<object>());
            Assert.Contains("Country", Combo(1).Items.Cast<object>());
        }

        [Fact]
        public void SaveGridWritesMappedHeaderAndRows()
        {
            Get<TextBox>("txtbCustom").Text = "|";
            Load("rbtnCustom", true, "Company|Town\nAcme|Rome\n");
            Combo(0).SelectedItem = "CompanyName";
            string path = Path.GetTempFileName();
            Get<SaveFileDialog>("sfdSave").FileName = path;
            Call("sfdSave_FileOk", new CancelEventArgs());
            // The header line joins the combo texts with the separator and ends with
            // Environment.NewLine, while rows end with \n; the empty row 0 and a last empty row
            // are each written as a bare separator.
            Assert.Equal("CompanyName|Select" + Environment.NewLine + "|\nAcme|Rome\n|\n", File.ReadAllText(path));
        }

        [Fact]
        public void SortKeepsRowZeroFirst()
        {
            LoadVendors();
            // Sorting leaves row 0 on top in either direction; row headers number the data rows,
            // so the third one shows 3.
            Grid.Sort(Grid.Columns[0], ListSortDirection.Ascending);
            Assert.Equal("ColumnName", Grid.Rows[0].HeaderCell.Value);
            Assert.Equal(new object[] { "Acme", "Beta", "Core" },
                         new object[] { Grid.Rows[1].Cells[0].Value, Grid.Rows[2].Cells[0].Value, Grid.Rows[3].Cells[0].Value });
            Assert.Equal("3", Grid.Rows[3].HeaderCell.Value);

            // Ascending by another column keeps every row.
            Grid.Sort(Grid.Columns[2], ListSortDirection.Ascending);
            Assert.Equal(4, ((DataTable)Grid.DataSource).Rows.Count);
            // By Town, Bern sorts first, so Core's row comes first.
            Assert.Equal("Core", Grid.Rows[1].Cells[0].Value);

            Grid.Sort(Grid.Columns[0], ListSortDirection.Descending);
            Assert.Equal("ColumnName", Grid.Rows[0].HeaderCell.Value);
            Assert.Equal(new object[] { "Core", "Beta", "Acme" },
                         new object[] { Grid.Rows[1].Cells[0].Value, Grid.Rows[2].Cells[0].Value, Grid.Rows[3].Cells[0].Value });

            // The descending sort's filler row is not saved.
            string path = Path.GetTempFileName();
            Get<SaveFileDialog>("sfdSave").FileName = path;
            Call("sfdSave_FileOk", new CancelEventArgs());
            // No loaded cell and no saved header contains a z, so a z could only come from
            // something other than the grid's rows.
            Assert.DoesNotContain("z", File.ReadAllText(path));
        }

        [Fact]
        public void ScrollMovesCombosAndHidesThoseOutsideGrid()
        {
            LoadVendors();
            // Combo 1's position is taken before scrolling, and the check shows it moved by the
            // 40-pixel offset only once across both Scroll calls.
            int x = Combo(1).Left;
            // As Mono's grid scrolls: the offset moves, then Scroll comes with OldValue -1, and
            // again with the same NewValue at EndScroll.
            Grid.HorizontalScrollingOffset = 40;
            Call("dgvTables_Scroll", new ScrollEventArgs(ScrollEventType.SmallIncrement, 40, ScrollOrientation.HorizontalScroll));
            Call("dgvTables_Scroll", new ScrollEventArgs(ScrollEventType.EndScroll, 40, ScrollOrientation.HorizontalScroll));
            Assert.Equal(x - 40, Combo(1).Left);
            // Combo 0 now lies left of the grid's visible area and is hidden, while combo 1 stays
            // shown.
            Assert.False(Combo(0).Visible);
            Assert.True(Combo(1).Visible);
        }
    }
}
