/*
 * Stores structs as their marshalled bytes followed by one checksum byte, and checks that byte
 * when reading them back. A record takes Marshal.SizeOf(T) + 1 bytes, which both methods return on
 * success. Appended records of one type therefore sit at multiples of that size, and that multiple
 * is the pos a reader passes. Reads return 0 and default(T) on any failure; writes create the
 * target directory first.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace DorroDor
{
  public static class FileIO
  {
    public enum Flags { NoAppend = 0, Append = 1 }

    /// <summary>
    /// Shorthands: read from offset 0 under var.AppPath, or write by overwriting the file.
    /// </summary>
    public static int ReadStructFromFile<T>(out T qq, string dir, string filename) => FileIO.ReadStructFromFile<T>(out qq, dir, filename, 0, false);

    public static int WriteStructToFile<T>(T q, string dir, string filename) => FileIO.WriteStructToFile<T>(q, dir, filename, (int) Flags.NoAppend, false);

    public static int ReadStructFromFile<T>(out T qq, string dir, string filename, int pos) => FileIO.ReadStructFromFile<T>(out qq, dir, filename, pos, false);

    public static int ReadStructFromFile<T>(
      out T qq,
      string dir,
      string filename,
      int pos,
      bool fromUSB)
    {
      int sizeOfStruct = Marshal.SizeOf(typeof (T));
      byte[] destination = new byte[sizeOfStruct + 1];
      string str;
      if (!fromUSB)
      {
        str = var.AppPath + dir + "\\" + filename;
      }
      else
      {
        // fromUSB only matters when var.LoadFromUSB is set; the path then starts at "\\USB HD"
        // plus var.ProgDir.
        if (!var.LoadFromUSB)
          str = var.AppPath + dir + "\\" + filename;
        else
          str = "\\USB HD" + var.ProgDir + dir + "\\" + filename;
      }
      if (!System.IO.File.Exists(str))
      {
        qq = default (T);
        return 0;
      }
      BinaryReader binaryReader = new BinaryReader(System.IO.File.Open(str, FileMode.Open, FileAccess.Read));
      // Needs at least size + 1 bytes from pos; for a 10-byte struct at pos 0, the file must hold
      // 11 bytes or more.
      if (pos + sizeOfStruct >= (int) binaryReader.BaseStream.Length)
      {
        binaryReader.Close();
        qq = default (T);
        return 0;
      }
      binaryReader.BaseStream.Position = (long) pos;
      binaryReader.Read(destination, 0, sizeOfStruct + 1);
      binaryReader.Close();
      // Byte addition wraps modulo 256, so bytes 200 and 100 sum to 44, the same way the writer
      // computes it.
      byte checksum = 0;
      for (int index = 0; index < sizeOfStruct; ++index)
        checksum += destination[index];
      if ((int) destination[sizeOfStruct] != (int) checksum)
      {
        qq = default (T);
        return 0;
      }
      try
      {
        // Pinned so the address handed to PtrToStructure cannot move while it is read.
        GCHandle gcHandle = GCHandle.Alloc((object) destination, GCHandleType.Pinned);
        qq = (T) Marshal.PtrToStructure(gcHandle.AddrOfPinnedObject(), typeof (T));
        gcHandle.Free();
        return sizeOfStruct + 1;
      }
      catch
      {
        qq = default (T);
        return 0;
      }
    }

    public static int WriteStructToFile<T>(
      T q,
      string dir,
      string filename,
      int mode)
    {
      return FileIO.WriteStructToFile<T>(q, dir, filename, mode, false);
    }

    public static int WriteStructToFile<T>(
      T q,
      string dir,
      string filename,
      int mode,
      bool toUSB)
    {
      int sizeOfStruct = Marshal.SizeOf(typeof (T));
      byte[] destination = new byte[sizeOfStruct + 1];
      IntPtr buffer = Marshal.AllocHGlobal(sizeOfStruct);
      Marshal.StructureToPtr((object) q, buffer, false);
      Marshal.Copy(buffer, destination, 0, sizeOfStruct);
      Marshal.FreeHGlobal(buffer);
      byte checksum = 0;
      for (int index = 0; index < sizeOfStruct; ++index)
        checksum += destination[index];
      destination[sizeOfStruct] = checksum;
      string str;
      // Only the Result directory is redirected to USB, and only when both toUSB and var.SaveToUSB
      // are true.
      if (dir == "\\Result")
      {
        if (!toUSB)
        {
          str = var.AppPath + dir;
        }
        else
        {
          if (!var.SaveToUSB)
            str = var.AppPath + dir;
          else
            str = "\\USB HD" + var.ProgDir + dir;
        }
      }
      else
        str = var.AppPath + dir;
      Directory.CreateDirectory(str);
      string path = str + "\\" + filename;
      BinaryWriter binaryWriter;
      // Mode 1 appends another record; any other value truncates the file to this single record.
      if (mode == 1)
        binaryWriter = new BinaryWriter(System.IO.File.Open(path, FileMode.Append));
      else
        binaryWriter = new BinaryWriter(System.IO.File.Open(path, FileMode.Create));
      binaryWriter.Write(destination, 0, sizeOfStruct + 1);
      binaryWriter.Close();
      return sizeOfStruct + 1;
    }
  }
}
