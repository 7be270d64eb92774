using System;
using System.Windows;
using System.Windows.Controls;

namespace Proyecto_G1_BrazoKinect_2020.Errores_y_Avisos
{
    /// <summary>
    /// Interaction logic for NoSeqRun.xaml
    /// </summary>
    public partial class NoSeqRun : Window
    {
        //Constructor
        public NoSeqRun()
        {
            // Creates the window from its XAML and connects named elements, so any extra setup
            // must come after this call.
            InitializeComponent();
        }

        //Cerrar ventana
        private void Cerrando(object sender, EventArgs e)
        {
            // Because the parameter is plain EventArgs, any event can use this handler, and
            // closing returns control to the caller.
            Close();
        }
    }
}
