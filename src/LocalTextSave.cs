/*
 * Keeps eight settings (merchant ID, database server, name, user, password, state, home and remote
 * server) as consecutive lines of a text file in the application's startup folder, and reads each
 * back by its line position. LocalSaveMerchId must create the file before any getter finds data,
 * and the order in which it writes values fixes the line index each getter reads. Every getter
 * catches any exception and returns an empty string in that case, so a missing file looks the same
 * as a blank value.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ElectroNotify
{
    public class LocalTextSave
    {
        //initialize text file name
        private const String txtFileName = "LocalData.xml";

        //in first case of program installed set merchant ID from web into local txt file"localdata.xml"
        public static Boolean LocalSaveMerchId(String merchId, String DBServer, String DBName, String DBUser, String DBPass, String State, String HomeDBServer, String RemoteDBServer)
        {
            // res stays true unless the catch runs, so any failure in deleting or writing the file
            // yields false.
            Boolean res = true;
            try
            {
                // File.Delete does nothing when the file is absent, so the first save still
                // reaches the write below.
                File.Delete(Application.StartupPath + "\\" + txtFileName);

                // Create a file to write to.
                using (StreamWriter sw = File.CreateText(Application.StartupPath + "\\" + txtFileName))
                {
                    sw.WriteLine(merchId + "\r\n" + DBServer + "\r\n" + DBName + "\r\n" + DBUser + "\r\n" + DBPass + "\r\n" + State + "\r\n" + HomeDBServer + "\r\n" + RemoteDBServer);
                }
            }
            catch
            {
                res = false;
            }

            return res;

        }
        //get merchant ID from local txt file "localdata.xml"
        public static String LocalGetMerchId()
        {
            String res = "";
            try
            {
                using (StreamReader sr = new StreamReader(Application.StartupPath + "\\" + txtFileName))
                {
                    while ((res = sr.ReadLine()) != null)
                    {
                        break;
                    }
                }
            }
            catch
            {
                res = "";
            }

            return res;

        }

        //get DB server from local txt file "localdata.xml"
        public static String LocalGetDBServer()
        {
            String res = "";
            String path = Application.StartupPath + "\\" + txtFileName;
            try
            {
                // Skip(1).Take(1).First() picks line index 1; ReadLines reads lazily and stops
                // there, and a file with only the merchant ID line makes First throw, giving "".
                res = File.ReadLines(path)
                 .Skip(1)
                 .Take(1)
                 .First();
            }
            catch
            {
                res = "";
            }

            return res;

        }

        //get DB name from local txt file "localdata.xml"
        public static String LocalGetDBName()
        {
            String res = "";
            String path = Application.StartupPath + "\\" + txtFileName;
            try
            {
                // Line index 2, the third value written by LocalSaveMerchId.
                res = File.ReadLines(path)
                 .Skip(2)
                 .Take(1)
                 .First();
            }
            catch
            {
                res = "";
            }

            return res;

        }

        //get DB user from local txt file "localdata.xml"
        public static String LocalGetDBUser()
        {
            String res = "";
            String path = Application.StartupPath + "\\" + txtFileName;
            try
            {
                // Line index 3; a file with three or fewer lines makes First throw and returns "".
                res = File.ReadLines(path)
                 .Skip(3)
                 .Take(1)
                 .First();
            }
            catch
            {
                res = "";
            }

            return res;

        }

        //get DB password from local txt file "localdata.xml"
        public static String LocalGetDBPass()
        {
            String res = "";
            String path = Application.StartupPath + "\\" + txtFileName;
            try
            {
                // Line index 4 holds the password exactly as written.
                res = File.ReadLines(path)
                 .Skip(4)
                 .Take(1)
                 .First();
            }
            catch
            {
                res = "";
            }

            return res;

        }

        //get state from local txt file "localdata.xml"
        public static String LocalGetState()
        {
            String res = "";
            String path = Application.StartupPath + "\\" + txtFileName;
            try
            {
                // Line index 5, the sixth value written.
                res = File.ReadLines(path)
                 .Skip(5)
                 .Take(1)
                 .First();
            }
            catch
            {
                res = "";
            }

            return res;

        }

        //get HomeDBServer from local txt file "localdata.xml"
        public static String HomeDBServer()
        {
            String res = "";
            String path = Application.StartupPath + "\\" + txtFileName;
            try
            {
                // Line index 6, the seventh value written.
                res = File.ReadLines(path)
                 .Skip(6)
                 .Take(1)
                 .First();
            }
            catch
            {
                res = "";
            }

            return res;

        }


        //get RemoteDBServer from local txt file "localdata.xml"
        public static String RemoteDBServer()
        {
            String res = "";
            String path = Application.StartupPath + "\\" + txtFileName;
            try
            {
                // Line index 7 is the last value; the trailing newline from WriteLine adds no
                // extra line to ReadLines, so nothing follows it.
                res = File.ReadLines(path)
                 .Skip(7)
                 .Take(1)
                 .First();
            }
            catch
            {
                res = "";
            }

            return res;

        }
    }
}
