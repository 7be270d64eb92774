/*
 * Configures the arm over the first serial port the system lists. It sends WiFi credentials or a
 * new arm password as framed text lines and shows the arm's replies in message boxes. The
 * constructor opens the port and attaches DataReceivedHandler, which rebuilds five-character
 * frames from raw chunks and passes each finished one to RecepcionDatos.
 */
using System;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;

namespace Proyecto_G1_BrazoKinect_2020
{
    public partial class ConfigWindow : Window
    {
        public SerialPort port;
        public static bool portFirstOpen = true;
        public static char[] recibido = new char[5];
        public static int recActual = 0;
        /// <summary>
        /// Assembles one frame such as "!Wok$" at indices 0 to 4, with recActual as the next write
        /// position.
        /// </summary>
        public static char[] recepcion = new char[5];
        public ConfigWindow()
        {
            InitializeComponent();
            portFirstOpen = true;
            try
            {
                // Opens the first name from GetPortNames at 115200 baud, 8 data bits, no parity
                // and one stop bit; with no ports listed the indexer throws and the catch below
                // runs.
                port = new SerialPort(SerialPort.GetPortNames()[0], 115200, Parity.None, 8, StopBits.One);
                port.DataReceived += DataReceivedHandler;
                port.Open();
                port.ReadTimeout = 5000;
                port.WriteTimeout = 500;
                portFirstOpen = false;
            }
            catch
            {
                Errores_y_Avisos.ErrorKL ErrorKaysuno = new Errores_y_Avisos.ErrorKL();
                ErrorKaysuno.ShowDialog();
                this.Close();
            }
        }

        public void DataReceivedHandler(object sender, SerialDataReceivedEventArgs e)
        {
            SerialPort sp = (SerialPort)sender;
            string indata = sp.ReadExisting();
            recibido = new char[indata.Length];
            recibido = indata.ToCharArray(0, indata.Length);
            Console.WriteLine("crudo: "+new string(recibido));


            // A '!' restarts the frame and a '$' hands the buffer on, so "!Wok$" fills indices 0
            // to 4 and is then matched; the index also wraps to 0 after the fifth character.
            for (int i = 0; i < indata.Length; i++)
            {
                if (recibido[i] == '!' || recActual > 5)
                {
                    recActual = 0;
                }
                recepcion[recActual] = recibido[i];
                recActual += 1;
                if (recActual >= 5)
                {//se termino de armar la trama
                    recActual = 0;
                }

                if (recibido[i] == '$')
                {
                    Console.WriteLine("R: "+new string(recepcion));
                    RecepcionDatos(new string(recepcion));
                }
            }

        }

        /// <summary>
        /// Compares the whole frame exactly, so any other text shows nothing.
        /// </summary>
        public void RecepcionDatos(string datos)
        {
            if (datos == "!Wwr$")
            {
                MessageBox.Show("Your arm could not connect to the WiFi network entered, check the Network name and password are correct and retry", "Error");
            }
            if (datos == "!Wok$")
            {
                MessageBox.Show("Your ARM has connect to the server correctly", "Success");
            }
            if (datos == "!Cok$")
            {
                MessageBox.Show("Your ARM password has been changed successfully", "Success");
            }



        }

        private void btnConectar_Click(object sender, RoutedEventArgs e)
        {
            // Sends the WiFi name and password, quoted and comma separated, inside a "!W...$"
            // frame; the console copy masks the password.
            port.WriteLine("!W\"" + (this.textWiFiNombre.Text) + "\",\"" + (this.passwordWiFi.Password) + "\"$");
            Console.WriteLine("!W\"" + (this.textWiFiNombre.Text) + "\",\"***\"$");
        }

        private void btnCambiar_Click(object sender, RoutedEventArgs e)
        {
            // The new password must match its repeat and be at most 15 characters; a longer one
            // shows the length dialog even when the two entries differ.
            if (this.passwordNuevaBrazo.Password == this.passwordRepetirBrazo.Password && this.passwordNuevaBrazo.Password.Length <= 15)
            {
                port.WriteLine("!N\"" + (this.passwordNuevaBrazo.Password) + "\"$");
                Console.WriteLine("!N\"***\"$");
            }
            else if (this.passwordNuevaBrazo.Password.Length >15)
            {
                Errores_y_Avisos.ContraseñaLarga ContraseñaLarga = new Errores_y_Avisos.ContraseñaLarga();
                ContraseñaLarga.ShowDialog();
            }
            else
            {
                Errores_y_Avisos.ContraseñaDiferente ContraseñaDiferente = new Errores_y_Avisos.ContraseñaDiferente();
                ContraseñaDiferente.ShowDialog();
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            App.Current.Shutdown();
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            // The port is released before the start window is created, because that window opens
            // the same first-listed port itself on its next USB send.
            port.Close();
            this.Hide();
            StartWindow inicio = new StartWindow();
            inicio.Show();
        }
    }
}
