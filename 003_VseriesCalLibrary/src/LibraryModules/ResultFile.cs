/*
 * Encrypts a file into a sibling with the .g extension and decrypts such a file back, using
 * Rijndael with key bytes taken from the UTF-16 encoding of a password. Both methods stream the
 * data byte by byte through a CryptoStream. Both return false after reporting any exception to
 * HelperModule.Debug.
 */
using System;
using System.Text;
using System.IO;
using System.Data;
using System.Security.Cryptography;
using System.Reflection;
using VseriesControllerLibrary_V1;

namespace VseriesCalLibrary.LibraryModules
{
    public class ResultFile
    {
        public bool Encrypt(string inputFile, string password = "CHANGEME")
        {
            bool result = true;
            try
            {
                string[] splitName = inputFile.Split('.');
                string outputFile = splitName[0] + ".g";
                // For example "C:\logs\run.csv" becomes "C:\logs\run.g", which FileMode.Create
                // overwrites if it already exists.
                outputFile = Path.ChangeExtension(inputFile, ".g");
                UnicodeEncoding UE = new UnicodeEncoding();
                // The password bytes are passed as both key and IV, and the IV must be 16 bytes.
                // Only an 8-character password (2 bytes per character) therefore works; other
                // lengths throw and return false.
                byte[] key = UE.GetBytes(password);
                string cryptFile = outputFile;
                using FileStream fsCrypt = new FileStream(cryptFile, FileMode.Create);

                RijndaelManaged RMCrypto = new RijndaelManaged();

                using CryptoStream cs = new CryptoStream(fsCrypt,
                    RMCrypto.CreateEncryptor(key, key),
                    CryptoStreamMode.Write);

                using FileStream fsIn = new FileStream(inputFile, FileMode.Open);

                int data;
                while ((data = fsIn.ReadByte()) != -1)
                    cs.WriteByte((byte)data);

                fsIn.Close();
                // Closing cs before fsCrypt writes the final padded block into the file. The using
                // declarations then dispose streams that are already closed.
                cs.Close();
                fsCrypt.Close();
            }
            catch (Exception e1)
            {
                result = false;
                HelperModule.Debug(MethodBase.GetCurrentMethod().Name, e1);
            }
            return result;
        }

        public bool Decrypt(string inputFile, string outputFormat, string password)
        {
            bool result = true;
            try
            {
                UnicodeEncoding UE = new UnicodeEncoding();
                byte[] key = UE.GetBytes(password);

                string cryptFile = inputFile;
                using FileStream fsCrypt = new FileStream(cryptFile, FileMode.Open);

                RijndaelManaged RMCrypto = new RijndaelManaged();

                using CryptoStream cs = new CryptoStream(fsCrypt,
                    RMCrypto.CreateDecryptor(key, key),
                    CryptoStreamMode.Read);

                // For example "run.g" with outputFormat ".csv" becomes "run_Decoded.csv". Every
                // ".g" anywhere in the path is replaced.
                string outputFile = inputFile.Replace(".g", "_Decoded" + outputFormat);
                using FileStream fsOut = new FileStream(outputFile, FileMode.Create);

                int data;
                // A password different from the one used to encrypt normally fails at the last
                // padded block. The resulting exception makes the method return false.
                while ((data = cs.ReadByte()) != -1)
                    fsOut.WriteByte((byte)data);

                fsOut.Close();
                cs.Close();
                fsCrypt.Close();
            }
            catch (Exception e1)
            {
                result = false;
                HelperModule.Debug(MethodBase.GetCurrentMethod().Name, e1);
            }
            return result;
        }
    }
}
