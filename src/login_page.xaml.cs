/*
 * Checks an admin's username and password against the admin table. For each matching row it opens
 * the main window modally, passing that row's third column. A second button instead opens the book
 * catalogue window and closes this one. The username box starts gray, and both input boxes empty
 * themselves whenever they get focus.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Data.SqlClient;
using System.Data;
namespace WpfApplication2
{
    /// <summary>
    /// Interaction logic for login_page.xaml
    /// </summary>
    public partial class login_page : Window 
    {
        /// <summary>
        /// This is the same local database connection string that the other windows build.
        /// </summary>
        string connectString =
        @"Data Source=(localdb)\MSSQLLocalDB;AttachDbFilename=|DataDirectory|db.mdf;Integrated Security=True";
        public login_page()
        {
            InitializeComponent();

            textBox.Foreground = Brushes.Gray;
        }
        
            private void button_Click(object sender, RoutedEventArgs e)
        {
            SqlConnection connection = new SqlConnection(connectString);
            connection.Open();
            // The typed text is passed as parameter values, so it is never spliced into the SQL
            // text.
            SqlCommand com = new SqlCommand(@"SELECT username,pass,realName  FROM admin WHERE username=@username and pass=@pass ", connection);
            com.Parameters.AddWithValue("@username", textBox.Text);
            com.Parameters.AddWithValue("@pass", passwordBox.Password);
                    SqlDataReader reader = com.ExecuteReader();
                    // HasRows separates no match, which shows the error message, from one or more
                    // matches.
                    if (reader.HasRows) // if there are records
                    {
                        while (reader.Read())
                            {
                            
                            // ShowDialog blocks here, so the reader and connection stay open until
                            // each main window it opens is closed.
                            ReadSingleRow(reader); // call the function
                            }
                        reader.Close();

                connection.Close();

            }
            
            else
            {
                reader.Close();
                connection.Close();
                MessageBox.Show("პაროლი ან ლოგინი არასწორია!");
            }
            
            
            
        }
        private static void ReadSingleRow(IDataRecord record)
        {
         

            
            // Index 2 is realName, the third column in the select list.
            MainWindow wind = new MainWindow(record[2].ToString());
            wind.ShowDialog();
            
        }

        private void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any text change, including the clear on focus, turns the text black.
            textBox.Foreground = Brushes.Black;
        }

        private void textBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // The box clears on every focus, so returning to it erases what was already typed.
            textBox.Text = "";
        }

        private void passwordBox_GotFocus(object sender, RoutedEventArgs e)
        {
            passwordBox.Password = "";
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            user_win user_Win = new user_win();
            user_Win.Show();
            
            this.Close();
        }
    }
}
