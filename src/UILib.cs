/*
 * Static helpers for the user interface. GetAmountInWords builds a cheque-style wording of an
 * amount: it splits the whole part into millions, thousands and units, and passes each group of up
 * to three digits to GetThreeDigitNumberInWord. That method uses the word tables for numbers under
 * twenty and for tens, and the cents are worded the same way. The currency words come from two
 * shared static fields. Other members read and write a per-user registry store for trial state,
 * probe name resolution, report the machine name and address, and convert between pixels and
 * millimetres.
 */
using System;
using System.Windows.Forms;
using System.Net;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;

namespace ChequebookManager
{
    public static class UILib
    {
        /// <summary>
        /// Gets a string representation of the amount given.
        /// </summary>
        /// <param name="amount">Amount of money as a decimal to get words for.</param>
        public static string GetAmountInWords(decimal amount)
        {
            int digit;
            int change = 0;
            // The cents are read from the digits after '.' in the amount rounded to the cent and
            // written in the invariant form; if there is no '.', change stays 0.
            amount = Math.Round(amount, 2, MidpointRounding.AwayFromZero);
            int index = amount.ToString(System.Globalization.CultureInfo.InvariantCulture).IndexOf('.');

            if (index > 0)
            {
                string newpaisa = amount.ToString(System.Globalization.CultureInfo.InvariantCulture).Substring(index + 1);
                // A single digit after the point is tens of cents, so 12.5 gives 5, which is
                // padded to 50.
                if (newpaisa.Length < 2)
                {
                    newpaisa = newpaisa + "0";
                }
                change = int.Parse(newpaisa);
            }
            digit = int.Parse(decimal.Floor(amount).ToString());

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            string temp = "";
            int tempDigit = 0;
            sb.Append("***");
            if (digit == 0)
            {
                sb.Append("Zero " + CurrencyString + " And ");
            }
            else
            {
                //For millions
                if (digit >= 1000000)
                {
                    // DivRem returns the millions and leaves the rest in digit, e.g. 2,345,678
                    // gives 2 and leaves 345678.
                    tempDigit = Math.DivRem(digit, 1000000, out digit);
                    temp = GetThreeDigitNumberInWord(tempDigit);
                    if (temp != "")
                    {
                        sb.Append(temp + " Million ");
                    }
                }
                //Thousands
                if (digit >= 1000)
                {
                    // Same split for thousands, e.g. 345678 gives 345 and leaves 678 for the last
                    // group.
                    tempDigit = Math.DivRem(digit, 1000, out digit);
                    temp = GetThreeDigitNumberInWord(tempDigit);
                    if (temp != "")
                    {
                        sb.Append(temp + " Thousand ");
                    }
                }
                // Traced for 1234.50: the thousands group 1 gives One, the rest 234 gives Two
                // Hundred Thirty Four, and the cents 50 give Fifty. The text between the asterisks
                // then reads One Thousand Two Hundred Thirty Four Dollar And Fifty Cent Only, with
                // some words separated by two spaces.
                temp = GetThreeDigitNumberInWord(digit);
                sb.Append(temp + " " + CurrencyString + " And ");
            }

            //change Part ...
            if (change == 0)
            {
                // No cents is written as the word Zero, because GetThreeDigitNumberInWord returns
                // an empty string for 0.
                temp = "Zero";
            }
            else
            {
                temp = GetThreeDigitNumberInWord(change);
            }

            sb.Append(temp + " " + CurrencyChangeString + " Only***");

            return sb.ToString();
        }


        /// <summary>
        /// Gets string representation for up to 3 digit number</summary>
        /// <param name="digit">Integer digit to get words for. It should be at most 999</param>
        private static string GetThreeDigitNumberInWord(int digit)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            int tempDigit = digit;
            //For hundred
            if (digit >= 100)
            {
                tempDigit = Math.DivRem(digit, 100, out digit);
                sb.Append(GetDigitInWord(tempDigit) + " Hundred");
            }
            //For ten position
            if (digit >= 20)
            {
                tempDigit = Math.DivRem(digit, 10, out digit);
                sb.Append(" " + GetTenthDigitInWord(tempDigit) + " ");
            }
            //For the rest of digits (below twenty)
            if (digit > 0)
            {
                // Remainders 1 to 19 use the under-twenty table, so 15 gives Fifteen, and a zero
                // remainder adds nothing, so 200 yields just Two Hundred.
                sb.Append(" " + GetDigitInWord(digit));
            }
            // Input 0 returns an empty string; GetAmountInWords checks for that to skip or replace
            // empty groups.
            return sb.ToString();
        }


