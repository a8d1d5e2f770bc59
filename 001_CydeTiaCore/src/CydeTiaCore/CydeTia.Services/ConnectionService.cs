/*
 * Manages stored database connection records as NHibernate entities that are queried by entity
 * name and handled as Hashtables in the current request session, converting them to and from
 * Connection objects through the shared HashtableAdapter. Reads only return rows whose State
 * equals 0, and deleting keeps the row but changes its State. Inserts and updates first open a
 * live connection with the supplied credentials, so bad settings throw before anything is stored,
 * and then AES-encrypt the password. A default connection is seeded from the "MSSQL" configuration
 * string when no active default exists, and updates are also pushed to the service metadata
 * configuration.
 */
using CydeTia.Adapters;
using CydeTia.Configs;
using CydeTia.Helpers;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using NetTopologySuite.Features;
using NHibernate;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using Connection = CydeTia.Models.AdminViewModels.Connection;
using CydeTia.Core;

namespace CydeTia.Services
{
public class ConnectionService
{
    private readonly HashtableAdapter m_HashtableAdapter;
    private Models.AdminViewModels.Connection m_Connection;

    public ConnectionService()
    {
        this.m_HashtableAdapter = new HashtableAdapter();
        this.m_Connection = new Models.AdminViewModels.Connection();
    }

    public List<Models.AdminViewModels.Connection> ListConnections()
    {
        var result = new List<Models.AdminViewModels.Connection>();
        // Querying by entity name makes each matching row come back as a Hashtable, which the
        // adapter then maps onto a Connection.
        var hashtables = ContextPerRequest.GetCurrentSession().CreateCriteria("CydeTia.Models.AdminViewModels.Connection")
            .Add(NHibernate.Criterion.Restrictions.Eq("State", 0))
            .List<Hashtable>()
            .ToList();
        foreach (var hashtable in hashtables)
        {
            var connection = this.m_HashtableAdapter.HashtableToObject<Models.AdminViewModels.Connection>(hashtable);
            result.Add(connection);
        }

        return result;
    }

    public Models.AdminViewModels.Connection GetConnectionById(int id)
    {
        // UniqueResult yields null when no active row has this id and throws if more than one
        // does.
        var hashtable = ContextPerRequest.GetCurrentSession().CreateCriteria("CydeTia.Models.AdminViewModels.Connection")
            .Add(NHibernate.Criterion.Restrictions.Eq("State", 0))
            .Add(NHibernate.Criterion.Restrictions.Eq("Id", id))
            .UniqueResult<Hashtable>();
        return this.m_HashtableAdapter.HashtableToObject<Models.AdminViewModels.Connection>(hashtable);
    }
        

    public ConnectionInfo GetDefaultConnectionInfo()
    {
        // Parses the configured connection string. For example, "Data Source=srv1;Initial
        // Catalog=app" gives ServerName "srv1" and DatabaseName "app". The password here is the
        // plain configured value, not an encrypted one.
        var builder = new SqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["MSSQL"].ConnectionString);
        var connection = new ConnectionInfo{ DatabaseName = builder.InitialCatalog, Password = builder.Password, ServerName = builder.DataSource, UserName = builder.UserID};
        return connection;
    }

