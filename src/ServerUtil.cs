/*
 * Builds request URLs from a shared server address and sends simple, download and upload requests
 * to it. Every request goes through MakeUrl, which URL-encodes the parameters. MakeUrl also
 * installs a process-wide certificate check that accepts a server only when TLS validation found
 * no errors. The static fields act as global settings: the server URL, optional basic-auth
 * credentials and, for uploads, an optional proxy.
 */
using System;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using System.Text;
using System.Net.Security;
using System.Web;

namespace torrelio
{
    public class ServerUtil
    {
        /// <summary>
        /// Every page name is appended to this prefix, so callers set it before any request, as the
        /// report code does.
        /// </summary>
        public static string gstrServerURL = null;
        /// <summary>
        /// An empty id means no credentials are sent; gstrBasicPass is used only together with a
        /// non-empty id.
        /// </summary>
        public static string gstrBasicId = string.Empty;
        public static string gstrBasicPass = string.Empty; 

        /// <summary>
        /// Empty means no proxy is set. "ie" in any letter case selects the system proxy, and any
        /// other text is used as a proxy address.
        /// </summary>
        public static string gstrProxyURL = string.Empty;
        private const string CONST_ENCODING = "UTF-8";

        /// <summary>
        /// URL作成（Private）
        /// </summary>
        /// <param name="pageName"></param>
        /// <param name="ids"></param>
        /// <param name="values"></param>
        /// <returns></returns>
        private static string MakeUrl(string pageName, string[] ids, string[] values)
        {
            // 証明書の検証ロジックを登録する
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(OnRemoteCertificateValidationCallback);

            // The page name is appended as given, then the pairs follow as ?a=1&b=2. Example: ids
            // {"id","q"} and values {"7","a b"} give the URL, the page, then "?id=7&q=a+b".
            string strUrl = ServerUtil.gstrServerURL + pageName;
            System.Text.Encoding objEncode = System.Text.Encoding.GetEncoding(CONST_ENCODING);

            if (ids != null)
            {
                // values must have at least as many entries as ids. Both arrays are overwritten in
                // place with their encoded forms, so the caller's arrays change.
                for(int i=0; i<ids.Length; i++) 
                {
                    ids[i] = HttpUtility.UrlEncode(ids[i],objEncode);
                    // A doubled backslash in a value becomes a single one before encoding.
                    values[i] = values[i].Replace("\\\\","\\");
					values[i] = HttpUtility.UrlEncode(values[i],objEncode);

                    if (i == 0)
                    {
                        strUrl += "?";
                    }
                    else
                    {
                        strUrl += "&";
                    }

                    strUrl += ids[i] + "=" + values[i];
                }
            }
            return strUrl;
        }

        /// <summary>
        /// Web サーバーへsimpleリクエストを行い、その結果を取得する。
        /// </summary>
        /// <param name="pageId">Webページ</param>
        /// <param name="ids">パラメータのFunctionID配列</param>
        /// <param name="values">パラメータのValue配列</param>
        /// <returns>simpleリクエストの結果</returns>
        public static string RequestSimple(string pageId, string[] ids, string[] values)
        {
            string strUrl = "";

            try
            {
                strUrl = ServerUtil.MakeUrl(pageId, ids, values);
                WebRequest request = WebRequest.Create(strUrl);

                // Credentials are attached only when a basic-auth id is set.
                if (!(string.Empty.Equals(ServerUtil.gstrBasicId)))
                {
                    request.Credentials = new NetworkCredential(ServerUtil.gstrBasicId, ServerUtil.gstrBasicPass);
                }
 
                // レスポンスを取得
                WebResponse response = request.GetResponse();
                try
                {
                    //レスポンスの全ストリームを取得
                    System.IO.Stream resst = response.GetResponseStream();
                    // The response body is decoded as UTF-8 and read in full, and the finally
                    // block closes the response on every path, including a failed read.
                    System.IO.StreamReader sr = new System.IO.StreamReader(resst, System.Text.Encoding.GetEncoding(CONST_ENCODING));

                    return sr.ReadToEnd();
                }
                finally
                {
                    response.Close();
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 証明書の検証ロジックの登録 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="certificate"></param>
        /// <param name="chain"></param>
        /// <param name="sslPolicyErrors"></param>
        /// <returns></returns>
        static bool OnRemoteCertificateValidationCallback(
            object sender,
            X509Certificate certificate,
            X509Chain chain,
            SslPolicyErrors sslPolicyErrors)
        {
            // Any name mismatch, chain problem or missing certificate makes sslPolicyErrors
            // non-zero and rejects the connection.
            return sslPolicyErrors == SslPolicyErrors.None;    // 検証エラーがなければ成功とする
        }

        /// <summary>
        /// Web サーバーへdownloadリクエストを行い、その結果を取得する。
        /// </summary>
        /// <param name="pageId">Webページ</param>
        /// <param name="ids">パラメータのFunctionID配列</param>
        /// <param name="values">パラメータのValue配列</param>
        /// <param name="localFileName">ストリーム保存するローカルファイル名</param>
        public static void RequestDownload(string pageId, string[] ids, string[] values, string localFileName)
        {
            // WebClient writes the body straight to localFileName, and Dispose in the finally
            // block runs even when the download fails.
            string makeUrl = ServerUtil.MakeUrl(pageId, ids, values);
            WebClient wc = new WebClient();
            try
            {
                wc.DownloadFile(makeUrl, localFileName);
            }
            finally
            {
                wc.Dispose();
            }
        }

        /// <summary>
        /// Web サーバーへuploadリクエストを行い、その結果を取得する。
        /// </summary>
        /// <param name="pageId">Webページ</param>
        /// <param name="ids">パラメータのFunctionID配列</param>
        /// <param name="values">パラメータのValue配列</param>
        /// <param name="localFileName">アップロードするローカルファイル名</param>
        /// <returns>uploadリクエストの結果</returns>
        public static string RequestUpload(string pageId, string[] ids, string[] values,string localFileName)
        {
            string makeUrl = ServerUtil.MakeUrl(pageId, ids, values);
            WebClient wc = new WebClient();

            if (!string.Empty.Equals(ServerUtil.gstrProxyURL))
            {
                if("ie".Equals(ServerUtil.gstrProxyURL.ToLower())) 
                {
                    wc.Proxy = WebRequest.GetSystemWebProxy();
                }
                else 
                {
                    // WebProxy's constructor throws UriFormatException when this text is not a
                    // valid URI.
                    wc.Proxy = new WebProxy(ServerUtil.gstrProxyURL);
                }
            }

            if (!string.Empty.Equals(ServerUtil.gstrBasicId))
            {
				wc.Credentials = new NetworkCredential(ServerUtil.gstrBasicId,ServerUtil.gstrBasicPass);
			}

            byte[] resData;
            try
            {
                // UploadFile posts the file and returns the raw response bytes, which are decoded
                // as UTF-8 after the client has been disposed.
                resData = wc.UploadFile(makeUrl, localFileName);
            }
            finally
            {
                wc.Dispose();
            }

            return System.Text.Encoding.UTF8.GetString(resData);
        }   
    }
}
