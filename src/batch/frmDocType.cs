using System.Windows.Forms;

namespace batch
{
    /// <summary>
    /// Placeholder for a form of the larger program: SingleObject names it, nothing here shows it.
    /// </summary>
    public class frmDocType : Form
    {
    }
}
