using System;
using System.Windows;
using System.Windows.Controls;

namespace Proyecto_G1_BrazoKinect_2020.Errores_y_Avisos
{
    /// <summary>
    /// Lógica de interacción para ErrorKinect.xaml
    /// </summary>
    public partial class ErrorKinect : Window
    {
        //Constructor
        public ErrorKinect()
        {
            // Builds the window from its XAML layout and connects named elements, so any setup
            // code belongs after this call.
            InitializeComponent();
        }

        //Cerrar ventana
        private void Cerrando(object sender, EventArgs e)
        {
            // Because the parameter is plain EventArgs, any event can use this handler, and
            // closing ends the dialog for its caller.
            Close();
        }
    }
}
