/*
 * Controls a four-motor arm by building a command string such as "!YW45X45Y45Z45$" in the shared
 * field enviar, either from four sliders or from the tracked hand positions of a Kinect skeleton.
 * A single DispatcherTimer handler, dtEnviar, is the only place that sends: it forwards enviar
 * when it differs from the last one sent, plus a "!Vnn$" speed command when the velocity slider
 * moves, over serial or TCP as StartWindow.conexionUSB selects. Recorded positions are stored as
 * rows of SecPos ending in "FIN", and the same timer replays a chosen row by stepping j through
 * it. BtnBack releases the port, sensor and socket before returning to StartWindow.
 */
using System;
using System.Linq;
using System.Windows;
using Microsoft.Kinect;
using System.IO.Ports;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Net.Sockets;
using System.Text;
using Proyecto_G1_BrazoKinect_2020.Errores_y_Avisos;

namespace Proyecto_G1_BrazoKinect_2020
{
    /// <summary>
    /// Lógica de interacción para MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Latest command waiting to be sent; written by the slider handlers, the skeleton handler
        /// and sequence playback, and read only by dtEnviar.
        /// </summary>
        private string enviar;
        /// <summary>
        /// Last command actually sent, so dtEnviar skips resending an unchanged position.
        /// </summary>
        private string enviarAnt;

        /// <summary>
        /// Row cantSec is the sequence being recorded, with positions in columns 1 to 20 and "FIN"
        /// after the last one; rows below it are saved sequences, in the same order as the items of
        /// listSecuencias.
        /// </summary>
        private string[,] SecPos = new string[50, 23]; //Array que guarda las secuencias de posiciones
        /// <summary>
        /// Incremented before each store, so it is also the column of the last recorded position.
        /// </summary>
        private int nPosi = 0; //Cantidad de posiciones en una secuencia
        private int cantSec = 0; //Cantidad de Secuencias

        /// <summary>
        /// Zero means no playback; from 1 up it counts timer ticks since the last step to the next
        /// position.
        /// </summary>
        private int tEnvSec = 0; //Contador de ejecución
        /// <summary>
        /// Counts timer ticks; manual mode sends once it passes 10 and Kinect mode once it passes
        /// 80, then it is reset.
        /// </summary>
        private int tEnviar = 0; //Cada cuanto se va a estar envioando las posiciones

        /// <summary>
        /// Becomes true only after the sensor has started and the skeleton handler is attached;
        /// QRkinect_Checked reruns the loading code while it is false.
        /// </summary>
        private bool elkinectsehabilito = false;

        /// <summary>
        /// Slider values copied by enviarSliders before being formatted into enviar.
        /// </summary>
        double mW; double mX; double mY; double mZ;

        /// <summary>
        /// Row of SecPos being played back; btnParar sets it to -1.
        /// </summary>
        int nSec;
        /// <summary>
        /// Column of SecPos being played; btnEjecutar and the "FIN" wrap both set it to 1.
        /// </summary>
        int j;

        /// <summary>
        /// Last speed sent; starting at 0, the first send also sends the speed unless the slider
        /// reads 0.
        /// </summary>
        int VelAnt;

        /// <summary>
        /// True means the serial port has to be created and opened before the next write; being
        /// static, the value is shared by every MainWindow instance.
        /// </summary>
        public static bool portFirstOpen = true;
        KinectSensor miKinect;
        SerialPort port;

        TcpClient tcpclnt;

        DispatcherTimer dtSec;

        /// <summary>
        /// The timer starts before the window loads, and enviarSliders fills enviar so the first
        /// sends already carry the slider positions.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            dtSec = new DispatcherTimer();
            // dtEnviar counts ticks rather than time, so every threshold there is in ticks.
            dtSec.Interval = TimeSpan.FromMilliseconds(1);
            dtSec.Tick += new EventHandler(dtEnviar);
            dtSec.Start();

            QRmanual.IsChecked = true;
            enviarSliders();

