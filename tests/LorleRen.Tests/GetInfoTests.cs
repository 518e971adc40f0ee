/*
 * Exercises LorleRenBL against a live PostgreSQL database: each test prepares a table or procedure
 * with raw SQL through the Database helper, then sends an XML root whose children give connection,
 * command type, command text and parameters, and checks str0 or the returned DataSet.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Xunit;

public class GetInfoTests
{
    [Fact]
    public void TableDirectReturnsTheWholeTableNamedTable()
    {
        // Dropping first leaves exactly these two rows, whatever an earlier run created.
        Database.Execute("drop table if exists dept; create table dept(deptno integer, dname text);"
                         + " insert into dept values (10, 'ACCOUNTING'), (20, 'RESEARCH');");

        var result = new LorleRenBL().GetInfo("<root><ConnectionString>localhost/obvezo</ConnectionString>"
                                              + "<CommandType>TableDirect</CommandType><CommandText>dept</CommandText></root>");

        // For TableDirect both the root and each row element are named Table; row order is not
        // fixed, hence the sort before comparing.
        var table = XDocument.Parse(result.str0).Root;
        Assert.Equal("Table", table.Name.LocalName);
        Assert.Equal(new[] { "ACCOUNTING", "RESEARCH" }, table.Elements("Table").Select(row => (string)row.Element("dname")).OrderBy(n => n));
    }

    [Fact]
    public void StoredProcedureRunsTheProcedureAndLeavesStr0Null()
    {
        // Emptying audit first lets the single-value select below see only this call's row.
        Database.Execute("create table if not exists audit(entry text); delete from audit;"
                         + " create or replace procedure add_audit(entry text) language sql as $$ insert into audit values (entry) $$;");

        // The entry element supplies the procedure's argument, which the select below reads back.
        var result = new LorleRenBL().GetInfo("<root><ConnectionString>localhost/obvezo</ConnectionString>"
                                              + "<CommandType>StoredProcedure</CommandType><CommandText>add_audit</CommandText>"
                                              + "<entry>called</entry></root>");

        Assert.Null(result.str0);
        Assert.Equal("called", Database.Execute("select entry from audit"));
    }

    [Fact]
    public void EachRequestClosesItsConnection()
    {
        // More requests than PostgreSQL and the connection pool take at once
        for (int i = 0; i < 101; i++)
        {
            // Each iteration builds a new LorleRenBL, so all 101 succeed only if every request
            // releases its connection.
            var data = new LorleRenBL().GetDataSetByQuery(new Dictionary<string, string>
                { { "ConnectionString", "localhost/obvezo" }, { "CommandText", "select 1" } });
            Assert.Single(data.Tables[0].Rows);
        }
    }

    [Fact]
    public void ARequestThatCannotRunGivesStr0Null()
    {
        // An unknown database and text that is not XML must both end with str0 null rather than an
        // exception.
        Assert.Null(new LorleRenBL().GetInfo("<root><ConnectionString>localhost/other</ConnectionString>"
                                             + "<CommandText>select 1</CommandText></root>").str0);
        Assert.Null(new LorleRenBL().GetInfo("not xml").str0);
    }
}
