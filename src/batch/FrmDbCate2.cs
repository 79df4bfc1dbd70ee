using System.Windows.Forms;

namespace batch
{
    public class FrmDbCate2 : Form
    {
    }
}
