using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;

namespace SybeVo.GetFileInfo.ColorDialog
{
	/// <summary>
	/// Reads string-table resources from a PE file (a .mui or a .dll), as LoadString does on the
	/// device. A file name without a folder is looked for beside this library.
	/// </summary>
	public sealed class ReadDLLResources
	{
		const int RT_STRING = 6;

		/// <summary>
		/// Returns the string of that id, or "" when the file or the string is not there.
		/// </summary>
		public static string LoadString(string file, int id)
		{
			string[] found = LoadString(file, new int[] { id });
			return found.Length > 0 ? found[0] : "";
		}

		/// <summary>
		/// Returns the strings found, in the order of the ids; an id without a string is left out.
		/// </summary>
		public static string[] LoadString(string file, int[] ids)
		{
			ArrayList found = new ArrayList();
			try
			{
				if (!Path.IsPathRooted(file))
					file = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), file);
				byte[] pe = File.ReadAllBytes(file);
				// PE header, its optional header and the resource entry (the third) of its data
				// directories, which sit 96 bytes in for PE32 and 112 for PE32+.
				int header = U32(pe, 0x3C);
				int optional = header + 24;
				int resources = U32(pe, optional + (U16(pe, optional) == 0x20B ? 112 : 96) + 2 * 8);
				// The section holding the resources gives the file offset of their addresses.
				int delta = 0;
				int section = optional + U16(pe, header + 20);
				for (int i = 0; i < U16(pe, header + 6); i++, section += 40)
				{
					int address = U32(pe, section + 12);
					if (resources >= address && resources < address + Math.Max(U32(pe, section + 8), U32(pe, section + 16)))
						delta = U32(pe, section + 20) - address;
				}
				int root = resources + delta;
				int strings = Find(pe, root, root, RT_STRING);
				foreach (int id in ids)
				{
					// Strings are stored in blocks of 16, block n+1 holding ids 16n to 16n+15, each
					// a length and that many UTF-16 characters.
					int block = strings < 0 ? -1 : Find(pe, root, strings, (id >> 4) + 1);
					if (block < 0) continue;
					int data = Find(pe, root, block, -1);
					int at = U32(pe, data) + delta;
					for (int i = 0; i < (id & 15); i++)
						at += 2 + 2 * U16(pe, at);
					int length = U16(pe, at);
					if (length > 0)
						found.Add(Encoding.Unicode.GetString(pe, at + 2, 2 * length));
				}
			}
			catch (Exception)
			{
				// A missing or unreadable file gives what was found so far.
			}
			return (string[])found.ToArray(typeof(string));
		}

		// The entry with that numeric id (or the first entry, for -1) of a resource directory, as
		// a file offset, or -1.
		static int Find(byte[] pe, int root, int directory, int id)
		{
			int count = U16(pe, directory + 12) + U16(pe, directory + 14);
			for (int i = 0; i < count; i++)
			{
				int entry = directory + 16 + i * 8;
				if (id < 0 || U32(pe, entry) == id)
					return root + (U32(pe, entry + 4) & 0x7FFFFFFF);
			}
			return -1;
		}

		static int U16(byte[] b, int at) { return BitConverter.ToUInt16(b, at); }

		static int U32(byte[] b, int at) { return BitConverter.ToInt32(b, at); }
	}
}
