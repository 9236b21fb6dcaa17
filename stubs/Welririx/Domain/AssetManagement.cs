// Stand-in for the Welririx platform: the asset management module's domain types (assets, asset types).
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
    public enum AssetProductFamily { Map = 1 }

    /// <summary>An asset type; its key is the type code.</summary>
    public interface IAssetType : IComponent
    {
        int AssetType { get; set; }
        string Description { get; set; }
        /// <summary>The moniker of the asset records of this type.</summary>
        string ComponentMoniker { get; }
        string InspectionCreateAppletMoniker { get; }
        string InspectionLookupAppletMoniker { get; }
        bool IsSystemType();
        /// <summary>The access-right path prefix of this type's inspections (the inspection type and "/Update" follow).</summary>
        string GetInspectionAccessPath();
        Result LoadByID();
    }

    public interface IBaseAsset : IComponent
    {
        IAssetType AssetType { get; }
        object AssetKey { get; }
        /// <summary>The asset record itself.</summary>
        object Asset { get; }
    }

    /// <summary>An asset located along a linear network.</summary>
    public interface ISegmentAsset : IBaseAsset { }
    /// <summary>A mainline asset of a linear network.</summary>
    public interface IMainlineAsset : IBaseAsset { }

    public static class BaseClassUtil
    {
        /// <summary>The moniker of the asset records of a type code (null for an unknown code).</summary>
        public static string GetAssetMonikerFromTypeCode(int typeCode)
        {
            var type = (IAssetType)Welririx.ServerApplication.NewComponent("Welririx.AssetManagement.AssetType", null);
            type.AssetType = typeCode;
            return type.LoadByKey().IsSuccess && type.IsLoaded ? type.ComponentMoniker : null;
        }

        /// <summary>Every asset type of the record store.</summary>
        public static IEnumerable<IAssetType> GetAssetTypes()
        {
            foreach (System.Data.DataRow row in Welririx.Core.Data.DataProvider.Default.Search("Welririx.AssetManagement.AssetType", null, null, null, false).Rows)
            {
                var type = (IAssetType)Welririx.ServerApplication.NewComponent("Welririx.AssetManagement.AssetType", null);
                type.AssetType = Converter.CastToInt(row["AssetType"]);
                type.LoadByKey();
                yield return type;
            }
        }
    }

    public class AssetTypeComponent : Component, IAssetType
    {
        public AssetTypeComponent(string moniker) : base(moniker) { }
        public int AssetType { get { return Converter.CastToInt(PrimaryKey); } set { PrimaryKey = value; } }
        public string Description { get { return Text("Description"); } set { SetDataValue("Description", value); } }
        public string ComponentMoniker { get { return Text("ComponentMoniker"); } }
        public string InspectionCreateAppletMoniker { get { return Text("InspectionCreateAppletMoniker"); } }
        public string InspectionLookupAppletMoniker { get { return Text("InspectionLookupAppletMoniker"); } }
        public bool IsSystemType() { return Text("IsSystemType") == "Y"; }
        public string GetInspectionAccessPath() { return Text("InspectionAccessPath"); }
        private string Text(string column) { return Converter.CastToString(GetDataValue(column)); }
    }

    public class AssetComponent : Component, IBaseAsset
    {
        public AssetComponent(string moniker) : base(moniker) { }
        public IAssetType AssetType { get { return GetProperty<IAssetType>("AssetType"); } }
        public object AssetKey { get { return PrimaryKey; } }
        public object Asset { get { return this; } }
    }

    public class SegmentAssetComponent : AssetComponent, ISegmentAsset
    {
        public SegmentAssetComponent(string moniker) : base(moniker) { }
    }
}
