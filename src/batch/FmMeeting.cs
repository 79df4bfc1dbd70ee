using System.Windows.Forms;

namespace batch
{
    public class FmMeeting : Form
    {
    }
}
