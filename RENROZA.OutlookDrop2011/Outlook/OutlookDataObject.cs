/*
 * Wraps a Windows Forms data object so that files dragged from Outlook can be read as names and
 * byte streams. The constructor keeps the wrapped object three ways: as itself, cast to the COM
 * data object interface, and as its private inner data object with a reflected native-read method.
 * A request for FileGroupDescriptor or FileGroupDescriptorW copies the descriptor blob into
 * unmanaged memory and walks its entries to collect file names. A request for FileContents takes
 * the file count from the ANSI descriptor, then asks COM for each file by index and turns the
 * returned stream, global memory or storage into a MemoryStream. Every other format, and all
 * presence, format-list and SetData calls, go straight to the wrapped object.
 */
namespace RENROZA.OutlookDrop.Outlook {
	using System;
	using System.IO;
	using System.Data;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;
	using System.Reflection;
	
	public class OutlookDataObject : IDataObject {
		#region Private methods for handling NativeStreams

		/// <summary>
		/// Native calls and layouts used to parse file descriptor blobs and to copy a dragged
		/// storage into memory.
		/// </summary>
		private class NativeMethods {
			
			[DllImport("Kernel32", EntryPoint="GlobalLock")]
			private static extern IntPtr GlobalLock(IntPtr handle);
			
			/// <summary>
			/// With PreserveSig set to false, a failing HRESULT is thrown as an exception and the
			/// declared return value is the native out parameter.
			/// </summary>
			[DllImport("Ole32", EntryPoint="CreateILockBytesOnHGlobal", PreserveSig=false)]
			public static extern ILockBytes CreateILockBytesOnHGlobal(IntPtr hGlobal, bool deleteOnRelease);
			
			[DllImport("Ole32", EntryPoint="GetHGlobalFromILockBytes", CharSet=CharSet.Auto, ExactSpelling=false, PreserveSig=false)]
			public static extern IntPtr GetHGlobalFromILockBytes(ILockBytes lockBytes);
			
			[DllImport("Ole32", EntryPoint="StgCreateDocfileOnILockBytes", CharSet=CharSet.Unicode, ExactSpelling=false, PreserveSig=false)]
			public static extern IStorage StgCreateDocfileOnILockBytes(ILockBytes lockBytes, uint mode, uint reserved);
			
			/// <summary>
			/// These two-int layouts sit inside each file descriptor so that the fields after them
			/// fall at the right offsets.
			/// </summary>
			[StructLayout(LayoutKind.Sequential)]
			public sealed class IntPoint {
				
				internal int X;
				
				internal int Y;
			}
			
			[StructLayout(LayoutKind.Sequential)]
			public sealed class IntSize {
				
				internal int Cx;
				
				internal int Cy;
			}
			
			[StructLayout(LayoutKind.Sequential)]
			public sealed class FileGroupDescriptor {
				
				internal uint Count;
				
				// Only Count is marshalled; the descriptors after it are read one at a time.
				[MarshalAs(UnmanagedType.ByValArray, SizeConst=0)]
				private FileDescriptor[] Descriptors;
			}
			
			/// <summary>
			/// One ANSI file entry as it sits in the blob; GetData reads only FileName from it.
			/// </summary>
			[StructLayout(LayoutKind.Sequential)]
			public sealed class FileDescriptor {
				
				internal uint Flags;
				
				internal Guid ClassId;
				
				private IntSize Size;
				
				private IntPoint Point;
				
				internal uint FileAttributes;
				
				internal System.Runtime.InteropServices.ComTypes.FILETIME CreationTime;
				
				internal System.Runtime.InteropServices.ComTypes.FILETIME LastAccessTime;
				
				internal System.Runtime.InteropServices.ComTypes.FILETIME LastWriteTime;
				
				internal uint SizeHigh;
				
				internal uint SizeLow;
				
				/// <summary>
				/// The struct uses the default ANSI char set, so this is 260 one-byte characters.
				/// </summary>
				[MarshalAs(UnmanagedType.ByValTStr, SizeConst=260)]
				internal string FileName;
			}
			
