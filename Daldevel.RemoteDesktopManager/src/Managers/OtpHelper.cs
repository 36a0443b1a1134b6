/*
 * Fills in an entry's one-time password code. GetOTPInfo takes the setting from the data entry
 * itself or from its host, and decodes the Base32 key with FromBase32. ComputeCode then hashes the
 * count of time steps with an HMAC, cuts the hash down to a number and writes that number into the
 * setting's Code.
 */
using System;
using System.Buffers.Binary;
using System.Security.Cryptography;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Time-based one-time passwords (RFC 6238) of entries: the setting and its current code.
    /// </summary>
    public static class OtpHelper
    {
        private const string Base32Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";

        /// <summary>
        /// The entry's one-time password setting with its current code; null when it has none.
        /// A key that is not Base32 leaves the code empty and says why in error.
        /// </summary>
        public static OTPInfo GetOTPInfo(ConnectionEngine engine, Connection connection, Connection owner, out string error)
        {
            error = null;
            // Data entries carry their own setting; every other type asks ConnectionTypeManager
            // for the host's setting.
            var otpInfo = connection.ConnectionType == ConnectionType.DataEntry ? connection.DataEntry.OTP : ConnectionTypeManager.GetHostOTP(engine, connection);

            if (otpInfo == null || string.IsNullOrEmpty(otpInfo.Key))
            {
                return null;
            }

            var key = FromBase32(otpInfo.Key);

            if (key == null)
            {
                error = "The one-time password key is not Base32.";
                // The setting still comes back, but its Code is not computed.
                return otpInfo;
            }

            otpInfo.Code = ComputeCode(key, otpInfo, DateTimeOffset.UtcNow);
            return otpInfo;
        }

        public static int FromOTPCodeSize(OTPCodeSize codeSize)
        {
            return codeSize == OTPCodeSize.Eight ? 8 : 6;
        }

        public static string FromOTPHashAlgorithm(OTPHashAlgorithm hashAlgorithm)
        {
            return hashAlgorithm.ToString();
        }

        private static string ComputeCode(byte[] key, OTPInfo otpInfo, DateTimeOffset time)
        {
            var counter = new byte[8];
            // The counter is Unix seconds divided by the step, so 59 s with a 30 s step gives 1.
            // Math.Max turns a step of zero or less into 1, which avoids dividing by zero.
            BinaryPrimitives.WriteInt64BigEndian(counter, time.ToUnixTimeSeconds() / Math.Max(1, otpInfo.TimeStep));

            // Any other algorithm value falls back to HMAC-SHA1.
            byte[] hash = otpInfo.HashAlgorithm switch
            {
                OTPHashAlgorithm.SHA256 => HMACSHA256.HashData(key, counter),
                OTPHashAlgorithm.SHA512 => HMACSHA512.HashData(key, counter),
                _ => HMACSHA1.HashData(key, counter)
            };

            // The low four bits of the last hash byte pick a start from 0 to 15. Masking the top
            // bit of the four bytes read there keeps the number non-negative.
            var offset = hash[^1] & 0x0F;
            var binary = (BinaryPrimitives.ReadInt32BigEndian(hash.AsSpan(offset)) & 0x7FFFFFFF);
            var digits = FromOTPCodeSize(otpInfo.CodeSize);
            // With 6 digits, 123 becomes "000123".
            return (binary % (int)Math.Pow(10, digits)).ToString().PadLeft(digits, '0');
        }

        private static byte[] FromBase32(string value)
        {
            var text = value.Replace(" ", string.Empty).TrimEnd('=').ToUpperInvariant();
            // Each character holds 5 bits and leftover bits under 8 are dropped, so 16 characters
            // give 10 bytes.
            var result = new byte[text.Length * 5 / 8];
            int buffer = 0, bits = 0, index = 0;

            foreach (var character in text)
            {
                var digit = Base32Alphabet.IndexOf(character);

                if (digit < 0)
                {
                    return null;
                }

                buffer = (buffer << 5) | digit;
                bits += 5;

                if (bits >= 8)
                {
                    bits -= 8;
                    // Casting to byte keeps only the 8 newest bits, so the older bits that shift
                    // out of the buffer don't matter.
                    result[index++] = (byte)(buffer >> bits);
                }
            }

            // An empty or too short key gives no bytes and is treated as not Base32.
            return result.Length == 0 ? null : result;
        }
    }
}
