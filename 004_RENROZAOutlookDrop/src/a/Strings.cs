// Delegate layer the Groups tab (Controls/OutlookDropTabGroups.cs) calls: string, file and folder helpers.
using System;
using System.IO;
using System.Windows.Forms;

namespace a
{
    internal static class StringComparer { internal static readonly new Func<string, string, bool> Equals = (x, y) => string.Equals(x, y); }
    internal static class StringJoiner { internal static readonly Func<string, string, string> Concat = (x, y) => string.Concat(x, y); }
    internal static class TripleJoiner { internal static readonly Func<string, object, string, string> Concat = (x, y, z) => string.Concat(x, y, z); }

    internal static class StringSearcher
    {
        internal static readonly Func<string, string, bool> EndsWith = (s, value) => s.EndsWith(value);
        internal static readonly Func<IDataObject, string, bool> Contains = (d, format) => d.GetDataPresent(format);
    }

    internal static class SingleFormatter { internal static readonly Func<string, object, string> Format = (format, x) => string.Format(format, x); }
    internal static class PairFormatter { internal static readonly Func<string, object, object, string> Format = (format, x, y) => string.Format(format, x, y); }
    internal static class TextFormatter { internal static readonly Func<string, object, object, object, string> Format = (format, x, y, z) => string.Format(format, x, y, z); }

    internal static class FileSystem
    {
        internal static readonly Func<string, bool> FileExists = (path) => File.Exists(path);
        internal static readonly Func<string, bool> DirectoryExists = (path) => Directory.Exists(path);
    }

    internal static class FileCreator { internal static readonly Func<string, FileStream> Create = (path) => File.Create(path); }
    internal static class DirectoryCreator { internal static readonly Action<string> Create = (path) => Directory.CreateDirectory(path); }
    internal static class PathReader { internal static readonly Func<string, string> GetFileName = (path) => Path.GetFileName(path); }
    internal static class StreamCopier { internal static readonly Action<MemoryStream, Stream> Copy = (m, s) => m.WriteTo(s); }
}
