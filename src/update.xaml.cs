/*
 * Edits an existing book. The constructor fills the form from the values passed in. The click
 * handler writes all four fields back to the books row whose id is in the id box, reports whether
 * one row changed, and closes. Digit filtering on the year box starts only after that box has
 * loaded.
 */
using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;

namespace WpfApplication2
{
    /// <summary>
    /// Interaction logic for update.xaml
    /// </summary>
    public partial class Window1 : Window
    {
        public string result
        {
            get { return "yes"; }
        }
        /// <summary>
        /// The year box's Loaded event sets this flag. Until then the filter ignores changes, so
        /// the year set in the constructor is never checked or cleared.
        /// </summary>
        private bool loaded = false;

        public Window1(int id, string title,string author,string ganre,string year)
        {
            InitializeComponent();
            textBox.Text = id.ToString();
            textBox1.Text = title;
            textBox2.Text = author;
            textBox3.Text = year;
            // ganre goes to textBox4 and year to textBox3, which differs from the parameter order.
            textBox4.Text = ganre;

            
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            string connectString = @"Data Source=(localdb)\MSSQLLocalDB;AttachDbFilename=|DataDirectory|db.mdf;Integrated Security=True";
            SqlConnection connection = new SqlConnection(connectString);
            connection.Open();

            SqlCommand com1 = new SqlCommand(@"update books set title=@title,author=@author, year=@year, ganre=@ganre where id=@id", connection);
            com1.Parameters.AddWithValue("@title", textBox1.Text);
            com1.Parameters.AddWithValue("@author", textBox2.Text);
            // The year and id are passed as the strings in the boxes, without parsing them to int.
            com1.Parameters.AddWithValue("@year", textBox3.Text);
            com1.Parameters.AddWithValue("@ganre", textBox4.Text);
            // The id box selects the row. If no row matches, zero rows change and the failure
            // message shows.
            com1.Parameters.AddWithValue("@id", textBox.Text);
            string r = com1.ExecuteNonQuery().ToString();
            if(r == "1")
            {
                MessageBox.Show("განახლდა");
                
            }
            else
            {
                MessageBox.Show("არ განახლდა");
            }
            connection.Close();
            this.Close();
            
            
        }

        private void textBox3_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (System.Text.RegularExpressions.Regex.IsMatch(textBox3.Text, "[^0-9]") && loaded == true)
            {
                MessageBox.Show("მხოლოდ ციფრები!");
                textBox3.Text = "";
            }
        }

        private void textBox3_Loaded(object sender, RoutedEventArgs e)
        {
            loaded = true;
        }
    }
}
