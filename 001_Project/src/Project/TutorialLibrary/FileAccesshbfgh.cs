using System;
using System.Security.Cryptography;

namespace TutorialLibrary
{
    /// <summary>
    /// Key making and decryption of the tutorial's data file, which the lesson form encrypts on
    /// close.
    /// </summary>
    public class FileAccesshbfgh
    {
        /// <summary>
        /// A fresh random DES key, as an ASCII string.
        /// </summary>
        public string generateKey()
        {
            DESCryptoServiceProvider des = (DESCryptoServiceProvider)DES.Create();
            return System.Text.Encoding.ASCII.GetString(des.Key);
        }

        /// <summary>
        /// Decrypting the data file is not part of this build.
        /// </summary>
        public void decrypt(string input, string output, string key)
        {
            throw new NotSupportedException("Decrypting " + input + " is not part of this build.");
        }
    }
}
