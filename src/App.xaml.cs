using System.Windows;

namespace Proyecto_G1_BrazoKinect_2020
{
    /// <summary>
    /// Lógica de interacción para App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
}
