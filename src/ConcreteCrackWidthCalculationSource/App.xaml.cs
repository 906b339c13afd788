using System.Windows;

namespace ConcreteCrackWidthCalculationSource
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
}
