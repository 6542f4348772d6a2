/*
 * Wraps a Windows Forms data object so that dragged virtual files, which exist only inside the
 * drag source, can be read as names and contents. GetData intercepts three format names. The
 * Unicode and ANSI file group descriptors are copied into unmanaged memory and walked one
 * descriptor at a time to yield file names. FileContents asks for one stream per name through the
 * index overload, which calls the COM IDataObject directly with an lindex. That overload turns
 * whichever medium the source returns (stream, memory handle or storage) into a MemoryStream.
 * Every other call, including presence checks, format lists and SetData, goes straight to the
 * wrapped object.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;

namespace RENROZA.OutlookDrop.Outlook
{
	/// <summary>
	/// An improved version of <see cref="System.Windows.Forms.DataObject"/> class which retrieves CFSTR_FILEDESCRIPTOR
	/// and CFSTR_FILECONTENTS formats correctly.
	/// </summary>
	public class OutlookDataObject : IDataObject
	{
		/// <summary>
		/// The data object handed in by the caller; every request not intercepted below is
		/// forwarded to it.
		/// </summary>
		internal IDataObject Underlying;

		/// <summary>
		/// The same object seen through its COM interface, so the index overload can pass a
		/// FORMATETC with lindex, which the managed interface cannot express; the cast requires the
		/// wrapped object to implement that interface.
		/// </summary>
		internal System.Runtime.InteropServices.ComTypes.IDataObject ComDataObject;
		/// <summary>
		/// The wrapped object's private inner data object, obtained by reflection.
		/// </summary>
		internal IDataObject OleDataObject;
		/// <summary>
		/// Cached non-public GetFileStream method of the inner object, invoked only when the source
		/// answers with TYMED_HGLOBAL.
		/// </summary>
		internal MethodInfo GetDataMethod;

		/// <summary>
		/// Construction reads no drag data; it only resolves the interfaces and reflected members
		/// that later GetData calls need.
		/// </summary>
		public OutlookDataObject(IDataObject underlyingDataObject)
		{
			Underlying = underlyingDataObject;
			ComDataObject = (System.Runtime.InteropServices.ComTypes.IDataObject)Underlying;

			// The wrapped object's type must have a non-public instance field named innerData;
			// otherwise GetField returns null and the following GetValue throws, so construction
			// fails.
			FieldInfo fieldInfo = Underlying.GetType().GetField("innerData", BindingFlags.NonPublic | BindingFlags.Instance);
			OleDataObject = (IDataObject)fieldInfo.GetValue(Underlying);

			// If the inner object has no such method, this stays null, and only the HGLOBAL case
			// below is affected when it is reached.
			GetDataMethod = OleDataObject.GetType().GetMethod("GetFileStream", BindingFlags.NonPublic | BindingFlags.Instance);
		}

		/// <summary>
		/// Looks the format up by the type's full name and, like the string overload, allows
		/// conversion.
		/// </summary>
		public object GetData(Type format)
		{
			return GetData(format.FullName);
		}

		/// <summary>
		/// Always asks with autoConvert set to true.
		/// </summary>
		public object GetData(string format)
		{
			return GetData(format, true);
		}

		/// <summary>
		/// The three format names are compared exactly and case-sensitively, so any other spelling
		/// reaches Underlying unchanged.
		/// </summary>
		public object GetData(string format, bool autoConvert)
		{
			if (format == "FileGroupDescriptorW")
			{
				IntPtr mem = IntPtr.Zero;
				try
				{
					// The whole descriptor block arrives as one MemoryStream and is copied into
					// unmanaged memory so the sequential-layout classes can be marshaled from it.
					MemoryStream stream = (MemoryStream)Underlying.GetData("FileGroupDescriptorW", autoConvert);
					byte[] tmp = new byte[(int)stream.Length];
					stream.Read(tmp, 0, tmp.Length);
					stream.Close();
					mem = Marshal.AllocHGlobal(tmp.Length);
					Marshal.Copy(tmp, 0, mem, tmp.Length);
					OleInterop.FileGroupDescriptorW fdl = (OleInterop.FileGroupDescriptorW)Marshal.PtrToStructure(mem, typeof(OleInterop.FileGroupDescriptorW));
					// One slot per descriptor; a Count of 0 skips the loop and returns an empty
					// array. Example: with Count 2 the names are marshaled from mem+4 and mem+596,
					// so the block holds at least 1188 bytes.
					string[] filenames = new string[fdl.Count];
					// The first descriptor starts right after the uint Count, at mem + 4.
					IntPtr fdsAddr = IntPtr.Add(mem, Marshal.SizeOf(typeof(uint)));
					for (int i = 0; i < fdl.Count; i++)
					{
						// Each descriptor is marshaled into a new object and only FileName is
						// kept; attributes, times and sizes are dropped.
						OleInterop.FileDescriptorW fd = (OleInterop.FileDescriptorW)Marshal.PtrToStructure(fdsAddr, typeof(OleInterop.FileDescriptorW));
						filenames[i] = fd.FileName;
						// Steps by one marshaled descriptor: 4+16+8+8+4+3*8+4+4+520 = 592 bytes
						// here, and 332 for the A form, whose name takes 260 bytes.
						fdsAddr = IntPtr.Add(fdsAddr, Marshal.SizeOf(fd));
					}
					return filenames;
				}
				finally
				{
					// Runs on success and on any exception; if the stream read failed, mem is
					// still IntPtr.Zero, and freeing a zero pointer does nothing.
					Marshal.FreeHGlobal(mem);
				}
			}
			else if (format == "FileGroupDescriptor")
			{
				IntPtr mem = IntPtr.Zero;
				try
				{
					// Asks without passing autoConvert, and returns null before any unmanaged
					// memory is allocated when the source offers no ANSI descriptor.
					MemoryStream stream = (MemoryStream)Underlying.GetData("FileGroupDescriptor");
					if (stream == null)
						return null;
					byte[] tmp = new byte[(int)stream.Length];
					stream.Read(tmp, 0, tmp.Length);
					stream.Close();
					mem = Marshal.AllocHGlobal(tmp.Length);
					Marshal.Copy(tmp, 0, mem, tmp.Length);
					// Same walk as the Unicode branch, but FileDescriptorA has no CharSet, so its
					// names are decoded from single bytes in the system code page.
					OleInterop.FileGroupDescriptorA fdl = (OleInterop.FileGroupDescriptorA)Marshal.PtrToStructure(mem, typeof(OleInterop.FileGroupDescriptorA));
					string[] filenames = new string[fdl.Count];
					IntPtr fdsAddr = IntPtr.Add(mem, Marshal.SizeOf(typeof(uint)));
					for (int i = 0; i < fdl.Count; i++)
					{
						OleInterop.FileDescriptorA fd = (OleInterop.FileDescriptorA)Marshal.PtrToStructure(fdsAddr, typeof(OleInterop.FileDescriptorA));
						filenames[i] = fd.FileName;
						fdsAddr = IntPtr.Add(fdsAddr, Marshal.SizeOf(fd));
					}
					return filenames;
				}
				finally
				{
					Marshal.FreeHGlobal(mem);
				}
			}
			else if (format == "FileContents")
			{
				// The names come from the Unicode descriptor, and their count sets how many
				// indexed streams are requested, so element i of the result belongs to name i.
				string[] descriptors = (string[])this.GetData("FileGroupDescriptorW"); // either A or W will work
				MemoryStream[] contents = new MemoryStream[descriptors.Length];

				for (int i = 0; i < descriptors.Length; i++)
				{
					// Each element holds one file's content, or null if the source delivered it on
					// a medium not handled by the switch.
					contents[i] = GetData(format, i);
				}

				return contents;
			}
			else
			{
				// not handled here, pass the request through to the underlying IDataObject
				return Underlying.GetData(format, autoConvert);
			}
		}

		/// <summary>
		/// Returns the virtual stream of the attached file.
		/// Works on a ComType.IStream and a ComTypes.IStorage.
		/// </summary>
		public MemoryStream GetData(string format, int index)
		{
			// The FORMATETC names the registered clipboard format, selects one file of the group
			// through lindex, and lets the source choose any of three media.
			System.Runtime.InteropServices.ComTypes.FORMATETC formatetc = new System.Runtime.InteropServices.ComTypes.FORMATETC();
			// DataFormats.GetFormat registers the name if it is not yet known, and the id is
			// narrowed to short because FORMATETC stores it as a clipboard format value.
			formatetc.cfFormat = (short)DataFormats.GetFormat(format).Id;
			formatetc.dwAspect = System.Runtime.InteropServices.ComTypes.DVASPECT.DVASPECT_CONTENT;
			formatetc.lindex = index;
			formatetc.ptd = new IntPtr(0);
			formatetc.tymed = System.Runtime.InteropServices.ComTypes.TYMED.TYMED_HGLOBAL | System.Runtime.InteropServices.ComTypes.TYMED.TYMED_ISTREAM | System.Runtime.InteropServices.ComTypes.TYMED.TYMED_ISTORAGE;
			System.Runtime.InteropServices.ComTypes.STGMEDIUM medium = new System.Runtime.InteropServices.ComTypes.STGMEDIUM();
			// The managed COM interface turns a failing HRESULT into an exception, so a request
			// the source rejects throws here instead of returning an empty medium.
			ComDataObject.GetData(ref formatetc, out medium);

			// The source reports its chosen medium in medium.tymed, and unionmember is read as a
			// stream pointer, a memory handle or a storage pointer accordingly.
			switch (medium.tymed)
			{
				case System.Runtime.InteropServices.ComTypes.TYMED.TYMED_ISTREAM:
				{
					// http://www.pinvoke.net/default.aspx/Interfaces.IStream
					System.Runtime.InteropServices.ComTypes.IStream iStream = null;
					
					try
					{
						// Get a ComType.IStream
						iStream = (System.Runtime.InteropServices.ComTypes.IStream)Marshal.GetObjectForIUnknown(medium.unionmember);

						// The runtime wrapper created above holds its own reference, so the raw
						// reference delivered in the medium is released at once; the wrapper's
						// reference is released in the finally block.
						Marshal.Release(medium.unionmember);

						// Get the size of the IStream object
						System.Runtime.InteropServices.ComTypes.STATSTG iStreamInfo = new System.Runtime.InteropServices.ComTypes.STATSTG();
						// Only cbSize is used. Because it is cast to int, the stream must be under
						// 2 GB. 0 is STATFLAG_DEFAULT.
						iStream.Stat(out iStreamInfo, 0);

						// Allocate a byte buffer for read
						byte[] buffer = new byte[(int)iStreamInfo.cbSize];

						// Read the IStream
						iStream.Read(buffer, buffer.Length, IntPtr.Zero);

						// Create a MemoryStream
						return new MemoryStream(buffer);
					}
					finally
					{
						// release the ComType.IStream
						Marshal.ReleaseComObject(iStream);
					}
				}
				case System.Runtime.InteropServices.ComTypes.TYMED.TYMED_HGLOBAL:
					// Hands the memory handle and the format name, recovered from the same id
					// placed in cfFormat, to the inner object's GetFileStream, and casts what it
					// returns to a MemoryStream.
					return (MemoryStream)GetDataMethod.Invoke(OleDataObject, new object[] { DataFormats.GetFormat(formatetc.cfFormat).Name, medium.unionmember });
				case System.Runtime.InteropServices.ComTypes.TYMED.TYMED_ISTORAGE:
				{
					// http://www.pinvoke.net/default.aspx/ole32.createilockbytesonhglobal
					// http://www.pinvoke.net/default.aspx/ole32.stgcreatedocfileonilockbytes
					
					OleInterop.IOleStorage iStorage = null;
					// Three COM objects are live in this branch: the source storage, a new
					// in-memory docfile, and the ILockBytes beneath that docfile; the finally
					// block releases all three.
					OleInterop.IOleStorage storageStream = null;
					OleInterop.ILockBytes lockBytes = null;

					try
					{
						// Get a Storage object of the attached file
						iStorage = (OleInterop.IOleStorage)Marshal.GetObjectForIUnknown(medium.unionmember);

						// Release the COM pointer
						Marshal.Release(medium.unionmember);

						// Create an empty ILockBytes object
						lockBytes = OleInterop.CreateILockBytesOnHGlobal(IntPtr.Zero, true);

						// Create a new Storage object using the empty ILockBytes object
						storageStream = OleInterop.StgCreateDocfileOnILockBytes(lockBytes, OleInterop.STGM_CREATE | OleInterop.STGM_READWRITE | OleInterop.STGM_SHARE_EXCLUSIVE, 0);

						// Copy the content of the Storage object to the new empty Storage object
						iStorage.CopyTo(0, null, IntPtr.Zero, storageStream);

						// Merge the changes
						lockBytes.Flush();
						// Commit with flag 0 (STGC_DEFAULT) writes the copied elements into the
						// docfile, so the bytes read from lockBytes afterwards form a complete
						// compound file.
						storageStream.Commit(0);

						System.Runtime.InteropServices.ComTypes.STATSTG statstg;
						// Flag 1 is STATFLAG_NONAME: only cbSize is used, so no name string is
						// allocated. The size is cast to int, so the image must stay under 2 GB.
						lockBytes.Stat(out statstg, 1);

						// Obtain a MemoryStream
						byte[] buffer = new byte[(int)statstg.cbSize];
						// Reads the whole image from offset 0; passing null for the bytes-read
						// array means the count actually read is not returned.
						lockBytes.ReadAt(0, buffer, buffer.Length, null);

						// Create a new MemoryStream
						return new MemoryStream(buffer);
					}
					finally
					{
						// Release the COM pointers
						Marshal.ReleaseComObject(storageStream);
						Marshal.ReleaseComObject(lockBytes);
						Marshal.ReleaseComObject(iStorage);
					}
				}
				// Any other medium yields null rather than an exception, and the FileContents
				// array keeps null in that slot.
				default:
					return null;
			}
		}

		/// <summary>
		/// Presence checks report what the source offers; FileContents and the descriptors count as
		/// present only if the source lists them.
		/// </summary>
		public bool GetDataPresent(Type format)
		{
			return Underlying.GetDataPresent(format);
		}

		public bool GetDataPresent(string format)
		{
			return Underlying.GetDataPresent(format);
		}

		public bool GetDataPresent(string format, bool autoConvert)
		{
			return Underlying.GetDataPresent(format, autoConvert);
		}

		/// <summary>
		/// Lists the source's formats unchanged; the wrapper adds none.
		/// </summary>
		public string[] GetFormats()
		{
			return Underlying.GetFormats();
		}

		public string[] GetFormats(bool autoConvert)
		{
			return Underlying.GetFormats(autoConvert);
		}

		/// <summary>
		/// Writes go straight to Underlying; the wrapper keeps no data of its own.
		/// </summary>
		public void SetData(object data)
		{
			Underlying.SetData(data);
		}

		public void SetData(Type format, object data)
		{
			Underlying.SetData(format, data);
		}

		public void SetData(string format, object data)
		{
			Underlying.SetData(format, data);
		}

		public void SetData(string format, bool autoConvert, object data)
		{
			Underlying.SetData(format, autoConvert, data);
		}

		#region Interop

		/// <summary>
		/// P/Invoke declarations, marshaling layouts and COM interface definitions used by the
		/// descriptor and storage paths of this class.
		/// </summary>
		private class OleInterop
		{
			/// <summary>
			/// STGM flags combined when creating the in-memory docfile: read-write access,
			/// exclusive sharing, and create or replace.
			/// </summary>
			public const uint STGM_READWRITE = 0x00000002;
			public const uint STGM_SHARE_EXCLUSIVE = 0x00000010;
			public const uint STGM_CREATE = 0x00001000;

			/// <summary>
			/// With PreserveSig false, a failing HRESULT becomes an exception and the final out
			/// parameter becomes the return value. A zero handle makes the call allocate its own
			/// memory, and deleteOnRelease true frees that memory when the ILockBytes is released.
			/// </summary>
			[DllImport("ole32.dll", EntryPoint = "CreateILockBytesOnHGlobal", PreserveSig = false)]
			public static extern ILockBytes CreateILockBytesOnHGlobal(IntPtr hGlobal, bool deleteOnRelease);

			[DllImport("OLE32.DLL", EntryPoint = "GetHGlobalFromILockBytes", CharSet = CharSet.Auto, PreserveSig = false)]
			public static extern IntPtr GetHGlobalFromILockBytes(ILockBytes lockBytes);

			/// <summary>
			/// Creates a new compound file on top of the given ILockBytes; the storage branch
			/// copies the source storage into it.
			/// </summary>
			[DllImport("OLE32.DLL", EntryPoint = "StgCreateDocfileOnILockBytes", CharSet = CharSet.Unicode, PreserveSig = false)]
			public static extern IOleStorage StgCreateDocfileOnILockBytes(ILockBytes lockBytes, uint mode, uint reserved);

			/// <summary>
			/// Pairs of 32-bit ints laid out in order, filling the point and size slots of a file
			/// descriptor.
			/// </summary>
			[StructLayout(LayoutKind.Sequential)]
			public sealed class NativeSize
			{
				internal int Width;
				internal int Height;
			}

			[StructLayout(LayoutKind.Sequential)]
			public sealed class NativePoint
			{
				internal int X;
				internal int Y;
			}

			[StructLayout(LayoutKind.Sequential)]
			public sealed class FileGroupDescriptorA
			{
				internal uint Count;
				// Only Count is marshalled; the descriptors after it are read one at a time.
				[MarshalAs(UnmanagedType.ByValArray, SizeConst = 0)]
				private FileDescriptorA[] descriptors;
			}

			/// <summary>
			/// ANSI file descriptor: the name is a fixed 260-character buffer, and marshaling stops
			/// the string at its first null.
			/// </summary>
			[StructLayout(LayoutKind.Sequential)]
			public sealed class FileDescriptorA
			{
				internal uint Flags;
				internal Guid ClassId;
				private NativePoint point;
				private NativeSize size;
				internal uint FileAttributes;
				internal System.Runtime.InteropServices.ComTypes.FILETIME CreationTime;
				internal System.Runtime.InteropServices.ComTypes.FILETIME LastAccessTime;
				internal System.Runtime.InteropServices.ComTypes.FILETIME LastWriteTime;
				internal uint FileSizeHigh;
				internal uint FileSizeLow;
				[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
				internal string FileName;
			}

			/// <summary>
			/// Unicode header; as in the ANSI form, only Count is marshaled.
			/// </summary>
			[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
			public sealed class FileGroupDescriptorW
			{
				internal uint Count;
				[MarshalAs(UnmanagedType.ByValArray, SizeConst = 0)]
				private FileDescriptorW[] descriptors;
			}

			/// <summary>
			/// Same fields as the ANSI form; CharSet.Unicode makes FileName a UTF-16 buffer of 260
			/// characters.
			/// </summary>
			[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
			public sealed class FileDescriptorW
			{
				internal uint Flags;
				internal Guid ClassId;
				private NativePoint point;
				private NativeSize size;
				internal uint FileAttributes;
				internal System.Runtime.InteropServices.ComTypes.FILETIME CreationTime;
				internal System.Runtime.InteropServices.ComTypes.FILETIME LastAccessTime;
				internal System.Runtime.InteropServices.ComTypes.FILETIME LastWriteTime;
				internal uint FileSizeHigh;
				internal uint FileSizeLow;
				[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
				internal string FileName;
			}

			/// <summary>
			/// Managed view of the COM IStorage interface under its interface id; COM calls methods
			/// by vtable slot, so the declaration order must stay exactly as it is.
			/// </summary>
			[ComImport]
			[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
			[Guid("0000000B-0000-0000-C000-000000000046")]
			public interface IOleStorage
			{
				[return: MarshalAs(UnmanagedType.Interface)]
				System.Runtime.InteropServices.ComTypes.IStream CreateStream([In, MarshalAs(UnmanagedType.BStr)] string name, [In, MarshalAs(UnmanagedType.U4)] int mode, [In, MarshalAs(UnmanagedType.U4)] int reserved1, [In, MarshalAs(UnmanagedType.U4)] int reserved2);

				[return: MarshalAs(UnmanagedType.Interface)]
				System.Runtime.InteropServices.ComTypes.IStream OpenStream([In, MarshalAs(UnmanagedType.BStr)] string name, IntPtr reserved1, [In, MarshalAs(UnmanagedType.U4)] int mode, [In, MarshalAs(UnmanagedType.U4)] int reserved2);

				[return: MarshalAs(UnmanagedType.Interface)]
				IOleStorage CreateStorage([In, MarshalAs(UnmanagedType.BStr)] string name, [In, MarshalAs(UnmanagedType.U4)] int mode, [In, MarshalAs(UnmanagedType.U4)] int reserved1, [In, MarshalAs(UnmanagedType.U4)] int reserved2);

				[return: MarshalAs(UnmanagedType.Interface)]
				IOleStorage OpenStorage([In, MarshalAs(UnmanagedType.BStr)] string name, IntPtr priority, [In, MarshalAs(UnmanagedType.U4)] int mode, IntPtr exclude, [In, MarshalAs(UnmanagedType.U4)] int reserved);

				/// <summary>
				/// The storage branch calls this with a zero count, a null iid array and a zero
				/// SNB, so every element of the source is copied.
				/// </summary>
				void CopyTo(int excludeCount, [In, MarshalAs(UnmanagedType.LPArray, SizeConst = 0)] Guid[] excludeIids, IntPtr snbExclude, [In, MarshalAs(UnmanagedType.Interface)] IOleStorage destination);

				void MoveElementTo([In, MarshalAs(UnmanagedType.BStr)] string name, [In, MarshalAs(UnmanagedType.Interface)] IOleStorage destination, [In, MarshalAs(UnmanagedType.BStr)] string newName, [In, MarshalAs(UnmanagedType.U4)] int flags);

				void Commit(int commitFlags);

				void Revert();

				void EnumElements([In, MarshalAs(UnmanagedType.U4)] int reserved1, IntPtr reserved2, [In, MarshalAs(UnmanagedType.U4)] int reserved3, [MarshalAs(UnmanagedType.Interface)] out object enumerator);

				void DestroyElement([In, MarshalAs(UnmanagedType.BStr)] string name);

				void RenameElement([In, MarshalAs(UnmanagedType.BStr)] string oldName, [In, MarshalAs(UnmanagedType.BStr)] string newName);

				void SetElementTimes([In, MarshalAs(UnmanagedType.BStr)] string name, [In] System.Runtime.InteropServices.ComTypes.FILETIME creationTime, [In] System.Runtime.InteropServices.ComTypes.FILETIME accessTime, [In] System.Runtime.InteropServices.ComTypes.FILETIME modificationTime);

				void SetClass([In] ref Guid classId);

				void SetStateBits(int stateBits, int mask);

				void Stat(out System.Runtime.InteropServices.ComTypes.STATSTG statstg, int statFlag);
			}

			/// <summary>
			/// Managed view of COM ILockBytes; as with IOleStorage, the member order fixes the
			/// vtable layout.
			/// </summary>
			[ComImport]
			[Guid("0000000A-0000-0000-C000-000000000046")]
			[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
			public interface ILockBytes
			{
				/// <summary>
				/// bytesRead may be passed as null, as the storage branch does.
				/// </summary>
				void ReadAt([In, MarshalAs(UnmanagedType.U8)] long offset, [Out, MarshalAs(UnmanagedType.LPArray, SizeConst = 0)] byte[] buffer, [In, MarshalAs(UnmanagedType.U4)] int count, [Out, MarshalAs(UnmanagedType.LPArray, SizeConst = 0)] int[] bytesRead);

				void WriteAt([In, MarshalAs(UnmanagedType.U8)] long offset, IntPtr buffer, [In, MarshalAs(UnmanagedType.U4)] int count, [Out, MarshalAs(UnmanagedType.LPArray, SizeConst = 0)] int[] bytesWritten);

				void Flush();

				void SetSize([In, MarshalAs(UnmanagedType.U8)] long size);

				void LockRegion([In, MarshalAs(UnmanagedType.U8)] long offset, [In, MarshalAs(UnmanagedType.U8)] long length, [In, MarshalAs(UnmanagedType.U4)] int lockType);

				void UnlockRegion([In, MarshalAs(UnmanagedType.U8)] long offset, [In, MarshalAs(UnmanagedType.U8)] long length, [In, MarshalAs(UnmanagedType.U4)] int lockType);

				void Stat(out System.Runtime.InteropServices.ComTypes.STATSTG statstg, [In, MarshalAs(UnmanagedType.U4)] int statFlag);
			}
		}

		#endregion // Interop
	}
}