            elkinectsehabilito = false;
        }

        private void Window_Loaded_1(object sender, RoutedEventArgs e) //Cuando se carga la ventana, abre la conexión con el brazo e inicializa el Kinect
        {
            //Primero abre la conexión con el arduino que mueve el brazo
            if (StartWindow.conexionUSB)
            {
                if (portFirstOpen)
                {
                    try
                    {
                        // Uses the first name from GetPortNames at 115200 baud, 8N1; with no ports
                        // the indexing throws and the catch shows ErrorKL, leaving portFirstOpen
                        // true so SendMessage tries again.
                        port = new SerialPort(SerialPort.GetPortNames()[0], 115200, Parity.None, 8, StopBits.One);
                        port.Open();
                        port.ReadTimeout = 5000;
                        port.WriteTimeout = 500;
                        portFirstOpen = false;
                    }
                    catch
                    {
                        ErrorKL error = new ErrorKL();
                        error.ShowDialog();
                    }
                }
            }
            else
            {
                try
                {
                    // This method also runs again from QRkinect_Checked, so any earlier client is
                    // closed before a new one connects.
                    if (tcpclnt != null) tcpclnt.Close();
                    tcpclnt = new TcpClient();
                    // Connects to port 2000 at the address chosen in StartWindow.
                    tcpclnt.Connect(StartWindow.direccionIP, 2000);
                }
                catch
                {
                    ErrorServidor error = new ErrorServidor();
                    error.ShowDialog();
                }
            }

            //Ahora si a inicializar el kinect
            try //Bloque de código si no existe el Kinect
            {
                //Valida si el codigo lee el Kinect, en caso que no, al modo manual
                if (KinectSensor.KinectSensors.Count == 0)
                {
                    // Without a sensor the window falls back to slider control and leaves
                    // elkinectsehabilito false.
                    ErrorKinect c = new ErrorKinect();
                    c.ShowDialog();
                    QRmanual.IsChecked = true;
                    return;
                }

                //Establece el sensor como el Kinect
                miKinect = KinectSensor.KinectSensors.FirstOrDefault();

                //Bloque de código si no se puede inicializar el kinect
                try
                {
                    //Inicia el sensor
                    miKinect.SkeletonStream.Enable();
                    // The skeleton stream is enabled before Start, and the color stream after it.
                    miKinect.Start();
                    miKinect.ColorStream.Enable();
                    miKinect.ColorFrameReady += miKinect_ColorFrameReady;
                }
                catch 
                {
                    // Returning here leaves elkinectsehabilito false, so choosing Kinect mode
                    // again retries the whole start-up.
                    ErrorInicializacion c = new ErrorInicializacion();
                    c.ShowDialog();
                    return;
                }
                elkinectsehabilito = true;
                // The skeleton handler is attached only once start-up succeeds; it is the one that
                // fills enviar from the hands.
                miKinect.SkeletonFrameReady += miKinect_SkeletonFrameReady;
            }
            catch
            {
                // Any other failure while finding or starting the sensor falls back to manual
                // mode.
                ErrorKinect c = new ErrorKinect();
                c.ShowDialog();
                QRmanual.IsChecked = true;
            }
        }

        /// <summary>
        /// Copies each color frame into a new Bgr32 BitmapSource shown in mostrarVideo; the stride
        /// is width times bytes per pixel, for example 640 × 4 = 2560 bytes. A null frame is
        /// skipped, and any exception drops that frame only.
        /// </summary>
        private void miKinect_ColorFrameReady(object sender, ColorImageFrameReadyEventArgs e)
        {
            try
            {
                using (ColorImageFrame ColorImageReceived = e.OpenColorImageFrame())
                {
                    if (ColorImageReceived == null)
                        return;

                    byte[] pixels = new byte[ColorImageReceived.PixelDataLength];
                    ColorImageReceived.CopyPixelDataTo(pixels);
                    mostrarVideo.Source = BitmapSource.Create(
                    ColorImageReceived.Width, ColorImageReceived.Height,
                                    96, 96, System.Windows.Media.PixelFormats.Bgr32, null,
                                    pixels,
                    ColorImageReceived.Width * ColorImageReceived.BytesPerPixel);
                }
            }
            catch
            {

            }
        }

        private void QRkinect_Checked(object sender, RoutedEventArgs e) //Bloquea los sliders e inicializa el Kinect si aún no está habilitado
        {
            sliMotor1.IsEnabled = false;
            sliMotor2.IsEnabled = false;
            sliMotor3.IsEnabled = false;
            sliMotor4.IsEnabled = false;

            // Reruns the whole load, which also reconnects the arm link before trying the sensor
            // again.
            if (elkinectsehabilito == false)
            {
                Window_Loaded_1(sender, e);
            }
        }

        private void QRmanual_Checked(object sender, RoutedEventArgs e) //Habilita los sliders y los regresa a la posición inicial
        {
            sliMotor1.IsEnabled = true;
            sliMotor2.IsEnabled = true;
            sliMotor3.IsEnabled = true;
            sliMotor4.IsEnabled = true;
            sliMotor1.Value = 45;
            sliMotor2.Value = 45;
            sliMotor3.Value = 45;
            sliMotor4.Value = 45;
            // Rebuilds enviar from the reset sliders so the next manual send moves all four motors
            // to 45.
            enviarSliders();

            textBlockCaptura.Text = ""; //Hace un reset sobre lo que detectaron los sensores
        }

        /// <summary>
        /// Writes str to the console, then either to the TCP stream as ASCII bytes with no
        /// terminator, or to the serial port with WriteLine, which appends a newline. Each failure
        /// shows a modal error and the call returns without retrying.
        /// </summary>
        public void SendMessage(string str, bool USB)
        {
            Console.WriteLine(str);

            if (!USB)
            {
                try
                {
                    NetworkStream stm = tcpclnt.GetStream();
                    stm.ReadTimeout = 500;
                    ASCIIEncoding asen = new ASCIIEncoding();
                    byte[] ba = asen.GetBytes(str);

                    stm.Write(ba, 0, ba.Length); //Mandamos la información
                }
                catch
                {
                    ErrorServidor error = new ErrorServidor();
                    error.ShowDialog();
                }
            }
            if (USB)
            {
                // When the port still has to be opened, it is created, opened and written in one
                // attempt, so the first command is not lost.
                if (portFirstOpen)
                {
                    try
                    {
                        port = new SerialPort(SerialPort.GetPortNames()[0], 115200, Parity.None, 8, StopBits.One);
                        port.Open();
                        port.ReadTimeout = 5000;
                        port.WriteTimeout = 500;
                        port.WriteLine(str);
                        portFirstOpen = false;
                    }
                    catch
                    {
                        ErrorKL error = new ErrorKL();
                        error.ShowDialog();
                        // Closing the port and resetting the flag makes the next send reopen it
                        // from scratch.
                        if (port != null) port.Close();
                        portFirstOpen = true;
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
                        ErrorKL error = new ErrorKL();
                        error.ShowDialog();
                        // A failed write closes the port and marks it for reopening on the next
                        // call.
                        port.Close();
                        portFirstOpen = true;
                    }

                }
            }
        }

        private void dtEnviar(object Sender, EventArgs e)
        {
            // The error dialogs of SendMessage keep the dispatcher running, so the timer waits
            // until this tick ends instead of sending again behind the open dialog.
            dtSec.Stop();
            if (tEnvSec > 0)
            {
                tEnvSec += 1;
                // Steps when the tick count reaches (106 - speed) / 2; for example speed 100 steps
                // every 3 ticks and speed 6 every 50, so a faster slider plays the sequence
                // faster.
                if (tEnvSec >= ((106 - sliVelocity.Value) / 2))
                {
                    j += 1;
                    tEnvSec = 1;
                }

                // "FIN" sits just after the last recorded column, so playback loops back to
                // position 1 and keeps repeating until btnParar; enviar keeps its last value for
                // that tick.
                if (SecPos[nSec, j] == "FIN")
                {
                    j = 1;
                }
                else
                {
                    // Only sets enviar; the sending branch below delivers it on its own schedule.
                    enviar = SecPos[nSec, j];
                    txtPRUEBA.Text = enviar;
                }
            }

            tEnviar += 1;
            if (QRmanual.IsChecked == true)
            {
                // Manual mode sends on every eleventh tick, and only if the command or the speed
                // has changed.
                if (tEnviar > 10)
                {
                    if (enviarAnt != enviar)
                    {
                        SendMessage(enviar, StartWindow.conexionUSB);
                        enviarAnt = enviar;
                    }
                    if (Convert.ToInt32(sliVelocity.Value) != VelAnt)
                    {
                        VelAnt = Convert.ToInt32(sliVelocity.Value);
                        // Speed is padded to two digits, for example 7 becomes "!V07$".
                        SendMessage(String.Format("!V{0:00}$", VelAnt), StartWindow.conexionUSB);
                        //Se le manda la velocidad actual
                    }
                    tEnviar = 0;
                }
            }
            if (QRkinect.IsChecked == true)
            {
                // Kinect mode sends on every 81st tick, far less often than manual mode, since
                // skeleton frames rewrite enviar continuously.
                if (tEnviar > 80)
                {
                    if (enviarAnt != enviar)
                    {
                        SendMessage(enviar, StartWindow.conexionUSB);
                        enviarAnt = enviar;
                    }
                    if (Convert.ToInt32(sliVelocity.Value) != VelAnt)
                    {
                        VelAnt = Convert.ToInt32(sliVelocity.Value);
                        SendMessage(String.Format("!V{0:00}$", VelAnt), StartWindow.conexionUSB);
                        //Se le manda la velocidad actual
                    }
                    tEnviar = 0;
                }
            }
            dtSec.Start();
        }

        private void miKinect_SkeletonFrameReady(object sender, SkeletonFrameReadyEventArgs e) //Esta función es la que envía las posiciones de los motores al manejo de secuencias o al arduino
        {
            if (QRkinect.IsChecked == false) return; //Saca del bloque la función si no seleccionaron la opción de "Manejar con el Kinect"

            // Collects positioning hints for the user; a fully visible skeleton replaces them with
            // a single message.
            string mensaje = "";
            Skeleton[] esqueletos = null;
            using (SkeletonFrame frameEsqueleto = e.OpenSkeletonFrame())
            {
                if (frameEsqueleto != null)
                {
                    esqueletos = new Skeleton[frameEsqueleto.SkeletonArrayLength];
                    frameEsqueleto.CopySkeletonDataTo(esqueletos);
                }
            }
            // A frame that could not be opened leaves enviar unchanged.
            if (esqueletos == null) return;

            // Each tracked skeleton overwrites enviar, so with several tracked the last one in the
            // array wins.
            foreach (Skeleton esqueleto in esqueletos)
            {
                if (esqueleto.TrackingState == SkeletonTrackingState.Tracked)
                {
                    if (esqueleto.ClippedEdges == FrameEdges.None)
                    {
                        mensaje = "Colocado Perfectamente";
                    }
                    else
                    {
                        // Each clipped edge adds a hint, and the hints are joined with no
                        // separator.
                        if ((esqueleto.ClippedEdges & FrameEdges.Bottom) != 0) { mensaje += "Moverse mas arriba"; }
                        if ((esqueleto.ClippedEdges & FrameEdges.Top) != 0) { mensaje += "Moverse mas abajo"; }
                        if ((esqueleto.ClippedEdges & FrameEdges.Right) != 0) { mensaje += "Moverse mas a la izquierda"; }
                        if ((esqueleto.ClippedEdges & FrameEdges.Left) != 0) { mensaje += "Moverse mas a la derecha"; }
                    }

                    Joint ManoDer = esqueleto.Joints[JointType.HandRight];
                    SkeletonPoint PosiManoDer = ManoDer.Position;
                    // The left hand drives the base and the right hand drives the other three
                    // motors.
                    Joint ManoIzq = esqueleto.Joints[JointType.HandLeft];
                    SkeletonPoint PosiManoIzq = ManoIzq.Position;

                    //Calculando los grados base
                    double BaseG = ((PosiManoIzq.Y * 130) + 75) / 1.44d; //Para la Base del brazo
                    if (BaseG >= 99) { BaseG = 99; }
                    if (BaseG <= 0) { BaseG = 0; }
                    double Motor1G = ((PosiManoDer.X * 130) + 75) / 1.44d; //Para el motor 1
                    if (Motor1G >= 99) { Motor1G = 99; }
                    if (Motor1G <= 0) { Motor1G = 0; }
                    double Motor2G = ((PosiManoDer.Y * 130) + 75) / 1.44d; //Para el motor 2
                    if (Motor2G >= 99) { Motor2G = 99; }
                    if (Motor2G <= 0) { Motor2G = 0; }
                    // Uses distance without an offset: Z = 1.0 m gives 90.3, sent as "90", and Z =
                    // 1.1 m gives 99.3, which is clamped to 99.
                    double Motor3G = (PosiManoDer.Z * 130) / 1.44d; //Para el motor 3
                    if (Motor3G >= 99) { Motor3G = 99; }
                    if (Motor3G <= 0) { Motor3G = 0; }
                    // The same layout as enviarSliders; the "00" format rounds each double, and
                    // the timer sends the result.
                    enviar = string.Format("!YW" + "{0:00}" + "X" + "{1:00}" + "Y" + "{2:00}" + "Z" + "{3:00}" + "$", BaseG, Motor1G, Motor2G, Motor3G);
                    textBlockCaptura.Text = mensaje;
                }
            }
        }

        /// <summary>
        /// Formats the four slider values into enviar, so 45 on every slider gives
        /// "!YW45X45Y45Z45$"; nothing is sent until dtEnviar runs.
        /// </summary>
        private void enviarSliders()
        {
            mW = sliMotor1.Value; mX = sliMotor2.Value; mY = sliMotor3.Value; mZ = sliMotor4.Value;
            enviar = string.Format("!YW" + "{0:00}" + "X" + "{1:00}" + "Y" + "{2:00}" + "Z" + "{3:00}" + "$", mW, mX, mY, mZ);
        }

        private void sliMotor1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            enviarSliders();
        }

        private void sliMotor2_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            enviarSliders();
        }

        private void sliMotor3_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            enviarSliders();
        }

        private void sliMotor4_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            enviarSliders();
        }

        private void btnRecPos_Click(object sender, RoutedEventArgs e)
        {
            // Recording stores the current enviar, whatever the mode, into column nPosi of row
            // cantSec.
            nPosi += 1;
            if (nPosi == 1)
            {
                txtXposi.Text = string.Format("1 Position");
            }
            else
            {
                txtXposi.Text = string.Format("{0:} Positions", nPosi);
            }
            SecPos[cantSec, nPosi] = enviar;
            if (nPosi == 20)
            {
                // The button locks at 20 positions so that "FIN" still fits in column 21 of the 23
                // columns.
                btnRecPos.IsEnabled = false;
            }
        }

        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            // Clears only the row being recorded; saved sequences are untouched.
            for (int n = 0; n <= 22; n++)
            {
                SecPos[cantSec, n] = "";
            }
            nPosi = 0;
            btnRecPos.IsEnabled = true;

            txtXposi.Text = string.Format("");
        }

        private void btnGuardar_Click(object sender, RoutedEventArgs e)
        {
            // The row after the saved ones holds the recording, so 49 sequences fill the 50 rows.
            if (nPosi >= 1 && cantSec < 49)
            {
                // For example, three positions in columns 1–3 get "FIN" in column 4; cantSec then
                // moves on, so the next recording starts a fresh row.
                SecPos[cantSec, nPosi + 1] = "FIN";
                cantSec += 1;

                // The label uses the new count, so the item at index n refers to row n of SecPos.
                listSecuencias.Items.Add(string.Format("Secuencia {0:} ", cantSec));

                nPosi = 0;
                btnRecPos.IsEnabled = true;
                txtXposi.Text = string.Format("");
            }
            else if (nPosi >= 1)
            {
                MessageBox.Show("No more sequences can be saved, please delete one and try again", "Error");
            }
            else
            {
                NoRecPosition Error = new NoRecPosition();
                Error.ShowDialog();
            }
        }

        private void btnEliminar_Click(object sender, RoutedEventArgs e)
        {
            // The list index doubles as the row index in SecPos, which is why rows are shifted
            // together with the list items.
            int delete = listSecuencias.SelectedIndex;
            if (delete != -1)
            {
                listSecuencias.Items.RemoveAt(delete);
                for (int n = 0; n <= 22; n++)
                {
                    SecPos[delete, n] = "";
                }
                // Shifts every later sequence up one row, the recording in row cantSec included.
                for (int c = delete; c < cantSec; c++)
                {
                    for (int n = 0; n <= 22; n++)
                    {
                        SecPos[c, n] = SecPos[c + 1, n];
                    }
                }
                // The recording row moved up by one, so cantSec follows it, and nPosi still counts
                // the positions already recorded there.
                cantSec -= 1;
            }
            else
            {
                NoSeqEliminar Error = new NoSeqEliminar();
                Error.ShowDialog();
            }
        }

        private void btnCambNombre_Click(object sender, RoutedEventArgs e)
        {
            int seleccion = listSecuencias.SelectedIndex;
            if (listSecuencias.SelectedIndex != -1)
            {
                listSecuencias.Items.RemoveAt(seleccion);
                // Only the list text changes; the row in SecPos stays at the same index.
                listSecuencias.Items.Insert(seleccion, textNuevoNombre.Text);
                textNuevoNombre.Text = "New Name";
            }
            else
            {
                NoPositionRename Ventana = new NoPositionRename();
                Ventana.ShowDialog();
            }
        }

        private void btnEjecutar_Click(object sender, RoutedEventArgs e)
        {
            j = 1; //Primera posición de la secuencia

            nSec = listSecuencias.SelectedIndex;
            txtPRUEBA.Text = string.Format("{0:}", nSec);
            if (nSec != -1)
            {
                // These controls stay locked during playback, so the mode and the rows of SecPos
                // cannot change while the timer reads them.
                btnEjecutar.IsEnabled = false;
                QRkinect.IsEnabled = false;
                QRmanual.IsEnabled = false;
                btnEliminar.IsEnabled = false;
                sliMotor1.IsEnabled = false; sliMotor2.IsEnabled = false; sliMotor3.IsEnabled = false; sliMotor4.IsEnabled = false;

                // Any nonzero value turns on the playback branch of dtEnviar.
                tEnvSec = 1;
            }
            else
            {
                NoSeqRun Error = new NoSeqRun();
                Error.ShowDialog();
            }
        }

        private void btnParar_Click(object sender, RoutedEventArgs e)
        {
            // An enabled run button means nothing is playing.
            if (btnEjecutar.IsEnabled == true)
            {
                NoSeqToPause Error = new NoSeqToPause();
                Error.ShowDialog();
            }
            else
            {
                tEnvSec = 0;
                btnEjecutar.IsEnabled = true;
                QRkinect.IsEnabled = true;
                QRmanual.IsEnabled = true;
                btnEliminar.IsEnabled = true;
                // Reapplies the checked mode, so manual mode recenters the sliders and Kinect mode
                // locks them again.
                if (QRmanual.IsChecked == true)
                {
                    QRmanual_Checked(sender, e);
                }
                if (QRkinect.IsChecked == true)
                {
                    QRkinect_Checked(sender, e);
                }
                nSec = -1;
            }
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            if (portFirstOpen == false) //Si el puerto sigue abierto, lo cierra y lo hace disponible
            {
                // Both static flags are reset so the next StartWindow and MainWindow open the port
                // again.
                StartWindow.portFirstOpen = true;
                portFirstOpen = true;
                port.Close();
            }
            tEnvSec = 0;
            // The hidden window stops sending, and gives up the sensor and the TCP link.
            dtSec.Stop();
            if (miKinect != null)
            {
                miKinect.SkeletonFrameReady -= miKinect_SkeletonFrameReady;
                miKinect.ColorFrameReady -= miKinect_ColorFrameReady;
                miKinect.Stop();
            }
            if (tcpclnt != null) tcpclnt.Close();
            // The window is hidden, not closed, because closing it runs Window_Closed and ends the
            // application.
            Hide();

            StartWindow ventana = new StartWindow();
            ventana.Show();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Closing this window ends the whole application, including any hidden StartWindow
            // instances.
            App.Current.Shutdown();
        }
    }
}
