using System.Windows;

namespace JetCode
{
	public partial class App : Application {}
}
