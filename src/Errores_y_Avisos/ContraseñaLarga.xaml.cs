using System;
using System.Windows;
using System.Windows.Controls;

namespace Proyecto_G1_BrazoKinect_2020.Errores_y_Avisos
{
    /// <summary>
    /// Lógica de interacción para ContraseñaLarga.xaml
    /// </summary>
    public partial class ContraseñaLarga : Window
    {
        //Constructor
        public ContraseñaLarga()
        {
            // Loads the XAML layout and connects its named elements, so nothing in the window may
            // be used before this call.
            InitializeComponent();
        }

        //Cerrar ventana
        private void Cerrando(object sender, EventArgs e)
        {
            // EventArgs as the parameter lets this handler serve any event signature, and closing
            // returns control to whoever opened the dialog.
            Close();
        }
    }
}
