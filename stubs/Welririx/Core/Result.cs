// Stand-in for the Welririx platform: the result type that every platform and module call returns.
using System;

namespace Welririx.Core
{
    public enum ResultSeverity { Success = 0, NoDataFound = 1, Information = 2, Warning = 3, Error = 4 }

    /// <summary>Message codes the module compares results against.</summary>
    public enum MessageId : long
    {
        E00020030_MAX_ROWS2DISPLAY = 20030,
        E09802010_COUNT_DISPLAY = 9802010,
        E2005030702_EMPLOYEE_SECURITY = 2005030702,
        E2015033330_SQLTIMEDOUT = 2015033330,
        E2015033338_MAX_EXECUTION_TIME = 2015033338,
        NoDataFound = 1
    }

    /// <summary>Outcome of a call; results are summed with + and the worst severity wins.</summary>
    [Serializable]
    public class Result
    {
        public long Code { get; private set; }
        public ResultSeverity Severity { get; private set; }
        public string Description { get; private set; }
        public Exception Exception { get; private set; }
        public object Value { get; set; }

        public Result(long code, ResultSeverity severity, string description)
        {
            Code = code; Severity = severity; Description = description ?? "";
        }

        public Result(long code, ResultSeverity severity, Exception ex)
            : this(code, severity, ex == null ? "" : ex.Message)
        {
            Exception = ex;
        }

        public static Result Success { get { return new Result(0, ResultSeverity.Success, ""); } }
        public static Result NoDataFound { get { return new Result((long)MessageId.NoDataFound, ResultSeverity.NoDataFound, "No data found"); } }
        public static Result Error(string message) { return new Result(0, ResultSeverity.Error, message); }

        public bool IsSuccess { get { return Severity < ResultSeverity.Warning; } }
        public bool HasFailed { get { return Severity == ResultSeverity.Error; } }
        public bool IsNoDataFound { get { return Severity == ResultSeverity.NoDataFound; } }
        public string Message { get { return Description; } }

        public static Result operator +(Result a, Result b)
        {
            if (a == null) return b;
            if (b == null) return a;
            Result worse = b.Severity > a.Severity ? b : a;
            Result r = new Result(worse.Code, worse.Severity,
                string.Join("; ", new[] { a.Description, b.Description }).Trim(' ', ';'));
            r.Exception = worse.Exception;
            r.Value = b.Value ?? a.Value;
            return r;
        }

        /// <summary>Throws when the result is not a success; returns the result otherwise.</summary>
        public Result Assert(string message = null)
        {
            if (!IsSuccess) throw new ApplicationException(message ?? Description, Exception);
            return this;
        }

        public override string ToString() { return Severity + (Description.Length > 0 ? ": " + Description : ""); }
    }

    /// <summary>Lenient conversions of posted and stored values.</summary>
    public static class Converter
    {
        public static int CastToInt(object o)
        {
            int i; return o == null ? 0 : o is int ? (int)o : int.TryParse(Convert.ToString(o).Trim(), out i) ? i : (int)CastToDouble(o);
        }

        public static double CastToDouble(object o)
        {
            double d; return o == null || o is DBNull ? 0 : double.TryParse(Convert.ToString(o, System.Globalization.CultureInfo.InvariantCulture).Trim(),
                System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out d) ? d : 0;
        }

        public static string CastToString(object o) { return o == null || o is DBNull ? "" : Convert.ToString(o); }
    }

    /// <summary>The platform's "no value" sentinels.</summary>
    public static class NullDefault
    {
        public static readonly DateTime DateTimeDefault = DateTime.MinValue;
        public static readonly string StringDefault = "";
    }
}
