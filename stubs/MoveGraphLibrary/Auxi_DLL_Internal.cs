// Stand-in for MoveGraphLibrary's Auxi_DLL_Internal (the library can't be had): written from its callers in src/.
using System.IO;
using System.Windows.Forms;

namespace MoveGraphLibrary
{
    public static class Auxi_DLL_Internal
    {
        // registry path of the running program, under which its windows keep their views
        public static string PathDefinedByExecutable ()
        {
            return ("Software\\" + Path.GetFileNameWithoutExtension (Application.ExecutablePath) + "\\");
        }
    }
}
