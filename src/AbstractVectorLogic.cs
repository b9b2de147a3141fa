using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace torrelio
{
    public abstract class AbstractVectorLogic {
        public void setServerURL(string url) { throw new NotImplementedException("issue 8"); }
        public abstract void drawImage(Graphics g, string imageId, int x, int y, int width, int height, double density);
    }
}
