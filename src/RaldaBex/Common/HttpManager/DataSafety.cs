/*
 * Encrypts request payloads for the game server with an RSA public key, and produces MD5 digests.
 * The key is stored in the Java-style form, Base64 of a DER X.509 SubjectPublicKeyInfo. RSAEncrypt
 * converts it through RSAPublicKeyJava2DotNet into the RSAKeyValue XML that
 * RSACryptoServiceProvider loads. The other three converters translate keys in either direction
 * between that DER Base64 form (PKCS#8 for private keys) and the .NET XML form, using BouncyCastle
 * to parse and encode the ASN.1 structures. HttpTool.doPost calls RSAEncrypt for every POST body.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Math;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Pkcs;
using System.Xml;
using System.Data;

namespace RaldaBex.Common.HttpManager
{
    public class DataSafety
    {
        /// <summary>
        /// The environment variable RALDABEX_PUBLICKEY takes precedence over the built-in Base64
        /// key; the value is read once, when the class is first used.
        /// </summary>
        private static string publickey = Environment.GetEnvironmentVariable("RALDABEX_PUBLICKEY") ?? "MIGfMA0GCSqGSIb3DQEBAQUAA4GNADCBiQKBgQDKoM3GFpIzVnmeR/WotQQLH7MGyHFDWKG5fwRxK7a6Ojk4P+r1NraU05aRQrWQE2ChNENx29G4lkZWJgZVAdR7X+ICtZSzw1w6ehVWauPbsw9fS0NuWLM6djxmcOhIL04ml+ucUe+fbivq+PVeoOja5Mt2fJYUnQMw4zAUNLkBWQIDAQAB";

        /// <summary>
        /// RSA公钥加密，超长分块加密
        /// </summary>
        /// <param name="content">需要加密的内容</param>
        /// <returns>加密后的内容</returns>
        public static string RSAEncrypt(string content)
        {
            string returntext = "";
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();

            // 按UTF-8字节分块，每块116字节，在1024位密钥PKCS#1填充允许的117字节之内
            byte[] contentBytes = System.Text.Encoding.UTF8.GetBytes(content);
            // Example: 300 UTF-8 bytes give chunks starting at 0, 116 and 232, of 116, 116 and 68
            // bytes, so the result has three Base64 blocks separated by two commas.
            for (int start = 0; start < contentBytes.Length; start += 116)
            {
                rsa.FromXmlString(RSAPublicKeyJava2DotNet(publickey));
                // The false argument selects PKCS#1 v1.5 padding rather than OAEP; that padding is
                // random, so the same input encrypts differently on each call.
                byte[] cypherbytes = rsa.Encrypt(contentBytes.Skip(start).Take(116).ToArray(), false);
                // Plus and slash are percent-escaped so the Base64 survives being sent as an
                // x-www-form-urlencoded value; the comma after each block is the chunk separator.
                returntext += Convert.ToBase64String(cypherbytes).Replace("+", "%2B").Replace("/", "%2F") + ",";
            }
            // Drops the trailing comma; for empty content the loop never runs, and Substring(0,
            // -1) throws ArgumentOutOfRangeException.
            return returntext.Substring(0, returntext.Length - 1);
        }

        private static string RSAPrivateKeyJava2DotNet(string privateKey)
        {
            // Parses a Base64 PKCS#8 private key; the cast requires the key to carry the CRT
            // parameters P, Q, DP, DQ and QInv.
            RsaPrivateCrtKeyParameters privateKeyParam = (RsaPrivateCrtKeyParameters)PrivateKeyFactory.CreateKey(Convert.FromBase64String(privateKey));
            // ToByteArrayUnsigned gives the big-endian bytes without a leading sign byte, which is
            // what the XML elements hold; the public exponent maps to Exponent and the private
            // exponent to D.
            return string.Format("<RSAKeyValue><Modulus>{0}</Modulus><Exponent>{1}</Exponent><P>{2}</P><Q>{3}</Q><DP>{4}</DP><DQ>{5}</DQ><InverseQ>{6}</InverseQ><D>{7}</D></RSAKeyValue>",
                Convert.ToBase64String(privateKeyParam.Modulus.ToByteArrayUnsigned()),
                Convert.ToBase64String(privateKeyParam.PublicExponent.ToByteArrayUnsigned()),
                Convert.ToBase64String(privateKeyParam.P.ToByteArrayUnsigned()),
                Convert.ToBase64String(privateKeyParam.Q.ToByteArrayUnsigned()),
                Convert.ToBase64String(privateKeyParam.DP.ToByteArrayUnsigned()),
                Convert.ToBase64String(privateKeyParam.DQ.ToByteArrayUnsigned()),
                Convert.ToBase64String(privateKeyParam.QInv.ToByteArrayUnsigned()),
                Convert.ToBase64String(privateKeyParam.Exponent.ToByteArrayUnsigned()));
        }

        private static string RSAPrivateKeyDotNet2Java(string privateKey)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(privateKey);
            // BigInteger(1, bytes) reads the decoded bytes as a positive big-endian number; a
            // missing element makes the [0] index fail with an exception.
            BigInteger m = new BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("Modulus")[0].InnerText));
            BigInteger exp = new BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("Exponent")[0].InnerText));
            BigInteger d = new BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("D")[0].InnerText));
            BigInteger p = new BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("P")[0].InnerText));
            BigInteger q = new BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("Q")[0].InnerText));
            BigInteger dp = new BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("DP")[0].InnerText));
            BigInteger dq = new BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("DQ")[0].InnerText));
            BigInteger qinv = new BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("InverseQ")[0].InnerText));
            // BouncyCastle's constructor order is modulus, public exponent, private exponent, P,
            // Q, DP, DQ, QInv.
            RsaPrivateCrtKeyParameters privateKeyParam = new RsaPrivateCrtKeyParameters(m, exp, d, p, q, dp, dq, qinv);
            PrivateKeyInfo privateKeyInfo = PrivateKeyInfoFactory.CreatePrivateKeyInfo(privateKeyParam);
            return Convert.ToBase64String(privateKeyInfo.ToAsn1Object().GetEncoded());
        }

        private static string RSAPublicKeyJava2DotNet(string publicKey)
        {
            // The cast assumes that the SubjectPublicKeyInfo holds an RSA key.
            RsaKeyParameters publicKeyParam = (RsaKeyParameters)PublicKeyFactory.CreateKey(Convert.FromBase64String(publicKey));
            return string.Format("<RSAKeyValue><Modulus>{0}</Modulus><Exponent>{1}</Exponent></RSAKeyValue>",
                Convert.ToBase64String(publicKeyParam.Modulus.ToByteArrayUnsigned()),
                Convert.ToBase64String(publicKeyParam.Exponent.ToByteArrayUnsigned()));
        }

        private static string RSAPublicKeyDotNet2Java(string publicKey)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(publicKey);
            BigInteger m = new BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("Modulus")[0].InnerText));
            // Despite its name, p holds the public exponent.
            BigInteger p = new BigInteger(1, Convert.FromBase64String(doc.DocumentElement.GetElementsByTagName("Exponent")[0].InnerText));
            // false marks these parameters as a public key.
            RsaKeyParameters pub = new RsaKeyParameters(false, m, p);
            SubjectPublicKeyInfo publicKeyInfo = SubjectPublicKeyInfoFactory.CreateSubjectPublicKeyInfo(pub);
            return Convert.ToBase64String(publicKeyInfo.ToAsn1Object().GetDerEncoded());
        }
        /// <summary>
        /// 获取字符串的MD5有效值
        /// </summary>
        public static string GetMD5Hash(string input)
        {
            // Create a new instance of the MD5CryptoServiceProvider object.
            MD5 md5Hasher = MD5.Create();

            // Convert the input string to a byte array and compute the hash.
            byte[] data = md5Hasher.ComputeHash(Encoding.Default.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                // x2 writes each byte as two lowercase hex digits, padding with zero (10 becomes
                // "0a"), so the 16-byte digest always yields 32 characters; the input bytes come
                // from Encoding.Default, so the digest of non-ASCII text depends on the platform's
                // default encoding.
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }
    }
}
