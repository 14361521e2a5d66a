namespace DG.Utils
{
    /// <summary>
    /// The rule a strong password follows (when the system asks for strong passwords).
    /// </summary>
    public static class PasswordUtils
    {
        public const int MIN_STRONG_LENGTH = 8;

        /// <summary>
        /// Whether sPassword is strong: at least MIN_STRONG_LENGTH characters, with an upper-case
        /// letter, a lower-case letter and a digit.
        /// </summary>
        public static bool ValidatePwd(string sPassword)
        {
            if (sPassword == null || sPassword.Length < MIN_STRONG_LENGTH)
                return false;
            bool bUpper = false, bLower = false, bDigit = false;
            foreach (char c in sPassword)
            {
                bUpper |= char.IsUpper(c);
                bLower |= char.IsLower(c);
                bDigit |= char.IsDigit(c);
            }
            return bUpper && bLower && bDigit;
        }
    }
}
