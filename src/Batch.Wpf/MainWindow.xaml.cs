/*
 * Shows the current recipe and serial-port settings kept in the static Data fields as one text
 * block. Each button opens the recipe or port dialog modally, and the block is rebuilt after the
 * dialog closes, so whatever the dialog left in Data shows at once.
 */
using System.Text;
using System.Windows;

namespace Batch
{
    /// <summary>
    /// Логика взаимодействия для MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        // Same order as the frame-format list in portset: 0 8N1, 1 8N2, 2 8E1, 3 8O1.
        string[] formats = { "8N1", "8N2", "8E1", "8O1" };

        public MainWindow()
        {
            InitializeComponent();
            // Runs after InitializeComponent because show writes into tb_state.
            show();
        }

        private void btn_recepts_Click(object sender, RoutedEventArgs e)
        {
            recepts f = new recepts();
            f.Owner = this;
            f.ShowDialog();
            // ShowDialog blocks until the dialog closes, so this redraw sees the values the dialog
            // stored.
            show();
        }

        private void btn_port_Click(object sender, RoutedEventArgs e)
        {
            portset f = new portset();
            f.Owner = this;
            f.ShowDialog();
            show();
        }

        // Shows what the dialogs left in Data.
        private void show()
        {
            string[] names = { Data.name1, Data.name2, Data.name3, Data.name4, Data.name5, Data.name6, Data.name7, Data.name8 };
            uint[] ves = { Data.k1, Data.k2, Data.k3, Data.k4, Data.k5, Data.k6, Data.k7, Data.k8 };
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Рецепт: " + Data.r_name);
            sb.AppendLine("Число компонентов: " + Data.n_k);
            // All eight slots are listed, whatever n_k says.
            for (int i = 0; i < 8; i++) sb.AppendLine((i + 1) + ". " + names[i] + " - " + ves[i]);
            sb.AppendLine("Общий вес: " + Data.totves);
            sb.AppendLine("Порт: " + Data.spname);
            sb.AppendLine("Скорость: " + Data.spbrate);
            // spuformat indexes formats directly, so it must be 0 to 3; any other value throws
            // IndexOutOfRangeException.
            sb.AppendLine("Формат: " + formats[Data.spuformat]);
            sb.Append("Запущен: " + (Data.started ? "да" : "нет"));
            tb_state.Text = sb.ToString();
        }
    }
}
