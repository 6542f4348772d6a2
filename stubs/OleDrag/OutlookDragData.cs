// Stand-in for the drag data that Windows hands a drop target when e-mails are dragged out of Outlook: the Windows Forms
// data object over the OLE one, offering FileGroupDescriptorW / FileGroupDescriptor (the dropped items' names) and
// FileContents (each item's bytes, fetched by index through the COM IDataObject in an HGLOBAL). Mono's own DataObject has
// no OLE side, so this plays that part; FileDrop builds what Explorer hands over for dropped files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Windows.Forms;
using ComDataObject = System.Runtime.InteropServices.ComTypes.IDataObject;
using FormsDataObject = System.Windows.Forms.IDataObject;

namespace OleDrag
{
    public class OutlookDragData : StreamData, ComDataObject
    {
        // The OLE side, as the Windows Forms data object keeps it.
        private readonly OleSide innerData;

        /// <summary>Drag data for the given files as Outlook offers dragged items: names and contents, no file paths.</summary>
        public OutlookDragData(params string[] paths)
        {
            innerData = new OleSide(paths);
            SetData("FileGroupDescriptorW", Descriptor(paths, true));
            SetData("FileGroupDescriptor", Descriptor(paths, false));
            SetData("FileContents", new MemoryStream(File.ReadAllBytes(paths[0])));
        }

        /// <summary>Drag data for files dropped from Explorer.</summary>
        public static DataObject FileDrop(params string[] paths)
        {
            DataObject data = new StreamData();
            data.SetData(DataFormats.FileDrop, paths);
            data.SetData("FileName", new MemoryStream(Encoding.Default.GetBytes(paths[0] + "\0")));
            data.SetData("FileNameW", new MemoryStream(Encoding.Unicode.GetBytes(paths[0] + "\0")));
            return data;
        }

        // FILEGROUPDESCRIPTOR: a uint count, then one FILEDESCRIPTOR per item (332 bytes, or 592 in the wide form).
        private static MemoryStream Descriptor(string[] paths, bool wide)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write((uint)paths.Length);
            foreach (string path in paths)
            {
                long size = new FileInfo(path).Length;
                writer.Write(new byte[64]);              // flags, class id, size, point, attributes, three times
                writer.Write((uint)(size >> 32));
                writer.Write((uint)size);
                byte[] name = new byte[wide ? 520 : 260];
                byte[] text = (wide ? Encoding.Unicode : Encoding.Default).GetBytes(Path.GetFileName(path));
                Array.Copy(text, name, Math.Min(text.Length, name.Length - (wide ? 2 : 1)));
                writer.Write(name);
            }
            writer.Flush();
            stream.Position = 0;
            return stream;
        }

        void ComDataObject.GetData(ref FORMATETC format, out STGMEDIUM medium)
        {
            medium = new STGMEDIUM();
            medium.tymed = TYMED.TYMED_HGLOBAL;
            medium.unionmember = innerData.Allocate(format.lindex);
        }

        void ComDataObject.GetDataHere(ref FORMATETC format, ref STGMEDIUM medium) { throw new NotSupportedException(); }
        int ComDataObject.QueryGetData(ref FORMATETC format) { return 0; }
        int ComDataObject.GetCanonicalFormatEtc(ref FORMATETC formatIn, out FORMATETC formatOut) { formatOut = formatIn; return 0; }
        void ComDataObject.SetData(ref FORMATETC formatIn, ref STGMEDIUM medium, bool release) { throw new NotSupportedException(); }
        IEnumFORMATETC ComDataObject.EnumFormatEtc(DATADIR direction) { throw new NotSupportedException(); }
        int ComDataObject.DAdvise(ref FORMATETC format, ADVF advf, IAdviseSink sink, out int connection) { throw new NotSupportedException(); }
        void ComDataObject.DUnadvise(int connection) { throw new NotSupportedException(); }
        int ComDataObject.EnumDAdvise(out IEnumSTATDATA enumAdvise) { throw new NotSupportedException(); }

        /// <summary>Hands out each item's bytes in a global memory block and reads such a block back as a stream.</summary>
        private class OleSide : DataObject
        {
            private readonly string[] paths;
            private readonly Dictionary<IntPtr, int> sizes = new Dictionary<IntPtr, int>();

            internal OleSide(string[] paths)
            {
                this.paths = paths;
            }

            internal IntPtr Allocate(int index)
            {
                byte[] bytes = File.ReadAllBytes(paths[index]);
                IntPtr block = Marshal.AllocHGlobal(Math.Max(bytes.Length, 1));
                Marshal.Copy(bytes, 0, block, bytes.Length);
                sizes[block] = bytes.Length;
                return block;
            }

            private MemoryStream GetFileStream(string format, IntPtr block)
            {
                byte[] bytes = new byte[sizes[block]];
                Marshal.Copy(block, bytes, 0, bytes.Length);
                sizes.Remove(block);
                Marshal.FreeHGlobal(block);
                return new MemoryStream(bytes);
            }

            // The same read under the name the 2011 edition asks for.
            private MemoryStream GetNativeData(string format, IntPtr block)
            {
                return GetFileStream(format, block);
            }
        }
    }

    /// <summary>A data object that, like the OLE one, gives a fresh stream on each request.</summary>
    public class StreamData : DataObject
    {
        public override object GetData(string format)
        {
            return GetData(format, true);
        }

        public override object GetData(string format, bool autoConvert)
        {
            object data = base.GetData(format, autoConvert);
            MemoryStream stream = data as MemoryStream;
            return stream == null ? data : new MemoryStream(stream.ToArray());
        }
    }
}
