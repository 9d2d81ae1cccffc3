/*
 * Static helpers shared by the forms: SQL Server access to a local and a remote database, next-id
 * generation, input checks, whole numbers spelled out in words, PDF export of a report viewer and
 * HTTP message sending. Most data helpers open a fresh connection per call and build the SQL by
 * joining the table, column and condition strings. The condition is appended after the table name,
 * so it must be empty or start with a clause such as WHERE. Readers returned by Rquery and its
 * siblings keep their connection open until the caller closes them.
 */
using Microsoft.Reporting.WinForms;
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;

namespace ElectroNotify
{
    class module
    {
        
        #region variable
        public static string ConnectionString = @"Server=sqlserver.example,8007; User Id=app_user; Pwd=<password>;Database=ElectroNotify; Integrated Security=false;";
        /// <summary>
        /// Both remote strings are built once, when the class is first used, from the ClVariable
        /// remote server values, so later changes to those values do not reach them.
        /// webConnectionString serves WebNonQuery, and RemoteConnectionString serves OnlineQuery,
        /// GetOnlineData and RWebquery.
        /// </summary>
        public static string webConnectionString = @"Data Source=" + ClVariable.RemoteDBServer +
                                                            "; Database=" + ClVariable.RemoteDBName +
                                                            "; User Id=" + ClVariable.RemoteDBuser +
                                                            "; password=" + ClVariable.RemoteDBPass +
                                                            "; Integrated Security=false;";
        public static string RemoteConnectionString = @"Data Source=" + ClVariable.RemoteDBServer +
                                                            "; Database=" + ClVariable.RemoteDBName +
                                                            "; User Id=" + ClVariable.RemoteDBuser +
                                                            "; password=" + ClVariable.RemoteDBPass +
                                                            "; Integrated Security=false;";
        #endregion
        
        /// <summary>
        /// Returns the first matching row's column value from the remote database as text, or an
        /// empty string when nothing matches. The row check reads the whole table without the
        /// condition, and only the second query applies it. columnname must be a plain column name
        /// because the reader looks the value up by it.
        /// </summary>
        public static string GetOnlineData(string tablename, string columnname, string condition)
       {
           string result = "";

           if (module.OnlineQuery("select * from " + tablename + "").Rows.Count > 0)
           {
               SqlConnection cn = new SqlConnection(RemoteConnectionString);
               cn.Open();
               string qry = "select top 1  " + columnname + " from  " + tablename + " " + condition + "";
               SqlCommand cmd = new SqlCommand(qry, cn);
               SqlDataReader dr = cmd.ExecuteReader();
               while (dr.Read())
               {
                   result = dr[columnname].ToString();
               }

               dr.Close();
               cn.Close();
           }

           return result;
       }
        /// <summary>
        /// Returns the absolute value, e.g. -12.5 gives 12.5 and 7 stays 7.
        /// </summary>
        public static float chagetopositive(float amount)
       {
           if (amount < 0)
           {
               amount = amount * (-1);
           }
           else
               amount = amount * 1;

           return amount;
           
       }
        //sql query function
        public static DataTable Query(string sqlstr)
        {
            // Only the first result table is returned, so a batch with several SELECTs yields just
            // the first one. The table stays usable after the connection closes.
            SqlConnection cn = new SqlConnection(ConnectionString);
            cn.Open();
            SqlDataAdapter da = new SqlDataAdapter(sqlstr, cn);
            DataSet ds = new DataSet();
            da.Fill(ds);
            DataTable dt = ds.Tables[0];
            cn.Close();
            return dt;
        }


        /// <summary>
        /// Runs any non-query statement on the local database and returns the affected-row count,
        /// which is -1 for statements such as DDL.
        /// </summary>
        public static int NonQuery(string sqlstr)
        {
            SqlConnection cn = new SqlConnection(ConnectionString);
            cn.Open();
            SqlCommand cmd = new SqlCommand(sqlstr, cn);
            int RowsAffacted = cmd.ExecuteNonQuery();
            cn.Close();
            return RowsAffacted;

        }
        /// <summary>
        /// Same as NonQuery, but against the remote server through webConnectionString.
        /// </summary>
        public static int WebNonQuery(string sqlstr)
        {
            SqlConnection cn = new SqlConnection( webConnectionString);
            cn.Open();
            SqlCommand cmd = new SqlCommand(sqlstr, cn);
            int RowsAffacted = cmd.ExecuteNonQuery();
            cn.Close();
            return RowsAffacted;

        }

