/*
 * Regex checks for email shape, digits-only numbers and name text.
 */
using System.Text.RegularExpressions;

namespace Alterex
{
	public static class Validators
	{
		public static bool isValidEmail(string inputEmail)
		{
			// The local part uses letters, digits, _, - or . and is followed by a bracketed
			// three-number prefix or dot-ended labels; the address ends in 2-4 letters or 1-3
			// digits.
			var strRegex = @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}" +
				 @"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\" +
				 @".)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";
			var re = new Regex(strRegex);
			return re.IsMatch(inputEmail);
		}

		public static bool ValidateSocialSecNumber(string socialSecNumber)
		{
			// Needs one or more digits; an empty string fails.
			var regEx = new Regex(@"^[0-9]+$");

			return regEx.IsMatch(socialSecNumber);
		}

		public static bool ValidateFLnames(string FLnames) {
			// The * allows zero characters, so an empty string passes.
			var regEx = new Regex(@"^[a-zA-Z_ ]*$");
			return regEx.IsMatch(FLnames);
		}
	}
}
