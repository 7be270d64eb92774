/*
 * Shows the successful-connection notice window; its Cerrando handler closes the window whenever
 * the event it is attached to fires.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Proyecto_G1_BrazoKinect_2020.Errores_y_Avisos
{
    /// <summary>
    /// Interaction logic for ConexionConExitoC.xaml
    /// </summary>
    public partial class ConexionConExitoC : Window
    {
        public ConexionConExitoC()
        {
            InitializeComponent();
        }

        private void Cerrando(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
