/*
 * Backs a library window with two grids: books, filled from the books table, and readers, filled
 * from the users table, each reloaded by running a query string and adding one struct per returned
 * row. Selecting a row copies its values into fields that the button handlers read later, so a
 * button acts on whichever row was selected last. Edit, lend and add-reader open modal windows and
 * reload the grids when the dialog returns false. Search boxes and the genre combo build LIKE
 * queries from the text, and Return moves a book from takenBooks back to books before removing the
 * reader.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Data.SqlClient;
using System.Data;
using System.Windows.Threading;

namespace WpfApplication2
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// These fields hold the most recently selected book, for Delete, Edit and Lend; userId and
        /// bookId hold the most recently selected reader, for Return.
        /// </summary>
        private int id;
        private int userId;
        private int bookId;
        private string title;
        private string ganre;
        private string author;
        private string year;
        /// <summary>
        /// Row type for the books grid, one instance per row read in loadData.
        /// </summary>
        public struct MyData
        {
            public int id { get; set; }
            public string title { get; set; }
            public string author { get; set; }
            public string ganre { get; set; }
            public int year { get; set; }

        }
        /// <summary>
        /// Row type for the readers grid, built in load_users; bookId links a reader to the book
        /// Return puts back.
        /// </summary>
        public struct Users
        {
            public int id { get; set; }
            public string firstname { get; set; }
            public string lastName { get; set; }
            public string piradinomeri { get; set; }
            public int bookId { get; set; }

        }
        /// <summary>
        /// LocalDB instance with db.mdf attached from the application's data directory, using
        /// Windows authentication.
        /// </summary>
        private string connectString = @"Data Source=(localdb)\MSSQLLocalDB;AttachDbFilename=|DataDirectory|db.mdf;Integrated Security=True";
        /// <summary>
        /// Both grids load before the window is shown, so a failed connection throws out of the
        /// constructor; rName is only displayed.
        /// </summary>
        public MainWindow(string rName)
        {
            InitializeComponent();
            loadData("Select * from books ORDER BY title");
            load_users("select * from users");
            label.Content = rName;  
        }

        public object ActiveControl { get; private set; }

        public void loadData(string query)
        {
            // Items.Clear is not allowed while ItemsSource is set, so it is nulled first and rows
            // are then added to Items directly.
            dataGrid1.ItemsSource = null;
            dataGrid1.Items.Clear();
            var connect = new SqlConnection(connectString);
            connect.Open();
            SqlCommand cmd = new SqlCommand(query, connect);
            SqlDataReader dr = cmd.ExecuteReader();
            while (dr.Read())
            {

                // Columns are read by position: 0 id, 1 title, 2 author, 3 year, 4 genre. Id and
                // year go through int.Parse, and a NULL becomes an empty string, which does not
                // parse.
                dataGrid1.Items.Add(new MyData() { id = int.Parse(dr.GetValue(0).ToString()), title = dr.GetValue(1).ToString(), author = dr.GetValue(2).ToString(), ganre = dr.GetValue(4).ToString(), year = int.Parse(dr.GetValue(3).ToString()) });

            }
            dr.Close();
            connect.Close();
        }

        private void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The placeholder is no search: the grid keeps what it shows.
            if (textBox.Text == "ძებნა") return;
            // Prefix search on title: typing War runs LIKE N'War%'. Doubling each apostrophe keeps
            // a typed quote inside the literal, and N makes it Unicode so non-Latin titles match.
            // No ORDER BY is applied here.
            loadData("SELECT * FROM books WHERE title LIKE N'"+textBox.Text.Replace("'", "''")+"%'");

        }

        private void tabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {

        }

        private void dataGrid1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Items is emptied whenever loadData runs, and this guard skips those selection
            // changes and the ones that leave no row selected.
            if(dataGrid1.Items.Count > 0 && dataGrid1.SelectedIndex >= 0)
            {
                DataGrid grd = sender as DataGrid;
                // Values come from the displayed cells of the selected row's container, each
                // cell's TextBlock read by column position, not from the MyData item.
                DataGridRow focusedItem = (DataGridRow)grd.ItemContainerGenerator.ContainerFromIndex(grd.SelectedIndex); 
                var idCell = (grd.Columns[0].GetCellContent(focusedItem).Parent) as DataGridCell;
                var titleCell = (grd.Columns[1].GetCellContent(focusedItem).Parent) as DataGridCell;
                var authorCell = (grd.Columns[2].GetCellContent(focusedItem).Parent) as DataGridCell;
                var ganreCell = (grd.Columns[3].GetCellContent(focusedItem).Parent) as DataGridCell;
                var yearCell = (grd.Columns[4].GetCellContent(focusedItem).Parent) as DataGridCell;
                // Column 0 must show an integer; year stays a string because it is only passed on
                // to the edit window.
                id = int.Parse(((TextBlock)idCell.Content).Text);
                title = ((TextBlock)titleCell.Content).Text;
                author = ((TextBlock)authorCell.Content).Text;
                ganre = ((TextBlock)ganreCell.Content).Text;
                year = ((TextBlock)yearCell.Content).Text;
            }

        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
                var connect = new SqlConnection(connectString);
                connect.Open();
                // Uses the id of the last selected book; before any selection the field is still
                // 0.
                SqlCommand cmd = new SqlCommand("delete from books where id='" + id + "'", connect);
                // Exactly one affected row counts as success and reloads the sorted list;
                // otherwise the failure message shows and the grid is left as it is.
                if (cmd.ExecuteNonQuery().ToString() == "1"){
                    MessageBox.Show("წაიშალა"); 
                    loadData("Select * from books ORDER BY title");
                }
                else{
                    MessageBox.Show("არ წაიშალა");
                }
                connect.Close();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            Window1 win2 = new Window1(id,title,author,ganre,year);
            // The edit window gets the selected book's values; ShowDialog also returns false when
            // the window closes without setting DialogResult, so closing reloads too.
            if (win2.ShowDialog() == false)
            {
                loadData("Select * from books ORDER BY title");
            }
        }

        private void button3_Click(object sender, RoutedEventArgs e)
        {

            if (id.ToString() != "" && ganre != "" )
            {
                Window2 win2 = new Window2();
                if (win2.ShowDialog() == false)
                {
                    loadData("Select * from books ORDER BY title");
                }
            }
        }

        private void textBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Clearing the box raises TextChanged with empty text, which runs LIKE N'%' and lists
            // every book with a non-null title, unordered.
            textBox.Text = "";
            textBox.Foreground = Brushes.Black;
        }
        private void textBox_MouseDown(object sender, MouseButtonEventArgs e)
        {

           
        }

        private void textBox_LostFocus(object sender, RoutedEventArgs e)
        {
            textBox.Foreground = Brushes.Gray;
            // Resetting the placeholder raises TextChanged, which does not filter by it, so the
            // grid keeps what the search found.
            textBox.Text = "ძებნა";
        }
        private void load_users(string query)
        {
            dataGrid2.ItemsSource = null;
            dataGrid2.Items.Clear();
            var connect = new SqlConnection(connectString);
            connect.Open();

            SqlCommand cmd = new SqlCommand(query, connect);
            SqlDataReader dr = cmd.ExecuteReader();
            while (dr.Read())
            {

                // Reader columns by position: 0 id, 1 first name, 2 last name, 3 piradinomeri, 4
                // book id; both ids must parse as integers.
                dataGrid2.Items.Add(new Users() { id = int.Parse(dr.GetValue(0).ToString()), firstname = dr.GetValue(1).ToString(), lastName = dr.GetValue(2).ToString(), piradinomeri = dr.GetValue(3).ToString(), bookId=int.Parse(dr.GetValue(4).ToString()) });

            }
            dr.Close();
            connect.Close();
        }

        private void textBox1_TextChanged(object sender, TextChangedEventArgs e)
        {
            textBox1.Foreground = Brushes.Black;
            // Same prefix match as the book search, on first name; there is no placeholder check
            // here.
            load_users("SELECT * FROM users WHERE firstname LIKE N'" + textBox1.Text.Replace("'", "''") + "%'");
        }
        private void dataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only selections that add a row are handled, so UnselectAll and reloads that clear
            // the selection leave userId and bookId at their last values.
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                DataGrid grd = sender as DataGrid;
                DataGridRow focusedItem = (DataGridRow)grd.ItemContainerGenerator.ContainerFromIndex(grd.SelectedIndex);
                var idCell = (grd.Columns[0].GetCellContent(focusedItem).Parent) as DataGridCell;
                var bookIdCell = (grd.Columns[4].GetCellContent(focusedItem).Parent) as DataGridCell;
                userId = int.Parse(((TextBlock)idCell.Content).Text);
                bookId = int.Parse(((TextBlock)bookIdCell.Content).Text);
            }
        }

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Moving focus to the tab control makes the search box lose focus. The full sorted
            // list is loaded afterwards, replacing any search result.
            tabControl.Focus();
            textBox.Foreground = Brushes.Gray;
            textBox.Text = "ძებნა";
            loadData("Select * from books ORDER BY title");
        }

        private void button_Click_1(object sender, RoutedEventArgs e)
        {
            var connect = new SqlConnection(connectString);
            connect.Open();
            // Copies the lent row from takenBooks back into books by bookId; INSERT ... SELECT *
            // with no column list needs both tables to share column count and order.
            SqlCommand insertQuery = new SqlCommand("INSERT INTO books SELECT * FROM takenBooks WHERE id=" + bookId + " ", connect);
            if (insertQuery.ExecuteNonQuery().ToString() == "1")
            {
                // The reader is removed only after exactly one book row was copied.
                SqlCommand cmd0 = new SqlCommand("delete from users where id='" + userId + "'", connect);
                if (cmd0.ExecuteNonQuery().ToString() == "1")
                {
                   
                    // The takenBooks row is deleted last and its result is not checked; the
                    // message depends on the reader delete alone.
                    SqlCommand cmd = new SqlCommand("delete from takenBooks where id='" + bookId + "'", connect);
                    cmd.ExecuteNonQuery();
                    MessageBox.Show("წაიშალა");
                }
                else
                {
                    MessageBox.Show("არ წაიშალა");
                }

                // Both grids reload whenever the copy inserted one row, even if the reader delete
                // did not; if the copy did not insert exactly one row, nothing is shown.
                loadData("Select * from books ORDER BY title");
                load_users("select * from users");
            }
            connect.Close();
           
        }

        private void textBox1_GotFocus(object sender, RoutedEventArgs e)
        {
            
            textBox1.Text = "";
            textBox1.Foreground = Brushes.Black;
        }

        private void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            dataGrid1.ItemsSource = null;
            // The filter matches the genre anywhere in the column: an entry X runs LIKE N'%X%'.
            string selectedCombobox =(comboBox.SelectedItem as ComboBoxItem).Content as string;
            if (selectedCombobox != null)
            {
                loadData("SELECT * FROM books WHERE ganre LIKE N'%" + selectedCombobox.Replace("'", "''") + "%'");
            }
            // For this entry the genre filter runs first and is then replaced by the full sorted
            // list.
            if (selectedCombobox == "კატალოგი")
            {
                loadData("Select * from books ORDER BY title");
            }
        }

        private void label1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Each clickable label turns green and hands its profile address to the shell, which
            // opens it in the default browser.
            label1.Foreground = Brushes.Green;
            System.Diagnostics.Process.Start("https://fb.com/author.one");
        }

        private void label3_MouseDown(object sender, MouseButtonEventArgs e)
        {
            label3.Foreground = Brushes.Green;
            System.Diagnostics.Process.Start("https://www.facebook.com/profile.php?id=100000000000001");
        }

        private void label2_MouseDown(object sender, MouseButtonEventArgs e)
        {
            label2.Foreground = Brushes.Green;
            System.Diagnostics.Process.Start("https://www.facebook.com/author.two/");
        }

        private void button4_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the reader selection raises SelectionChanged with no added items, so userId
            // and bookId are kept; the dialog gets the last selected book id and, on false, both
            // grids reload.
            dataGrid2.UnselectAll();
            Window_add_user win2 = new Window_add_user(id);
            if (win2.ShowDialog() == false)
            {
                load_users("select * from users");
                loadData("Select * from books ORDER BY title");
            }
        }
    }
}
