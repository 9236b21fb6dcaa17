// Stand-in for the Welririx platform: the CRM module's service request component.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CRM
{
    /// <summary>A service request; the bulk actions change the stored requests with the given numbers.</summary>
    public interface IServiceRequest : IComponent
    {
        int ServiceRequestNumber { get; set; }
        bool IsResolved { get; }
        bool WasInspected { get; }
        Result AssignInspector(ArrayList serviceRequestNumbers, string inspector, DateTime scheduled);
        Result ChangeResponsibility(ArrayList serviceRequestNumbers, string responsibility);
        Result ChangePriority(ArrayList serviceRequestNumbers, string priority);
        Result ChangeScheduleStartDateTime(ArrayList serviceRequestNumbers, DateTime start);
        /// <summary>Links the requests to <paramref name="target"/>; 0 unlinks them.</summary>
        Result LinkServiceRequest(ArrayList serviceRequestNumbers, int target, out string error);
    }

    public class ServiceRequestComponent : Component, IServiceRequest
    {
        public ServiceRequestComponent(string moniker) : base(moniker) { }

        public int ServiceRequestNumber { get { return Converter.CastToInt(PrimaryKey); } set { PrimaryKey = value; } }
        public bool IsResolved { get { return string.Equals(Converter.CastToString(GetDataValue("IsResolved")), "Y", StringComparison.OrdinalIgnoreCase); } }
        public bool WasInspected { get { return GetDataValue("InspectedDateTime") != null; } }

        public Result AssignInspector(ArrayList numbers, string inspector, DateTime scheduled)
        {
            return Update(numbers, new Dictionary<string, object> { { "Inspector", inspector }, { "ScheduledStartDateTime", scheduled }, { "IsAssigned", "Y" } });
        }

        public Result ChangeResponsibility(ArrayList numbers, string responsibility) { return Update(numbers, new Dictionary<string, object> { { "Responsibility", responsibility } }); }
        public Result ChangePriority(ArrayList numbers, string priority) { return Update(numbers, new Dictionary<string, object> { { "Priority", priority } }); }
        public Result ChangeScheduleStartDateTime(ArrayList numbers, DateTime start) { return Update(numbers, new Dictionary<string, object> { { "ScheduledStartDateTime", start } }); }

        public Result LinkServiceRequest(ArrayList numbers, int target, out string error)
        {
            error = "";
            if (target != 0)
            {
                var t = new ServiceRequestComponent(MonikerName) { ServiceRequestNumber = target };
                if (!t.LoadByKey().IsSuccess || !t.IsLoaded) error = "Service request " + target + " does not exist";
                else if (numbers.Cast<object>().Any(n => Converter.CastToInt(n) == target)) error = "A service request cannot be linked to itself";
                if (error.Length > 0) return Result.Error(error);
            }
            return Update(numbers, new Dictionary<string, object> { { "LinkedTo", target != 0 ? (object)target : null } });
        }

        private Result Update(ArrayList numbers, IDictionary<string, object> values)
        {
            Result r = Result.Success;
            foreach (object n in numbers) r += UpdateRecord(n, values);
            return r;
        }
    }
}
