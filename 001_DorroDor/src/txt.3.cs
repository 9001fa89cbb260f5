/*
 * Loads text strings from a file under the app's Str folder into the public static string[] fields
 * of txt, each holding six slots. ReadStrings resets every such field to six empty strings, then
 * calls LoadAllStr between opening and closing the file. LoadId keeps its place across calls
 * through cont and lastread. GetText then reads the slot for the active language.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace DorroDor
{
    public static partial class txt
    {
        public static void OpenStrFile(string fn)
        {
            string s = var.AppPath + "\\Str\\" + fn;
            // The true argument lets the reader detect the file's encoding from a byte order mark.
            StrFile = new StreamReader(s, true);
        }

        public static void CloseStrFile()
        {
            StrFile.Close();
        }

        private static void LoadId(string[] id, string str)
        {
            string s, s1;
            string s_id = "#" + str;

            // After a failed lookup, the search starts from the top of the file.
            if (cont == false)
            {
                StrFile.BaseStream.Position = 0;
                StrFile.DiscardBufferedData();
            }

            do
            {
                if (lastread != "")
                {
                    s = lastread;
                    lastread = "";
                }
                else
                    s = StrFile.ReadLine();

                if (s == null)
                {
                    // A search that hits the end after a success rewinds once and wraps. A second
                    // end returns and leaves id unchanged.
                    if (cont)
                    {
                        StrFile.BaseStream.Position = 0;
                        StrFile.DiscardBufferedData();
                        cont = false;
                    }
                    else
                        return;
                }

            } while (s == null || s.CompareTo(s_id) != 0);

            cont = true;

            while (true)
            {
                s = StrFile.ReadLine();
                if (s == null)
                    return;

                // The next header ends the block. It is kept in lastread so the next lookup can
                // start there without rereading.
                if (s.StartsWith("#"))
                {
                    lastread = s;
                    break;
                }

                if (s.StartsWith("<"))
                {
                    // The digit after '<' is a 1-based slot, so "<2xHello" fills id[1] with
                    // "Hello". The character at index 2 is skipped, and a non-digit there makes
                    // int.Parse throw.
                    int i = int.Parse(s.Substring(1, 1)) - 1;
                    if (i < 0 || i > 5)
                        return;
                    // A literal backslash-n in the file becomes a real line break.
                    s1 = s.Replace("\\n", "\n");
                    id[i] = s1.Substring(3);
                }
            }
        }

        public static void ReadStrings()
        {
            foreach (FieldInfo f in typeof(txt).GetFields(BindingFlags.Public | BindingFlags.Static))
                if (f.FieldType == typeof(string[]))
                    f.SetValue(null, new string[] { "", "", "", "", "", "" });

            OpenStrFile("DorroDor_Str.txt");

            LoadAllStr();

            CloseStrFile();
        }

        public static string GetText(string[] str)
        {
            // An empty slot for the active language falls back to slot 0.
            if (str[(int)var.ActLang] == "")
                return str[0];

            return str[(int)var.ActLang];
        }

    } //Class
}
