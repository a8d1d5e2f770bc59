// Stand-in for Microsoft.AspNet.Identity.EntityFramework (not served): IdentityUser, IdentityUserClaim, IdentityDbContext<TUser>
// and UserStore<TUser>. EntityFramework 6.4.4 is served but its PostgreSQL provider (EntityFramework6.Npgsql) is not, so
// IdentityDbContext stays an EF DbContext for its callers (migrations configuration, OnModelCreating) while its Users set and
// SaveChanges keep the users in PostgreSQL through Npgsql: tables "AspNetUsers" (one column per scalar property of the user
// class, e.g. ApplicationUser.IsAzureAD) and "AspNetUserClaims", created when first used as EF's initializer would.
// Users loaded through one context are tracked (one object per user); SaveChanges writes the added, changed and removed ones.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Security.Claims;
using System.Threading.Tasks;
using Npgsql;

namespace Microsoft.AspNet.Identity.EntityFramework
{
    public class IdentityUserClaim
    {
        public virtual int Id { get; set; }

        public virtual string UserId { get; set; }

        public virtual string ClaimType { get; set; }

        public virtual string ClaimValue { get; set; }
    }

    /// <summary>
    /// This IdentityUser has no Roles or Logins collections; the library's IdentityUser carries
    /// both beside Claims.
    /// </summary>
    public class IdentityUser : IUser
    {
        public IdentityUser()
        {
            Id = Guid.NewGuid().ToString();
            Claims = new List<IdentityUserClaim>();
        }

        public IdentityUser(string userName) : this()
        {
            UserName = userName;
        }

        public virtual string Id { get; set; }

        public virtual string UserName { get; set; }

        public virtual string Email { get; set; }

        public virtual bool EmailConfirmed { get; set; }

        public virtual string PasswordHash { get; set; }

        public virtual string SecurityStamp { get; set; }

        public virtual string PhoneNumber { get; set; }

        public virtual bool PhoneNumberConfirmed { get; set; }

        public virtual bool TwoFactorEnabled { get; set; }

        public virtual DateTime? LockoutEndDateUtc { get; set; }

        public virtual bool LockoutEnabled { get; set; }

        public virtual int AccessFailedCount { get; set; }

        public virtual ICollection<IdentityUserClaim> Claims { get; private set; }
    }

    public class IdentityDbContext<TUser> : DbContext where TUser : IdentityUser
    {
        private readonly IdentityUserSet<TUser> _users;

        public IdentityDbContext() : this("DefaultConnection")
        {
        }

        public IdentityDbContext(string nameOrConnectionString) : base(nameOrConnectionString)
        {
            _users = new IdentityUserSet<TUser>(new UserTable<TUser>(ResolveConnectionString(nameOrConnectionString)));
        }

        public virtual IDbSet<TUser> Users => _users;

        // Writes the users added, changed or removed through this context (with their claims); returns how many.
        public override int SaveChanges()
        {
            // Writes only the Users set, through Npgsql, and returns the number of users written.
            // EF's own SaveChanges writes every tracked entity and counts each state entry, claims
            // included.
            return _users.SaveChanges();
        }

        public override Task<int> SaveChangesAsync()
        {
            // Runs synchronously and returns an already finished task, whereas EF's
            // SaveChangesAsync does the database work asynchronously.
            return Task.FromResult(SaveChanges());
        }

        private static string ResolveConnectionString(string nameOrConnectionString)
        {
            var name = nameOrConnectionString.StartsWith("name=", StringComparison.OrdinalIgnoreCase)
                ? nameOrConnectionString.Substring(5).Trim()
                : nameOrConnectionString;
            var setting = ConfigurationManager.ConnectionStrings[name];
            if (setting != null)
            {
                return setting.ConnectionString;
            }
            if (name == nameOrConnectionString && nameOrConnectionString.Contains("="))
            {
                return nameOrConnectionString;
            }
            // A bare name with no config entry throws here. EF's DbContext would instead use such
            // a name as the database name by convention.
            throw new InvalidOperationException(string.Format("No connection string named '{0}' could be found in the application config file.", name));
        }
    }

