/*
 * Shows the books table in a grid and filters it either by title prefix as the user types or by a
 * genre chosen in a combo box. Every refresh goes through the private loadData, which empties the
 * grid and refills it row by row with MyData values read by column position. The search box
 * switches between a gray placeholder word and live input as focus changes. A mouse down on the
 * grid area restores the placeholder and reloads the full list ordered by title.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Data.SqlClient;
using System.Data;
namespace WpfApplication2
{
    /// <summary>
    /// Interaction logic for user_win.xaml
    /// </summary>
    public partial class user_win : Window
    {
        string connectString = @"Data Source=(localdb)\MSSQLLocalDB;AttachDbFilename=|DataDirectory|db.mdf;Integrated Security=True";
        public user_win()
        {
            InitializeComponent();
            loadData("Select * from books ORDER BY title");
        }
        /// <summary>
        /// Holds one grid row, built from the first five columns of a result row.
        /// </summary>
        public struct MyData
    {
    public int id { get; set; }
    public string title { get; set; }
    public string author { get; set; }
    public string ganre{ get; set; }
    public int year { get; set; }

    }


        public void loadData(string query)
        {
            // Runs the query with no parameters.
            loadData(query, new SqlParameter[0]);
        }

        private void loadData(string query, SqlParameter[] parameters)
        {
            // ItemsSource is cleared first because WPF does not allow the Items collection to be
            // changed while ItemsSource is set.
            dataGrid1.ItemsSource = null;
            dataGrid1.Items.Clear();
            SqlConnection connection = new SqlConnection(connectString);
            connection.Open();
            SqlCommand com = new SqlCommand(query, connection);
            com.Parameters.AddRange(parameters);
            SqlDataReader reader = com.ExecuteReader();

            while (reader.Read())
            {
                // Columns are read by position: 0 is id, 1 title, 2 author, 3 year, 4 ganre. Every
                // query passed in must therefore return the books columns in this order.
                var id = reader.GetValue(0);
                var title = reader.GetValue(1);
                var author = reader.GetValue(2);
                var year = reader.GetValue(3);
                var ganre = reader.GetValue(4);
                // If id or year is null in the database, ToString gives an empty string and
                // int.Parse throws.
                dataGrid1.Items.Add(new MyData() { id=int.Parse(id.ToString()), title=title.ToString(),author=author.ToString(),ganre=ganre.ToString(),year=int.Parse(year.ToString()) });


            }
            
                reader.Close();
            connection.Close();

        }

        private void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The placeholder is no search: the grid keeps what it shows.
            if (textBox.Text == "ძებნა") return;
            // For example, "Ha" becomes the pattern Ha%, matching titles that begin with Ha. An
            // empty box, as set on focus, matches every title.
            loadData(@"SELECT * FROM books WHERE title LIKE @title + N'%'", new[] { new SqlParameter("@title", textBox.Text) });
        }

        private void textBox_GotFocus(object sender, RoutedEventArgs e)
        {
            textBox.Text = "";
            textBox.Foreground = Brushes.Black;
        }

        private void textBox_LostFocus(object sender, RoutedEventArgs e)
        {
            textBox.Foreground = Brushes.Gray;
            textBox.Text = "ძებნა";
        
        }

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            dataGrid1.Focus();
            // Setting the placeholder fires TextChanged, which the placeholder check ignores, so
            // only the load below refreshes the grid.
            textBox.Foreground = Brushes.Gray;
            textBox.Text = "ძებნა";
            loadData("Select * from books ORDER BY title");
        }


        private void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            dataGrid1.ItemsSource = null;
            var item = comboBox.SelectedItem as ComboBoxItem;
            // Content as string is null for content that is not text, and then no genre query
            // runs.
            string selectedCombobox = item.Content as string;
            if (selectedCombobox != null)
            {
                // This is a substring match: "Dr" matches any genre that contains Dr anywhere.
                loadData(@"SELECT * FROM books WHERE ganre LIKE N'%' + @ganre + N'%'", new[] { new SqlParameter("@ganre", selectedCombobox) });
            }
            // For this item the genre query above runs first, and its result is then replaced by
            // all books in no set order.
            if(selectedCombobox == "კატალოგი")
            {
                loadData("SELECT * from Books");
            }
        }
    }
}