        /// <summary>
        /// Gets string representation of a number below twenty
        /// </summary>
        /// <param name="digit">digit to get word for</param>
        /// <returns>string representation of the digit given</returns>
        private static string GetDigitInWord(int digit)
        {
            switch (digit)
            {
                case 0:
                    return "Zero";
                case 1:
                    return "One";
                case 2:
                    return "Two";
                case 3:
                    return "Three";
                case 4:
                    return "Four";
                case 5:
                    return "Five";
                case 6:
                    return "Six";
                case 7:
                    return "Seven";
                case 8:
                    return "Eight";
                case 9:
                    return "Nine";
                case 10:
                    return "Ten";
                case 11:
                    return "Eleven";
                case 12:
                    return "Twelve";
                case 13:
                    return "Thirteen";
                case 14:
                    return "Fourteen";
                case 15:
                    return "Fifteen";
                case 16:
                    return "Sixteen";
                case 17:
                    return "Seventeen";
                case 18:
                    return "Eighteen";
                case 19:
                    return "Nineteen";
                // Any value outside 0 to 19 falls to the default and yields an empty string.
                default:
                    return "";
            }
        }

        /// <summary>
        /// Gets string representation for the digit in tenth position
        /// </summary>
        /// <param name="digit">tenth position digit</param>
        private static string GetTenthDigitInWord(int digit)
        {
            // Only 2 to 9 have words; 0, 1 and other values give an empty string, since 10 to 19
            // are worded by GetDigitInWord.
            switch (digit)
            {
                case 2:
                    return "Twenty";
                case 3:
                    return "Thirty";
                case 4:
                    return "Forty";
                case 5:
                    return "Fifty";
                case 6:
                    return "Sixty";
                case 7:
                    return "Seventy";
                case 8:
                    return "Eighty";
                case 9:
                    return "Ninety";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Fields are zero-padded and run from year down to second, so such strings sort in time
        /// order as plain text.
        /// </summary>
        public static string ToSqlDateTimeString(DateTime date)
        {
            // Year, month and day, as every culture reads them, with a 24-hour clock.
            return date.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Static, so a single value is shared across the process; it starts false.
        /// </summary>
        public static bool loginSuccess = false;

        /// <summary>
        /// Read on every call to GetAmountInWords; changing these changes the unit words of all
        /// later wordings.
        /// </summary>
        public static string CurrencyString = "Dollar";
        public static string CurrencyChangeString = "Cent";

        #region Trial Version
        public static bool IsTrialRegistered()
        {
            try
            {
                // UserAppDataRegistry is a per-user registry key for this application. A missing
                // value comes back null and ToString then throws, which ends in false, as does
                // text that is not a boolean.
                object reg = Application.UserAppDataRegistry.GetValue("IsTrialRegistered");
                return Boolean.Parse(reg.ToString());
            }
            catch
            {
                return false;
            }
        }

        public static int NumberOfUse
        {
            get
            {
                try
                {
                    // Any missing or non-integer value reads as 0; the setter below stores the
                    // number back under the same value name.
                    object reg = Application.UserAppDataRegistry.GetValue("NumberOfUse");
                    return int.Parse(reg.ToString());
                }
                catch
                {
                    return 0;
                }
            }
            set
            {
                Application.UserAppDataRegistry.SetValue("NumberOfUse", value);
            }
        }

        public static bool IsConnectedToInternet()
        {
            try
            {
                // Only resolves a fixed public host name through DNS; success counts as connected,
                // and any resolution error as not connected.
                IPHostEntry ipEntry = Dns.GetHostEntry("www.microsoft.com");
                return true;
            }
            catch
            {
                return false;
            }
        }
        
        public static string GetComputerName()
        {
            try
            {
                return System.Environment.MachineName;
            }
            catch
            {
                return "";
            }
        }

        public static string GetIP()
        {
            //To get the local computer
            string HostName = "";
            //Get the Host Name
            HostName = Dns.GetHostName();

            //Get the IP
            IPHostEntry IPEntry = Dns.GetHostEntry(HostName);
            //Get the Address
            IPAddress[] ipaddy = IPEntry.AddressList;
            
            // Returns the last address the resolver lists for the local host name, whichever
            // address family that entry is.
            return ipaddy[ipaddy.Length -1].ToString();
        }
        #endregion 
        public static double GetCurrentProductVersion()
        {
            return 2.96;
        }


        public static int ToMillimeter(int pixel)
        {
            // Divides by 3.779527559 and rounds half to even, e.g. 100 gives 26.46, so 26.
            return Convert.ToInt32(Math.Round(pixel / 3.779527559));
        }

        public static int ToPixel(int millimeter)
        {
            // Convert.ToInt32 rounds the product half to even, e.g. 10 gives 37.795, so 38.
            return Convert.ToInt32(millimeter * 3.779527559);
        }

    }
}
