/*
 * Shows the different-password notice window; its Cerrando handler closes the window whenever the
 * event it is attached to fires.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Proyecto_G1_BrazoKinect_2020.Errores_y_Avisos
{
    /// <summary>
    /// Interaction logic for ContraseñaDiferente.xaml
    /// </summary>
    public partial class ContraseñaDiferente : Window
    {
        public ContraseñaDiferente()
        {
            InitializeComponent();
        }

        private void Cerrando(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