        /// <summary>
        /// The connection is not opened here. SqlDataAdapter.Fill opens it for the fill and closes
        /// it again because it found it closed.
        /// </summary>
        public static DataTable OnlineQuery(string sqlstr)
        {
            SqlConnection cn = new SqlConnection(RemoteConnectionString);
            SqlDataAdapter da = new SqlDataAdapter(sqlstr, cn);
            DataSet ds = new DataSet();
            da.Fill(ds);
            DataTable dt = ds.Tables[0];
            return dt;
        }

                  
        /// <summary>
        /// Returns one more than the largest value in columnname, or 1 when the table is empty or
        /// the column holds only nulls. For example, ids 3, 7 and 9 give 10.
        /// </summary>
        public static int GetNextID(string tablename, string columnname)
        {
            SqlConnection cn = new SqlConnection(ConnectionString);
            int ID = 0;
            if (module.Query("select * from " + tablename).Rows.Count > 0)
            {
                string str = "select max(" + columnname + ") from " + tablename + "";
                SqlDataAdapter da = new SqlDataAdapter(str, cn);
                DataSet ds = new DataSet();
                da.Fill(ds);
                DataTable dt = ds.Tables[0];
                if (dt.Rows.Count > 0 && dt.Rows[0].ItemArray[0] != DBNull.Value)
                    ID = Convert.ToInt32(dt.Rows[0].ItemArray[0]);
            }
            ID = ID + 1;
            return ID;
        }
        /// <summary>
        /// Same as GetNextID, but both the row check and the MAX use the condition. When no row
        /// matches, the result is 1 even if other rows exist.
        /// </summary>
        public static int GetNextIDCond(string tablename, string columnname,string condition)
        {
            SqlConnection cn = new SqlConnection(ConnectionString);
            int ID = 0;
            if (Query("select * from " + tablename + " "+condition+"").Rows.Count > 0)
            {
                string str = "select max(" + columnname + ") from " + tablename + " " + condition + "";
                SqlDataAdapter da = new SqlDataAdapter(str, cn);
                DataSet ds = new DataSet();
                da.Fill(ds);
                DataTable dt = ds.Tables[0];
                if (dt.Rows.Count > 0 && dt.Rows[0].ItemArray[0] != DBNull.Value)
                    ID = Convert.ToInt32(dt.Rows[0].ItemArray[0]);
            }
            ID = ID + 1;
            return ID;
        }

        /// <summary>
        /// Finds the next number for ids stored as text with a prefix, such as codes made of
        /// letters followed by digits.
        /// </summary>
        public static int GetStringTypeNextID(string tablename, string columnname, string condition)
        {
         
            SqlConnection cn = new SqlConnection(ConnectionString);
            int ID = 0;
            if (Query("select * from " + tablename + " " +condition+"").Rows.Count > 0)
            {
                // PATINDEX finds the first digit, SUBSTRING keeps everything from there to the
                // end, and CAST turns that into an int. So 'INV0012' gives 12 and the method
                // returns 13. For the cast to succeed, each value must hold only digits after its
                // first digit.
                string str = "Select MAX( CAST(SUBSTRING(" + columnname + ", PATINDEX('%[0-9]%', " + columnname + "), LEN(" + columnname + ")) AS int)) from " + tablename + " "+condition+"";
                SqlDataAdapter da = new SqlDataAdapter(str, cn);
                DataSet ds = new DataSet();
                da.Fill(ds);
                DataTable dt = ds.Tables[0];
                if (dt.Rows.Count > 0 && dt.Rows[0].ItemArray[0] != DBNull.Value)
                    ID = Convert.ToInt32(dt.Rows[0].ItemArray[0]);
            }
            ID = ID + 1;
            return ID;
        }
        
       
        /// <summary>
        /// Local-database counterpart of GetOnlineData, returning an empty string when nothing
        /// matches.
        /// </summary>
        public static string GetData(string tablename, string columnname, string condition)
       {
           string result = "";

           // This existence check ignores the condition. The condition only narrows the second
           // query.
           if (module.Query("select * from " + tablename + "").Rows.Count > 0)
           {
               SqlConnection cn = new SqlConnection(ConnectionString);
               cn.Open();
               string qry = "select top 1  " + columnname + " from  " + tablename + " " + condition + "";
               SqlCommand cmd = new SqlCommand(qry, cn);
               SqlDataReader dr = cmd.ExecuteReader();
               while (dr.Read())
               {
                   result = dr[columnname].ToString();
               }

               dr.Close();
               cn.Close();
           }

           return result;
       }

