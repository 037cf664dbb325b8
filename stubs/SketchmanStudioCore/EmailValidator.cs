// Stand-in for the e-mail check of the maker's library (SketchmanStudioCore.Validators).
using System.Text.RegularExpressions;

namespace SketchmanStudioCore.Validators
{
    public static class EmailValidator
    {
        /// <summary>
        /// True for an address of the form something@domain.tld: one @, no white space, and a
        /// dotted domain whose last part has at least two letters.
        /// </summary>
        public static bool isValidEmailEx(string email)
        {
            return Regex.IsMatch(email ?? "", @"^[^@\s]+@([^@\s.]+\.)+[A-Za-z]{2,}$");
        }
    }
}
