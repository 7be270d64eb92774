using System;
using System.Windows;
using System.Windows.Controls;

namespace Proyecto_G1_BrazoKinect_2020.Errores_y_Avisos
{
    /// <summary>
    /// Lógica de interacción para ErrorServidor.xaml
    /// </summary>
    public partial class ErrorServidor : Window
    {
        //Constructor
        public ErrorServidor()
        {
            // Creates the window from XAML and connects its named elements, so any extra setup
            // code must come after this call.
            InitializeComponent();
        }

        //Cerrar ventana
        private void Cerrando(object sender, EventArgs e)
        {
            // The broad EventArgs parameter lets any event use this handler, and closing the
            // dialog gives control back to its caller.
            Close();
        }
    }
}
