using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace torrelio
{
    public class AssemblyUtil {
        public static object createInstance(string assemblyName, string typeName) { throw new NotImplementedException("issue 5"); }
    }
}
