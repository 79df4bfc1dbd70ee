using System.Windows.Forms;

namespace batch
{
    public class frmDocType : Form
    {
    }
}
