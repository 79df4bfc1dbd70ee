/*
 * Window that lists the system's serial ports and applies or resets port settings. On opening, it
 * fills the port list, and it relabels its button as a reset when a session is already marked
 * started. Clicking the button when not started copies the chosen port name, baud rate and format
 * index into Data and marks the session started. Clicking it when started clears the shared flags,
 * starts a new copy of the application and shuts this one down. Both paths close the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO.Ports;


namespace Batch
{
    /// <summary>
    /// Логика взаимодействия для portset.xaml
    /// </summary>
    public partial class portset : Window
    {
        SerialPort sp = new SerialPort();

        private string[] com_port_mas = new string[256];

        public portset()
        {
            InitializeComponent();
            // The label reads "СБРОС" (reset) because the click handler branches on the same flag.
            if (Data.started) btn_setport.Content = "СБРОС";
            // SetPortName always returns its argument unchanged because its local name starts
            // empty; its real effect is filling the combo box.
            sp.PortName = SetPortName(sp.PortName);
        }
        private void prstop()
        {
            Data.inthr = false;
            Data.outthr = false;
            // The flags are cleared before the port is closed, then the thread sleeps one second.
            if (sp.IsOpen) sp.Close();
            Data.work = false;
            Data.started = false;
            System.Threading.Thread.Sleep(1000);
        }

        #region Определение доступных портов

        // Метод SetPortName определяет доступные COM порты для текущей системы.
        public string SetPortName(string defaultPortName)
        {
            // В качестве основного выбираем переданное через подпрограмму значение. 
            string portName = "";

            // Получаем список портов.
            string[] ports = SerialPort.GetPortNames();

            // Перебираем их и выводим в компонент.
            foreach (string port in ports)
            {
                cbox_cport.Items.Add(port); // запись в выпадающий список
            }
            // Selects the first listed port as the initial choice.
            cbox_cport.SelectedIndex = 0;

            if (portName == "")
            {
                portName = defaultPortName;
            }

            // Возвращаем номер порта.
            return portName;
        }
        #endregion

        private void btn_setport_Click(object sender, RoutedEventArgs e)
        {
            
            if (Data.started == false)
            {
                Data.spname = cbox_cport.Text;
                if (!sp.IsOpen)
                {
                    #region open port
                    // The cast needs the baud-rate items to be ComboBoxItem objects whose content
                    // parses as an integer, for example "9600" giving 9600.
                    ComboBoxItem selComboBoxItem = (ComboBoxItem)cbox_bratec.SelectedItem;
                    string strCBValue = selComboBoxItem.Content.ToString();
                    Data.spbrate = Convert.ToInt32(strCBValue);

                    sp.BaudRate = Data.spbrate;

                    Data.spuformat = (byte)cbox_cformc.SelectedIndex;

                    // For example, index 2 gives even parity with one stop bit. Any index outside
                    // 0 to 3 leaves parity and stop bits unchanged.
                    switch (Data.spuformat)
                    {
                        case 0:
                            sp.Parity = Parity.None;
                            sp.StopBits = StopBits.One;
                            break;
                        case 1:
                            sp.Parity = Parity.None;
                            sp.StopBits = StopBits.Two;
                            break;
                        case 2:
                            sp.Parity = Parity.Even;
                            sp.StopBits = StopBits.One;
                            break;
                        case 3:
                            sp.Parity = Parity.Odd;
                            sp.StopBits = StopBits.One;
                            break;
                    }
                    #endregion
                }

                if (Data.psetid==0) Data.psetid = 1;
                Data.started = true;
            }
            else
            {
                prstop();
                // The new process is started from the running assembly's location before shutdown,
                // so the application restarts with fresh static state.
                System.Diagnostics.Process.Start(Application.ResourceAssembly.Location);
                Application.Current.Shutdown();
            }
            // Runs in both branches, so the window closes after either applying or resetting.
            Close();
        }
    }
}
