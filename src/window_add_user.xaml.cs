/*
 * Records a reader taking a book. It inserts a users row holding the name, the personal-number
 * field and the book id. If that insert affects one row, it copies the book into takenBooks and
 * then deletes it from books. The constructor prefills the book id, and the two numeric boxes
 * empty themselves on any non-digit input.
 */
using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;

namespace WpfApplication2
{
    /// <summary>
    /// Interaction logic for window_add_user.xaml
    /// </summary>
    public partial class Window_add_user : Window
    {
        /// <summary>
        /// id is the book being taken. It is shown in textBox2 and can still be edited there.
        /// </summary>
        public Window_add_user(int id)
        {
            InitializeComponent();
            textBox2.Text = id.ToString();
            
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            // All four boxes must be non-empty. The text is not trimmed, so a single space passes
            // this check.
            if(textBox.Text!="" && textBox1.Text != "" && textBox2.Text != "" && textBox3.Text != "")
            {
                string connectString = @"Data Source=(localdb)\MSSQLLocalDB;AttachDbFilename=|DataDirectory|db.mdf;Integrated Security=True";
                SqlConnection connection = new SqlConnection(connectString);
                connection.Open();

                SqlCommand com = new SqlCommand(@"INSERT INTO users (firstname,lastname,piradinomeri,bookid) VALUES(@firstname, @lastname, @piradinomeri, @bookid)", connection);
                com.Parameters.AddWithValue("@firstname", textBox.Text);
                com.Parameters.AddWithValue("@lastname", textBox1.Text);
                // piradinomeri comes from textBox3 and bookid from textBox2, which is not the
                // order of the boxes.
                com.Parameters.AddWithValue("@piradinomeri", textBox3.Text);
                com.Parameters.AddWithValue("@bookid", textBox2.Text);
                string r = com.ExecuteNonQuery().ToString();
                if (r == "1")
                {
                    // This runs only after the users insert reports one row. INSERT with SELECT *
                    // matches columns by position, so takenBooks needs the same column order as
                    // books.
                    SqlCommand com1 = new SqlCommand(@"INSERT INTO takenBooks SELECT * FROM books WHERE id=@id ", connection);
                    com1.Parameters.AddWithValue("@id", textBox2.Text);
                    com1.ExecuteNonQuery();

                    // The delete comes after the copy so that the row still exists to be copied.
                    // If no book has this id, both commands affect nothing and the success message
                    // still shows.
                    SqlCommand com2 = new SqlCommand(@"DELETE FROM books WHERE id=@id ", connection);
                    com2.Parameters.AddWithValue("@id", textBox2.Text);
                    com2.ExecuteNonQuery();
                    
                    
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
                MessageBox.Show("შეიყვანე ყველა ველი!");
            }
        }

        private void textBox2_TextChanged(object sender, TextChangedEventArgs e)
        {
            // This is the same filter as on the year boxes: any non-digit empties the box.
            if (System.Text.RegularExpressions.Regex.IsMatch(textBox2.Text, "[^0-9]"))
            {
                MessageBox.Show("მხოლოდ ციფრები!");
                textBox2.Text = "";
            }
        }

        private void textBox3_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (System.Text.RegularExpressions.Regex.IsMatch(textBox3.Text, "[^0-9]"))
            {
                MessageBox.Show("მხოლოდ ციფრები");
                textBox3.Text = "";
            }

        }
    }
}
