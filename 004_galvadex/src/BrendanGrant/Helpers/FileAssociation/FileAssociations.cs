/*
 * Defines an exception type for registry errors, an internal wrapper that reads, writes and
 * deletes values under HKEY_CLASSES_ROOT, and flag and enum types for file-type settings. Each
 * wrapper method splits its path on backslashes and opens one subkey per segment. Read and Delete
 * give up at the first missing segment, while Write creates missing segments as it goes. Write
 * picks how to store a value from the value's runtime type and, for numbers, from the kind of any
 * value already there.
 */
using Microsoft.Win32;
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace BrendanGrant.Helpers.FileAssociation
{
    #region Exceptions

    /// <summary>
    /// Represents errors that occur when when reading and writing to the registry.
    /// </summary>
    public class RegistryException : ApplicationException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RegistryException"/> class.
        /// </summary>
        public RegistryException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegistryException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public RegistryException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegistryException"/> class with a specified error message
        /// and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public RegistryException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    #endregion

    #region RegistryWrapper

    internal class RegistryWrapper
    {
        /// <summary>
        /// Returns null as soon as any segment is missing; the value is read without expanding
        /// environment names, so an expandable string comes back with its %VAR% text intact.
        /// </summary>
        public object Read(string path, string valueName)
        {
            var reg = Registry.ClassesRoot;
            string[] split = path.Split('\\');

            if (split == null || split.Length == 0) return null;

            for (int i = 0; i < split.Length; i++)
            {
                // Each call replaces reg with the child key, so for "a\b\c" the keys a, a\b and
                // a\b\c are opened in turn, read-only.
                reg = reg.OpenSubKey(split[i]);
                if (reg == null) return null;
                if (i == split.Length - 1)
                    return reg.GetValue(valueName, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
            }
            return null;
        }

        /// <summary>
        /// Opens each segment writable and creates any that does not exist, so the whole path
        /// exists after the call.
        /// </summary>
        public void Write(string path, string valueName, object value)
        {
            var reg = Registry.ClassesRoot;
            RegistryKey last = reg;

            string[] split = path.Split('\\');

            if (split == null || split.Length == 0) return;

            for (int i = 0; i < split.Length; i++)
            {
                reg = reg.OpenSubKey(split[i], true);
                // last holds the parent of the current segment, which is where a missing segment
                // is created.
                if (reg == null) reg = last.CreateSubKey(split[i]);
                if (i == split.Length - 1)
                {
                    if (value is string)
                        reg.SetValue(valueName, value.ToString());
                    else if (value is uint || value.GetType().IsEnum)
                    {
                        // A uint or enum value with no existing entry is stored as a DWORD.
                        if (reg.GetValue(valueName, null) == null)
                            reg.SetValue(valueName, value, RegistryValueKind.DWord);
                        else
                        {
                            // When the value already exists, its current kind is kept; an existing
                            // kind other than DWORD, Binary or String leaves the value unchanged.
                            RegistryValueKind kind = reg.GetValueKind(valueName);
                            if (kind == RegistryValueKind.DWord)
                            {
                                reg.SetValue(valueName, value, RegistryValueKind.DWord);
                            }
                            else if (kind == RegistryValueKind.Binary)
                            {
                                // Bytes are laid out little-endian, e.g. 0x00010002 becomes 02 00
                                // 01 00.
                                uint tval = Convert.ToUInt32(value);
                                byte[] bval = new byte[4];

                                bval[0] = (byte)(tval & 0x000000FF);
                                bval[1] = (byte)((tval & 0x0000FF00) >> 8);
                                bval[2] = (byte)((tval & 0x00FF0000) >> 16);
                                bval[3] = (byte)((tval & 0xFF000000) >> 24);
                                reg.SetValue(valueName, bval, RegistryValueKind.Binary);
                            }
                            else if (kind == RegistryValueKind.String)
                            {
                                // Stored as "x" plus eight uppercase hex digits, e.g. 255 becomes
                                // "x000000FF".
                                reg.SetValue(valueName, "x" + Convert.ToUInt32(value).ToString("X8"));
                            }
                        }
                    }
                    else if (value is Guid)
                    {
                        // Format "B" writes the GUID in braces, e.g.
                        // {xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx}.
                        reg.SetValue(valueName, ((Guid)value).ToString("B"));
                    }
                }
                // The key just opened or created becomes the parent for the next segment.
                last = reg;
            }
            if (reg != null)
                reg.Close();
        }

        /// <summary>
        /// Stops quietly at the first missing segment, and DeleteValue is told not to throw, so an
        /// absent value is ignored too.
        /// </summary>
        public void Delete(string path, string valueName)
        {
            var reg = Registry.ClassesRoot;

            string[] split = path.Split('\\');

            if (split == null || split.Length == 0) return;

            for (int i = 0; i < split.Length; i++)
            {
                reg = reg.OpenSubKey(split[i], true);
                if (reg == null) return;

                if (i == split.Length - 1)
                    reg.DeleteValue(valueName, false);
            }
        }
    }
    #endregion

    #region Enums

    /// <summary>
    /// Each member is a single bit, so values combine with |; an EditFlags value passed to Write
    /// takes the uint/enum branch.
    /// </summary>
    [Flags]
    public enum EditFlags : uint
    {
        None = 0x0000,
        Exclude = 0x0001,
        Show = 0x0002,
        HasExtension = 0x0004,
        NoEdit = 0x0008,
        NoRemove = 0x0010,
        NoNewVerb = 0x0020,
        NoEditVerb = 0x0040,
        NoRemoveVerb = 0x0080,
        NoEditDesc = 0x0100,
        NoEditIcon = 0x0200,
        NoEditDflt = 0x0400,
        NoEditVerbCmd = 0x0800,
        NoEditVerbExe = 0x1000,
        NoDDE = 0x2000,
        NoEditMIME = 0x8000,
        OpenIsSafe = 0x10000,
        AlwaysUnsafe = 0x20000,
        AlwaysShowExtension = 0x40000,
        NoRecentDocuments = 0x100000
    }

    public enum PerceivedTypes
    {
        None = 0,
        Image = 1,
        Text = 2,
        Audio = 3,
        Video = 4,
        Compressed = 5,
        System = 6
    }

    #endregion
}
