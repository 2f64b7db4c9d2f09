/*
 * Writes text lines to a file, reads a file back as a list of lines, makes numbered backup copies
 * of a file and deletes files by mask. The four WriteToFile overloads all end in the last one,
 * which puts an optional header line and then each content line into a MemoryStream.
 * writeStreamToFile then creates the directory if needed and either appends those bytes or
 * replaces the file with them.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace caltaVan.UI.Util;



public class FileManager
{
    public static void WriteToFile(string filePath, string fileName, string content, bool isAppend)
    {
        // The collection expression wraps the single string in a one-element list; a null header
        // means no header line is written.
        WriteToFile(filePath, fileName, null, [content], isAppend);
    }
    
    public static void WriteToFile(string filePath, string fileName, List<string> content, bool isAppend)
    {
        WriteToFile(filePath, fileName, null, content, isAppend);
    }

    public static void WriteToFile(string filePath, string fileName, string header, string content, bool isAppend)
    {
        WriteToFile(filePath, fileName, header, [content], isAppend);
    }
    
    public static void WriteToFile(string filePath, string fileName, string header, List<string> content, bool isAppend)
    {
        using (var mem = new MemoryStream())
        {
            using (StreamWriter writer = new StreamWriter(mem))
            {
                // A null, empty or whitespace-only header adds no line, so the file starts
                // directly with the content.
                if (!string.IsNullOrWhiteSpace(header))
                {
                    writer.WriteLine(header);
                }

                for (int i = 0; i < content.Count; i++)
                {
                    writer.WriteLine(content[i]);
                }
                // Flush pushes the writer's buffered text into the MemoryStream; without it the
                // copied bytes could be empty or cut short.
                writer.Flush();
                writeStreamToFile(filePath, fileName, mem, isAppend);
            }
        }
    }
    
    /// <summary>
    /// Common method to write the MemoryStream to file.
    /// </summary>
    private static void writeStreamToFile(string filePath, string fileName, MemoryStream stream, bool isAppend)
    {
        if (!Directory.Exists(filePath))
        {
            Directory.CreateDirectory(filePath);
        }
        // FileMode.Append creates the file if it is missing and writes at its end, while
        // File.Create truncates any existing file first.
        if (isAppend)
        {
            using (var file = File.Open(Path.Combine(filePath, fileName), FileMode.Append))
            {
                stream.Position = 0;
                // ToArray copies the whole buffer no matter where Position is.
                var strAsArray = stream.ToArray();
                file.Write(strAsArray, 0, strAsArray.Length);
            }               
        }
        else
        {
            using (var file = File.Create(Path.Combine(filePath, fileName)))
            {
                stream.Position = 0;
                var strAsArray = stream.ToArray();
                file.Write(strAsArray, 0, strAsArray.Length);
            }                
        }
    }
    

    #region Read file

    public static List<string> ReadFile(string path)
    {
        // A missing file gives null rather than an empty list, so callers can tell it apart from
        // an empty file.
        if (!File.Exists(path))
        {
            return null;
        }
        StreamReader reader = null;
        List<string> fileContent = null;
        try
        {
            using (reader = new StreamReader(path))
            {
                fileContent = new List<string>();
                string tempStr = string.Empty;
                do
                {
                    // ReadLine returns null only at end of stream, which ends the loop.
                    tempStr = reader.ReadLine();
                    if (tempStr != null)
                    {
                        fileContent.Add(tempStr);
                    }
                } while (tempStr != null);
            }
        }
        catch (Exception ex)
        {
            // Any read failure is logged and printed, and the method returns null.
            BaseUtils.Logging.LogException(ex);
            fileContent = null;
            Console.WriteLine(ex.Message);
        }
        finally
        {
            if (reader != null)
            {
                reader.Close();
            }
        }
        return fileContent;
    }
    #endregion
    
    public static void BackUpFileWithSequenceSuffix(string pathFileName, string ver)
    {
        var path = Path.GetDirectoryName(pathFileName);
        // The version becomes the extension. For example, "d\app.cfg" with ver "3" tries
        // "app.cfg.3", then "app.cfg (1).3", "app.cfg (2).3", up to "(98)".
        var fileName = Path.GetFileName(pathFileName)+ "." + ver;
        var baseName = Path.GetFileNameWithoutExtension(fileName);
        var ext = Path.GetExtension(fileName);
        // GetFiles returns full paths, which matches the full path built below for each candidate
        // name.
        var existingFiles = new HashSet<string>(Directory.GetFiles(path));
        for (var i = 0; i < 99; i++)
        {
            var name = i == 0 ? fileName : $"{baseName} ({i}){ext}";
            var p = System.IO.Path.Combine(path, name);
            if (!existingFiles.Contains(p))
            {
                try
                {
                    System.IO.File.Copy(pathFileName, p);
                }
                catch (DirectoryNotFoundException)
                {
                    throw;
                }
                catch (DriveNotFoundException)
                {
                    throw;
                }
                catch (IOException ex)
                {
                    BaseUtils.Logging.LogException(ex);
                    continue;
                }
                break;
            }
        }
    }
    
    public static void DeleteFiles(string filePath, string fileMask)
    {
        // fileMask is a GetFiles search pattern such as "*.log"; only the top directory is
        // searched.
        var files = Directory.GetFiles(filePath, fileMask);
        if (files.Length == 0)
        {
            return;
        }
        foreach (var t in files)
        {
            File.Delete(t);
        }
    }
}
