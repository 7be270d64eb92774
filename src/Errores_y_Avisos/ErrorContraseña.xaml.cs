using System;
using System.Windows;
using System.Windows.Controls;

namespace Proyecto_G1_BrazoKinect_2020.Errores_y_Avisos
{
    /// <summary>
    /// Lógica de interacción para ErrorContraseña.xaml
    /// </summary>
    public partial class ErrorContraseña : Window
    {
        //Constructor
        public ErrorContraseña()
        {
            // Builds the window from its XAML and connects named elements, so any added setup must
            // come after this call.
            InitializeComponent();
        }

        //Cerrar ventana
        private void Cerrando(object sender, EventArgs e)
        {
            // The broad EventArgs parameter lets this handler attach to almost any event, and
            // closing ends the dialog for its caller.
            Close();
        }
    }
}
