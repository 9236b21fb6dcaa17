// Stand-in for the Welririx platform: the CDR modules' domain types (applications, types, groups, endorsements, contact enums).
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR
{
    /// <summary>Product families; Case, Plan and LandUse are other callers' names for CodeEnforcement, Planning and Use.</summary>
    public enum CDRProductFamily { Unknown, Building, BusinessLicense, CodeEnforcement, Planning, Project, TradeLicense, Use, Case, Plan, LandUse }

    public interface IApplication { int ApplicationKey { get; set; } }
    public interface IApplicationGroup { int ApplicationGroupKey { get; set; } }

    /// <summary>A link of an application to an application group.</summary>
    public interface IApplicationGroupLink : IComponent
    {
        IApplication Application { get; }
        IApplicationGroup ApplicationGroup { get; }
        bool CheckForDuplicate();
        Result Add();
    }

    /// <summary>A CDR application (any family); its key is the application key.</summary>
    public class ApplicationComponent : Component, IApplication, BusinessLicense.ILicenseApplication
    {
        public ApplicationComponent(string moniker) : base(moniker) { }
        public int ApplicationKey { get { return Converter.CastToInt(PrimaryKey); } set { PrimaryKey = value; } }
        public int LicenseKey { get { return Converter.CastToInt(GetDataValue("LicenseKey")); } }
    }

    public class ApplicationGroupComponent : Component, IApplicationGroup
    {
        public ApplicationGroupComponent(string moniker) : base(moniker) { }
        public int ApplicationGroupKey { get { return Converter.CastToInt(PrimaryKey); } set { PrimaryKey = value; } }
    }

    public class ApplicationGroupLinkComponent : Component, IApplicationGroupLink
    {
        public ApplicationGroupLinkComponent(string moniker) : base(moniker) { }
        /// <summary>The linked application; setting its key sets the link's.</summary>
        public IApplication Application { get { return (IApplication)Related("Application", true); } }
        public IApplicationGroup ApplicationGroup { get { return (IApplicationGroup)Related("ApplicationGroup", true); } }

        /// <summary>True when a stored link already joins this application and group.</summary>
        public bool CheckForDuplicate()
        {
            var where = new Welririx.Core.Data.DBOperativeCollection
            {
                new IDOperativeByCommonID("CDR", "ApplicationGroupLink.ApplicationKey", ComparisonOperator.EQ, GetDataValue("ApplicationKey")),
                new IDOperativeByCommonID("CDR", "ApplicationGroupLink.ApplicationGroupKey", ComparisonOperator.EQ, GetDataValue("ApplicationGroupKey"))
            };
            return Welririx.Core.Data.DataProvider.Default.Search(MonikerName, where, null, null, false).Rows.Count > 0;
        }

        public Result Add() { return Insert(); }
    }

    /// <summary>Application, case and licence types (one record set, named per family).</summary>
    public class ApplicationTypeComponent : Component, Building.IApplicationType, Planning.IApplicationType, Project.IApplicationType,
        Use.IApplicationType, CodeEnforcement.ICaseType, BusinessLicense.ILicenseType
    {
        public ApplicationTypeComponent(string moniker) : base(moniker) { }
        public string ApplicationType { get { return Converter.CastToString(GetDataValue("ApplicationType")); } set { SetDataValue("ApplicationType", value); } }
        public int ApplicationTypeKey { get { return Converter.CastToInt(PrimaryKey); } }
        public string CaseType { get { return ApplicationType; } set { ApplicationType = value; } }
        public int CaseTypeKey { get { return ApplicationTypeKey; } }
        public string LicenseType { get { return ApplicationType; } set { ApplicationType = value; } }
        public int LicenseTypeKey { get { return ApplicationTypeKey; } }
    }
}

namespace Welririx.CDR.Building
{
    public interface IApplicationType : IComponent { string ApplicationType { get; set; } int ApplicationTypeKey { get; } }
    public enum BuildingApplicantType { None, ProjectOwner, Contractor, OtherContact }
}

namespace Welririx.CDR.Planning
{
    public interface IApplicationType : IComponent { string ApplicationType { get; set; } int ApplicationTypeKey { get; } }
    public enum PlanningApplicantType { None, PropertyOwner, Contractor, OtherContact }
}

namespace Welririx.CDR.Project
{
    public interface IApplicationType : IComponent { string ApplicationType { get; set; } int ApplicationTypeKey { get; } }
    public enum ProjectApplicantType { Employee, Owner, Public }
}

namespace Welririx.CDR.Use
{
    public interface IApplicationType : IComponent { string ApplicationType { get; set; } int ApplicationTypeKey { get; } }
    public enum UseApplicantType { PRIMARY_APPLICANT_TYPE, SECONDARY_APPLICANT_TYPE, ALL_APPLICANT_TYPES }
}

namespace Welririx.CDR.CodeEnforcement
{
    public interface ICaseType : IComponent { string CaseType { get; set; } int CaseTypeKey { get; } }
    public enum CaseContactType { None, Applicant, Employee }
}

namespace Welririx.CDR.BusinessLicense
{
    public interface ILicenseType : IComponent { string LicenseType { get; set; } int LicenseTypeKey { get; } }
    public interface ILicenseApplication { int LicenseKey { get; } }
    public enum OtherContactType { Applicant, Owner }

    /// <summary>An endorsement of a business licence.</summary>
    public interface IEndorsement : IComponent
    {
        int EndorsementKey { get; set; }
        ILicenseApplication LicenseApplication { get; }
    }

    public class EndorsementComponent : Component, IEndorsement
    {
        public EndorsementComponent(string moniker) : base(moniker) { }
        public int EndorsementKey { get { return Converter.CastToInt(PrimaryKey); } set { PrimaryKey = value; } }
        public ILicenseApplication LicenseApplication { get { return GetProperty<ILicenseApplication>("LicenseApplication"); } }
    }
}
