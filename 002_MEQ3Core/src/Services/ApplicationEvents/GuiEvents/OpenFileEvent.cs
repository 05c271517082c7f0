/*
 * Event for an open-file GUI request that keeps only the paths naming existing files that are not
 * directories.
 */
using System.Diagnostics.CodeAnalysis;

namespace MEQ3.Core.Services.ApplicationEvents.GuiEvents
{
	public class OpenFileEvent : GuiEvent<Acknoweledge>
	{
		public FileInfo[] Files { get; private set; }

		internal OpenFileEvent(Stream responseStream, IEnumerable<string>? filePath) : base(responseStream)
		{
			if (filePath is null)
			{
				Files = Array.Empty<FileInfo>();
				return;
			}
			// Paths that do not exist are dropped one by one, but if any path throws one of the
			// listed exceptions, Files becomes empty even for the valid paths.
			try
			{
				List<FileInfo> files = new();
				files.AddRange(filePath
					.Select(f => new { str = f, fi = new FileInfo(f) })
					.Where(c => c.fi.Exists && !c.fi.Attributes.HasFlag(FileAttributes.Directory))
					.Select(c => c.fi));
				Files = files.ToArray();
			}
			catch (Exception e) when (e is ArgumentNullException or System.Security.SecurityException or ArgumentException or UnauthorizedAccessException or PathTooLongException or NotSupportedException)
			{
				Files = Array.Empty<FileInfo>();
			}
		}
	}
}
