using System;
using System.Windows.Forms;
namespace GarsaVel
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new hid_form());
        }
    }
}
