// Stand-in for an Entity Framework 6 provider for PostgreSQL, which no package served here offers. It is registered
// under the invariant name Npgsql, hands all database work to Npgsql 4.1, and writes SQL only for the command trees
// that the jobs produce: projections, filters and scans of tables, views and store functions, inserts, procedure calls.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Linq;
using System.Xml;
using Npgsql;

namespace NpgsqlStandIn
{
    public class NpgsqlServices : DbProviderServices
    {
        public static readonly NpgsqlServices Instance = new NpgsqlServices();

        /// <summary>
        /// Returns the fixed token 15 without querying the connection, whereas the Npgsql Entity
        /// Framework 6 provider derives its token from the server version.
        /// </summary>
        protected override string GetDbProviderManifestToken(DbConnection connection) => "15";

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) => new NpgsqlManifest();

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var command = new NpgsqlCommand();
            foreach (var parameter in commandTree.Parameters)
            {
                command.Parameters.Add(Parameter(parameter.Key, parameter.Value, null));
            }
            command.CommandText = new SqlWriter(command).Write(commandTree);
            return CreateCommandDefinition(command);
        }

        internal static NpgsqlParameter Parameter(string name, TypeUsage type, object value) =>
            new NpgsqlParameter(name, value ?? DBNull.Value)
            {
                DbType = (DbType)Enum.Parse(typeof(DbType), ((PrimitiveType)type.EdmType).PrimitiveTypeKind.ToString())
            };
    }

    class NpgsqlManifest : DbXmlEnabledProviderManifest
    {
        /// <summary>
        /// Declares only int, bool, text and timestamp and no store functions, far fewer than the
        /// Npgsql provider's manifest; any other primitive kind makes First in GetStoreType throw.
        /// </summary>
        const string Manifest = "<ProviderManifest Namespace='Npgsql' xmlns='http://schemas.microsoft.com/ado/2006/04/edm/providermanifest'><Types>" +
            "<Type Name='int' PrimitiveTypeKind='Int32'/><Type Name='bool' PrimitiveTypeKind='Boolean'/>" +
            "<Type Name='text' PrimitiveTypeKind='String'><FacetDescriptions><MaxLength DefaultValue='1073741823' Constant='true'/><Unicode DefaultValue='true' Constant='true'/><FixedLength DefaultValue='false' Constant='true'/></FacetDescriptions></Type>" +
            "<Type Name='timestamp' PrimitiveTypeKind='DateTime'><FacetDescriptions><Precision DefaultValue='6' Constant='true'/></FacetDescriptions></Type>" +
            "</Types><Functions/></ProviderManifest>";

        public NpgsqlManifest()
            : base(XmlReader.Create(new StringReader(Manifest)))
        {
        }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            var kind = ((PrimitiveType)storeType.EdmType).PrimitiveTypeKind;
            var edmType = PrimitiveType.GetEdmPrimitiveType(kind);
            return kind == PrimitiveTypeKind.String ? TypeUsage.CreateStringTypeUsage(edmType, true, false) : TypeUsage.CreateDefaultTypeUsage(edmType);
        }

        public override TypeUsage GetStoreType(TypeUsage edmType) =>
            TypeUsage.CreateDefaultTypeUsage(GetStoreTypes().First(t => t.PrimitiveTypeKind == ((PrimitiveType)edmType.EdmType).PrimitiveTypeKind));

        /// <summary>
        /// Throws for every information type, while the Npgsql provider answers store schema
        /// definition and mapping requests.
        /// </summary>
        protected override XmlReader GetDbInformation(string informationType)
        {
            throw new NotSupportedException(informationType);
        }
    }

    class SqlWriter
    {
        static readonly Dictionary<DbExpressionKind, string> Operators = new Dictionary<DbExpressionKind, string>
        {
            { DbExpressionKind.Equals, " = " }, { DbExpressionKind.NotEquals, " <> " },
            { DbExpressionKind.LessThan, " < " }, { DbExpressionKind.LessThanOrEquals, " <= " },
            { DbExpressionKind.GreaterThan, " > " }, { DbExpressionKind.GreaterThanOrEquals, " >= " },
            { DbExpressionKind.And, " AND " }, { DbExpressionKind.Or, " OR " }
        };

        readonly NpgsqlCommand command;

        public SqlWriter(NpgsqlCommand command)
        {
            this.command = command;
        }

        public string Write(DbCommandTree tree)
        {
            switch (tree)
            {
                case DbQueryCommandTree query:
                    return Sql(query.Query);
                case DbInsertCommandTree insert:
                    var clauses = insert.SetClauses.Cast<DbSetClause>().ToList();
                    return "INSERT INTO " + Table(insert.Target) +
                        " (" + string.Join(", ", clauses.Select(c => Quote(((DbPropertyExpression)c.Property).Property.Name))) +
                        ") VALUES (" + string.Join(", ", clauses.Select(c => Sql(c.Value))) + ")" +
                        (insert.Returning == null ? "" : " RETURNING " + Columns(insert.Returning));
                case DbFunctionCommandTree function:
                    command.CommandType = CommandType.StoredProcedure;
                    return Name(function.EdmFunction);
            }
            // Update and delete trees throw here, whereas the Npgsql provider writes SQL for them.
            throw new NotSupportedException(tree.CommandTreeKind.ToString());
        }

        string Sql(DbExpression expression)
        {
            switch (expression)
            {
                case DbProjectExpression project:
                    return "SELECT " + Columns(project.Projection) + " FROM " + Table(project.Input);
                case DbFilterExpression filter:
                    return "SELECT * FROM " + Table(filter.Input) + " WHERE " + Sql(filter.Predicate);
                case DbFunctionExpression function:
                    return Name(function.Function) + "(" + string.Join(", ", function.Arguments.Select(Sql)) + ")";
                case DbPropertyExpression property:
                    return Sql(property.Instance) + "." + Quote(property.Property.Name);
                case DbVariableReferenceExpression variable:
                    return Quote(variable.VariableName);
                case DbParameterReferenceExpression parameter:
                    return "@" + parameter.ParameterName;
                case DbConstantExpression constant:
                    var name = "c" + command.Parameters.Count;
                    command.Parameters.Add(NpgsqlServices.Parameter(name, constant.ResultType, constant.Value));
                    return "@" + name;
                case DbNullExpression _:
                    return "NULL";
                case DbBinaryExpression binary when Operators.ContainsKey(binary.ExpressionKind):
                    return "(" + Sql(binary.Left) + Operators[binary.ExpressionKind] + Sql(binary.Right) + ")";
                case DbNotExpression not:
                    return "(NOT " + Sql(not.Argument) + ")";
                case DbIsNullExpression isNull:
                    return "(" + Sql(isNull.Argument) + " IS NULL)";
            }
            // Other expressions, such as sorts, joins, limits or arithmetic, throw here, where the
            // Npgsql provider translates them.
            throw new NotSupportedException(expression.ExpressionKind.ToString());
        }

        string Columns(DbExpression projection)
        {
            var row = (DbNewInstanceExpression)projection;
            var columns = ((RowType)row.ResultType.EdmType).Properties;
            return string.Join(", ", row.Arguments.Select((a, i) => Sql(a) + " AS " + Quote(columns[i].Name)));
        }

        string Table(DbExpressionBinding binding)
        {
            var scan = binding.Expression as DbScanExpression;
            var source = scan != null ? Quote(scan.Target.Schema) + "." + Quote(scan.Target.Table ?? scan.Target.Name)
                : binding.Expression is DbFunctionExpression ? Sql(binding.Expression) : "(" + Sql(binding.Expression) + ")";
            return source + " AS " + Quote(binding.VariableName);
        }

        static string Name(EdmFunction function) =>
            (function.Schema == null ? "" : Quote(function.Schema) + ".") + Quote(function.StoreFunctionNameAttribute ?? function.Name);

        static string Quote(string name) => "\"" + name + "\"";
    }
}