    public class IdentityDbContext : IdentityDbContext<IdentityUser>
    {
        public IdentityDbContext()
        {
        }

        public IdentityDbContext(string nameOrConnectionString) : base(nameOrConnectionString)
        {
        }
    }

    /// <summary>
    /// Implements only the user, password, claim and security stamp stores. The library's UserStore
    /// also covers logins, roles, email, phone number, lockout, two-factor and queryable users.
    /// </summary>
    public class UserStore<TUser> : IUserStore<TUser>, IUserPasswordStore<TUser, string>, IUserClaimStore<TUser, string>,
        IUserSecurityStampStore<TUser, string> where TUser : IdentityUser
    {
        private IdentityDbContext<TUser> _context;
        private readonly bool _ownsContext;

        // A store over its own context on the "DefaultConnection" connection string, made when the store first needs it.
        public UserStore()
        {
            // The context is created lazily on first use, while the library's parameterless
            // UserStore creates its IdentityDbContext in the constructor.
            _ownsContext = true;
        }

        public UserStore(DbContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }
            // Only an IdentityDbContext<TUser> is accepted, and anything else throws
            // ArgumentException; the library's UserStore accepts any DbContext.
            _context = context as IdentityDbContext<TUser>
                ?? throw new ArgumentException(string.Format("The context must be an IdentityDbContext<{0}>.", typeof(TUser).Name), nameof(context));
        }

        public DbContext Context => UserContext;

        private IdentityDbContext<TUser> UserContext => _context ?? (_context = new IdentityDbContext<TUser>());

        private IdentityUserSet<TUser> Users => (IdentityUserSet<TUser>)UserContext.Users;

        public Task CreateAsync(TUser user)
        {
            // There is no null or disposed check, so a null user fails here with
            // NullReferenceException. The library throws ArgumentNullException in this and the
            // other methods that take a user.
            Users.Add(user);
            UserContext.SaveChanges();
            return Task.FromResult(0);
        }

        public Task UpdateAsync(TUser user)
        {
            Users.AttachIfUntracked(user);
            UserContext.SaveChanges();
            return Task.FromResult(0);
        }

        public Task DeleteAsync(TUser user)
        {
            Users.AttachIfUntracked(user);
            Users.Remove(user);
            UserContext.SaveChanges();
            return Task.FromResult(0);
        }

        public Task<TUser> FindByIdAsync(string userId)
        {
            return Task.FromResult(Users.Find(userId));
        }

        // User names match without regard to case.
        public Task<TUser> FindByNameAsync(string userName)
        {
            return Task.FromResult(Users.FindByName(userName));
        }

        public Task SetPasswordHashAsync(TUser user, string passwordHash)
        {
            user.PasswordHash = passwordHash;
            return Task.FromResult(0);
        }

        public Task<string> GetPasswordHashAsync(TUser user)
        {
            return Task.FromResult(user.PasswordHash);
        }

        public Task<IList<Claim>> GetClaimsAsync(TUser user)
        {
            // A null claim value becomes an empty string, because Claim's constructor throws on
            // null; the library passes the stored value as is.
            IList<Claim> claims = user.Claims.Select(c => new Claim(c.ClaimType, c.ClaimValue ?? string.Empty)).ToList();
            return Task.FromResult(claims);
        }

        public Task SetSecurityStampAsync(TUser user, string stamp)
        {
            user.SecurityStamp = stamp;
            return Task.FromResult(0);
        }

        public Task<string> GetSecurityStampAsync(TUser user)
        {
            return Task.FromResult(user.SecurityStamp);
        }

