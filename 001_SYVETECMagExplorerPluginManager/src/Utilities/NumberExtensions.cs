namespace SYVETEC.MagExplorer.PluginManager.Utilities
{
    public static class NumberExtensions
    {
        /// <summary>
        ///     Returns the largest number no higher than <paramref name="max" />
        /// </summary>
        public static uint CoreceAtMost(this uint self, uint max) => self > max ? max : self;

        /// <summary>
        ///     Returns the smallest number no lower than <paramref name="max" />
        /// </summary>
        public static uint CoreceAtLeast(this uint self, uint max) => self < max ? max : self;
    }
}
