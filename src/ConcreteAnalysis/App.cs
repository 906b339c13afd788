/*
 * Bare WPF application class whose constructor only calls the base.
 */
using System.Windows;

namespace ConcreteAnalysis
{
    public class App : Application
    {
        public App() : base()
        {
        }
    }
}
