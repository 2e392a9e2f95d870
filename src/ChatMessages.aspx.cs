/*
 * On the first load of the page, reads connection settings, a user id and optional separators from
 * the query string, then runs a stored procedure for that user. The nTimeStamp and sMessage
 * columns of its first result table are copied into a local table, and ProcessDataTable writes
 * them to the response as delimited text. If there are no rows, the response is "No record found".
 * On an exception, the error is logged and the status is set to 500. A request that carries
 * "param" gets none of this.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;

public class FrontEnd_ChatMessages : System.Web.UI.Page
{
    /// <summary>
    /// Each of these settings stays empty when its query parameter is absent, so that part of the
    /// connection string is left blank.
    /// </summary>
    private string DBIP = "";
    private string DBName = "";
    private string DBUID = "";
    private string DBPWD = "";
    private string UserId = "";
    private string colsep = "~"; // column separator
    private string rowsep = "|"; // row separator
    private string strRes = string.Empty;
    private DataTable dtNew = new DataTable();
    /// <summary>
    /// Output column order and source column names. This is always split on a literal '|', whatever
    /// rowsep is set to.
    /// </summary>
    private string colSeq = "nTimeStamp|sMessage";

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            SmartDealer();
        }
    }

    public bool SmartDealer()
    {
        if (Request.QueryString["param"] == null)
        {
            try
            {
                if (Request.QueryString["Server"] != null)
                {
                    DBIP = Request.QueryString["Server"].Trim();
                }
                if (Request.QueryString["Database"] != null)
                {
                    DBName = Request.QueryString["Database"].Trim();
                }
                if (Request.QueryString["User"] != null)
                {
                    DBUID = Request.QueryString["User"].Trim();
                }
                if (Request.QueryString["PWD"] != null)
                {
                    DBPWD = Request.QueryString["PWD"].Trim();
                }
                if (Request.QueryString["UserId"] != null)
                {
                    UserId = Request.QueryString["UserId"].Trim();
                }
                if (Request.QueryString["colsep"] != null)
                {
                    colsep = Request.QueryString["colsep"].Trim();
                }
                if (Request.QueryString["rowsep"] != null)
                {
                    rowsep = Request.QueryString["rowsep"].Trim();
                }
                string[] columns = colSeq.Trim().Split('|');
                // Columns are added only when at least two names result, which the two-name value
                // above always gives.
                if (columns.Length > 1)
                {
                    for (int i = 0; i < columns.Length; i++)
                    {
                        dtNew.Columns.Add(columns[i].Trim());
                    }
                }
                SqlConnectionStringBuilder connBuilder = new SqlConnectionStringBuilder();
                connBuilder.DataSource = DBIP;
                connBuilder.InitialCatalog = DBName;
                connBuilder.UserID = DBUID;
                connBuilder.Password = DBPWD;
                Database db = DatabaseFactory.CreateDatabase(connBuilder.ConnectionString, true);
                // Execute the store procedure
                DataSet objds = db.ExecuteDataSet("stp_LoadInternalChatMessages", UserId);
                // Check datatable contents for null or 0 rows
                if (objds != null && objds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < objds.Tables[0].Rows.Count; i++)
                    {
                        DataRow dr1 = dtNew.NewRow();
                        // dtNew starts empty and rows are appended in source order, so index i on
                        // the next line is the row just added.
                        dtNew.Rows.Add(dr1);
                        for (int j = 0; j < columns.Length; j++)
                        {
                            // A column named in colSeq but missing from the result throws here,
                            // which ends in the catch with status 500.
                            dtNew.Rows[i][columns[j].Trim()] = objds.Tables[0].Rows[i][columns[j].Trim()];
                        }
                    }
                    strRes = ProcessDataTable(dtNew, colsep, rowsep);
                    Page.Response.Write(strRes);
                    return true;
                }
                else
                {
                    strRes = "No record found";
                    Page.Response.Write(strRes);
                }
            }
            catch (Exception ex)
            {
                FT.LogWriter.WriteLog("ChatMessages.aspx", "Page_Load", ex.ToString(), "FE");
                Page.Response.StatusCode = 500;
                return false;
            }
        }
        // Reached with no output when "param" is present, or after the "No record found" branch.
        return true;
    }

    /// <summary>
    /// Every value is followed by colsep, including the last value in a row, and the rows are
    /// joined by rowsep. With the defaults, rows (1,"hi") and (2,"yo") give "1~hi~|2~yo~".
    /// </summary>
    public static string ProcessDataTable(DataTable dt, string colsep, string rowsep)
    {
        string res = string.Empty;
        try
        {
            int colCount = dt.Columns.Count;
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // With at least one column, the builder is non-empty after the first row, so the
                // separator goes only between rows.
                if (builder.Length != 0)
                {
                    builder.Append(rowsep);
                }
                for (int j = 0; j < colCount; j++)
                {
                    builder.Append(dt.Rows[i][j].ToString()).Append(colsep);
                }
            }
            res = builder.ToString();
        }
        catch (Exception)
        {
        }
        // Any exception leaves res as the empty string, because it is assigned only after the loop
        // finishes.
        return res;
    }
}
