/*
 * Notice window whose content comes entirely from its XAML; the code only builds it and closes it
 * on an event.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Proyecto_G1_BrazoKinect_2020.Errores_y_Avisos
{
    /// <summary>
    /// Interaction logic for NoRecPosition.xaml
    /// </summary>
    public partial class NoRecPosition : Window
    {
        //Constructor
        public NoRecPosition()
        {
            InitializeComponent();
        }
        //Cerrar ventana
        private void Cerrando(object sender, EventArgs e)
        {
            // Close raises the window's Closing and Closed events before it disappears.
            Close();
        }

    }
}
