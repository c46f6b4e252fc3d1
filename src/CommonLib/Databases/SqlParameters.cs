/*
 * Immutable name/value pair that the Execute overloads add to the command as a parameter.
 */
namespace CommonLib.Databases {
    public class SqlParameters {
        public SqlParameters(string parameterName, object value) {
            ParameterName = parameterName;
            Value         = value;
        }

        public string ParameterName { get; }
        public object Value         { get; }
    }
}
