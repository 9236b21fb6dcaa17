// Stand-in for the Welririx platform: the map drawer configuration ("MapDrawerDatasets") read from Data/map.xml.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace Welririx.Core.ConfigurationNew.Derived.GIS
{
    /// <summary>Which grid rows a map drawer takes its records from.</summary>
    public enum MapDrawerDisplayRows { AllRows, SelectedRow }

    /// <summary>The "MapDrawerDatasets" configuration: its XML and a typed view of its DATASETS.</summary>
    public class MapDrawerDatasetsConfig
    {
        private static readonly object m_oLock = new object();
        private static MapDrawerDatasetsConfig m_oCurrent;

        /// <summary>The configuration, read once from Data/map.xml.</summary>
        public static MapDrawerDatasetsConfig Current
        {
            get { lock (m_oLock) { return m_oCurrent ?? (m_oCurrent = Load(Welririx.ServerApplication.DataFile("map.xml"))); } }
        }

        public static MapDrawerDatasetsConfig Load(string p_strPath)
        {
            XmlDocument l_oDoc = new XmlDocument();
            l_oDoc.Load(p_strPath);
            return new MapDrawerDatasetsConfig(l_oDoc.DocumentElement);
        }

        public MapDrawerDatasetsConfig(XmlElement p_oRoot)
        {
            Node = p_oRoot;
            Config = new MapDrawerDatasetsSection(p_oRoot);
        }

        /// <summary>The configuration XML: root MapDrawerDatasets with ./DATASETS/DATASET, ./DRAWERS, ./LOCATORS, ./MAPQUERIES.</summary>
        public XmlElement Node { get; private set; }

        public MapDrawerDatasetsSection Config { get; private set; }

        /// <summary>The dataset with this name (case-insensitive), or null.</summary>
        public DatasetElement GetDatasetByName(string p_strName)
        {
            return Config.DatasetsElement.Datasets.FirstOrDefault(d => string.Equals(d.Name, p_strName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The dataset with this alias (case-insensitive), or null.</summary>
        public DatasetElement GetDatasetByAlias(string p_strAlias)
        {
            return Config.DatasetsElement.Datasets.FirstOrDefault(d => string.Equals(d.Alias, p_strAlias, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class MapDrawerDatasetsSection
    {
        public MapDrawerDatasetsSection(XmlElement p_oRoot)
        {
            DatasetsElement = new DatasetsElement(p_oRoot.SelectSingleNode("DATASETS") as XmlElement ?? p_oRoot.OwnerDocument.CreateElement("DATASETS"));
        }

        public DatasetsElement DatasetsElement { get; private set; }
    }

    /// <summary>The DATASETS element: query limit, marker spacing and pick tolerance (map units), and the datasets.</summary>
    public class DatasetsElement
    {
        public DatasetsElement(XmlElement e)
        {
            MaxQueryCount = (int)Num(e, "maxquerycount", 100);
            RadiusAroundMarker = Num(e, "radiusaroundmarker", 0);
            MarkerEdgeDistance = Num(e, "markeredgedistance", 0);
            PickTolerance = Num(e, "picktolerance", 0);
            Datasets = e.SelectNodes("DATASET").Cast<XmlElement>().Select(d => new DatasetElement(d)).ToList();
        }

        public int MaxQueryCount { get; private set; }
        public double RadiusAroundMarker { get; private set; }
        public double MarkerEdgeDistance { get; private set; }
        public double PickTolerance { get; private set; }
        public List<DatasetElement> Datasets { get; private set; }

        private static double Num(XmlElement e, string p_strName, double p_dDefault)
        {
            double d;
            return double.TryParse(e.GetAttribute(p_strName), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : p_dDefault;
        }
    }

    /// <summary>One DATASET: its name, alias and element (attributes and FEATURE children as written).</summary>
    public class DatasetElement
    {
        public DatasetElement(XmlElement e)
        {
            Element = e;
            Name = e.GetAttribute("name");
            Alias = e.HasAttribute("alias") ? e.GetAttribute("alias") : Name;
        }

        public string Name { get; private set; }
        public string Alias { get; private set; }
        public XmlElement Element { get; private set; }
    }
}
