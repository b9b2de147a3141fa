using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace torrelio
{
    public class AssemblyUtil {
        /// <summary>
        /// ライブラリと同じフォルダのアセンブリ (assemblyName.dll) を読み込み、クラスのインスタンスを作成する。
        /// typeName is the class's full name (namespace and class) with a public parameterless constructor.
        /// </summary>
        public static object createInstance(string assemblyName, string typeName) {
            string execPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            Assembly assembly = Assembly.LoadFrom(Path.Combine(execPath, assemblyName + ".dll"));
            return Activator.CreateInstance(assembly.GetType(typeName, true));
        }
    }
}
