using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BelraVio.OutlookConnectUp.Common
{
    /// <summary>
    /// Encrypts and decrypts strings with Rijndael in CBC mode, using a key derived from a
    /// passphrase. Both directions must get identical passphrase, salt, hash, iterations, IV and
    /// key size.
    /// </summary>
    public static class CryptCredentials
    {
        public static string Encrypt(string passtext, string passPhrase, string saltV, string hashstring, int Iterations, string initVect, int keysize)
        {
            string encrypted = null;

            try
            {
                // Null or empty input gives "". Any exception gives null after logging, so callers
                // can tell the two apart.
                if (!string.IsNullOrEmpty(passtext))
                {
                    byte[] init_vectorbytes;
                    //Encoding uses to convert InitVector ASCII chaTs into a byte array
                    init_vectorbytes = Encoding.ASCII.GetBytes(initVect);
                    byte[] saltvalueBytes;
                    saltvalueBytes = Encoding.ASCII.GetBytes(saltV);
                    byte[] plaintextBytes;
                    plaintextBytes = Encoding.UTF8.GetBytes(passtext);
                    // password Derivebytes is class represent key formed by a password and salt value.
                    // pass the passphrase,salt and Hash algorithm
                    PasswordDeriveBytes passwordBytes = default(PasswordDeriveBytes);
                    passwordBytes = new PasswordDeriveBytes(passPhrase, saltvalueBytes, hashstring, Iterations);
                    byte[] keyBytes;
                    // The key size is in bits. For example, 256 gives 32 key bytes, and it must be
                    // a size Rijndael accepts.
                    keyBytes = passwordBytes.GetBytes((keysize / 8));
                    RijndaelManaged objrij_ndmngd = null;
                    objrij_ndmngd = new RijndaelManaged();
                    objrij_ndmngd.Mode = CipherMode.CBC;
                    ICryptoTransform Encryptor_RJ_ndmngd = null;
                    Encryptor_RJ_ndmngd = objrij_ndmngd.CreateEncryptor(keyBytes, init_vectorbytes);
                    MemoryStream objmemstrm = null;
                    objmemstrm = new MemoryStream();
                    CryptoStream objcrytostrm = null;
                    objcrytostrm = new CryptoStream(objmemstrm, Encryptor_RJ_ndmngd, CryptoStreamMode.Write);
                    objcrytostrm.Write(plaintextBytes, 0, plaintextBytes.Length);
                    // Writes the final padded block. Without it the output would be truncated and
                    // could not be decrypted.
                    objcrytostrm.FlushFinalBlock();
                    byte[] cipherBytes;
                    cipherBytes = objmemstrm.ToArray();
                    objmemstrm.Close();
                    passwordBytes.Dispose();
                    objrij_ndmngd.Dispose();
                    string encryptedvalue;
                    // The output is Base64, which is what Decrypt expects as input.
                    encryptedvalue = Convert.ToBase64String(cipherBytes);
                    encrypted = encryptedvalue;
                }
                else
                    encrypted = "";
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
            }
            return encrypted;
        }

        public static string Decrypt(string cipherText, string passPhrase, string saltValue, string hashAlgorithm, int passwordIterations, string initVector, int keySize)
        {
            string Decrypted = null;

            try
            {
                // Empty input gives "". Bad Base64, a wrong key or bad padding is logged and gives
                // null.
                if (!string.IsNullOrEmpty(cipherText))
                {
                    byte[] initVectorBytes;
                    initVectorBytes = Encoding.ASCII.GetBytes(initVector);
                    byte[] saltValueBytes;
                    saltValueBytes = Encoding.ASCII.GetBytes(saltValue);
                    byte[] cipherTextBytes;
                    cipherTextBytes = Convert.FromBase64String(cipherText);

                    PasswordDeriveBytes passwordBytes = null;
                    passwordBytes = new PasswordDeriveBytes(passPhrase, saltValueBytes, hashAlgorithm, passwordIterations);

                    byte[] keyBytes;
                    keyBytes = passwordBytes.GetBytes(keySize / 8);

                    RijndaelManaged objrij_ndmngd = null;
                    objrij_ndmngd = new RijndaelManaged();
                    objrij_ndmngd.Mode = CipherMode.CBC;
                    ICryptoTransform Decryptor_RJ_ndmngd = null;
                    Decryptor_RJ_ndmngd = objrij_ndmngd.CreateDecryptor(keyBytes, initVectorBytes);
                    MemoryStream objmemstrm = null;
                    objmemstrm = new MemoryStream(cipherTextBytes);
                    CryptoStream objcrytostrm = null;
                    objcrytostrm = new CryptoStream(objmemstrm, Decryptor_RJ_ndmngd, CryptoStreamMode.Read);
                    byte[] plainTextBytes;
                    // Padding only adds bytes, so the plaintext always fits in a buffer of
                    // ciphertext length plus 1.
                    plainTextBytes = new byte[cipherTextBytes.Length + 1];
                    int decryptedByteCount = 0;
                    decryptedByteCount = objcrytostrm.Read(plainTextBytes, 0, plainTextBytes.Length);
                    objmemstrm.Close();
                    passwordBytes.Dispose();
                    objrij_ndmngd.Dispose();
                    string plainText;
                    // Only the bytes actually read are decoded, which drops the unused tail of the
                    // buffer.
                    plainText = Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
                    Decrypted = plainText;
                }
                else
                    Decrypted = "";
            }
            catch (Exception e)
            {
                ErrorLog.LogTheError(e);
            }
            return Decrypted;
        }
    }
}
