// The module's own map model: names of the map drawer image generator parameters (GENERATORPARAMS/GENERATORPARAM[@id]/@value).
namespace MapDrawer
{
    /// <summary>Parameters an image generator can be given.</summary>
    public enum enumMapDrawerGeneratorParams
    {
        assetid,
        begin,
        end,
        width,
        height,
        thumb
    }

    /// <summary>XML names of the generator parameter document.</summary>
    public static class MapDrawerMapGenerationConstants
    {
        public const string GENERATORPARAMNODE = "GENERATORPARAM";
        public const string GENERATORPARAMNODEIDATTR = "id";
        public const string GENERATORPARAMNODEVALATTR = "value";
    }
}
