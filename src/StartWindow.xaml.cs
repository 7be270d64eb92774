/*
 * Logs in to the arm over either the first serial port or a TCP connection to a server, and opens
 * MainWindow once the arm answers a password frame with "!Pok$". SendMessage is the single path
 * for outgoing frames. Over TCP it writes and then reads the reply synchronously, while over USB
 * it opens the port on first use and replies arrive later through DataReceivedHandler. Both routes
 * end in RecepcionDatos, which sets contraseniaIncorrecta and shows messages. Both hand-overs to
 * another window first close the serial port if it is open.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using System.Net.Sockets;
using System.Text;

namespace Proyecto_G1_BrazoKinect_2020
{
    /// <summary>
    /// Lógica de interacción para StartWindow.xaml
    /// </summary>
    public partial class StartWindow : Window
    {
        /// <summary>
        /// Five-character frame rebuilt from serial input, filled at index recActual.
        /// </summary>
        public static char[] recepcion = new char[5];
        public static char[] recibido = new char[25];


        /// <summary>
        /// Chosen transport: true sends through the serial port, false through tcpclnt.
        /// </summary>
        public static bool conexionUSB;
        public static int recActual = 0;
        /// <summary>
        /// True while no serial port is open; SendMessage clears it after opening one, and failures
        /// or the hand-over to ConfigWindow set it back.
        /// </summary>
        public static bool portFirstOpen = true;

        public SerialPort port;
        /// <summary>
        /// Server address used by radiobtnOnline_Checked; btnIniciar_Click replaces it when the
        /// admin password is entered.
        /// </summary>
        public static string direccionIP = "203.0.113.10";
        public TcpClient tcpclnt;
        /// <summary>
        /// Starts true so OpenMainWindow does nothing until a "!Pok$" reply clears it; "!Wwr$" sets
        /// it again.
        /// </summary>
        public bool contraseniaIncorrecta=true;

        public StartWindow()
        {
            InitializeComponent();
            radiobtnUSB.IsChecked=true;
        }

        public void DataReceivedHandler(object sender, SerialDataReceivedEventArgs e)
        {
            SerialPort sp = (SerialPort)sender;
            string indata = sp.ReadExisting();
            recibido = new char[indata.Length];
            recibido = indata.ToCharArray(0, indata.Length);

            Console.WriteLine("crudo: " + new string(recibido));

            for (int i = 0; i < indata.Length; i++)
            {
                // A '!' or a fifth stored character restarts the frame, so "!Pok$" lands at
                // indices 0 to 4 and its '$' passes on the full frame.
                if (recibido[i] == '!' || recActual > 4)
                {
                    recActual = 0;
                }
                recepcion[recActual] = recibido[i];
                recActual += 1;

                if (recibido[i] == '$')
                {
                    Console.WriteLine("R: " + new string(recepcion));
                    // The port raises this on its own thread; the replies open windows, so they are
                    // handled on the window's thread.
                    Dispatcher.BeginInvoke(new Action<string>(RecepcionDatos), new string(recepcion));
                }
            }

        }

        /// <summary>
        /// Matches exact frames only; over TCP the whole socket reply is passed in, so a reply with
        /// extra characters matches nothing.
        /// </summary>
        public void RecepcionDatos(string datos)
        {
            if (datos == "!Pwr$")
            {
                MessageBox.Show("Password or User incorrect, please check them and try again", "Error");
            }
            if (datos == "!Pok$")
            {
                contraseniaIncorrecta = false;
                // Over USB the reply comes after btnIniciar_Click has checked the flag.
                if (conexionUSB) OpenMainWindow();
            }
            if (datos == "!Wwr$")
            {
                MessageBox.Show("Your ARM could not conncect to the server, please try again or contact the administrator.", "Error");
                contraseniaIncorrecta = true;
            }
            if (datos == "!Wok$")
            {
                MessageBox.Show("Your arm has connected to the WiFi network successfully", "Success ");
            }
            if (datos == "!Cok$")
            {
                Errores_y_Avisos.ContraseñaCambiada contraseñaCambiada = new Errores_y_Avisos.ContraseñaCambiada();
                contraseñaCambiada.ShowDialog();
            }



        }

        public void SendMessage(string str, bool USB)
        {
            // Password frames are logged with the password masked.
            Console.WriteLine(str != null && str.StartsWith("!P") ? "!P\"***\"$" : str);
            if (USB == false)
            {


                try
                {
                    Stream stm = tcpclnt.GetStream();
                    // The reply must arrive within 500 ms, or the read throws and the server error
                    // dialog is shown.
                    stm.ReadTimeout = 500;

                    ASCIIEncoding asen = new ASCIIEncoding();
                    byte[] ba = asen.GetBytes(str);
                    stm.Write(ba, 0, ba.Length);
                    try
                    {
                        //Recepcion
                        ba = new byte[256];
                        String responseData = String.Empty;
                        // A single read of at most 256 bytes is taken as the whole reply.
                        Int32 bytes = stm.Read(ba, 0, ba.Length);
                        responseData = System.Text.Encoding.ASCII.GetString(ba, 0, bytes);
                        RecepcionDatos(responseData);
                        Console.WriteLine(responseData);
                    }
                    catch
                    {
                        Console.WriteLine("no me respondio el server");
                        Errores_y_Avisos.ErrorServidor errorServidor = new Errores_y_Avisos.ErrorServidor();
                        errorServidor.ShowDialog();
                    }
                }
                catch
                {
                    // A null tcpclnt, an unconnected client or a failed write all end here.
                    Errores_y_Avisos.ErrorServidor errorServidor = new Errores_y_Avisos.ErrorServidor();
                    errorServidor.ShowDialog();
                }

            }
            if (USB)
            {
                if (portFirstOpen)
                {
                    try
                    {
                        // The first USB send creates and opens the port with the same settings
                        // ConfigWindow uses, then writes the frame followed by a newline.
                        port = new SerialPort(SerialPort.GetPortNames()[0], 115200, Parity.None, 8, StopBits.One);
                        port.DataReceived += DataReceivedHandler;
                        port.Open();
                        port.ReadTimeout = 5000;
                        port.WriteTimeout = 500;
                        port.WriteLine(str);


                        portFirstOpen = false;
                    }
                    catch
                    {
                        // Any failure, including no port being listed, restores the unopened state
                        // and unchecks the USB option before the error dialog.
                        if (port != null) port.Close();
                        portFirstOpen = true;
                        radiobtnUSB.IsChecked = false;
                        Errores_y_Avisos.ErrorKL ErrorKaysuno = new Errores_y_Avisos.ErrorKL();
                        ErrorKaysuno.ShowDialog();
                    }
                }
                else
                {
                    try
                    {
                        port.WriteLine(str);
                    }
                    catch
                    {
                        if (port != null) port.Close();
                        portFirstOpen = true;
                        radiobtnUSB.IsChecked = false;
                        Errores_y_Avisos.ErrorKL ErrorKaysuno = new Errores_y_Avisos.ErrorKL();
                        ErrorKaysuno.ShowDialog();
                    }
                }

            }

        }

        private void btnIniciar_Click(object sender, RoutedEventArgs e)
        {
            string str = passwordBrazo.Password;
            // The admin password is handled locally: it switches the server address and shows the
            // admin dialog without contacting the arm.
            if (str == "admin")
            {
                direccionIP = "192.168.0.102";
                Errores_y_Avisos.Admin admin = new Errores_y_Avisos.Admin();
                admin.ShowDialog();
            }
            else
            {


                SendMessage("!P\"" + passwordBrazo.Password + "\"$", conexionUSB);
                // Empty nested loop of 1000 times twice the password length passes, e.g. 8000 for
                // a four-character password, before OpenMainWindow checks the flag.
                for (double i = 0; i < 1000; i++)
                {
                    for (int j = 0; j < (passwordBrazo.Password.Length)*2; j++)
                    {
                    }
                }
                OpenMainWindow();
            }
        }

        public void OpenMainWindow()
        {
            if (contraseniaIncorrecta == false)
            {
                if (portFirstOpen == false) port.Close();
                this.Hide();
                MainWindow openWindow = new MainWindow();
                openWindow.Show();
            }
        }

        private void btnConfig_Click(object sender, RoutedEventArgs e)
        {
            // Sends an empty line only to get the port opened; if opening fails, the flag stays
            // true and nothing else happens.
            SendMessage("", true);
            if (portFirstOpen == false)
            {
                // ConfigWindow opens the first listed port again in its constructor, so this one
                // is closed first.
                port.Close();
                portFirstOpen = true;
                this.Hide();
                ConfigWindow config = new ConfigWindow();
                config.Show();
            }
            
        }

        private void radiobtnUSB_Checked(object sender, RoutedEventArgs e)
        {
            conexionUSB = true;
        }

        private void radiobtnOnline_Checked(object sender, RoutedEventArgs e)
        {
            // Sends "!ON$" to the arm over USB before switching to the server; the new connection
            // to port 2000 replaces any earlier client, and if it fails, later sends show the
            // server error.
            SendMessage("!ON$", true);
            conexionUSB = false;
            try
            {
                if (tcpclnt != null) tcpclnt.Close();
                tcpclnt = new TcpClient();
                tcpclnt.Connect(direccionIP, 2000);
            }
            catch
            {
                Errores_y_Avisos.ErrorServidor ErrorServidor = new Errores_y_Avisos.ErrorServidor();
                ErrorServidor.ShowDialog();
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Closing this window ends the application; hiding it, as OpenMainWindow and
            // btnConfig_Click do, does not.
            App.Current.Shutdown();
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {

        }
    }

}
