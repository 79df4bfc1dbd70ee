using System.Windows.Forms;

namespace batch
{
    public class DbCategory : Form
    {
    }
}
