/*
 * Registers a customer sign-up by running the Singup_CustomerMast stored procedure inside a
 * transaction, and reports the outcome both through a ResponseBO and through message boxes.
 * DALInsertSignUp opens a connection with clsConn and sends the SignUpBO fields as input
 * parameters. It then reads the procedure's return value and the output parameters for merchant
 * id, error code, error text and display message. A nonzero return value or error code rolls back,
 * while success commits and stores the merchant id in ClVariable.MerchantID.
 */
using ElectroNotify.BO;
using ElectroNotify.Global;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace ElectroNotify
{
    class MasterDAL
    {

        public ResponseBO DALInsertSignUp(SignUpBO BO)
        {
            ResponseBO _ResBO = new ResponseBO();
            // successInd starts at 1 and is set to 0 on every failure path.
            _ResBO.successInd = 1;
            clsConn objConn = new clsConn();
            SqlCommand cmd = null;

            // This call sits outside the try, so a failure to open leaves the method before any
            // transaction exists.
            objConn.OpenConnection();

            SqlTransaction transaction = objConn.connection.BeginTransaction();

            try
            {
                cmd = new SqlCommand("[Singup_CustomerMast]", objConn.connection);
                cmd.CommandType = CommandType.StoredProcedure;
                // A command on a connection with a pending local transaction must carry that
                // transaction, or ExecuteNonQuery throws InvalidOperationException.
                cmd.Transaction = transaction;

                SqlParameter[] sqlParams = {
                            new SqlParameter("@MerchId",BO.MerchId),
                            new SqlParameter("@ReffCode",BO.ReffCode),
                            new SqlParameter("@SID",BO.SID),
                            new SqlParameter("@CustName",BO.CustName),
                            new SqlParameter("@CustCity",BO.CustCity),
                            new SqlParameter("@CountryCode", BO.CountryCode),
                            new SqlParameter("@CountryShortCode", BO.CountryShortCode),
                            new SqlParameter("@WhatsAppNo", BO.WhatsAppNo),
                            new SqlParameter("@Email", BO.Email),
                            new SqlParameter("@LaptopPlaceName",BO.LaptopPlaceName),
                            new SqlParameter("@MinBattery",BO.MinBattery),
                            new SqlParameter("@MaxBattery",BO.MaxBattery),
                            new SqlParameter("@chkEletricity",BO.chkEletricity),
                            new SqlParameter("@chkBattery",BO.chkBattery),
                            new SqlParameter("@chkInternet",BO.chkInternet),

                };

                cmd.Parameters.AddRange(sqlParams);

                SqlParameter paramReturn = cmd.Parameters.Add("@returnValue", SqlDbType.Int);
                paramReturn.Direction = ParameterDirection.ReturnValue;

                SqlParameter paramMerchId = cmd.Parameters.Add("@_MerchId", SqlDbType.VarChar, 500);
                paramMerchId.Direction = ParameterDirection.Output;

                SqlParameter paramError = cmd.Parameters.Add("@ErrorCode", SqlDbType.Int);
                paramError.Direction = ParameterDirection.Output;

                SqlParameter paramMsg = cmd.Parameters.Add("@ErrorMsg", SqlDbType.VarChar, 500);
                paramMsg.Direction = ParameterDirection.Output;

                SqlParameter paramMessageToShow = cmd.Parameters.Add("@Message", SqlDbType.VarChar, 500);
                paramMessageToShow.Direction = ParameterDirection.Output;

                cmd.ExecuteNonQuery();
                // The return value comes from the procedure's RETURN statement and is read only
                // after execution completes.
                int RetVal = (int)cmd.Parameters["@returnValue"].Value;
                int errCode = Convert.ToInt32(paramError.Value);

                //if RetVal is 0 and errCode is also 0 then the query where success
                //if RetVal is 0 and errCode is > 0 then query failed wherein due to any error you set a error number to RAISEERROR()

                if (RetVal != 0 || errCode != 0)
                {
                    // For example, RetVal 0 with errCode 50001 still lands here. The work is
                    // rolled back and the dialog shows "Error Code: 50001" with the procedure's
                    // error text.
                    transaction.Rollback();
                    ShowErrorMessage(paramMsg.Value.ToString(), errCode);
                    _ResBO.successInd = 0;
                }
                else
                {
                    transaction.Commit();
                    ShowMessage(paramMessageToShow.Value.ToString());
                    _ResBO.successInd = 1;
                    // The merchant id is published globally only after a successful commit.
                    ClVariable.MerchantID = paramMerchId.Value.ToString();
                }

            }
            catch (Exception exm)
            {
                _ResBO.successInd = 0;

                try
                {
                    // Rollback can itself fail, for example on a broken connection. Its message is
                    // then shown before the original exception's message, which the finally block
                    // always displays.
                    transaction.Rollback();
                }
                catch (Exception exm1)
                {
                    ShowExceptionMessage(exm1.Message);

                }
                finally
                {
                    ShowExceptionMessage(exm.Message);
                }


            }
            finally
            {
                // cmd is still null if the failure happened before the command was created.
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }


            // This line is reached after both success and handled failures, because the catch does
            // not rethrow.
            objConn.CloseConnection();

            return _ResBO;
        }

        private void ShowErrorMessage(string errorMsg, int errorCode)
        {
            MessageBox.Show("Error Code: " + errorCode.ToString() + " Error Msg: " + errorMsg, "ElectroNotify", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void ShowMessage(string msg)
        {
            // Blank or whitespace-only messages produce no dialog.
            if (msg != null && msg.Trim() != "")
            {
                MessageBox.Show(msg, "ElectroNotify", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void ShowExceptionMessage(string msg)
        {
            MessageBox.Show(msg, "ElectroNotify", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