			/// <summary>
			/// The Unicode twin of FileGroupDescriptor, whose entries hold wide-character names.
			/// </summary>
			[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
			public sealed class FileGroupDescriptorW {
				
				internal uint Count;
				
				[MarshalAs(UnmanagedType.ByValArray, SizeConst=0)]
				private FileDescriptorW[] Descriptors;
			}
			
			[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
			public sealed class FileDescriptorW {
				
				internal uint Flags;
				
				internal Guid ClassId;
				
				private IntSize Size;
				
				private IntPoint Point;
				
				internal uint FileAttributes;
				
				internal System.Runtime.InteropServices.ComTypes.FILETIME CreationTime;
				
				internal System.Runtime.InteropServices.ComTypes.FILETIME LastAccessTime;
				
				internal System.Runtime.InteropServices.ComTypes.FILETIME LastWriteTime;
				
				internal uint SizeHigh;
				
				internal uint SizeLow;
				
				/// <summary>
				/// With the Unicode char set this is 260 UTF-16 characters, so each W entry is 260
				/// bytes larger than an ANSI entry.
				/// </summary>
				[MarshalAs(UnmanagedType.ByValTStr, SizeConst=260)]
				internal string FileName;
			}
			
			/// <summary>
			/// An IUnknown-based COM interface is bound by slot position, so members must stay in
			/// this order, including the ones never called here.
			/// </summary>
			[ComImport, Guid("0000000B-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
			public interface IStorage {
				
				[return: MarshalAs(UnmanagedType.Interface)]
				System.Runtime.InteropServices.ComTypes.IStream CreateStream([In, MarshalAs(UnmanagedType.BStr)] string name, [In, MarshalAs(UnmanagedType.U4)] int mode, [In, MarshalAs(UnmanagedType.U4)] int reserved1, [In, MarshalAs(UnmanagedType.U4)] int reserved2);
				
				[return: MarshalAs(UnmanagedType.Interface)]
				System.Runtime.InteropServices.ComTypes.IStream OpenStream([In, MarshalAs(UnmanagedType.BStr)] string name, IntPtr reserved1, [In, MarshalAs(UnmanagedType.U4)] int mode, [In, MarshalAs(UnmanagedType.U4)] int reserved2);
				
				[return: MarshalAs(UnmanagedType.Interface)]
				IStorage CreateStorage([In, MarshalAs(UnmanagedType.BStr)] string name, [In, MarshalAs(UnmanagedType.U4)] int mode, [In, MarshalAs(UnmanagedType.U4)] int reserved1, [In, MarshalAs(UnmanagedType.U4)] int reserved2);
				
				[return: MarshalAs(UnmanagedType.Interface)]
				IStorage OpenStorage([In, MarshalAs(UnmanagedType.BStr)] string name, IntPtr priority, [In, MarshalAs(UnmanagedType.U4)] int mode, IntPtr exclude, [In, MarshalAs(UnmanagedType.U4)] int reserved);
				
				void CopyTo(int excludeCount, [In, MarshalAs(UnmanagedType.LPArray, SizeConst=0)] Guid[] excludeIds, IntPtr excludeNames, [In, MarshalAs(UnmanagedType.Interface)] IStorage destination);
				
				void MoveElementTo([In, MarshalAs(UnmanagedType.BStr)] string name, [In, MarshalAs(UnmanagedType.Interface)] IStorage destination, [In, MarshalAs(UnmanagedType.BStr)] string newName, [In, MarshalAs(UnmanagedType.U4)] int flags);
				
				void Commit(int commitFlags);
				
				void Revert();
				
				void EnumElements([In, MarshalAs(UnmanagedType.U4)] int reserved1, IntPtr reserved2, [In, MarshalAs(UnmanagedType.U4)] int reserved3, [MarshalAs(UnmanagedType.Interface)] out object enumerator);
				
				void DestroyElement([In, MarshalAs(UnmanagedType.BStr)] string name);
				
				void RenameElement([In, MarshalAs(UnmanagedType.BStr)] string oldName, [In, MarshalAs(UnmanagedType.BStr)] string newName);
				
				void SetElementTimes([In, MarshalAs(UnmanagedType.BStr)] string name, [In] System.Runtime.InteropServices.ComTypes.FILETIME creationTime, [In] System.Runtime.InteropServices.ComTypes.FILETIME accessTime, [In] System.Runtime.InteropServices.ComTypes.FILETIME modificationTime);
				
				void SetClass([In] ref Guid classId);
				
				void SetStateBits(int stateBits, int mask);
				
				void Stat(out System.Runtime.InteropServices.ComTypes.STATSTG statStg, int statFlag);
			}
			
			/// <summary>
			/// Same rule as IStorage: declaration order must match the native slots.
			/// </summary>
			[ComImport, Guid("0000000A-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
			public interface ILockBytes {
				
				void ReadAt([In, MarshalAs(UnmanagedType.U8)] long offset, [Out, MarshalAs(UnmanagedType.LPArray, SizeConst=0)] byte[] buffer, [In, MarshalAs(UnmanagedType.U4)] int count, [Out, MarshalAs(UnmanagedType.LPArray, SizeConst=0)] int[] bytesRead);
				
				void WriteAt([In, MarshalAs(UnmanagedType.U8)] long offset, IntPtr buffer, [In, MarshalAs(UnmanagedType.U4)] int count, [Out, MarshalAs(UnmanagedType.LPArray, SizeConst=0)] int[] bytesWritten);
				
				void Flush();
				
				void SetSize([In, MarshalAs(UnmanagedType.U8)] long size);
				
				void LockRegion([In, MarshalAs(UnmanagedType.U8)] long offset, [In, MarshalAs(UnmanagedType.U8)] long length, [In, MarshalAs(UnmanagedType.U4)] int lockType);
				
				void UnlockRegion([In, MarshalAs(UnmanagedType.U8)] long offset, [In, MarshalAs(UnmanagedType.U8)] long length, [In, MarshalAs(UnmanagedType.U4)] int lockType);
				
				void Stat(out System.Runtime.InteropServices.ComTypes.STATSTG statStg, [In, MarshalAs(UnmanagedType.U4)] int statFlag);
			}
		}
		#endregion
		
		/// <summary>
		/// The wrapped data object that nearly every member passes through to.
		/// </summary>
		internal IDataObject UnderlyingData;		// = null
		
		/// <summary>
		/// The same object as UnderlyingData, seen through the COM interface so that GetData can
		/// ask for one file by index.
		/// </summary>
		internal System.Runtime.InteropServices.ComTypes.IDataObject ComData;		// = null
		
		/// <summary>
		/// The private inner data object taken by reflection; GetDataFromHGlobal is invoked on it.
		/// </summary>
		internal IDataObject InnerDataObject;		// = null
		
		/// <summary>
		/// A non-public method of the inner object, used only when COM hands back a global memory
		/// handle.
		/// </summary>
		internal MethodInfo GetDataFromHGlobal;		// = null
		
		//
		// Constructor
		//
		public OutlookDataObject(IDataObject underlyingDataObject) {
			
			this.UnderlyingData = underlyingDataObject;
			// Throws an invalid-cast exception if the wrapped object does not also implement the
			// COM data object interface.
			this.ComData = (System.Runtime.InteropServices.ComTypes.IDataObject)this.UnderlyingData;

			// If the runtime type has no private instance field named innerData, GetField returns
			// null and the next line throws.
			FieldInfo innerDataField = this.UnderlyingData.GetType().GetField("innerData", BindingFlags.Instance | BindingFlags.NonPublic);
			
			this.InnerDataObject = (IDataObject) innerDataField.GetValue(this.UnderlyingData);
			
			// If no such method exists this stays null, and the failure only shows up later, in
			// the global-memory branch of GetData(format, index).
			this.GetDataFromHGlobal = this.InnerDataObject.GetType().GetMethod("GetNativeData", BindingFlags.Instance | BindingFlags.NonPublic);
		}
		
		//
		// GetData
		//
		public object GetData(Type format) {
			// The type's full name is used as the format string.
			return GetData(format.FullName);
		}
		
		public object GetData(string format) {
			// Format conversion is always requested on this path.
			return GetData(format, true);
		}
		
		public object GetData(string format, bool autoConvert) {
			switch (format) {
				// The blob is copied into unmanaged memory so that Marshal.PtrToStructure can walk
				// it; the finally frees that memory on every exit, and FreeHGlobal does nothing
				// when the handle is still zero.
				case "FileGroupDescriptor": {
					IntPtr hGlobal = IntPtr.Zero;
					try {
						MemoryStream memStream = (MemoryStream) this.UnderlyingData.GetData("FileGroupDescriptor", autoConvert);
						byte[] buffer = new byte[(int) memStream.Length];
						memStream.Read(buffer, 0, buffer.Length);
						memStream.Close();
						hGlobal = Marshal.AllocHGlobal(buffer.Length);
						Marshal.Copy(buffer, 0, hGlobal, buffer.Length);
						// Only the Count header is read here; each entry is marshalled on its own
						// inside the loop.
						OutlookDataObject.NativeMethods.FileGroupDescriptor structure = (OutlookDataObject.NativeMethods.FileGroupDescriptor) Marshal.PtrToStructure(hGlobal, typeof(OutlookDataObject.NativeMethods.FileGroupDescriptor));
						string[] fileNames = new string[structure.Count];
						// The first descriptor starts right after the uint Count.
						IntPtr ptr = ((IntPtr) (hGlobal.ToInt64() + Marshal.SizeOf(typeof(uint))));
						for (int i = 0; i < structure.Count; i++) {
							OutlookDataObject.NativeMethods.FileDescriptor fileDescriptor = (OutlookDataObject.NativeMethods.FileDescriptor) Marshal.PtrToStructure(ptr, typeof(OutlookDataObject.NativeMethods.FileDescriptor));
							fileNames[i] = fileDescriptor.FileName;
							// Moves to the next entry by the marshalled entry size; for example,
							// with three files the entries start at 4, 4 + s and 4 + 2s bytes from
							// the start, where s is the size of one FileDescriptor.
							ptr = ((IntPtr) (ptr.ToInt64() + Marshal.SizeOf(fileDescriptor)));
						}
						return fileNames;
					}
					finally {
						Marshal.FreeHGlobal(hGlobal);
					}
				}
				// Same walk as the ANSI case, but over wide-character entries, and it returns null
				// when the wrapped object has no such data.
				case "FileGroupDescriptorW": {
					IntPtr hGlobal = IntPtr.Zero;
					try {
						MemoryStream memStream = (MemoryStream) this.UnderlyingData.GetData("FileGroupDescriptorW");
						if (memStream == null) {
							return null;
						}
						byte[] buffer = new byte[(int) memStream.Length];
						memStream.Read(buffer, 0, buffer.Length);
						memStream.Close();
						hGlobal = Marshal.AllocHGlobal(buffer.Length);
						Marshal.Copy(buffer, 0, hGlobal, buffer.Length);
						OutlookDataObject.NativeMethods.FileGroupDescriptorW fileGroupDescriptorW = (OutlookDataObject.NativeMethods.FileGroupDescriptorW) Marshal.PtrToStructure(hGlobal, typeof(OutlookDataObject.NativeMethods.FileGroupDescriptorW));
						string[] fileNames = new string[fileGroupDescriptorW.Count];
						IntPtr ptr = ((IntPtr) (hGlobal.ToInt64() + Marshal.SizeOf(typeof(uint))));
						for (int i = 0; i < fileGroupDescriptorW.Count; i++) {
							OutlookDataObject.NativeMethods.FileDescriptorW fileDescriptorW = (OutlookDataObject.NativeMethods.FileDescriptorW) Marshal.PtrToStructure(ptr, typeof(OutlookDataObject.NativeMethods.FileDescriptorW));
							fileNames[i] = fileDescriptorW.FileName;
							ptr = ((IntPtr) (ptr.ToInt64() + Marshal.SizeOf(fileDescriptorW)));
						}
						return fileNames;
					}
					finally {
						Marshal.FreeHGlobal(hGlobal);
					}
				}
				// The number of streams comes from the ANSI descriptor, and stream i belongs to
				// name i.
				case "FileContents": {
					string[] fileNames = (string[]) GetData("FileGroupDescriptor");
					MemoryStream[] streamArray = new MemoryStream[fileNames.Length];
					for (int i = 0; i < fileNames.Length; i++) {
						// The index becomes the COM lindex; for three files this asks for lindex
						// 0, 1 and 2 in turn.
						streamArray[i] = GetData(format, i);
					}
					return streamArray;
				}
				default:
					// Any other format goes unchanged to the wrapped object.
					return this.UnderlyingData.GetData(format, autoConvert);
			}
		}
		
		/// <summary>
		/// Asks COM for one item of a format by index and returns its bytes as a MemoryStream, or
		/// null when the medium is of a kind not handled here.
		/// </summary>
		public MemoryStream GetData(string format, int index) {

			System.Runtime.InteropServices.ComTypes.FORMATETC fmt = default(System.Runtime.InteropServices.ComTypes.FORMATETC);
			
			// The format name is turned into its registered clipboard format id.
			fmt.cfFormat = (short)DataFormats.GetFormat(format).Id;
			
			fmt.dwAspect = System.Runtime.InteropServices.ComTypes.DVASPECT.DVASPECT_CONTENT;
			fmt.lindex = index;
			fmt.ptd = new IntPtr(0);
			// Any of these three media is accepted, and the switch below branches on the one COM
			// actually returns.
			fmt.tymed = System.Runtime.InteropServices.ComTypes.TYMED.TYMED_HGLOBAL | 
				System.Runtime.InteropServices.ComTypes.TYMED.TYMED_ISTREAM | 
				System.Runtime.InteropServices.ComTypes.TYMED.TYMED_ISTORAGE;
			
			System.Runtime.InteropServices.ComTypes.STGMEDIUM medium = default(System.Runtime.InteropServices.ComTypes.STGMEDIUM);
			
			// A failing COM call surfaces as an exception, so no medium is handled in that case.
			this.ComData.GetData(ref fmt, out medium);
			
			switch (medium.tymed) {
				case System.Runtime.InteropServices.ComTypes.TYMED.TYMED_ISTREAM:
					System.Runtime.InteropServices.ComTypes.IStream stream = null;
					try {
						// The runtime wrapper takes its own reference, so the reference handed
						// over in the medium is released at once and the wrapper's reference is
						// released in the finally.
						stream = (System.Runtime.InteropServices.ComTypes.IStream) Marshal.GetObjectForIUnknown(medium.unionmember);
						Marshal.Release(medium.unionmember);
						System.Runtime.InteropServices.ComTypes.STATSTG stat = default(System.Runtime.InteropServices.ComTypes.STATSTG);
						stream.Stat(out stat, 0);
						// The buffer is sized from the stream's reported length, cast to int.
						byte[] streamBytes = new byte[(int) stat.cbSize];
						stream.Read(streamBytes, streamBytes.Length, IntPtr.Zero);
						return new MemoryStream(streamBytes);
					}
					finally {
						Marshal.ReleaseComObject(stream);
					}
				case System.Runtime.InteropServices.ComTypes.TYMED.TYMED_HGLOBAL:
					// The format id is turned back into its name, and the name and the global
					// memory handle are passed to the inner object's reflected method.
					return (MemoryStream) this.GetDataFromHGlobal.Invoke(this.InnerDataObject, new object[2] { DataFormats.GetFormat(fmt.cfFormat).Name, medium.unionmember });
				case System.Runtime.InteropServices.ComTypes.TYMED.TYMED_ISTORAGE:
					OutlookDataObject.NativeMethods.IStorage storage = null;
					OutlookDataObject.NativeMethods.IStorage memoryStorage = null;
					OutlookDataObject.NativeMethods.ILockBytes lockBytes = null;
					
					try {
						storage = (OutlookDataObject.NativeMethods.IStorage) Marshal.GetObjectForIUnknown(medium.unionmember);
						
						Marshal.Release(medium.unionmember);
						// The lock bytes start on a new global memory block, and the true flag
						// ties that memory to the release of the lock bytes.
						lockBytes = NativeMethods.CreateILockBytesOnHGlobal(IntPtr.Zero, true);
						memoryStorage = NativeMethods.StgCreateDocfileOnILockBytes(lockBytes, 0x1012, 0);
						// Copies the whole source storage, with nothing excluded, into the
						// compound file built on the in-memory lock bytes.
						storage.CopyTo(0, null, IntPtr.Zero, memoryStorage);
						lockBytes.Flush();
						memoryStorage.Commit(0);
						System.Runtime.InteropServices.ComTypes.STATSTG storageStat = default(System.Runtime.InteropServices.ComTypes.STATSTG);
						// The length reported for the lock bytes after the commit gives the size
						// of the serialized compound file.
						lockBytes.Stat(out storageStat, 1);
						byte[] destination = new byte[(int) storageStat.cbSize];
						// All of its bytes are read from offset zero, so the returned stream holds
						// the whole storage as one file image.
						lockBytes.ReadAt(0L, destination, destination.Length, null);
						return new MemoryStream(destination);
					}
					finally {
						// memoryStorage is released before lockBytes because it sits on top of it.
						Marshal.ReleaseComObject(memoryStorage);
						Marshal.ReleaseComObject(lockBytes);
						Marshal.ReleaseComObject(storage);
					}
				default:
					// Any other medium kind yields null.
					return null;
			}
		}
	
		//
		// GetDataPresent
		//
		public bool GetDataPresent(Type format) {
			// Presence and format-list queries pass straight to the wrapped object.
			return this.UnderlyingData.GetDataPresent(format);
		}
		
		public bool GetDataPresent(string format) {
			return this.UnderlyingData.GetDataPresent(format);
		}
		
		public bool GetDataPresent(string format, bool autoConvert) {
			return this.UnderlyingData.GetDataPresent(format, autoConvert);
		}
		
		//
		// GetFormats
		//
		public string[] GetFormats() {
			return this.UnderlyingData.GetFormats();
		}
		
		public string[] GetFormats(bool autoConvert) {
			return this.UnderlyingData.GetFormats(autoConvert);
		}
		
		//
		// SetData
		//
		public void SetData(object data) {
			// Every SetData overload writes to the wrapped object, so GetData's format handling
			// does not apply to stored data.
			this.UnderlyingData.SetData(data);
		}
		
		public void SetData(Type format, object data) {
			this.UnderlyingData.SetData(format, data);
		}
		
		public void SetData(string format, object data) {
			this.UnderlyingData.SetData(format, data);
		}
		
		public void SetData(string format, bool autoConvert, object data) {
			this.UnderlyingData.SetData(format, autoConvert, data);
		}
	}
}
