/*
 * Adds a book row to the books table in the local database from the form's four text boxes, then
 * closes the window. The click handler first checks the year, then reads the current highest id,
 * then inserts the new row with that id plus one. The year box's change handler empties the box as
 * soon as a non-digit is typed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;
namespace WpfApplication2
{
    /// <summary>
    /// Interaction logic for add_book.xaml
    /// </summary>
    public partial class Window2 : Window 
    {
        /// <summary>
        /// This is the id for the next insert. It starts at 0 and keeps its last value when the
        /// books table has no rows.
        /// </summary>
        private int realId;

        public Window2()
        {
            InitializeComponent();
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            int result;
            // TryParse also fails on an empty box, which is what the digit filter leaves after
            // clearing bad input.
            bool isValid = int.TryParse(textBox3.Text, out result);
            if (isValid)
            {
                string connectString = @"Data Source=(localdb)\MSSQLLocalDB;AttachDbFilename=|DataDirectory|db.mdf;Integrated Security=True";
                SqlConnection connection = new SqlConnection(connectString);
                connection.Open();

                SqlCommand com1 = new SqlCommand(@"SELECT TOP 1 id FROM books ORDER BY id DESC", connection);
                SqlDataReader reader = com1.ExecuteReader();

                if (reader.Read())
                {
                    // For example, a highest id of 41 gives 42.
                    realId = int.Parse(reader["id"].ToString()) + 1;

                }
                // The reader must be closed before the insert can run on the same connection.
                reader.Close();

                SqlCommand com = new SqlCommand(@"INSERT INTO books (id,title,author,ganre,year) VALUES (@id, @title, @author, @ganre, @year)", connection);
                com.Parameters.AddWithValue("@id", realId);
                com.Parameters.AddWithValue("@title", textBox.Text);
                com.Parameters.AddWithValue("@author", textBox1.Text);
                com.Parameters.AddWithValue("@ganre", textBox2.Text);
                com.Parameters.AddWithValue("@year", int.Parse(textBox3.Text));
                string r = com.ExecuteNonQuery().ToString();
                // ExecuteNonQuery returns the number of affected rows, so "1" means exactly one
                // book was inserted.
                if (r == "1")
                {
                    MessageBox.Show("დაემატა");
                }
                else
                {
                    MessageBox.Show("არ დაემატა");
                }

                connection.Close();
                this.Close();
            }
            else
            {
                MessageBox.Show("შეიყვანე წელი სწორად!");
            }
        }

        private void textBox3_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The pattern matches any character outside 0-9, so a pasted "19a5" empties the whole
            // box rather than dropping only the bad character.
            if (System.Text.RegularExpressions.Regex.IsMatch(textBox3.Text, "[^0-9]"))
            {
                MessageBox.Show("მხოლოდ ციფრები!");
                textBox3.Text = "";
            }
        }
    }
}
