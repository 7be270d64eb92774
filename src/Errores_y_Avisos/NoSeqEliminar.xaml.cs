/*
 * Message window loaded from XAML; Cerrando closes it from any event handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Proyecto_G1_BrazoKinect_2020.Errores_y_Avisos
{
    /// <summary>
    /// Interaction logic for NoSeqEliminar.xaml
    /// </summary>
    public partial class NoSeqEliminar : Window
    {
        //Constructor
        public NoSeqEliminar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The (object, EventArgs) signature lets this method handle any event whose arguments
        /// derive from EventArgs.
        /// </summary>
        private void Cerrando(object sender, EventArgs e)
        {
            Close();
        }
    }
}
