/*
 * Converts strings to enum values by name, ignoring case, and compares a string with an enum
 * value. EnumEquals and Convert both go through EnumTryParse, so a null, empty or unknown name
 * gives false or the enum's default value.
 */
using System;
using NLog;
using MelraRia.ClientLib.Extensions;

namespace MelraRia.ClientLib.Extensions
{
    public static class EnumConverter
    {
        public static bool EnumTryParse<T>(string input, out T theEnum)
        {

            if (!String.IsNullOrEmpty(input))
            {

                foreach (var n in Enum.GetNames(typeof(T)))
                {
                    // Only a name listed by GetNames can match, so a numeric string such as "2" is
                    // rejected here even though Enum.Parse alone would accept it.
                    if (n.Equals(input, StringComparison.CurrentCultureIgnoreCase))
                    {
                        theEnum = (T)Enum.Parse(typeof(T), input, true);
                        return true;
                    }
                }
            }

            theEnum = default(T);
            return false;
        }

        public static bool EnumEquals<T>(this string input, T enumValue)
        {
            T theEnum;
            theEnum = default(T);

            if (EnumTryParse(input, out theEnum))
            {
                return Equals(theEnum, enumValue);
            }

            return false;
        }

        public static T Convert<T>(string text)
        {
            T result;
            EnumConverter.EnumTryParse(text, out result);

            return result;
        }
    }
}
