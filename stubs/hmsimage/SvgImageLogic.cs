// Stand-in for the product's hmsimage assembly (not part of torrelio): the vector image logic that
// ReportDirect loads through AssemblyUtil.createInstance("hmsimage", "torrelio.SvgImageLogic") when a
// print layout names it in "_svg". It renders an SVG file with the Svg package (3.4.7).
using System;
using System.Drawing;
using System.IO;
using System.Net;
using Svg;

namespace torrelio
{
    /// <summary>
    /// SVG 画像の描画 (hmsimage の代わり)
    /// </summary>
    public class SvgImageLogic : AbstractVectorLogic
    {
        /// <summary>
        /// imageId (SVG ファイル、ないときはサーバー URL + imageId) を density dpi で描き、(x, y) に width × height
        /// (0 以下のときは SVG の大きさ) で置く
        /// </summary>
        public override void drawImage(Graphics g, string imageId, int x, int y, int width, int height, double density)
        {
            string fileName = imageId;
            if (!File.Exists(fileName) && !string.IsNullOrEmpty(serverURL))
            {
                fileName = Path.GetTempFileName();
                using (WebClient wc = new WebClient())
                {
                    wc.DownloadFile(serverURL + imageId, fileName);
                }
            }

            SvgDocument doc = SvgDocument.Open<SvgDocument>(fileName);
            SizeF size = doc.GetDimensions();
            // SVG の 1px は 1/96 インチ
            int rasterWidth = (int)Math.Ceiling(size.Width * density / 96.0);
            int rasterHeight = (int)Math.Ceiling(size.Height * density / 96.0);
            using (Bitmap bmp = new Bitmap(rasterWidth, rasterHeight))
            {
                bmp.SetResolution((float)density, (float)density);
                using (Graphics bg = Graphics.FromImage(bmp))
                {
                    bg.ScaleTransform((float)(density / 96.0), (float)(density / 96.0));
                    doc.Draw(bg);
                }
                g.DrawImage(bmp, x, y, width > 0 ? width : size.Width, height > 0 ? height : size.Height);
            }
        }
    }
}
