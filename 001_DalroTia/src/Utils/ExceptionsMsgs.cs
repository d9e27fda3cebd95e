/*
 * Exposes a static DisplayMsg taking a message text and a file name.
 */
using Xamarin.Forms;
using Xamarin.Essentials;

namespace DalroTia.Utils
{
    public static class ExceptionsMsgs
    {
        public static void DisplayMsg(string msg, string file)
        {
        }
    }
}
