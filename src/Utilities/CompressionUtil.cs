/*
 * Reads and writes named entries in zip archives through Ionic.Zip, with bitmaps stored as PNG
 * bytes. Each write opens the archive, adds, replaces, removes or renames entries, saves and
 * disposes. Lookups, renames and extraction match entry names by prefix or suffix, ignoring case.
 * ContainsFile and DeleteFile instead use a case-sensitive prefix. DecompressFile falls back to
 * reading the whole file as one gzip stream, the format the xOld pair writes and reads, when the
 * archive has no entries or fails to open. ContainsFile, FileExists and RenameFile catch any
 * exception and return false.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;


using Ionic.Zip;
using Ionic.Zlib;

namespace RootSnap.Utilities
{
    class CompressionUtil
    {
        #region old

        /// <summary>
        /// Writes aData from its current position to the end as one gzip stream into a newly
        /// created or truncated file. The gzip stream is closed before the file so its compressed
        /// tail is flushed into the file.
        /// </summary>
        public static void xOldCompressFile(MemoryStream aData, string aTargetFile)
        {
            FileStream zipfile = new FileStream(aTargetFile,FileMode.Create);
            GZipStream zipStream = new GZipStream(zipfile, CompressionMode.Compress);
            aData.CopyTo(zipStream);
            zipStream.Close();
            zipfile.Close();
        }

        /// <summary>
        /// Decompresses a whole gzip file into memory with System.IO.Compression. The returned
        /// stream is left positioned at its end, so callers must rewind it before reading.
        /// </summary>
        public static MemoryStream xOldDecompressFile(string aFilePath)
        {
            MemoryStream archiveData = new MemoryStream();
            FileStream zipfile = new FileStream(aFilePath, FileMode.Open);
            System.IO.Compression.GZipStream zipStream = new System.IO.Compression.GZipStream(zipfile, System.IO.Compression.CompressionMode.Decompress);
            zipStream.CopyTo(archiveData);
            zipStream.Close();
            return archiveData;
        }
        #endregion
        /// <summary>
        /// Returns true if any entry name begins with aFilePrefix, case-sensitive; for example,
        /// "img" matches "img_01.png". A missing or unreadable archive gives false instead of an
        /// exception.
        /// </summary>
        public static bool ContainsFile(string aFilePrefix, string aFilePath)
        {
            bool found = false;

            try
            {
                ZipFile zip = new ZipFile(aFilePath);
                foreach (ZipEntry e in zip.Entries)
                {
                    if (e.FileName.StartsWith(aFilePrefix))
                        found = true;
                }
                zip.Dispose();
            }
            catch (Exception)
            {
                return false;
            }
            return found;
        }

        public static void CompressBitmap(Bitmap aImage, 
                                            string aFileName, 
                                            string aArchiveFile,
                                            CompressionLevel aCompressionLevel)
        {
            // The PNG is rewound to its first byte before CompressFile reads it. The memory stream
            // is closed only after CompressFile returns, which is after Save has consumed it.
            MemoryStream ms = new MemoryStream();
            aImage.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            ms.Position = 0;
            CompressFile(ms, aFileName, aArchiveFile, aCompressionLevel);
            ms.Close();
            ms.Dispose();
        }

        public static void CompressFile(Stream aData,
                                            string aFileName, 
                                            string aArchiveFile,
                                            CompressionLevel aCompressionLevel)
        {

            // Opens the archive at aArchiveFile or, when no file exists there, starts a new one
            // that Save writes to that path.
            ZipFile zipFile = new ZipFile(aArchiveFile);
            zipFile.CompressionLevel = aCompressionLevel;
            zipFile.UseZip64WhenSaving = Zip64Option.AsNecessary;
            // Pumps the Windows message loop on each progress event so the UI keeps responding
            // during long saves.
            zipFile.SaveProgress += new EventHandler<SaveProgressEventArgs>(zipFile_SaveProgress);

            //does the filename already exist?
            //if so, then update it
            if (zipFile.EntryFileNames.Contains(aFileName))
            {
                zipFile.UpdateEntry(aFileName, aData);
            }
            else
            {
                //otherwise, add it
                zipFile.AddEntry(aFileName, aData);
            }
            
            // Entry data is read from aData during Save, so the caller's stream must stay open and
            // positioned until this call returns.
            zipFile.Save();
            zipFile.Dispose();
        }

        static void zipFile_SaveProgress(object sender, SaveProgressEventArgs e)
        {
            Application.DoEvents();
        }

        public static void DeleteFile(string aFileName, string aArchiveFile)
        {
            //Search the zip file for the specified name, and 
            //delete the file

            if (File.Exists(aArchiveFile))
            {
                ZipFile zipFile = new ZipFile(aArchiveFile);
                List<string> toDelete = new List<string>();

                // Matches are collected first and removed afterwards, so the entry list is not
                // changed while it is being enumerated. A prefix "root" removes both "root.xml"
                // and "root_2.xml". The archive is saved even when nothing matched.
                foreach (string zippedFile in zipFile.EntryFileNames)
                {
                    if (zippedFile.StartsWith(aFileName))
                        toDelete.Add(zippedFile);
                }

                if(toDelete.Count() > 0)
                {
                    foreach(string zippedFile in toDelete)
                    {
                        zipFile.RemoveEntry(zippedFile);
                    }
                }
                zipFile.Save();
                zipFile.Dispose();
                if (toDelete.Count() > 0) toDelete.Clear();
            }
        }

        //case insensitive
        public static bool FileExists(string aFileName, string aArchiveFile)
        {
            // An entry counts when its name starts or ends with aFileName, ignoring case. For
            // example, "Scan.PNG" matches both "scan" and "scan.png". Any exception, including a
            // missing archive, leaves the result false.
            bool found = false;

            try
            {
                ZipFile zipFile = new ZipFile(aArchiveFile);

                foreach (ZipEntry zippedFile in zipFile.Entries)
                {
                    if (zippedFile.FileName.StartsWith(aFileName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        found = true;
                        break;
                    }
                    else if (zippedFile.FileName.EndsWith(aFileName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        found = true;
                        break;
                    }
                }
                zipFile.Dispose();
            }
            catch (Exception)
            {
            }
            return found;
        }

        public static bool RenameFile(string aFileName, string aNewName, string aArchiveFile)
        {
            // Renames only the first entry whose name starts or ends with aFileName, ignoring
            // case. The archive is saved only when a rename happened.
            bool found = false;
            try
            {

                ZipFile zipFile = new ZipFile(aArchiveFile);
                string oldFileName = "";

                foreach (ZipEntry zippedFile in zipFile.Entries)
                {
                    if (zippedFile.FileName.StartsWith(aFileName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        oldFileName = zippedFile.FileName;
                        zippedFile.FileName = aNewName;
                        found = true;
                        break;
                    }
                    else if (zippedFile.FileName.EndsWith(aFileName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        oldFileName = zippedFile.FileName;
                        zippedFile.FileName = aNewName;
                        found = true;
                        break;
                    }
                }
                if (found)
                {
                    zipFile.Save();
                }
                zipFile.Dispose();
            }
            catch (Exception)
            {
            }
            return found;
        }

        public static MemoryStream DecompressFile(string aFileName, string aArchiveFile)
        {
            // The loop does not stop at a hit, so the last matching entry wins. With entries
            // "a.png" then "data/a.png", the name "a.png" matches both, and the content of
            // "data/a.png" is returned. If nothing matches, the result is null.
            MemoryStream ms = null;

            try
            {
                ZipFile zipFile = new ZipFile(aArchiveFile);

                // An archive with no entries, or one that throws while opening or extracting, is
                // read as a plain gzip file from xOldCompressFile.
                if (zipFile.Entries.Count == 0)
                {
                    ms = xOldDecompressFile(aArchiveFile);
                }
                else
                {
                    foreach (ZipEntry zippedFile in zipFile.Entries)
                    {
                        if (zippedFile.FileName.StartsWith(aFileName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            ms = new MemoryStream();
                            zippedFile.Extract(ms);
                        }
                        else if (zippedFile.FileName.EndsWith(aFileName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            ms = new MemoryStream();
                            zippedFile.Extract(ms);
                        }
                    }
                }
                

                zipFile.Dispose();
            }
            catch (Exception)
            {
                ms = xOldDecompressFile(aArchiveFile);

            }
            return ms;
        }

        public static Bitmap DecompressBitmap(string aFileName, string aArchiveFile)
        {
            MemoryStream ms = DecompressFile(aFileName, aArchiveFile);
            // A missing entry gives no bitmap.
            if (ms == null) return null;
            // Both extraction paths leave the position at the end of the written data, so the
            // stream is rewound before the Bitmap decoder reads it.
            ms.Position = 0;
            Bitmap result = new Bitmap(ms);
            return result;
        }
    }
}
