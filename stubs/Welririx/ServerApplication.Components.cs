// Stand-in for the Welririx platform: the component factory of the application object.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx
{
    public partial class ServerApplication
    {
        private static readonly Dictionary<string, Type> s_oTypes = new Dictionary<string, Type>();

        /// <summary>A new, unloaded component of a record moniker: of its schema's CLASS (Data/records.xml), else a <see cref="Component"/>.</summary>
        public static IComponent NewComponent(string moniker, IAccessUser user)
        {
            Schema s = RecordStore.Get(moniker);
            if (s == null) throw new ArgumentException("No records are defined for component " + moniker);
            Type t = s.ClassName == null ? typeof(Component) : FindType(s.ClassName, t2 => t2.FullName == s.ClassName);
            if (t == null) throw new TypeLoadException("Component class " + s.ClassName + " of " + moniker + " was not found");
            return (IComponent)Create(t, moniker, user);
        }

        /// <summary>As <see cref="NewComponent(string, IAccessUser)"/>; the platform's second argument (a parent) is not used.</summary>
        public static IComponent NewComponent(string moniker, object parent, IAccessUser user) { return NewComponent(moniker, user); }

        /// <summary>
        /// A new component by interface, for the current user: the record named after it
        /// (Welririx.CRM.IServiceRequest: Welririx.CRM.ServiceRequest) when its class implements it,
        /// else the first non-abstract class in the loaded assemblies that does.
        /// </summary>
        public static T NewComponent<T>()
        {
            Type interfaceType = typeof(T);
            string moniker = interfaceType.Namespace + "." + interfaceType.Name.Substring(interfaceType.Name.StartsWith("I") ? 1 : 0);
            if (RecordStore.Get(moniker) == null) moniker = null;
            IAccessUser user = Welririx.Authentication.SecurityService.UserSecurityService.CurrentUser;
            object c = moniker == null ? null : NewComponent(moniker, user);
            if (c is T) return (T)c;
            Type impl = FindType("impl " + interfaceType.AssemblyQualifiedName, t => t.IsClass && !t.IsAbstract && interfaceType.IsAssignableFrom(t), interfaceType.Assembly);
            if (impl == null) throw new InvalidOperationException("No component class implements " + interfaceType.FullName);
            return (T)Create(impl, moniker, user);
        }

        private static object Create(Type t, string moniker, IAccessUser user)
        {
            ConstructorInfo byMoniker = t.GetConstructor(new[] { typeof(string) });
            object o = moniker != null && byMoniker != null ? byMoniker.Invoke(new object[] { moniker }) : Activator.CreateInstance(t);
            if (o is Component) ((Component)o).User = user;
            return o;
        }

        private static Type FindType(string key, Func<Type, bool> match, Assembly first = null)
        {
            lock (s_oTypes)
            {
                Type t;
                if (s_oTypes.TryGetValue(key, out t)) return t;
                t = new[] { first }.Concat(AppDomain.CurrentDomain.GetAssemblies()).Where(a => a != null).SelectMany(a =>
                {
                    try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); }
                }).FirstOrDefault(match);
                if (t != null) s_oTypes[key] = t;
                return t;
            }
        }
    }
}
