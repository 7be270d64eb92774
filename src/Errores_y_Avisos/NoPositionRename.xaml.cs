/*
 * Notice window built from its XAML markup, with a single handler, Cerrando, that closes it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Proyecto_G1_BrazoKinect_2020.Errores_y_Avisos
{
    /// <summary>
    /// Interaction logic for NoPositionRename.xaml
    /// </summary>
    public partial class NoPositionRename : Window
    {
        //Constructor
        public NoPositionRename()
        {
            // Loads the XAML layout; it must run before any named element is touched.
            InitializeComponent();
        }

        //Cerrar ventana
        private void Cerrando(object sender, EventArgs e)
        {
            Close();
        }

    }
}
