// SQL Server's stand-in for Entity Framework: EF's own SQL Server provider writes the T-SQL of each
// command, which is rewritten here for PostgreSQL and run through Npgsql. The host names this
// configuration in its App.config: <entityFramework codeConfigurationType="SqlServer.StandInConfiguration, SqlServer">.
using System;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.SqlServer;
using System.Text.RegularExpressions;
using Npgsql;

namespace SqlServer
{
    /// <summary>
    /// Registers the stand-in under SQL Server's invariant name, System.Data.SqlClient.
    /// </summary>
    public class StandInConfiguration : DbConfiguration
    {
        public StandInConfiguration()
        {
            SetProviderServices("System.Data.SqlClient", new StandInProviderServices());
            SetProviderFactory("System.Data.SqlClient", NpgsqlFactory.Instance);
        }
    }

    public class StandInProviderServices : DbProviderServices
    {
        private static readonly DbProviderServices SqlServer = SqlProviderServices.Instance;

        protected override string GetDbProviderManifestToken(DbConnection connection) => "2012";

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) => SqlServer.GetProviderManifest(manifestToken);

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var tsql = SqlServer.CreateCommandDefinition(providerManifest, commandTree).CreateCommand();
            var command = new NpgsqlCommand(Rewrite(tsql.CommandText));
            foreach (DbParameter p in tsql.Parameters)
            {
                command.Parameters.Add(new NpgsqlParameter { ParameterName = Regex.Replace(p.ParameterName, @"^@?(\d)", "p$1").TrimStart('@'), DbType = p.DbType, Value = Local(p.Value) });
            }
            return CreateCommandDefinition(command);
        }

        protected override void SetDbParameterValue(DbParameter parameter, TypeUsage parameterType, object value)
        {
            parameter.Value = Local(value);
        }

        /// <summary>
        /// The columns are timestamp without time zone, which Npgsql fills only from a DateTime of no
        /// stated kind.
        /// </summary>
        private static object Local(object value) => value is DateTime d ? DateTime.SpecifyKind(d, DateTimeKind.Unspecified) : value;

        /// <summary>
        /// T-SQL to PostgreSQL, for what EF writes of this model: quoting, literals, bit, TOP, OUTER APPLY,
        /// and inserts that read back their identity.
        /// </summary>
        private static string Rewrite(string sql)
        {
            sql = Regex.Replace(sql, @"\[([^\]]*)\]", "\"$1\"");
            sql = Regex.Replace(sql, @"\bN'", "'");
            sql = Regex.Replace(sql, @"@(\d)", "@p$1");
            sql = Regex.Replace(sql, @"(?i)\bAS bit\)", "AS boolean)");
            sql = Regex.Replace(sql, @"^INSERT """, "INSERT INTO \"");
            sql = Regex.Replace(sql, @"^DELETE """, "DELETE FROM \"");
            sql = Regex.Replace(sql, @"\s+SELECT (""\w+"")\s+FROM .*scope_identity\(\)", "\nRETURNING $1", RegexOptions.Singleline);

            // SELECT TOP (n) ... becomes SELECT ... LIMIT n at the end of its sub-query, last one first.
            var tops = Regex.Matches(sql, @"SELECT TOP \((\d+)\) ");
            for (var i = tops.Count - 1; i >= 0; i--)
            {
                var top = tops[i];
                var end = EndOfGroup(sql, top.Index);
                sql = sql.Substring(0, top.Index) + "SELECT " + sql.Substring(top.Index + top.Length, end - top.Index - top.Length)
                    + " LIMIT " + top.Groups[1].Value + sql.Substring(end);
            }

            // OUTER APPLY (...) AS "a" becomes LEFT JOIN LATERAL (...) AS "a" ON TRUE.
            for (var apply = Regex.Match(sql, @"OUTER APPLY\s+\("); apply.Success; apply = Regex.Match(sql, @"OUTER APPLY\s+\("))
            {
                var close = EndOfGroup(sql, apply.Index + apply.Length);
                var end = close + Regex.Match(sql.Substring(close), @"^\)\s+AS\s+""\w+""").Length;
                sql = sql.Substring(0, apply.Index) + "LEFT JOIN LATERAL (" + sql.Substring(apply.Index + apply.Length, end - apply.Index - apply.Length)
                    + " ON TRUE" + sql.Substring(end);
            }
            return sql;
        }

        /// <summary>
        /// Index of the ")" that closes the group holding position start, or the text's length.
        /// </summary>
        private static int EndOfGroup(string sql, int start)
        {
            var depth = 0;
            for (var i = start; i < sql.Length; i++)
            {
                if (sql[i] == '(') depth++;
                else if (sql[i] == ')' && depth-- == 0) return i;
                else if (sql[i] == '\'') i = sql.IndexOf('\'', i + 1);
            }
            return sql.Length;
        }
    }
}