       public static string GetSumData(string tablename, string columnname, string condition)
        {
            string result = "";

            if (module.Query("select * from " + tablename + "").Rows.Count > 0)
            {
                SqlConnection cn = new SqlConnection(ConnectionString);
                cn.Open();
                // The sum is aliased to the column name so the reader can index it by that name. A
                // SUM over no rows is NULL, whose text is empty, and the check below turns that
                // into "0".
                string qry = "select Sum(" + columnname + ") as " + columnname + " from  " + tablename + " " + condition + "";
                SqlCommand cmd = new SqlCommand(qry, cn);
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    result = dr[columnname].ToString();
                }

                dr.Close();
                cn.Close();
            }
            if (result == "")
            {
                result = "0";
            }

            return result;
        }
        /// <summary>
        /// CommandBehavior.CloseConnection ties the connection to the returned reader. The caller
        /// must close or dispose the reader, which then closes the connection.
        /// </summary>
        public static SqlDataReader Rquery(string sqlstr)
        {
            SqlConnection cn = new SqlConnection(ConnectionString);
            SqlCommand cmd = new SqlCommand(sqlstr, cn);
            cn.Open();
            SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
            return dr;
        }
        /// <summary>
        /// Remote counterpart of Rquery, with the same rule that closing the reader closes the
        /// connection.
        /// </summary>
        public static SqlDataReader RWebquery(string sqlstr)
        {
            SqlConnection cn = new SqlConnection(RemoteConnectionString);
            SqlCommand cmd = new SqlCommand(sqlstr, cn);
            cn.Open();
            SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
            return dr;
        }
        /// <summary>
        /// Calls a stored procedure with one NVarChar parameter. parameter is the name the
        /// procedure declares, such as an @-prefixed name.
        /// </summary>
        public static SqlDataReader stringProcquery(string procname, string parameter, string variable)
        {
            SqlConnection cn = new SqlConnection(ConnectionString);
            SqlCommand cmd = new SqlCommand(procname, cn);
            cmd.CommandType = CommandType.StoredProcedure;
            cn.Open();
            cmd.Parameters.Add(parameter, SqlDbType.NVarChar).Value = variable;
            SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
            return dr;
        }
        /// <summary>
        /// Int-parameter counterpart of stringProcquery, with the same reader ownership rule.
        /// </summary>
        public static SqlDataReader intProcquery(string procname, string parameter, int variable)
        {
            SqlConnection cn = new SqlConnection(ConnectionString);
            SqlCommand cmd = new SqlCommand(procname, cn);
            cmd.CommandType = CommandType.StoredProcedure;
            cn.Open();
            cmd.Parameters.Add(parameter, SqlDbType.Int).Value = variable;
            SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
            return dr;
        }
      
