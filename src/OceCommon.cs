/*
 * Converts between DataTables and XML strings. DataToXml.Convert2XML writes a table to a file
 * under the Today folder named after the table and returns the file's XML, while the CDataToXml
 * overloads serialize in memory and prefix an XML declaration; the DataSet and DataView overloads
 * all end in the DataTable one. XmlToData goes the other way, reading an XML string into a DataSet
 * and picking a table from it.
 */
using System;
using System.Text;
using System.IO;
using System.Data;
using System.Xml;
using System.Windows.Forms;

using System.ServiceModel;
using System.ServiceModel.Channels;

    public  class DataToXml
    {
        /// <summary>
        /// Declaration prepended by CDataToXml to the serialized table text.
        /// </summary>
        public const string start = "<?xml version=\"1.0\" encoding=\"utf-8\"?>";

        public static void Push2SkyDrive()
        {
            try
            {
            }
            catch (Exception)
            {

            }
        }

        //Generate DataFolder and FileName by Table Name on Today 
        public static string Convert2XML(System.Data.DataTable tb, string key)
        {
            // Example: table Orders and key 1330000 give d:\skydrive\Today\Orders\1330000.XML.
            string ls_file = @"d:\skydrive\Today\" + tb.TableName + "\\" + key + ".XML";
            string ls_xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><root></root>";

            try
            {
                // The table name comes from the request: keep the file inside the folder
                if (!Path.GetFullPath(ls_file).StartsWith(Path.GetFullPath(@"d:\skydrive\Today\"), StringComparison.Ordinal))
                {
                    // GetFullPath resolves segments such as .., so a table name like ..\x resolves
                    // outside the folder and throws here before anything is written.
                    throw new ArgumentException("Table name leaves the folder: " + tb.TableName);
                }

                string WriteXmlPath =  @"D:\Skydrive\Today\" + tb.TableName;

                if (!Directory.Exists(WriteXmlPath))
                {
                    Directory.CreateDirectory(WriteXmlPath);
                }

                if (File.Exists(ls_file))
                {
                    File.Delete(ls_file);
                }

                // The table must belong to a DataSet; its DataSetName becomes the root element of
                // the written XML, so the file's root takes the table name.
                tb.DataSet.DataSetName = tb.TableName;
                // IgnoreSchema writes rows only, with no inline XSD.
                tb.WriteXml(ls_file, XmlWriteMode.IgnoreSchema);
                // The written file is read back and its OuterXml is the returned string.
                XmlDocument xd = new XmlDocument();
                xd.Load(ls_file);
                ls_xml = xd.OuterXml;

            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
            }


            return ls_xml;
        }

        /// <summary>
        /// Returns an empty string for a null table. Otherwise writes the table as XML into memory
        /// in little-endian UTF-16 without a byte order mark, reads all bytes back, decodes them
        /// with the same encoding, trims and prefixes the declaration constant.
        /// </summary>
        public static string CDataToXml(System.Data.DataTable dt)
        {
            if (dt != null)
            {
                System.IO.MemoryStream ms =
                    null;
                System.Xml.XmlTextWriter XmlWt =
                    null;
                try
                {
                    ms =
                        new System.IO.MemoryStream();
                    //根据ms实例化XmlTextWriter（Xml文本写入器）
                    XmlWt =
                        new System.Xml.XmlTextWriter(ms, new System.Text.UnicodeEncoding(false, false));
                    //调用DataTable的WriteXml()方法将内容写入Xml文本写入器
                    dt.WriteXml(XmlWt);
                    //[Xml文本编码器]的[文档属性]中包含了编码的定义。所以直接转换为字符串就行了
                    int count = (int)ms.Length;
                    byte[] temp = new byte[count];
                    ms.Seek(0, System.IO.SeekOrigin.Begin);
                    ms.Read(temp, 0, count);
                    //这里的UnicodeEncoding就是从[Xml文本编码器]中得到的，未必一定是Unicode
                    System.Text.UnicodeEncoding ucode = new System.Text.UnicodeEncoding();
                    return start + ucode.GetString(temp).Trim();
                }
                catch (System.Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    //XmlWt.Close()会自动关闭ms，不用再次关闭
                    if (XmlWt != null)
                    {
                        XmlWt.Close();
                        ms.Close();
                        ms.Dispose();
                    }
                }
            }
            else
                return "";
        }

        /// <summary>
        /// A tableIndex of -1 selects the first table; any other value indexes Tables directly and
        /// throws when out of range.
        /// </summary>
        public static string CDataToXml(System.Data.DataSet ds, int tableIndex)
        {
            if (tableIndex != -1)
                return CDataToXml(ds.Tables[tableIndex]);
            else
                return CDataToXml(ds.Tables[0]);
        }

        public static string CDataToXml(System.Data.DataSet ds)
        {
            return CDataToXml(ds, -1);
        }

        /// <summary>
        /// Serializes the view's whole underlying table; the view's row filter and sort order are
        /// not applied.
        /// </summary>
        public static string CDataToXml(System.Data.DataView dv)
        {
            return CDataToXml(dv.Table);
        }

    }

    public class XmlToData
    {

        #region Convert2DataSet
        /// <summary>
        /// 将xml转化为数据集DataSet
        /// </summary>
        /// <param name="xmlStr"></param>
        /// <returns></returns>
        public static System.Data.DataSet CXmlToDataSet(string xmlStr)
        {

            // Null or empty input returns null without parsing.
            if (!string.IsNullOrEmpty(xmlStr))
            {

                System.IO.StringReader StrStream =
                    null;
                System.Xml.XmlTextReader Xmlrdr =
                    null;
                try
                {
                    // ReadXml infers tables and columns from the element structure when the XML
                    // carries no schema.
                    System.Data.DataSet
                        ds =
                            new System.Data.DataSet();
                    //读取字符串中的信息
                    StrStream =
                        new System.IO.StringReader(xmlStr);
                    //实例化XmlTextReader对象 
                    Xmlrdr =
                       new System.Xml.XmlTextReader(StrStream);
                    // A DOCTYPE in the input makes reading throw.
                    Xmlrdr.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
                    //将XmlTextReader中的数据读到DataSet中
                    ds.ReadXml(Xmlrdr);
                    return ds;
                }
                catch (System.Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    //XmlText.Close()会自动关闭StrStream,不用再次关闭
                    if (Xmlrdr != null)
                    {
                        Xmlrdr.Close();
                        StrStream.Close();
                        StrStream.Dispose();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 将xml转化为DataTable  索引查询
        /// </summary>
        /// <param name="xmlStr"></param>
        /// <param name="tableIndex"></param>
        /// <returns></returns>
        public static System.Data.DataTable CXmlToDatatTable(string xmlStr, int tableIndex)
        {
            // xmlStr must be non-empty, since CXmlToDataSet returns null for empty input, and
            // tableIndex must fall within the inferred tables.
            return CXmlToDataSet(xmlStr).Tables[tableIndex];
        }

        /// <summary>
        /// 将xml转化为DataTable
        /// </summary>
        /// <param name="xmlStr"></param>
        /// <returns></returns>
        public static System.Data.DataTable CXmlToDatatTable(string xmlStr)
        {
            // Returns the first inferred table; the same non-empty input rule applies.
            return CXmlToDataSet(xmlStr).Tables[0];
        }
        #endregion
    }