        public void Dispose()
        {
            if (_ownsContext && _context != null)
            {
                _context.Dispose();
                _context = null;
            }
        }
    }

    // The Users set of one context: queries read the table (each user once per context), changes wait for SaveChanges.
    internal sealed class IdentityUserSet<TUser> : IDbSet<TUser> where TUser : IdentityUser
    {
        private enum State { Added, Unchanged, Deleted }

        private sealed class Entry
        {
            internal TUser Entity;
            internal State State;
            internal object[] Values;
            internal List<IdentityUserClaim> Claims;
        }

        private readonly UserTable<TUser> _table;
        private readonly Dictionary<string, Entry> _entries = new Dictionary<string, Entry>(StringComparer.Ordinal);

        internal IdentityUserSet(UserTable<TUser> table)
        {
            _table = table;
        }

        public Type ElementType => typeof(TUser);

        // LINQ runs over the rows read when the query is enumerated (through a plain enumerable, so that LINQ to Objects
        // does not come back to this queryable).
        public Expression Expression => Expression.Constant(new EnumerableQuery<TUser>(new Rows(this)));

        /// <summary>
        /// Every query reads the whole users table, with claims, and filters in memory through LINQ
        /// to Objects. EF instead translates the query to SQL.
        /// </summary>
        public IQueryProvider Provider => new EnumerableQuery<TUser>(new Rows(this));

        private sealed class Rows : IEnumerable<TUser>
        {
            private readonly IdentityUserSet<TUser> _set;

            internal Rows(IdentityUserSet<TUser> set)
            {
                _set = set;
            }

            public IEnumerator<TUser> GetEnumerator() => _set.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }

        /// <summary>
        /// Builds a new collection on every read, holding the tracked users not marked deleted.
        /// EF's Local is one live collection kept in step with the context.
        /// </summary>
        public ObservableCollection<TUser> Local =>
            new ObservableCollection<TUser>(_entries.Values.Where(e => e.State != State.Deleted).Select(e => e.Entity));

        public IEnumerator<TUser> GetEnumerator() => Track(_table.Load(null, null)).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public TUser Find(params object[] keyValues)
        {
            var id = Convert.ToString(keyValues.Single());
            Entry entry;
            if (_entries.TryGetValue(id, out entry))
            {
                return entry.State == State.Deleted ? null : entry.Entity;
            }
            return Track(_table.Load("\"Id\" = @p", id)).SingleOrDefault();
        }

        internal TUser FindByName(string userName)
        {
            return Track(_table.Load("upper(\"UserName\") = upper(@p)", userName)).FirstOrDefault();
        }

        public TUser Add(TUser entity)
        {
            Entry entry;
            if (_entries.TryGetValue(entity.Id, out entry) && ReferenceEquals(entry.Entity, entity))
            {
                if (entry.State == State.Deleted)
                {
                    entry.State = State.Unchanged;
                }
                return entity;
            }
            _entries[entity.Id] = new Entry { Entity = entity, State = State.Added };
            return entity;
        }

        public TUser Remove(TUser entity)
        {
            Entry entry;
            if (!_entries.TryGetValue(entity.Id, out entry) || !ReferenceEquals(entry.Entity, entity))
            {
                throw new InvalidOperationException("The object cannot be deleted because it was not found in the ObjectStateManager.");
            }
            if (entry.State == State.Added)
            {
                _entries.Remove(entity.Id);
            }
            else
            {
                entry.State = State.Deleted;
            }
            return entity;
        }

        public TUser Attach(TUser entity)
        {
            // An entry with the same Id is replaced silently. EF throws when another object with
            // the same key is already tracked.
            _entries[entity.Id] = new Entry { Entity = entity, State = State.Unchanged };
            return entity;
        }

        internal void AttachIfUntracked(TUser entity)
        {
            Entry entry;
            if (!_entries.TryGetValue(entity.Id, out entry) || !ReferenceEquals(entry.Entity, entity))
            {
                Attach(entity);
            }
        }

        /// <summary>
        /// Always returns a plain instance, whereas EF's Create can return a change-tracking proxy
        /// when proxy creation is enabled.
        /// </summary>
        public TUser Create() => Activator.CreateInstance<TUser>();

        public TDerivedEntity Create<TDerivedEntity>() where TDerivedEntity : class, TUser => Activator.CreateInstance<TDerivedEntity>();

        // Rows read from the table become the tracked objects; a user already tracked keeps its object and its unsaved changes.
        private List<TUser> Track(List<TUser> loaded)
        {
            var result = new List<TUser>(loaded.Count);
            foreach (var user in loaded)
            {
                Entry entry;
                if (_entries.TryGetValue(user.Id, out entry))
                {
                    if (entry.State != State.Deleted)
                    {
                        result.Add(entry.Entity);
                    }
                    continue;
                }
                entry = new Entry { Entity = user, State = State.Unchanged };
                Snapshot(entry);
                _entries[user.Id] = entry;
                result.Add(user);
            }
            return result;
        }

        private void Snapshot(Entry entry)
        {
            entry.Values = _table.Values(entry.Entity);
            entry.Claims = entry.Entity.Claims
                .Select(c => new IdentityUserClaim { Id = c.Id, UserId = c.UserId, ClaimType = c.ClaimType, ClaimValue = c.ClaimValue })
                .ToList();
        }

        private bool Changed(Entry entry)
        {
            if (entry.Values == null || !entry.Values.SequenceEqual(_table.Values(entry.Entity)))
            {
                return true;
            }
            var claims = entry.Entity.Claims.ToList();
            return claims.Count != entry.Claims.Count || claims.Where((c, i) =>
                c.Id != entry.Claims[i].Id || c.ClaimType != entry.Claims[i].ClaimType ||
                c.ClaimValue != entry.Claims[i].ClaimValue || (c.UserId ?? entry.Entity.Id) != entry.Claims[i].UserId).Any();
        }

        internal int SaveChanges()
        {
            var work = _entries.Values
                .Where(e => e.State == State.Added || e.State == State.Deleted || Changed(e))
                .ToList();
            if (work.Count == 0)
            {
                return 0;
            }
            _table.Write(work.Select(e => Tuple.Create(e.Entity, e.State == State.Added, e.State == State.Deleted)).ToList());
            foreach (var entry in work)
            {
                if (entry.State == State.Deleted)
                {
                    _entries.Remove(entry.Entity.Id);
                }
                else
                {
                    entry.State = State.Unchanged;
                    Snapshot(entry);
                }
            }
            return work.Count;
        }
    }

    // The tables of users of type TUser and their claims in PostgreSQL.
    internal sealed class UserTable<TUser> where TUser : IdentityUser
    {
        private const string UsersTable = "\"AspNetUsers\"";
        private const string ClaimsTable = "\"AspNetUserClaims\"";

        private static readonly ConcurrentDictionary<string, bool> Created = new ConcurrentDictionary<string, bool>();
        private static readonly object CreateGate = new object();

        private static readonly Type[] ScalarTypes =
        {
            typeof(string), typeof(bool), typeof(int), typeof(long), typeof(short), typeof(double), typeof(decimal), typeof(DateTime), typeof(Guid)
        };

        // The user's scalar properties, "Id" first: one column each.
        private static readonly PropertyInfo[] Columns = typeof(TUser)
            .GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 &&
                        ScalarTypes.Contains(Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType))
            .OrderBy(p => p.Name == "Id" ? 0 : 1)
            .ToArray();

        private readonly string _connectionString;

        internal UserTable(string connectionString)
        {
            _connectionString = connectionString;
        }

        internal object[] Values(TUser user) => Columns.Select(p => p.GetValue(user)).ToArray();

        private NpgsqlConnection Open()
        {
            var connection = new NpgsqlConnection(_connectionString);
            connection.Open();
            EnsureTables(connection);
            return connection;
        }

        private void EnsureTables(NpgsqlConnection connection)
        {
            var key = _connectionString + "|" + typeof(TUser).FullName;
            if (Created.ContainsKey(key))
            {
                return;
            }
            lock (CreateGate)
            {
                if (Created.ContainsKey(key))
                {
                    return;
                }
                var sql = new List<string>
                {
                    "CREATE TABLE IF NOT EXISTS " + UsersTable + " (\"Id\" text NOT NULL PRIMARY KEY, \"UserName\" text NOT NULL)"
                };
                sql.AddRange(Columns.Where(p => p.Name != "Id" && p.Name != "UserName")
                    .Select(p => "ALTER TABLE " + UsersTable + " ADD COLUMN IF NOT EXISTS " + Quote(p.Name) + " " + ColumnType(p.PropertyType)));
                sql.Add("CREATE UNIQUE INDEX IF NOT EXISTS \"UserNameIndex\" ON " + UsersTable + " (\"UserName\")");
                sql.Add("CREATE TABLE IF NOT EXISTS " + ClaimsTable + " (\"Id\" serial NOT NULL PRIMARY KEY, " +
                        "\"UserId\" text NOT NULL REFERENCES " + UsersTable + " (\"Id\") ON DELETE CASCADE, \"ClaimType\" text, \"ClaimValue\" text)");
                sql.Add("CREATE INDEX IF NOT EXISTS \"IX_UserId\" ON " + ClaimsTable + " (\"UserId\")");
                foreach (var statement in sql)
                {
                    using (var command = new NpgsqlCommand(statement, connection))
                    {
                        command.ExecuteNonQuery();
                    }
                }
                Created[key] = true;
            }
        }

        private static string ColumnType(Type type)
        {
            var underlying = Nullable.GetUnderlyingType(type);
            var notNull = underlying == null && type != typeof(string);
            var t = underlying ?? type;
            string sqlType =
                t == typeof(string) ? "text" :
                t == typeof(bool) ? "boolean" :
                t == typeof(int) ? "integer" :
                t == typeof(long) ? "bigint" :
                t == typeof(short) ? "smallint" :
                t == typeof(double) ? "double precision" :
                t == typeof(decimal) ? "numeric" :
                t == typeof(DateTime) ? "timestamp without time zone" : "uuid";
            if (!notNull)
            {
                return sqlType;
            }
            string defaultValue =
                t == typeof(bool) ? "false" :
                t == typeof(DateTime) ? "'-infinity'" :
                t == typeof(Guid) ? "'00000000-0000-0000-0000-000000000000'" : "0";
            return sqlType + " NOT NULL DEFAULT " + defaultValue;
        }

        private static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

        // The users matching the condition (all users without one), with their claims.
        internal List<TUser> Load(string condition, object parameter)
        {
            var users = new List<TUser>();
            using (var connection = Open())
            {
                var select = "SELECT " + string.Join(", ", Columns.Select(p => Quote(p.Name))) + " FROM " + UsersTable +
                             (condition == null ? string.Empty : " WHERE " + condition);
                using (var command = new NpgsqlCommand(select, connection))
                {
                    if (condition != null)
                    {
                        command.Parameters.AddWithValue("p", parameter);
                    }
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var user = Activator.CreateInstance<TUser>();
                            for (int i = 0; i < Columns.Length; i++)
                            {
                                Columns[i].SetValue(user, reader.IsDBNull(i) ? null : FromDb(reader.GetValue(i), Columns[i].PropertyType));
                            }
                            users.Add(user);
                        }
                    }
                }
                if (users.Count == 0)
                {
                    return users;
                }
                var byId = users.ToDictionary(u => u.Id, StringComparer.Ordinal);
                using (var command = new NpgsqlCommand(
                    "SELECT \"Id\", \"UserId\", \"ClaimType\", \"ClaimValue\" FROM " + ClaimsTable + " WHERE \"UserId\" = ANY(@ids) ORDER BY \"Id\"", connection))
                {
                    command.Parameters.AddWithValue("ids", byId.Keys.ToArray());
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            byId[reader.GetString(1)].Claims.Add(new IdentityUserClaim
                            {
                                Id = reader.GetInt32(0),
                                UserId = reader.GetString(1),
                                ClaimType = reader.IsDBNull(2) ? null : reader.GetString(2),
                                ClaimValue = reader.IsDBNull(3) ? null : reader.GetString(3)
                            });
                        }
                    }
                }
            }
            return users;
        }

        private static object FromDb(object value, Type propertyType)
        {
            var t = Nullable.GetUnderlyingType(propertyType) ?? propertyType;
            return t.IsInstanceOfType(value) ? value : Convert.ChangeType(value, t);
        }

        private static object ToDb(object value)
        {
            if (value == null)
            {
                return DBNull.Value;
            }
            if (value is DateTime time)
            {
                return DateTime.SpecifyKind(time, DateTimeKind.Unspecified);
            }
            return value;
        }

        // Inserts, updates or deletes each user (item2: added, item3: deleted) with its claims, in one transaction.
        internal void Write(List<Tuple<TUser, bool, bool>> changes)
        {
            using (var connection = Open())
            using (var transaction = connection.BeginTransaction())
            {
                foreach (var change in changes)
                {
                    var user = change.Item1;
                    if (change.Item3)
                    {
                        Execute(connection, "DELETE FROM " + ClaimsTable + " WHERE \"UserId\" = @p0", user.Id);
                        Execute(connection, "DELETE FROM " + UsersTable + " WHERE \"Id\" = @p0", user.Id);
                        continue;
                    }
                    var values = Values(user);
                    if (change.Item2)
                    {
                        Execute(connection,
                            "INSERT INTO " + UsersTable + " (" + string.Join(", ", Columns.Select(p => Quote(p.Name))) + ") VALUES (" +
                            string.Join(", ", Columns.Select((p, i) => "@p" + i)) + ")", values);
                    }
                    else
                    {
                        Execute(connection,
                            "UPDATE " + UsersTable + " SET " + string.Join(", ", Columns.Skip(1).Select((p, i) => Quote(p.Name) + " = @p" + (i + 1))) +
                            " WHERE \"Id\" = @p0", values);
                    }
                    WriteClaims(connection, user);
                }
                transaction.Commit();
            }
        }

        private static void WriteClaims(NpgsqlConnection connection, TUser user)
        {
            var kept = user.Claims.Where(c => c.Id > 0).Select(c => c.Id).ToArray();
            Execute(connection, "DELETE FROM " + ClaimsTable + " WHERE \"UserId\" = @p0 AND NOT (\"Id\" = ANY(@p1))", user.Id, kept);
            foreach (var claim in user.Claims)
            {
                if (claim.UserId == null)
                {
                    claim.UserId = user.Id;
                }
                if (claim.Id > 0)
                {
                    Execute(connection, "UPDATE " + ClaimsTable + " SET \"UserId\" = @p1, \"ClaimType\" = @p2, \"ClaimValue\" = @p3 WHERE \"Id\" = @p0",
                        claim.Id, claim.UserId, claim.ClaimType, claim.ClaimValue);
                }
                else
                {
                    using (var command = Command(connection,
                        "INSERT INTO " + ClaimsTable + " (\"UserId\", \"ClaimType\", \"ClaimValue\") VALUES (@p0, @p1, @p2) RETURNING \"Id\"",
                        claim.UserId, claim.ClaimType, claim.ClaimValue))
                    {
                        claim.Id = Convert.ToInt32(command.ExecuteScalar());
                    }
                }
            }
        }

        private static NpgsqlCommand Command(NpgsqlConnection connection, string sql, params object[] values)
        {
            var command = new NpgsqlCommand(sql, connection);
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.AddWithValue("p" + i, ToDb(values[i]));
            }
            return command;
        }

        private static void Execute(NpgsqlConnection connection, string sql, params object[] values)
        {
            using (var command = Command(connection, sql, values))
            {
                command.ExecuteNonQuery();
            }
        }
    }
}