        /// <summary>
        /// True for null or "". Whitespace such as " " counts as not blank.
        /// </summary>
        public static bool isblank(string txt)
        {
            if (string.IsNullOrEmpty(txt))
            {

                return true;
            }
            else
            {
                return false;
            }
        }
        public static bool converttobollen(string txt)
        {
            // Parses txt as an integer and returns true only for the value 1. Null parses to 0 and
            // gives false, while text that is not a whole number throws FormatException.
            if (Convert.ToInt32(txt) == 1)
            {

                return true;
            }
            else
            {
                return false;
            }
        }
        public bool checkValidString(string input)
        {
            // Accepts one or more ASCII letters only, so empty text, spaces, digits and accented
            // letters fail. Unlike its neighbours, this is an instance method.
            Match match = Regex.Match(input, @"^[a-zA-Z]+$");

            if (match.Success)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public static bool checkValidEmail(string input)
        {
            // The local part is either a quoted string or dot-separated characters that start and
            // end with a letter or digit and have no consecutive dots. The domain is either a
            // bracketed IPv4 literal or dotted labels ending in a 2 to 6 letter top-level name.
            Match match = Regex.Match(input, @"^(?(\"")(\"".+?\""@)|(([0-9a-zA-Z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-zA-Z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-zA-Z][-\w]*[0-9a-zA-Z]\.)+[a-zA-Z]{2,6}))$");
            if (match.Success)
            {
                return true;
            }
            else
            {
                return false;
            }

        }
      
        
        public static bool CheckData(string tablename, string columnname, string condition)
        {
            int result = 0;

            SqlConnection cn = new SqlConnection(ConnectionString);
            cn.Open();
            // COUNT(column) skips nulls, so rows whose column is null are not counted, while
            // passing * counts every matching row. The method returns true when the count is at
            // least one.
            string qry = "select count( " + columnname + " ) as NRec from  " + tablename + " " + condition + "";
            SqlCommand cmd = new SqlCommand(qry, cn);
            SqlDataReader dr = cmd.ExecuteReader();
            while (dr.Read())
            {
                result = Convert.ToInt32(dr["NRec"]);
            }

            dr.Close();
            cn.Close();


            if (result > 0)
            {
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Returns the same count that CheckData tests, which is 0 when nothing matches.
        /// </summary>
        public static int CountData(string tablename, string columnname, string condition)
        {
            int result = 0;
            SqlConnection cn = new SqlConnection(ConnectionString);
            cn.Open();
            string qry = "select count( " + columnname + " ) as NRec from  " + tablename + " " + condition + "";
            SqlCommand cmd = new SqlCommand(qry, cn);
            SqlDataReader dr = cmd.ExecuteReader();
            while (dr.Read())
            {
                result = Convert.ToInt32(dr["NRec"]);
            }

            dr.Close();
            cn.Close();


            if (result > 0)
            {
                return result;
            }
            else
                return result;
        }

        /// <summary>
        /// Returns the sum as a double, or 0 when no row matches the condition or the column is
        /// null in every matching row.
        /// </summary>
        public static double SumValue(string tablename, string columnname, string condition)
        {
            SqlConnection cn = new SqlConnection(ConnectionString);
            double sum = 0;
            if (Query("select * from " + tablename + " "+condition+"").Rows.Count > 0)
            {
                string str = "select sum(" + columnname + ") from " + tablename + " "+condition+"";
                SqlDataAdapter da = new SqlDataAdapter(str, cn);
                DataSet ds = new DataSet();
                da.Fill(ds);
                DataTable dt = ds.Tables[0];
                if (dt.Rows.Count > 0 && dt.Rows[0].ItemArray[0] != DBNull.Value)
                    sum = Convert.ToDouble(dt.Rows[0].ItemArray[0]);
            }
            return sum;
        }
        /// <summary>
        /// Converts the whole-number part of a double to words.
        /// </summary>
        /// <param name="doubleNumber">Double to Convert</param>
        public static string NumberToWords(double doubleNumber)
        {
            // Floor rounds down, so 12.9 becomes 12 and -2.5 becomes -3, which reads "minus
            // three". The fraction is dropped and a trailing space is appended.
            int beforeFloatingPoint = (int)Math.Floor(doubleNumber);
            string beforeFloatingPointWord = NumberToWords(beforeFloatingPoint) + " ";
            return beforeFloatingPointWord ;
        }


        /// <summary>
        /// Changes an integer to words.
        /// </summary>
        private static string NumberToWords(int number)
        {
            // Splits the number into groups from largest to smallest, spells each group count
            // recursively and appends its word. For example, 1234567 gives 12 Lakh, then 34
            // thousand, then 5 hundred, then 67, read as "twelve Lakh thirty four thousand five
            // hundred  sixty seven".
            if (number == 0) return "zero";
            else if (number < 0) return "minus " + NumberToWords(Math.Abs(number));
            else
            {
                string words = "";
                if ((number / 1000000000) > 0)
                {
                    words += NumberToWords(number / 1000000000) + " billion ";
                    number %= 1000000000;
                }

                // Lakh groups of 100000 come straight after billions, with no step in between, so
                // 10000000 yields "one hundred Lakh".
                if ((number / 100000) > 0)
                {
                    words += NumberToWords(number / 100000) + " Lakh ";
                    number %= 100000;
                }

                if ((number / 1000) > 0)
                {
                    words += NumberToWords(number / 1000) + " thousand ";
                    number %= 1000;
                }

                if ((number / 100) > 0)
                {
                    words += NumberToWords(number / 100) + " hundred ";
                    number %= 100;
                }

                // At this point the remainder is below 100.
                words = SmallNumberToWord(number, words);
                return words;
            }
        }

        private static string SmallNumberToWord(int number, string words)
        {
            if (number <= 0) return words;
            else
            {
                // A space is added whenever earlier groups exist. Together with the group word's
                // trailing space, this gives "one hundred  five" for 105.
                if (words != "") words += " ";

                var unitsMap = new[]
                { "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine", "ten",
                "eleven", "twelve", "thirteen", "fourteen", "fifteen", "sixteen", "seventeen", "eighteen", "nineteen" };

                var tensMap = new[]
                { "zero", "ten", "twenty", "thirty", "forty", "fifty", "sixty", "seventy", "eighty", "ninety" };

                // Values below 20 come straight from unitsMap. Otherwise the tens word is followed
                // by a unit word when the last digit is nonzero, e.g. 47 gives "forty seven" and
                // 40 gives "forty".
                if (number < 20) words += unitsMap[number];
                else
                {
                    words += tensMap[number / 10];
                    if ((number % 10) > 0) words += " " + unitsMap[number % 10];
                }

                return words;
            }
        }

        public static void SavePDF(ReportViewer viewer, string savePath)
        {
            // Renders the viewer's local report to PDF bytes in memory with default device
            // settings. FileMode.Create then replaces any file already at savePath.
            byte[] bytes = viewer.LocalReport.Render("PDF", "");
            using (FileStream fs = new FileStream(savePath, FileMode.Create))
            {
                fs.Write(bytes, 0, bytes.Length);
            }
        }

        public static void sendmsg(string CustNumber, string APItype, string APIMsg, string InsId, String AccToken)
        {


            // Sends a text message as an HTTP GET. Each query value is URL-encoded so spaces or &
            // in the message cannot split the parameters, and nothing is returned to the caller.
            string url = "https://whitelable.website/api/send.php?number="+ WebUtility.UrlEncode(CustNumber) + "&type="+WebUtility.UrlEncode(APItype)+ "&message="+WebUtility.UrlEncode(APIMsg)+"&instance_id="+ WebUtility.UrlEncode(InsId) + "&access_token="+WebUtility.UrlEncode(AccToken);
            int response = getresponse(url);
            if (response == 1)
            {
            }
     
        }
        public static void SendMediaMsg(string CustNumber, string APItype, string APIMsg, string MediaURL, string InsId, string AccToken)
        {


            // Same request as sendmsg with an extra media_url value carrying the media address.
            string url = "https://whitelable.website/api/send.php?number=" + WebUtility.UrlEncode(CustNumber) + "&type=" + WebUtility.UrlEncode(APItype) + "&message=" + WebUtility.UrlEncode(APIMsg) +  "&media_url="+ WebUtility.UrlEncode(MediaURL)+ "&instance_id=" + WebUtility.UrlEncode(InsId) + "&access_token=" + WebUtility.UrlEncode(AccToken);
            int response = getresponse(url);
            if (response == 1)
            {
            }

        }
        private static int getresponse(string url)
        {
            // Returns 1 only when the GET answers with HTTP 200. Any exception gives 0, including
            // the WebException that HttpWebRequest raises for error statuses and network failures.
            int chkr = 0;
            try
            {
                // Creates an HttpWebRequest for the specified URL.
                HttpWebRequest myHttpWebRequest1 = (HttpWebRequest)WebRequest.Create(url);
                HttpWebResponse myHttpWebResponse = (HttpWebResponse)myHttpWebRequest1.GetResponse();
                if (myHttpWebResponse.StatusCode == HttpStatusCode.OK)
                {
                    chkr = 1;
                }
                // Closing the response releases its connection for reuse.
                myHttpWebResponse.Close();
            }
            catch (WebException)
            {
                chkr = 0;
            }
            catch (Exception)
            {
                chkr = 0;
            }
            return chkr;
        }
    }
}
