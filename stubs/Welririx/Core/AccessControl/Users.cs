// Stand-in for the Welririx platform: users, their access rights and preferences, and the signed-in user.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Welririx.Core.Data;

namespace Welririx.Core.AccessControl
{
    /// <summary>A user of the platform.</summary>
    public interface IAccessUser
    {
        int UserKey { get; }
        string UserID { get; }
        string Name { get; }
        int EmployeeKey { get; }
        /// <summary>True when a right of the user grants the path ("A/B/C"); a right ending in "*" grants what starts with it.</summary>
        bool HaveAccRight(string rightPath);
        /// <summary>True when the user holds the access item.</summary>
        bool HasAccess(int accessId);
        UserPreferences Preferences { get; }
        DataProvider UsersDefaultProvider { get; }
    }

    /// <summary>A user record (Welririx.Core.AccessControl.User: Rights ";"-separated, AccessIds ","-separated).</summary>
    [Serializable]
    public class AccessUser : IAccessUser
    {
        private readonly string[] m_asRights;
        private readonly int[] m_aiAccess;
        private UserPreferences m_oPrefs;

        private AccessUser(IDictionary<string, object> row)
        {
            UserKey = Converter.CastToInt(row.Get("UserKey"));
            UserID = Converter.CastToString(row.Get("UserID"));
            Name = Converter.CastToString(row.Get("Name"));
            EmployeeKey = Converter.CastToInt(row.Get("EmployeeKey"));
            m_asRights = Converter.CastToString(row.Get("Rights")).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            m_aiAccess = Converter.CastToString(row.Get("AccessIds")).Split(',').Select(Converter.CastToInt).ToArray();
        }

        /// <summary>The user with this key or user ID (null: none); without one, the user marked IsDefault.</summary>
        public static AccessUser Find(object keyOrUserId)
        {
            lock (RecordStore.Sync)
            {
                var rows = RecordStore.Get("Welririx.Core.AccessControl.User").Rows;
                var row = keyOrUserId == null ? rows.FirstOrDefault(r => Equals(r.Get("IsDefault"), true)) ?? rows.First()
                    : rows.FirstOrDefault(r => RecordStore.Same(r.Get("UserKey"), keyOrUserId) || RecordStore.Same(r.Get("UserID"), keyOrUserId));
                return row == null ? null : new AccessUser(row);
            }
        }

        public int UserKey { get; private set; }
        public string UserID { get; private set; }
        public string Name { get; private set; }
        public int EmployeeKey { get; private set; }
        public bool HasAccess(int accessId) { return m_aiAccess.Contains(accessId); }
        public UserPreferences Preferences { get { return m_oPrefs ?? (m_oPrefs = new UserPreferences(UserKey)); } }
        public DataProvider UsersDefaultProvider { get { return DataProvider.Default; } }
        public override string ToString() { return UserID; }

        public bool HaveAccRight(string rightPath)
        {
            return rightPath != null && m_asRights.Any(r => r.EndsWith("*") ? rightPath.StartsWith(r.TrimEnd('*'), StringComparison.OrdinalIgnoreCase)
                : string.Equals(r, rightPath, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>A user's named values (Welririx.Core.Prefs.Preference records); set values are kept until <see cref="Save"/>.</summary>
    [Serializable]
    public class UserPreferences
    {
        private const string Moniker = "Welririx.Core.Prefs.Preference";
        private readonly int m_iUserKey;
        private readonly Dictionary<string, string> m_oValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> m_oChanged = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public UserPreferences(int userKey) { m_iUserKey = userKey; CheckForUpdates(); }

        public string GetValue(string key) { string v; return m_oValues.TryGetValue(key, out v) ? v : null; }
        public void SetValue(string key, string value) { m_oValues[key] = value; m_oChanged.Add(key); }

        /// <summary>Reads the saved values again (values set and not saved are kept).</summary>
        public Result CheckForUpdates()
        {
            lock (RecordStore.Sync)
                foreach (var row in Rows().Where(r => !m_oChanged.Contains(Converter.CastToString(r.Get("Name")))))
                    m_oValues[Converter.CastToString(row.Get("Name"))] = Converter.CastToString(row.Get("Value"));
            return Result.Success;
        }

        /// <summary>Writes the changed values into the user's preference records.</summary>
        public Result Save()
        {
            lock (RecordStore.Sync)
            {
                foreach (string name in m_oChanged)
                {
                    var row = Rows().FirstOrDefault(r => RecordStore.Same(r.Get("Name"), name));
                    if (row != null) row["Value"] = m_oValues[name];
                    else RecordStore.Insert(RecordStore.Get(Moniker), new Dictionary<string, object> { { "UserKey", m_iUserKey }, { "Name", name }, { "Value", m_oValues[name] } });
                }
                m_oChanged.Clear();
            }
            return Result.Success;
        }

        private List<Dictionary<string, object>> Rows() { return RecordStore.Get(Moniker).Rows.Where(r => RecordStore.Same(r.Get("UserKey"), m_iUserKey)).ToList(); }
    }
}

namespace Welririx.Authentication.SecurityService
{
    using Welririx.Core.AccessControl;

    /// <summary>The signed-in user: kept in the ASP.NET session, else (outside a request) in a static; at first the IsDefault user.</summary>
    public static class UserSecurityService
    {
        private static IAccessUser s_oUser;

        public static IAccessUser CurrentUser
        {
            get
            {
                var session = HttpContext.Current == null ? null : HttpContext.Current.Session;
                IAccessUser u = session != null ? (IAccessUser)session["Welririx.CurrentUser"] : s_oUser;
                return u ?? (CurrentUser = AccessUser.Find(null));
            }
            set
            {
                var session = HttpContext.Current == null ? null : HttpContext.Current.Session;
                if (session != null) session["Welririx.CurrentUser"] = value; else s_oUser = value;
            }
        }
    }
}
