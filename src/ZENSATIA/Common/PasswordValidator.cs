namespace ZENSATIA.Common
{
    class PasswordValidator
    {
        public const int MinimumPasswordLength = 8;


        /// <summary>
        /// Determines if the given password is BASIC COMPATIBLE (8 digits) with the Ubiquity security specification 
        /// </summary>
        /// <param name="password"></param>
        /// <returns>True if password is BASIC COMPATIBLE; otherwise false</returns>
        public static bool IsValid(string password)
        {
            return password.Length >= MinimumPasswordLength;
        }

        /// <summary>
        /// Determines if the given password is RECOMMENDED COMPLAINT  (8 digits, 3 of 4 char subgroups) with the Ubiquity security specification
        /// </summary>
        /// <param name="password"></param>
        /// <returns>True if the password is RECOMMENDED COMPLIANT; otherwise false</returns>
        public static bool IsCompliantWithStrengthPolicy(string password)
        {
            if (password.Length < MinimumPasswordLength)
            {
                return false;
            }

            int complianceRate = 0;
            bool uppercaseSatisfied = false;
            bool lowercaseSatisfied = false;
            bool digitSatisfied = false;
            bool symbolSatisfied = false;
            foreach (char c in password)
            {
                // The else-if chain credits at most one class per char, and a class already seen
                // falls through to the next test, so each class is counted once.
                if (!uppercaseSatisfied && char.IsUpper(c))
                {
                    uppercaseSatisfied = true;
                    complianceRate++;
                }
                else if (!lowercaseSatisfied && char.IsLower(c))
                {
                    lowercaseSatisfied = true;
                    complianceRate++;
                }
                else if (!digitSatisfied && char.IsDigit(c))
                {
                    digitSatisfied = true;
                    complianceRate++;
                }
                else if (!symbolSatisfied && IsSymbol(c))
                {
                    symbolSatisfied = true;
                    complianceRate++;
                }

                if (complianceRate >= 3)
                {
                    return true;
                }
            }

            return false;
        }


        private static bool IsSymbol(char c)
        {
            switch (char.GetUnicodeCategory(c))
            {
                case System.Globalization.UnicodeCategory.ConnectorPunctuation:
                case System.Globalization.UnicodeCategory.DashPunctuation:
                case System.Globalization.UnicodeCategory.OpenPunctuation:
                case System.Globalization.UnicodeCategory.ClosePunctuation:
                case System.Globalization.UnicodeCategory.OtherPunctuation:
                case System.Globalization.UnicodeCategory.MathSymbol:
                case System.Globalization.UnicodeCategory.CurrencySymbol:
                case System.Globalization.UnicodeCategory.ModifierSymbol:
                case System.Globalization.UnicodeCategory.OtherSymbol:
                    return true;

                // Quotes are troublesome in XML
                case System.Globalization.UnicodeCategory.InitialQuotePunctuation:
                case System.Globalization.UnicodeCategory.FinalQuotePunctuation:
                default:
                    return false;
            }
        }
    }
}
