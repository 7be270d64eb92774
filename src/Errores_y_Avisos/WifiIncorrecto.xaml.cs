using System;
using System.Windows;
using System.Windows.Controls;

namespace Proyecto_G1_BrazoKinect_2020.Errores_y_Avisos
{
    /// <summary>
    /// Lógica de interacción para WifiIncorrecto.xaml
    /// </summary>
    public partial class WifiIncorrecto : Window
    {
        //Constructor
        public WifiIncorrecto()
        {
            // Loads the XAML layout and connects named elements, so any code touching a control
            // must come after this call.
            InitializeComponent();
        }

        //Cerrar ventana
        private void Cerrando(object sender, EventArgs e)
        {
            // The broad EventArgs parameter lets any event call this handler, and closing the
            // dialog returns control to the code that opened it.
            Close();
        }
    }
}
