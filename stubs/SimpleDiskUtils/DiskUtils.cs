// Stands in for SimpleDiskUtils' DiskUtils: free megabytes on the drive that holds Application.persistentDataPath, from DriveInfo.
using System;
using System.IO;
using UnityEngine;

namespace SimpleDiskUtils
{
	public static class DiskUtils
	{
		public static ulong CheckAvailableSpace()
		{
			string path = Path.GetFullPath(Application.persistentDataPath);
			DriveInfo best = null;
			foreach (DriveInfo drive in DriveInfo.GetDrives())
			{
				string root = drive.RootDirectory.FullName;
				if (!path.StartsWith(root, StringComparison.Ordinal))
					continue;
				if (root.Length > 1 && path.Length > root.Length && !root.EndsWith(Path.DirectorySeparatorChar) && path[root.Length] != Path.DirectorySeparatorChar)
					continue;
				if (best != null && best.RootDirectory.FullName.Length >= root.Length)
					continue;
				try
				{
					if (drive.IsReady)
						best = drive;
				}
				catch (IOException)
				{
				}
				catch (UnauthorizedAccessException)
				{
				}
			}
			if (best == null)
				return 0;
			return (ulong)(best.AvailableFreeSpace / (1024L * 1024L));
		}
	}
}
