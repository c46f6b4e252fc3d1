using System;
using System.Security.Cryptography;
using System.Text;

namespace CommonLib.Encryptions {
    public class EncryptUtils {
        /// <summary>
        ///     SHA-256 해시 생성
        /// </summary>
        /// <param name="input">해시 생성할 문자열</param>
        /// <returns>생성된 해시된 문자열 반환</returns>
        public static string GetSha256Hash(string input) {
            using (var sha256Hash = SHA256.Create()) {
                // UTF-8 encoding makes the same text give the same hash on every machine.
                var bytes = Encoding.UTF8.GetBytes(input);
                var hash = sha256Hash.ComputeHash(bytes);

                // Gives 64 uppercase hex characters, two per hash byte, with BitConverter's dashes
                // removed.
                return BitConverter.ToString(hash).Replace("-", "").ToUpper();
            }
        }
    }
}
