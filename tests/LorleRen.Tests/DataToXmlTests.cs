/*
 * Checks that a one-column table written by DataToXml.CDataToXml comes back through
 * XmlToData.CXmlToDataSet with its name, values and row order intact, and that a null table gives
 * an empty string while an empty string gives a null DataSet.
 */
using System.Data;
using System.Linq;
using Xunit;

public class DataToXmlTests
{
    [Fact]
    public void CDataToXmlIsReadBackByXmlToData()
    {
        var ds = new DataSet("D");
        var emp = ds.Tables.Add("EMP");
        emp.Columns.Add("name");
        emp.Rows.Add("KING");
        emp.Rows.Add("CLARK");

        var back = XmlToData.CXmlToDataSet(DataToXml.CDataToXml(emp));

        Assert.Equal("EMP", back.Tables[0].TableName);
        Assert.Equal(new[] { "KING", "CLARK" }, back.Tables[0].Rows.Cast<DataRow>().Select(row => (string)row["name"]));
    }

    [Fact]
    public void EmptyInputsGiveEmptyResults()
    {
        Assert.Equal("", DataToXml.CDataToXml((DataTable)null));
        Assert.Null(XmlToData.CXmlToDataSet(""));
    }
}
