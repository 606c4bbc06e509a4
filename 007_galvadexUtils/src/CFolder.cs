using System;
using System.IO;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Runtime.InteropServices;
using System.Web;

namespace galvadex.Utils
{
	/// <summary>
	/// Summary description for CFolder.
	/// </summary>
	public sealed class CFolder
	{
		#region Internal Data
		[DllImport("msvcrt.dll", EntryPoint="_mkdir", SetLastError=true)]
		private static extern int _mkdir(String path);
		/// <summary>
		/// One lock guards the switch, so reads and writes of it do not race.
		/// </summary>
		private static Object _lockFolder = new Object();
		private static bool _bUseWin32API = false;
		#endregion

		#region Properties
		/// <summary>
		/// This property sets up CFolder to use the Win32 Folder functions instead of 
		/// the .NET ones.
		/// 
		/// The code exists because the .NET functions throw an exception on UNC paths!
		/// </summary>
		public static bool useWin32
		{
			get 
			{
                lock (_lockFolder)
				{
					return _bUseWin32API;
				}
			}
			set 
			{
                lock (_lockFolder)
				{
					_bUseWin32API = value;
				}
			}
		}

		#endregion Properties

		#region static public methods

		public static void CreateFolder(string sPath)
		{
			// can throw exceptions which must be caught...

			// if the folder already exists, this function does nothing
			if (System.IO.Directory.Exists(sPath))
				return;

			// find the first slash. If there are no slashes assume
			// that we are looking at the root of the directory
			sPath = sPath.Replace('/', '\\');
			int iFirstSlash = sPath.IndexOf("\\");

			// No first slash -> a single folder with no parent to create
			if (iFirstSlash < 0)
			{
				if (useWin32)
					MkDir(sPath);
				else
					System.IO.Directory.CreateDirectory(sPath);
				return;
			}

			// find the last slash
			int iLastSlash = sPath.LastIndexOf("\\");

			// is the path at the root of the file system (as opposed
			// to a second level folder such as \galvadex)? If so, the
			// first and last slashes will be in the same place
			if (iFirstSlash != iLastSlash)
			{
				// it isnt, so ensure that the folder above this one
				// exists (if it doesnt, we will create it...)
				string sParentFolder = sPath.Substring(0, iLastSlash);
				// Each missing ancestor is created first by recursion, from the top down.
				if (!System.IO.Directory.Exists(sParentFolder))
					CreateFolder(sParentFolder); // recursive
			}

			// now the parent folder exists so we can
			// create the folder we seek...
			if (useWin32)
				MkDir(sPath);
			else
				System.IO.Directory.CreateDirectory(sPath);
		}



		/// <summary>
		/// Subfolders are copied before files; CopyTo does not overwrite, so an existing target
		/// file throws.
		/// </summary>
		public static void CopyFolder(DirectoryInfo source, DirectoryInfo target)
		{
			foreach (DirectoryInfo dir in source.GetDirectories())
				CopyFolder(dir, target.CreateSubdirectory(dir.Name));
			foreach (FileInfo file in source.GetFiles())
				file.CopyTo(System.IO.Path.Combine(target.FullName, file.Name));
		}

		private static int MkDir(string sPath)
		{
			return _mkdir(sPath);
		}

		public CFolder()
		{
		}

		#endregion static public methods

	}
}
