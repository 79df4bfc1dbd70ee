using System.Windows.Forms;

namespace batch
{
    public class FiltLinks : Form
    {
    }
}
