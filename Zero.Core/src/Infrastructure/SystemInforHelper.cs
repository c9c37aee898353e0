using System;
using System.Linq;
using System.Security.Cryptography;

namespace Zero.Core.Infrastructure
{
    public static class SystemInforHelper
    {
        // TInfor.FKey: 桌面版登录密码
        public const string PasswoarKey = "Password";

        // 密码的 PBKDF2 摘要: Base64(16 字节盐 + 32 字节 SHA-256 摘要)
        public static string HashPassword(string password)
        {
            byte[] salt = new byte[16];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(salt);
            }
            return Convert.ToBase64String(salt.Concat(Derive(password, salt)).ToArray());
        }

        // 所存的值 (HashPassword 的摘要, 或此前存入的明文) 是否与密码相符
        public static bool IsPassword(string stored, string password)
        {
            byte[] data;
            try { data = Convert.FromBase64String(stored ?? ""); }
            catch (FormatException) { data = null; }
            if (data == null || data.Length != 48)
                return stored == password;
            byte[] hash = Derive(password, data.Take(16).ToArray());
            int diff = 0;
            for (int i = 0; i < 32; i++)
                diff |= hash[i] ^ data[16 + i];
            return diff == 0;
        }

        private static byte[] Derive(string password, byte[] salt)
        {
            using (var pbkdf2 = new Rfc2898DeriveBytes(password ?? "", salt, 10000, HashAlgorithmName.SHA256))
            {
                return pbkdf2.GetBytes(32);
            }
        }
    }
}
