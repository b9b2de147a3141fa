/*
 * Writes a byte array to a file, replacing any existing one: the read-only attribute is cleared
 * first so Delete can remove it.
 */
using System;
using System.IO;
namespace torrelio
{
    //  ====================================================

    //      Util系クラス 親クラス

    //  ====================================================
    public abstract class ImageUtil
    {
        public static bool outputImageFile(string fileName, object oStamp)
        {
            try
            {
                FileInfo fileInfo = new FileInfo(fileName);
                if (fileInfo.Exists == true)
                {
                    fileInfo.Attributes &= ~FileAttributes.ReadOnly;
                    fileInfo.Delete();
                }

                // A non-byte[] object throws InvalidCastException; null returns false after any
                // existing file has already been deleted.
                byte[] imgByte = (byte[])oStamp;
                if (null == imgByte)
                {
                    return false;
                }

                File.WriteAllBytes(fileName, imgByte);

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
