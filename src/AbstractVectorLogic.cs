using System.Drawing;

namespace torrelio
{
    /// <summary>
    /// ベクター画像の描画 (ReportDirect が hmsimage から読み込む実装の親クラス)
    /// </summary>
    public abstract class AbstractVectorLogic {
        /// <summary>画像を取得するサーバーの URL (コード 90 web-url)</summary>
        protected string serverURL = "";

        public void setServerURL(string url) { serverURL = url; }

        public abstract void drawImage(Graphics g, string imageId, int x, int y, int width, int height, double density);
    }
}
