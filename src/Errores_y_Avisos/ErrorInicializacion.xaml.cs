using System;
using System.Windows;
using System.Windows.Controls;

namespace Proyecto_G1_BrazoKinect_2020.Errores_y_Avisos
{
    /// <summary>
    /// Lógica de interacción para ErrorInicializacion.xaml
    /// </summary>
    public partial class ErrorInicializacion : Window
    {
        //Constructor
        public ErrorInicializacion()
        {
            // Creates the window's content from XAML and connects its elements, so nothing may
            // touch a control before this call.
            InitializeComponent();
        }

        //Cerrar ventana
        private void Cerrando(object sender, EventArgs e)
        {
            // Accepts plain EventArgs, so any event can trigger it, and closing this window hands
            // control back to the code that opened it.
            Close();
        }
    }
}
