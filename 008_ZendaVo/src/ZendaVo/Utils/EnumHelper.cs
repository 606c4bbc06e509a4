/*
 * Converts between enum values and the text of their DescriptionAttribute by reflecting over the
 * enum's fields. GetEnumDescription goes from a value, or a type plus member name, to text,
 * falling back to the member name when no description is present. GetEnumValue and TryGetEnumValue
 * go the other way: they scan fields in declaration order and return the first whose description
 * or name matches. The DTO string properties use both directions, so editing a Description changes
 * the text on the wire.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace ZendaVo.Utils
{
    public sealed class EnumHelper
    {
        /// <summary>
        /// Finds the field named by value.ToString() and returns its first Description. For
        /// example, a member inbox marked [Description("Inbox")] gives "Inbox", and without the
        /// attribute gives "inbox".
        /// </summary>
        public static string GetEnumDescription(Enum value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            DescriptionAttribute[] attributes = (DescriptionAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attributes.Length == 0)
                return value.ToString();

            return attributes[0].Description;
        }

        /// <summary>
        /// Same lookup with the type and member name supplied separately; both must be present or
        /// ArgumentNullException is thrown.
        /// </summary>
        public static string GetEnumDescription(Type value, string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");
            if (value == null)
                throw new ArgumentNullException("value");

            DescriptionAttribute[] attributes = (DescriptionAttribute[])value.GetField(name).GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attributes.Length == 0)
                return name;

            return attributes[0].Description;
        }

        /// <summary>
        /// Never throws on empty text: null or empty returns eDefaultValueOnErr, and so does text
        /// that TryGetEnumValue cannot match.
        /// </summary>
        public static E GetEnumValue<E>(string sDescription, E eDefaultValueOnErr)
        {
            if (string.IsNullOrEmpty(sDescription))
                return eDefaultValueOnErr;

            E eValue;
            if (TryGetEnumValue<E>(sDescription, out eValue))
                return eValue;

            return eDefaultValueOnErr;
        }

        /// <summary>
        /// Throws for null or empty text. Otherwise it checks each field's description, then its
        /// name, both ignoring case. It returns default(E), the zero value, when nothing matches,
        /// so unknown text cannot be told apart from the zero member.
        /// </summary>
        public static E GetEnumValue<E>(string sDescription)
        {
            if (string.IsNullOrEmpty(sDescription))
                throw new ArgumentNullException("sDescription");

            sDescription = sDescription.ToLower();
            foreach (FieldInfo field in typeof(E).GetFields())
            {
                DescriptionAttribute[] attributes = (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (attributes.Length != 0 && attributes[0].Description.ToLower() == sDescription)
                    return (E)Convert.ChangeType(field.GetValue(field.Name), typeof(E), CultureInfo.InvariantCulture);

                if (field.Name.ToLower() == sDescription)
                    return (E)Convert.ChangeType(field.GetValue(field.Name), typeof(E), CultureInfo.InvariantCulture);
            }

            return default(E);
        }

        /// <summary>
        /// Compares descriptions ignoring case but names exactly. For a member inbox with no
        /// description, "inbox" matches and "Inbox" does not. On failure eValue stays default(E)
        /// and the result is false.
        /// </summary>
        public static bool TryGetEnumValue<E>(string sDescription, out E eValue)
        {
            eValue = default(E);
            if (string.IsNullOrEmpty(sDescription))
                throw new ArgumentNullException("sDescription");

            foreach (FieldInfo field in typeof(E).GetFields())
            {
                DescriptionAttribute[] attributes = (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (attributes.Length != 0 && attributes[0].Description.ToLower() == sDescription.ToLower())
                {
                    eValue = (E)Convert.ChangeType(field.GetValue(field.Name), typeof(E), CultureInfo.InvariantCulture);
                    return true;
                }

                if (field.Name == sDescription)
                {
                    eValue = (E)Convert.ChangeType(field.GetValue(field.Name), typeof(E), CultureInfo.InvariantCulture);
                    return true;
                }
            }

            return false;
        }
    }
}
