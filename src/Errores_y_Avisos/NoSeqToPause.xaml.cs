/*
 * Notice window: the constructor loads its XAML layout, and Cerrando closes the window whenever an
 * event invokes it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Proyecto_G1_BrazoKinect_2020.Errores_y_Avisos
{
    /// <summary>
    /// Interaction logic for NoSeqToPause.xaml
    /// </summary>
    public partial class NoSeqToPause : Window
    {
        //Constructor
        public NoSeqToPause()
        {
            InitializeComponent();
        }

        //Cerrar ventana
        private void Cerrando(object sender, EventArgs e)
        {
            // Closes this instance; a closed Window cannot be shown again.
            Close();
        }
    }
}
