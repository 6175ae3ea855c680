using System.Windows;

namespace WpfApplication2
{
	/// <summary>
	/// Interaction logic for app.xaml
	/// </summary>
	public partial class App : System.Windows.Application
	{
	
	}
}
