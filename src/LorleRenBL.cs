/*
 * Answers one service operation by turning an XML request into an Oracle query and returning the
 * result table as XML. GetInfo flattens the request into name/value pairs, GetDataSetByQuery reads
 * reserved names as connection and command settings and all other names as parameters, and
 * DataToXml.Convert2XML writes the first table to a file and returns its text in ImageResult.str0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.OracleClient;
using System.ServiceModel;
using System.Data; 
using System.Xml.Linq;
using System.Xml;
using Microsoft.Win32;
using System.IO;
using System.Windows.Forms;

[ServiceContract]
interface ILorleRenBL
{
    [OperationContract]
    ImageResult GetInfo(string para);
}
public class LorleRenBL : ILorleRenBL
{
   
    /// <summary>
    /// Any exception in the body, from parsing, a duplicate name, the query or the file write, is
    /// caught, and the caller gets an ImageResult with all fields null or zero.
    /// </summary>
    public ImageResult GetInfo(string para)
    {
        ImageResult imageResult = new ImageResult();
        try
        {
            XDocument xdoc = XDocument.Load(XmlReader.Create(new StringReader(para), new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit }));
            Dictionary<string, string> dicParameters = new Dictionary<string, string>();
            // xdoc.Elements() yields only the root, so only its direct children become pairs; e.g.
            // <q><CommandText>select 1 from dual</CommandText><DataTable>T</DataTable></q> gives
            // keys CommandText and DataTable.
            foreach (var element in xdoc.Elements())
            {
                foreach (var item in element.Elements())
                {
                    // Add throws on a repeated element name; item.Value joins all text inside the
                    // element, nested elements included.
                    dicParameters.Add(item.Name.ToString(), item.Value);

                }
            }

            DataSet dsResult = GetDataSetByQuery(dicParameters);

            string _FileNameKey = DateTime.Now.ToFileTime().ToString();

            DataTable tbResult = dsResult.Tables[0];

            imageResult.str0 = DataToXml.Convert2XML(tbResult, _FileNameKey);
            
        }
        catch (Exception)
        {
        }

        return imageResult;
    }
    /// <summary>
    /// Loops once over the pairs: DBTYPE is skipped, DataTable, CommandText, ConnectionString and
    /// CommandType configure the command, and every other key becomes a parameter named by the key
    /// with its string value.
    /// </summary>
    public DataSet GetDataSetByQuery(Dictionary<string, string> dicSrcParamater)
    {
        DataSet DsData = new DataSet();
        string _DataTable = "Table";
        OracleCommand cmd = new OracleCommand();
        try
        {
            // Tracks the chosen command type as text; it stays CommandText unless a CommandType
            // pair says StoredProcedure or TableDirect.
            string CommandType = "CommandText";
            {
                string DBType = "Oracle";
                if (dicSrcParamater.ContainsKey("DBTYPE"))
                {
                    DBType = dicSrcParamater["DBTYPE"].ToString();
                }
                #region 设置参数

                foreach (KeyValuePair<string, string> item in dicSrcParamater)
                {
                    switch (item.Key)
                    {
                        case "DBTYPE"://数据连接类型//跳过
                            continue;
                        case "DataTable":
                            _DataTable = dicSrcParamater["DataTable"];
                            break;
                        case "CommandText":
                            cmd.CommandText = dicSrcParamater["CommandText"];
                            break;
                        case "ConnectionString":
                            string DataSource = dicSrcParamater["ConnectionString"];
                            string strCon = "";
                            // A connection string is built only when the data source contains
                            // OBVEZO in any letter case; otherwise the connection gets an empty
                            // string.
                            if (DataSource.ToUpper().Contains("OBVEZO"))
                            {
                                strCon = new System.Data.Common.DbConnectionStringBuilder
                                {
                                    { "user id", "obvezo" }, { "data source", DataSource }, { "password", "YOUR_PASSWORD" },
                                    { "Unicode", "True" }, { "Persist Security Info", "True" }
                                }.ConnectionString;
                            }


                            cmd.Connection = new OracleConnection(strCon);

                            // The connection opens as soon as this pair is read, before the
                            // remaining pairs are handled; the finally block closes it.
                            if (cmd.Connection.State == ConnectionState.Closed) cmd.Connection.Open();
                            break;
                        case "CommandType":
                            switch (dicSrcParamater["CommandType"])
                            {
                                case "Text":
                                    cmd.CommandType = System.Data.CommandType.Text;
                                    CommandType = "CommandText";

                                    break;
                                case "StoredProcedure":
                                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                                    CommandType = "StoredProcedure";
                                    break;
                                case "TableDirect":
                                    cmd.CommandType = System.Data.CommandType.TableDirect;
                                    CommandType = "TableDirect";
                                    break;
                                default:
                                    cmd.CommandType = System.Data.CommandType.Text;
                                    break;
                            }
                            break;
                        default:
                            //参数
                            OracleParameter parm = new OracleParameter();
                            parm.ParameterName = item.Key;
                            parm.Value = item.Value;
                            cmd.Parameters.Add(parm);
                            break;
                    }


                }
                #endregion


                // A stored procedure is only executed, so the returned DataSet has no tables.
                if (CommandType == "StoredProcedure")
                {
                    cmd.ExecuteNonQuery();
                    return DsData;
                }

                OracleDataAdapter da = new OracleDataAdapter(cmd);
                da.Fill(DsData);
                if (DsData.Tables.Count > 0)
                {
                    // Only the first result table is renamed, to the DataTable value or the
                    // default Table; Convert2XML later uses this name as a folder.
                    DsData.Tables[0].TableName = _DataTable;
                }

            }


        }
        catch (Exception e)
        {
            // The stack trace goes to the console and the exception is rethrown, still passing
            // through finally.
            Console.Write(e.StackTrace, e);
            throw;
        }
        finally
        {
            if (cmd.Connection != null) cmd.Connection.Close();
        }
        return DsData;
    }
}
