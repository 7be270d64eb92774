/*
 * Shows the password-changed notice window; it only loads its layout and has no handlers of its
 * own.
 */
using System.Windows;
using System.Windows.Controls;

namespace Proyecto_G1_BrazoKinect_2020.Errores_y_Avisos
{
    /// <summary>
    /// Interaction logic for ContraseñaCambiada.xaml
    /// </summary>
    public partial class ContraseñaCambiada : Window
    {
        public ContraseñaCambiada()
        {
            InitializeComponent();
        }
    }
}
