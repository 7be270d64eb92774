using System;
using System.Windows;
using System.Windows.Controls;

namespace Proyecto_G1_BrazoKinect_2020.Errores_y_Avisos
{
    /// <summary>
    /// Lógica de interacción para ErrorKL.xaml
    /// </summary>
    public partial class ErrorKL : Window
    {
        //Constructor
        public ErrorKL()
        {
            // Loads the XAML layout and connects named elements, so no control in this window can
            // be used before this call.
            InitializeComponent();
        }

        //Cerrar ventana
        private void Cerrando(object sender, EventArgs e)
        {
            // Taking plain EventArgs lets any event call this handler, and closing the window
            // returns control to the code that opened it.
            Close();
        }
    }
}