    /// <summary>
    /// If default connection cannot be found then insert it from configuration.
    /// </summary>
    public void InsertDefaultConnectionIfNotExist()
    {
        //Firstly, try to get stored default connection
        var hashtable = ContextPerRequest.GetCurrentSession().CreateCriteria("CydeTia.Models.AdminViewModels.Connection")
            .Add(NHibernate.Criterion.Restrictions.Eq("IsDefault", true))
            .Add(NHibernate.Criterion.Restrictions.Eq("State", 0))
            .List();
        // Only an active row flagged IsDefault counts, so the default is inserted again whenever
        // all such rows have a different State.
        if (hashtable.Count == 0)
        {
            var builder = new SqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["MSSQL"].ConnectionString);

            // The server address goes into Name because TryConnecting reads Name as the server
            // name.
            var connection = new Models.AdminViewModels.Connection
            {
                Name = builder.DataSource, DatabaseName = builder.InitialCatalog, Password = builder.Password, UserName = builder.UserID, IsDefault=true
            };
            // InsertConnection tests the connection first, so an unreachable configured server
            // makes this method throw and nothing is stored.
            InsertConnection(connection);
        }
    }

    public Models.AdminViewModels.Connection UpdateConnection(Models.AdminViewModels.Connection connection)
    {
        // The test must run before encryption, because afterwards Password holds ciphertext and
        // the login would fail.
        TryConnecting(connection);
        // The caller's object is changed, so the returned connection carries the encrypted
        // password.
        connection.Password = EncryptHelper.EncryptStringAES(connection.Password,EncryptHelper.SharedSecret); 
        var hashtable = (Hashtable) FindSingleRecord("CydeTia.Models.AdminViewModels.Connection", connection.Id);
        // Only UserName and Password are copied. Name and DatabaseName keep their stored values,
        // even though the test above used the caller's values.
        hashtable["UserName"] = connection.UserName;
        hashtable["Password"] = connection.Password;
        ContextPerRequest.GetCurrentSession().Save("CydeTia.Models.AdminViewModels.Connection", hashtable);
        // Flushing writes the change immediately, before the metadata configuration is updated.
        ContextPerRequest.GetCurrentSession().Flush();
        //apply meta data configuration
        MetaDataConfigHelper.UpdateServiceConnections(connection);
        return connection;
    }

    public void DeleteConnection(int id)
    {
        var hashtable = (Hashtable) FindSingleRecord("CydeTia.Models.AdminViewModels.Connection", id);
        var isDefault = (bool) hashtable["IsDefault"];
        // Default connections can never be removed.
        if (isDefault)
        {
            throw new CustomException("Delete operation has been rejected. Operation deletes default connection!");
        }
        var config = Singleton.GetHostConfig();
        // The connection is refused for deletion while any service config in the host
        // configuration references it. The error lists their names, for example "This connection
        // already has service configs :A,B".
        var serviceCongfigsContainsConnectionId = config.ServiceConfigs.Where(s => s.ConnectionId == id).ToList();
        if (serviceCongfigsContainsConnectionId.Count != 0)
        {
            var nameList = serviceCongfigsContainsConnectionId.Select(s => s.Name).ToArray();
            throw new CustomException("This connection already has service configs :" + string.Join(",", nameList));
        }
        // The row is kept and only its State changes.
        hashtable["State"] = State.Inactive;
        ContextPerRequest.GetCurrentSession().SaveOrUpdate("CydeTia.Models.AdminViewModels.Connection", hashtable);
        ContextPerRequest.GetCurrentSession().Flush();
    }

    internal object FindSingleRecord(string objectName, int id)
    {

        var list = ContextPerRequest.GetCurrentSession().CreateCriteria(objectName)
            .Add(NHibernate.Criterion.Restrictions.Eq("Id", id))
            .Add(NHibernate.Criterion.Restrictions.Eq("State", 0))
            .List();
        if (list.Count == 0)
        {
            // With id 5 the message reads "5 identified
            // 'CydeTia.Models.AdminViewModels.Connection' not found!".
            throw new CustomException(string.Format("{0} identified '{1}' not found!", id, objectName));
        }
        // If several active rows match, the first one returned is used.
        return list[0];
    }
        
    public Models.AdminViewModels.Connection InsertConnection(Models.AdminViewModels.Connection connection)
    {
        TryConnecting(connection);
        connection.Password = EncryptHelper.EncryptStringAES(connection.Password, EncryptHelper.SharedSecret);
        var hashtable = m_HashtableAdapter.ObjectToHashtable(connection);
        ContextPerRequest.GetCurrentSession().Save("CydeTia.Models.AdminViewModels.Connection", hashtable);
        ContextPerRequest.GetCurrentSession().Flush();
        // After Save and Flush, the generated identifier is found in the Hashtable's "Id" entry.
        connection.Id = (int)hashtable["Id"];
        return connection;
    }

    private static void TryConnecting(Models.AdminViewModels.Connection connection)
    {
        var connInfo = new ConnectionInfo();
        connInfo.ServerName = connection.Name;
        connInfo.DatabaseName = connection.DatabaseName;
        connInfo.UserName = connection.UserName;
        connInfo.Password = connection.Password;
        // Any exception from Open propagates to the caller and aborts the insert or update, and
        // the using block disposes the connection either way.
        using (var conn = ConnectionFactory.Create(ConnectionStringAdapter.BuildConnectionString(connInfo)))
        {
            conn.Open();
            conn.Close();
        }
    }
}
}
