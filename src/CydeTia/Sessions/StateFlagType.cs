using System;
using System.Data;
using System.Data.Common;
using NHibernate.Engine;
using NHibernate.SqlTypes;
using NHibernate.UserTypes;

namespace CydeTia.Sessions
{
    // The type of the catalog's soft-delete flag (State / IsDeleted, an int column: 0 valid, 1 inactive). The code compares
    // and sets it with ints, bools and State values alike (Eq("IsDeleted", false), Eq("IsDeleted", 0), Eq("State", State.Valid),
    // ["State"] = State.Inactive); this type takes any of them and stores the number. Read back, it is an int.
    public class StateFlagType : IUserType
    {
        public SqlType[] SqlTypes => new[] { SqlTypeFactory.Int32 };

        public Type ReturnedType => typeof(object);

        public bool IsMutable => false;

        public new bool Equals(object x, object y)
        {
            return ToNumber(x) == ToNumber(y);
        }

        public int GetHashCode(object x)
        {
            return ToNumber(x).GetHashCode();
        }

        public object NullSafeGet(DbDataReader rs, string[] names, ISessionImplementor session, object owner)
        {
            object value = rs[rs.GetOrdinal(names[0])];
            return value == DBNull.Value ? null : (object)Convert.ToInt32(value);
        }

        public void NullSafeSet(DbCommand cmd, object value, int index, ISessionImplementor session)
        {
            cmd.Parameters[index].Value = value == null ? (object)DBNull.Value : ToNumber(value);
        }

        public object DeepCopy(object value) => value;

        public object Replace(object original, object target, object owner) => original;

        public object Assemble(object cached, object owner) => cached;

        public object Disassemble(object value) => value;

        private static int? ToNumber(object value)
        {
            return value == null ? (int?)null : Convert.ToInt32(value);
        }
    }
}
